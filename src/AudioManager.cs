/*
 * Loads every AudioClip under the Resources folders Audio/VO and Audio/SoundEffects into one
 * static dictionary keyed by clip name, then offers static helpers that look a clip up by name and
 * play it on a given source, as a one-shot, or at a world position. Init must have run before any
 * helper is called, since the dictionary starts null; Awake triggers it once. A missed lookup logs
 * a warning rather than throwing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
	/// <summary>
	/// Static, so only the first instance's Awake runs Init; later instances skip it.
	/// </summary>
	private static bool loaded;
	
	void Awake()
	{
		if (!loaded)
			Init();
		loaded = true;
	}
	
	
	static Dictionary<string, AudioClip> audioClips = null;
	
	public static void Init() {
		// The null check makes repeated calls to Init do nothing.
		if (audioClips == null) {
			audioClips = new Dictionary<string, AudioClip>();
			UnityEngine.Object[] vos = Resources.LoadAll("Audio/VO", typeof(AudioClip));
			UnityEngine.Object[] sfxs = Resources.LoadAll("Audio/SoundEffects", typeof(AudioClip));
			// Use clip names instead of the actual files names
			foreach (AudioClip clip in vos) {
				audioClips[clip.name] = clip;
			}
			// Use clip names instead of the actual files names
			foreach (AudioClip clip in sfxs) {
				// Sound effects load after voice-overs and the indexer overwrites, so an effect
				// and a voice-over with the same name leave only the effect.
				audioClips[clip.name] = clip;
			}
		}
	}
	
	public static void PlayClip(AudioSource source, string clipName) {
		AudioClip c;
		if(audioClips.TryGetValue(clipName, out c)) {
			// Assigning the clip and calling Play replaces whatever this source was playing, at
			// the source's own volume.
			source.clip = c;
			source.Play();
		} else {
			Debug.LogWarning("AudioManager.PlayClipAtPoint: Clip \"" + clipName + "\" not found.");
		}
	}
	
	public static void PlayClipOneShot(AudioSource source, string clipName) {
		AudioClip c;
		if(audioClips.TryGetValue(clipName, out c)) {
			// The one-shot plays over anything already on the source, scaled by
			// PauseMenu.SFXVolume.
			source.PlayOneShot(c, PauseMenu.SFXVolume);
		} else {
			Debug.LogWarning("AudioManager.PlayClipAtPoint: Clip \"" + clipName + "\" not found.");
		}
	}	

	public static void PlayClipAtPoint(Vector3 pos, string clipName) {
		AudioClip c;
		if(audioClips.TryGetValue(clipName, out c)) {
			AudioSource.PlayClipAtPoint(c, pos, PauseMenu.SFXVolume);
		} else {
			Debug.LogWarning("AudioManager.PlayClipAtPoint: Clip \"" + clipName + "\" not found.");
		}
	}
	
	public static float ClipLength(string name) {
		AudioClip c;
		// A name that is not found returns 0, the same as a zero-length clip.
		if(audioClips.TryGetValue(name, out c)) {
			return c.length;
		} else {
			return 0;
		}
	}
}
