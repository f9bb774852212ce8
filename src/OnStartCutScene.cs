/*
 * Optionally plays a named voice-over and a camera cutscene at scene start, then removes itself
 * after length seconds.
 */
using UnityEngine;

public class OnStartCutScene : MonoBehaviour {
	
	public string startAudioClipName = string.Empty;
	public string startAnimationClipName = string.Empty;
	public float length = 10.0f;
	
	public bool useAudio = true;
	public bool useAnimation = true;
	
	// Use this for initialization
	void Start () {
		if( useAudio )
		{
			AudioManager.PlayClip( VoiceOverFX.source, startAudioClipName );
		}
		if( useAnimation )
		{
			// The coroutine is started on the camera controller, so it keeps running after this
			// component is gone.
			CameraController.cameraControllerSingleton.StartCoroutine( CameraController.cameraControllerSingleton.PlayCutSceneHard(startAnimationClipName) );
		}
		
		Destroy( this, length );
	}
}
