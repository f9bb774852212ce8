/*
 * Each frame, the boat is swung about the world up axis around this object's position, by an angle
 * taken from the left stick's horizontal axis and scaled by the scroller's scrollSpeed.
 */
using UnityEngine;

public class MainMenuBoatRotator : MonoBehaviour {

	public Transform playerTransform;		//transform of boat (player)
	private Transform myTransform;			//transform of this game object (copied, because we need access to it often)
	public MenuGroundScroller menuGroundScroller;	//reference to scroll script, because we need access to variable in it
	/// <summary>
	/// Base turn rate in degrees per second, before scrollSpeed is added to it.
	/// </summary>
	private float turnSpeed = 15f;			//max speed at which the player boat can rotate

	void Start () {
		myTransform = transform;			//get the transform of this object on start, because we use it for every update
	}

	/// <summary>
	/// Worked example: with full right stick (1), scrollSpeed 5 and deltaTime 0.02, the boat turns
	/// (15 + 5) * 0.02 = 0.4 degrees this frame. A negative stick value turns it the other way.
	/// </summary>
	void Update () {
		//only run update if the player is using a controller and is not in first person mode
		if (PlayerController.playerControllerSingleton.controllerActive && !ControllerSwitcher.controllerSwitcherSingleton.FirstPersonActive) {
			//add the amount of rotation needed to player transform only
			playerTransform.RotateAround (myTransform.position, Vector3.up, InputManager.GetAxis (Axis.LeftHorizontal) * (turnSpeed + menuGroundScroller.scrollSpeed) * Time.deltaTime);
		}
	}
}
