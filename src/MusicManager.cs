/*
 * Every frame sets the music volume to the pause menu's music setting, scaled by dialogueVolume
 * between StartDialogue and EndDialogue: a setting of 0.8 gives 0.24 in dialogue with the default
 * 0.3.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour {
	public static MusicManager musicManagerSingleton;
	
	public float dialogueVolume = 0.3f;
	
	private AudioSource musicSource;
	private bool inDialogue = false;
	
	void Awake () {
		musicManagerSingleton = this;
	}
	
	void Start () {
		musicSource = GetComponent<AudioSource>();
		musicSource.volume = PauseMenu.MusicVolume;
		if (!musicSource.isPlaying) {
			musicSource.Play();
		}
	}
	
	void Update () {
		musicSource.volume = PauseMenu.MusicVolume * (inDialogue ? dialogueVolume : 1f);
	}
	
	public void StartDialogue () {
		inDialogue = true;
	}
	
	public void EndDialogue () {
		inDialogue = false;
	}
}
