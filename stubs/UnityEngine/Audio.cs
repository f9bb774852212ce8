// Plain stand-in for the engine's audio classes: no sound is made, clips only have a length and sources only know when they play.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public int samples { get; private set; }
		public int channels { get; private set; }
		public int frequency { get; private set; }
		public float length { get { return frequency > 0 ? samples / (float)frequency : 0f; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		bool m_Playing;
		float m_Time, m_StartedAt, m_OneShotEnd = float.NegativeInfinity;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;

		float Elapsed { get { return m_Time + (Time.time - m_StartedAt); } }
		bool MainPlaying { get { return m_Playing && clip != null && Elapsed < clip.length; } }

		// The playback position in seconds; setting it while playing seeks.
		public float time
		{
			get
			{
				if (!MainPlaying) return m_Playing ? 0f : m_Time;
				return Elapsed;
			}
			set { if (!MainPlaying) m_Playing = false; m_Time = value; m_StartedAt = Time.time; }
		}

		public bool isPlaying { get { return MainPlaying || m_OneShotEnd > Time.time; } }

		// Starts from the time set while stopped, else from the beginning.
		public void Play()
		{
			if (m_Playing) m_Time = 0f;
			m_Playing = true;
			m_StartedAt = Time.time;
		}

		public void Stop()
		{
			m_Playing = false;
			m_Time = 0f;
			m_OneShotEnd = float.NegativeInfinity;
		}

		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null) return;
			m_OneShotEnd = Math.Max(m_OneShotEnd, Time.time + clip.length);
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1f); }

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			if (clip == null) return;
			GameObject go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource source = go.AddComponent<AudioSource>();
			source.clip = clip;
			source.volume = volume;
			source.Play();
			Object.Destroy(go, clip.length);
		}
	}
}
