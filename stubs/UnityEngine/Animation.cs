// Plain stand-in for the engine's legacy animation classes: curves, clips, states and the Animation component, sampled onto transforms.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity's enum, this one has no PingPong (4) or Clamp, so clips here can only stop,
	/// loop or clamp.
	/// </summary>
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, ClampForever = 8 }

	public struct Keyframe
	{
		public float time { get; set; }
		public float value { get; set; }
		public float inTangent { get; set; }
		public float outTangent { get; set; }

		public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
		}
	}

	public class AnimationCurve
	{
		Keyframe[] m_Keys;

		// As the engine: keys are sorted by time (stable) when given.
		public AnimationCurve(params Keyframe[] keys) { m_Keys = keys == null ? new Keyframe[0] : keys.OrderBy(k => k.time).ToArray(); }

		internal float EndTime { get { return m_Keys.Length == 0 ? 0f : m_Keys[m_Keys.Length - 1].time; } }

		public float Evaluate(float time)
		{
			int n = m_Keys.Length;
			if (n == 0) return 0f;
			if (n == 1 || time <= m_Keys[0].time) return m_Keys[0].value;
			if (time >= m_Keys[n - 1].time) return m_Keys[n - 1].value;
			int i = 0;
			while (time >= m_Keys[i + 1].time) i++;
			Keyframe a = m_Keys[i], b = m_Keys[i + 1];
			if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
			float dt = b.time - a.time, s = (time - a.time) / dt, s2 = s * s, s3 = s2 * s;
			return (2f * s3 - 3f * s2 + 1f) * a.value + (s3 - 2f * s2 + s) * dt * a.outTangent
				+ (-2f * s3 + 3f * s2) * b.value + (s3 - s2) * dt * b.inTangent;
		}

		// As the engine: the tangent is the weighted mean of the slopes to the neighbours (weight 0 = plain average).
		public void SmoothTangents(int index, float weight)
		{
			if (index < 0 || index >= m_Keys.Length || m_Keys.Length < 2) return;
			Keyframe k = m_Keys[index];
			float m;
			if (index == 0) m = Slope(k, m_Keys[1]);
			else if (index == m_Keys.Length - 1) m = Slope(m_Keys[index - 1], k);
			else m = (1f + weight) * 0.5f * Slope(m_Keys[index - 1], k) + (1f - weight) * 0.5f * Slope(k, m_Keys[index + 1]);
			k.inTangent = m; k.outTangent = m;
			m_Keys[index] = k;
		}

		static float Slope(Keyframe a, Keyframe b)
		{
			float dx = b.time - a.time;
			return dx == 0f ? 0f : (b.value - a.value) / dx;
		}
	}

	public class AnimationClip : Object
	{
		internal class Binding { public string path; public Type type; public string property; public AnimationCurve curve; }
		internal readonly List<Binding> bindings = new List<Binding>();

		public AnimationClip() { }

		public float length
		{
			get { float l = 0f; foreach (Binding b in bindings) l = Math.Max(l, b.curve.EndTime); return l; }
		}

		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			relativePath = relativePath ?? "";
			bindings.RemoveAll(b => b.path == relativePath && b.type == type && b.property == propertyName);
			if (curve != null) bindings.Add(new Binding { path = relativePath, type = type, property = propertyName, curve = curve });
		}
	}

	public class AnimationState
	{
		float m_Speed = 1f;

		public string name { get; set; }
		public AnimationClip clip { get; internal set; }
		public bool enabled { get; set; }
		public float time { get; set; }
		public int layer { get; set; }
		public WrapMode wrapMode { get; set; }
		public float length { get { return clip == null ? 0f : clip.length; } }
		public float speed { get { return m_Speed; } set { m_Speed = value; } }

		public float normalizedTime
		{
			get { float l = length; return l == 0f ? 0f : time / l; }
			set { time = value * length; }
		}

		public float normalizedSpeed
		{
			get { float l = length; return l == 0f ? 0f : m_Speed / l; }
			set { m_Speed = value * length; }
		}

		internal WrapMode Effective { get { return wrapMode == WrapMode.Default ? WrapMode.Once : wrapMode; } }

		// The clip-local time the pose is taken at.
		internal float SampleTime
		{
			get
			{
				float l = length;
				if (l <= 0f) return 0f;
				switch (Effective)
				{
					case WrapMode.Loop: return time - (float)Math.Floor(time / l) * l;
					default: return Math.Max(0f, Math.Min(time, l));
				}
			}
		}
	}

	public class Animation : Behaviour
	{
		List<AnimationState> states = new List<AnimationState>();
		WrapMode m_WrapMode = WrapMode.Default;

		// A copy made by Instantiate gets its own states.
		internal override void Cloned()
		{
			states = states.Select(s => new AnimationState { name = s.name, clip = s.clip, enabled = s.enabled, time = s.time,
				layer = s.layer, wrapMode = s.wrapMode, speed = s.speed }).ToList();
		}

		public AnimationClip clip { get; set; }

		// As the engine, setting it sets every state's wrap mode too.
		public WrapMode wrapMode
		{
			get { return m_WrapMode; }
			set { m_WrapMode = value; foreach (AnimationState s in states) s.wrapMode = value; }
		}

		public AnimationState this[string name] { get { return GetState(name); } }

		AnimationState GetState(string name)
		{
			foreach (AnimationState s in states) if (s.name == name) return s;
			if (clip != null && clip.name == name) { AddClip(clip, name); return states[states.Count - 1]; }
			return null;
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			if (clip == null) return;
			foreach (AnimationState s in states)
				if (s.name == newName) { s.clip = clip; return; }
			states.Add(new AnimationState { name = newName, clip = clip, wrapMode = m_WrapMode });
		}

		public bool isPlaying { get { return states.Any(s => s.enabled); } }

		public bool IsPlaying(string name)
		{
			AnimationState s = states.FirstOrDefault(x => x.name == name);
			return s != null && s.enabled;
		}

		public bool Play() { return clip != null && Play(clip.name); }

		// A playing state goes on from its time; the others of its layer stop and rewind.
		public bool Play(string animation)
		{
			AnimationState s = GetState(animation);
			if (s == null) return false;
			foreach (AnimationState o in states)
				if (o != s && o.layer == s.layer && o.enabled) { o.enabled = false; o.time = 0f; }
			s.enabled = true;
			return true;
		}

		/// <summary>
		/// Switches at once as Play does, where Unity fades the new state in and the others out
		/// over a short time.
		/// </summary>
		public void CrossFade(string animation) { Play(animation); }

		public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0f; } }

		public void Rewind() { foreach (AnimationState s in states) s.time = 0f; }

		public void Sample()
		{
			// Enabled states are applied one after another by layer, so a later one overwrites the
			// pose, where Unity blends states by their weights.
			foreach (AnimationState s in states.Where(x => x.enabled).OrderBy(x => x.layer)) Apply(s);
		}

		void Apply(AnimationState s)
		{
			if (s.clip == null) return;
			float t = s.SampleTime;
			foreach (IGrouping<string, AnimationClip.Binding> g in s.clip.bindings.GroupBy(b => b.path))
			{
				Transform target = g.Key == "" ? transform : transform.Find(g.Key);
				if (target == null) continue;
				Vector3 p = target.localPosition, sc = target.localScale;
				Quaternion r = target.localRotation;
				bool pos = false, rot = false, scale = false;
				foreach (AnimationClip.Binding b in g)
				{
					// Only the ten local position, rotation and scale channels of Transform are
					// sampled; Unity legacy clips can also animate float properties of other
					// components, which this stub ignores.
					if (b.type != null && b.type != typeof(Transform)) continue;
					float v = b.curve.Evaluate(t);
					switch (b.property)
					{
						case "localPosition.x": p.x = v; pos = true; break;
						case "localPosition.y": p.y = v; pos = true; break;
						case "localPosition.z": p.z = v; pos = true; break;
						case "localRotation.x": r.x = v; rot = true; break;
						case "localRotation.y": r.y = v; rot = true; break;
						case "localRotation.z": r.z = v; rot = true; break;
						case "localRotation.w": r.w = v; rot = true; break;
						case "localScale.x": sc.x = v; scale = true; break;
						case "localScale.y": sc.y = v; scale = true; break;
						case "localScale.z": sc.z = v; scale = true; break;
					}
				}
				if (pos) target.localPosition = p;
				if (scale) target.localScale = sc;
				if (rot)
				{
					float m = (float)Math.Sqrt(r.x * r.x + r.y * r.y + r.z * r.z + r.w * r.w);
					if (m > 0f) target.localRotation = new Quaternion(r.x / m, r.y / m, r.z / m, r.w / m);
				}
			}
		}

		// Once/Default stops at the end (posed there, time rewound as the engine does); the other modes keep
		// counting time and wrap or clamp it when sampling.
		internal static void Step(float deltaTime)
		{
			foreach (Animation a in Host.All<Animation>().ToList())
			{
				if (a == null || !a.enabled) continue;
				List<AnimationState> finished = new List<AnimationState>();
				foreach (AnimationState s in a.states)
				{
					if (!s.enabled) continue;
					s.time += deltaTime * s.speed;
					if (s.Effective == WrapMode.Once && (s.time >= s.length || s.time < 0f))
					{
						s.time = s.time < 0f ? 0f : s.length;
						finished.Add(s);
					}
				}
				a.Sample();
				foreach (AnimationState s in finished) { s.enabled = false; s.time = 0f; }
			}
		}
	}
}
