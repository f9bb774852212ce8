/*
 * On Awake, publishes the AudioSource on the same object in a static field.
 */
using UnityEngine;

public class VoiceOverFX : MonoBehaviour {
	public static AudioSource source;
	
	void Awake () {
		source = GetComponent<AudioSource>();
	}
}
