/*
 * Plays a one-time point-of-interest cutscene. On the first player contact it records the cutscene
 * in the save, points the camera at the animation point while the animation plays, and then
 * restores the earlier camera state. If the save already lists the cutscene, Start removes the
 * whole object instead.
 */
using UnityEngine;
using System.Collections;

public class POITrigger : MonoBehaviour {

	private bool triggered = false;
	public string cutSceneName = "NAME THIS OR DIE";
	
	public AudioSource POIAudio;
	public Animation POIAnimation;
	public Transform POIAnimationPoint;
	
	// Use this for initialization
	void Start () {
		if( SaveManager.CheckCutscene( cutSceneName ) )
		{
			triggered = true;
			Destroy( this.gameObject );
		}
	}
	
	void OnTriggerEnter( Collider other ) 
	{
		if( other.tag == "Player" || other.tag == "OnFootPlayer" )
		{
			// The flag stops a second entry during the cutscene from starting another coroutine.
			if( triggered == false )
			{
				triggered = true;
				SaveManager.CutSceneTriggered( cutSceneName );
				StartCoroutine( CutSceneRoutine() );
			}
		}
	}
	
	IEnumerator CutSceneRoutine()
	{
		CameraController.CameraState previousCameraState = CameraController.cameraControllerSingleton.GetCameraState();
		CameraController.cameraControllerSingleton.animationCameraPoint = POIAnimationPoint;
		CameraController.cameraControllerSingleton.SetCameraState( CameraController.CameraState.InAnimation );
		POIAnimation.Play();
		if( POIAudio != null ) POIAudio.Play();
		MusicManager.musicManagerSingleton.StartDialogue();
		
		// Polled once per frame, so the camera stays in animation mode until the clip stops.
		while( POIAnimation.isPlaying )
		{
			yield return null;
		}
		
		MusicManager.musicManagerSingleton.EndDialogue();
		CameraController.cameraControllerSingleton.animationCameraPoint = null;
		CameraController.cameraControllerSingleton.SetCameraState( previousCameraState );
		Destroy( this );
	}
}
