/*
 * When the player enters, stores this trigger's load state for the next scene's spawn points and
 * fades the screen to black. At 0.5 per second the fade from clear takes about two seconds. It can
 * then play a sound and wait three seconds before starting an async load of the named scene.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof (Collider))]
public class SceneSwitchTrigger : MonoBehaviour {
	
	private const float lostWoodsTime = 3.0f;
	private const float fadeSpeed = 0.5f;
	
	/// <summary>
	/// Starts at -1, meaning no trigger has been used yet. SceneLoadPoint treats any negative value
	/// as a cue to use the saved index instead.
	/// </summary>
	private static int recentLoadState = -1;
	public static int RecentLoadState { get { return recentLoadState; } set { recentLoadState = value; } }
	
	public string sceneName;
	public int loadState;
	
	public bool lostWoodsEffect;
	public AudioClip lostWoodsAudio;
	
	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
		{
			recentLoadState = loadState;
			StartCoroutine(LoadLevelRoutine(sceneName));
		}
	}
	
	IEnumerator LoadLevelRoutine(string levelName)
	{
		while (MinimalistVignetting.cameraFadeSingleton.blackOutIntensity < 0.99f)
		{
			MinimalistVignetting.cameraFadeSingleton.blackOutIntensity = Mathf.Min(MinimalistVignetting.cameraFadeSingleton.blackOutIntensity + Time.deltaTime * fadeSpeed, 1.0f);
			yield return null;
		}
		
		float lostWoodsTimer = 0.0f;
		if (lostWoodsEffect) AudioSource.PlayClipAtPoint(lostWoodsAudio, Vector3.zero, PauseMenu.SFXVolume);
		
		while (lostWoodsEffect && lostWoodsTimer < lostWoodsTime)
		{
			lostWoodsTimer += Time.deltaTime;
			yield return null;
		}

		Application.LoadLevelAsync(levelName);	
	}
}
