/*
 * Slides black letterbox bars in from the top and bottom of the screen while the camera is in its
 * cut-scene mode, and out again otherwise.
 */
using UnityEngine;

[RequireComponent (typeof (Camera))]
public class CinematicBars : MonoBehaviour {
	public static bool cinematicOn = false;
	
	Camera myCamera;
	public Texture2D blackTex;
	
	float currentPos = 0;
	float cinematicSize = 0.05f;
	float adjustSpeed = 0.15f;
	
	void Start() {
		cinematicOn = false;
		useGUILayout = false;
		myCamera = camera;
	}
	
	void Update()
	{
		// Only the mode with bars counts; the no-bars animation mode keeps them hidden.
		if(CameraController.cameraControllerSingleton.InCutScene) {
			cinematicOn = true;
		}
		else {
			cinematicOn = false;
		}
		
		if(cinematicOn && currentPos < cinematicSize)
		{
			// Bars grow by 0.15 of screen height per second up to 0.05 each, so they appear fully
			// in about a third of a second.
			currentPos += adjustSpeed*Time.deltaTime;
			currentPos = Mathf.Min(currentPos, cinematicSize);
		}
		else if(!cinematicOn && currentPos > 0)
		{
			currentPos -= adjustSpeed*Time.deltaTime;
			currentPos = Mathf.Max(currentPos, 0);
		}
	}
	
	void OnGUI() {
		if(currentPos < float.Epsilon) {
			return;
		}
		
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height*currentPos), blackTex);
		GUI.DrawTexture(new Rect(0, Screen.height - Screen.height*currentPos, Screen.width, Screen.height*currentPos), blackTex);
    }
}
