/*
 * Sails the boat. Update reads A to raise the sail, B to lower it and the right trigger to boost,
 * and FixedUpdate pushes the rigidbody toward the matching speed along the bow and turns it with
 * the left stick. Input is ignored at a time scale of 0.01 or below. Both steps hold still while
 * the controller is inactive or halted.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {
	public static PlayerController playerControllerSingleton;
	
	[System.NonSerialized]
	public Transform myTransform;
	public Transform centerOfMass;
	public PiecewiseBezier path;
	
	public bool controllerActive = true;
	public bool halted = false;
	public bool sailUp = false;
	public bool boosting = false;
	
	public float sailSpeed = 20f;
	public float boostSpeed = 30f;
	public float acceleration = 1f;
	public float turnSpeed = 45f;
	
	void Awake () {
		playerControllerSingleton = this;
		myTransform = transform;
	}
	
	void Update () {
		if (Time.timeScale <= 0.01f) {
			return;
		}
		if (controllerActive && !halted) {
			if (InputManager.GetButtonDown(Button.A)) {
				sailUp = true;
			}
			if (InputManager.GetButtonDown(Button.B)) {
				sailUp = false;
			}
			boosting = sailUp && InputManager.GetAxis(Axis.RightTrigger) > 0.5f;
		} else {
			boosting = false;
		}
	}
	
	void FixedUpdate () {
		Rigidbody body = rigidbody;
		if (body == null || !controllerActive || halted) {
			return;
		}
		
		// Eases the velocity on the ground plane toward the sail's speed along the bow, zero with the sail down
		Vector3 wantedVelocity = myTransform.forward * (sailUp ? (boosting ? boostSpeed : sailSpeed) : 0f);
		Vector3 change = wantedVelocity - body.velocity;
		change.y = 0f;
		// Multiplying by mass makes this a plain acceleration of change × acceleration: at rest
		// with the sail up that is 20 units/s² at first, shrinking as the speed nears 20.
		body.AddForce(change * acceleration * body.mass);
		
		myTransform.Rotate(Vector3.up * InputManager.GetAxis(Axis.LeftHorizontal) * turnSpeed * Time.deltaTime);
	}
}
