/*
 * Plays clipNames in order, one per PlayNext call, on VoiceOverFX.source; calls after the last
 * clip do nothing.
 */
using UnityEngine;

public class DynamiteAudioManager : MonoBehaviour {
	public static DynamiteAudioManager dynamiteAudioManagerSingleton;
	
	public string[] clipNames;
	int pos;
	
	// Use this for initialization
	void Start () {
		dynamiteAudioManagerSingleton = this;
		pos = 0;
	}
	
	public void PlayNext() {
		if (pos < clipNames.Length) {
			AudioManager.PlayClip(VoiceOverFX.source, clipNames[pos]);
			pos ++;
		}
	}
}
