// Plain stand-in for the engine's player loop (Host, the stand-in's own driver), and for Time, Input, Screen, Application and QualitySettings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static int frameCount;

		public static readonly List<object> Loads = new List<object>();
		public static bool QuitRequested;

		public static IList<GUIDraw> Drawn { get { return GUI.drawn; } }

		public static void Frame(float dt)
		{
			frameCount++;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			RunStarts();
			// FixedUpdate runs exactly once per frame with the frame's own deltaTime, and the
			// physics step gets that same delta. Unity runs FixedUpdate zero or more times per
			// frame at a fixed interval.
			Each("FixedUpdate");
			Rigidbody.Step(Time.deltaTime);
			RunStarts();
			Each("Update");
			foreach (Coroutine c in coroutines.ToArray())
				if (c.steppedFrame < frameCount) c.Step();
			coroutines.RemoveAll(c => c.done);
			Animation.Step(Time.deltaTime);
			Each("LateUpdate");
			GUI.BeginPass();
			Each("OnGUI");
			GUI.EndPass();
			foreach (KeyValuePair<Object, float> d in pendingDestroys.ToArray())
			{
				if (d.Value > Time.time) continue;
				pendingDestroys.Remove(d);
				if (d.Key) DestroyNow(d.Key);
			}
			Input.EndFrame();
		}

		public static void Run(float seconds, float dt)
		{
			for (float t = 0f; t < seconds - 1e-4f; t += dt) Frame(dt);
		}

		public static void Press(KeyCode key) { Input.Press(key); }
		public static void Release(KeyCode key) { Input.Release(key); }
		public static void SetAxis(string axisName, float value) { Input.axes[axisName] = value; }
		public static void Click(float x, float y) { GUI.QueueClick(new Vector2(x, y)); }

		public static IList<GizmoDraw> DrawGizmos()
		{
			Gizmos.drawn.Clear();
			Each("OnDrawGizmos");
			Each("OnDrawGizmosSelected");
			return Gizmos.drawn;
		}

		public static void Reset()
		{
			foreach (Type type in typeof(Host).Assembly.GetTypes())
			{
				MethodInfo reset = type.GetMethod("ResetState", BindingFlags.Static | BindingFlags.NonPublic);
				if (reset != null) reset.Invoke(null, null);
			}
		}

		internal static void ResetState()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			coroutines.Clear();
			pendingDestroys.Clear();
			Loads.Clear();
			QuitRequested = false;
			frameCount = 0;
		}

		internal static IEnumerable<T> All<T>() where T : Component
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed || !go.active) continue;
				foreach (Component c in go.components.ToArray())
					if (!c.destroyed && c is T) yield return (T)c;
			}
		}

		static void RunStarts()
		{
			bool any = true;
			while (any)
			{
				any = false;
				foreach (MonoBehaviour b in All<MonoBehaviour>())
				{
					if (b.started || !b.enabled) continue;
					b.started = true;
					any = true;
					Send(b, "Start", null);
				}
			}
		}

		static void Each(string message)
		{
			foreach (MonoBehaviour b in All<MonoBehaviour>())
				if (b.started && b.enabled && !b.destroyed && b.gameObject.active) Send(b, message, null);
		}

		/// <summary>
		/// An exception thrown by a message method is rethrown to the caller with its original
		/// stack, so the rest of the frame does not run. Unity logs such an exception and goes on
		/// with the next behaviour.
		/// </summary>
		internal static void Send(Component target, string message, object value)
		{
			MethodInfo method = FindMethod(target.GetType(), message);
			if (method == null) return;
			object[] args = method.GetParameters().Length == 0 ? null : new object[] { value };
			try
			{
				method.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		static MethodInfo FindMethod(Type type, string message)
		{
			string key = type.FullName + ":" + message;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(Component) && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == message && m.GetParameters().Length <= 1) { found = m; break; }
			methods[key] = found;
			return found;
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) DestroyNow(c);
				go.transform.SetParentRaw(null);
				go.destroyed = true;
				objects.Remove(go);
				return;
			}
			Component component = obj as Component;
			if (component == null) { obj.destroyed = true; return; }
			if (component is Behaviour && ((Behaviour)component).enabled && component.gameObject.active)
				Send(component, "OnDisable", null);
			Send(component, "OnDestroy", null);
			component.destroyed = true;
			if (!(component is Transform)) component.gameObject.components.Remove(component);
		}

		internal static Object Clone(Object original, Transform parent)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject source = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
			GameObject copy = CloneTree(source, parent, map);
			foreach (Object clone in map.Values)
			{
				if (!(clone is Component) || clone is Transform) continue;
				for (Type t = clone.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						Object value = f.GetValue(clone) as Object;
						if ((object)value != null && map.ContainsKey(value)) f.SetValue(clone, map[value]);
					}
			}
			// The copies get Awake but never OnEnable, whereas Unity's Instantiate also sends
			// OnEnable to each enabled script on an active copy.
			foreach (Object clone in map.Values)
				if (clone is MonoBehaviour) Send((Component)clone, "Awake", null);
			return original is GameObject ? copy : map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.active = source.active;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.SetParentRaw(parent);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component clone = (Component)c.ShallowCopy();
				clone.go = copy;
				clone.Cloned();
				if (clone is MonoBehaviour) ((MonoBehaviour)clone).started = false;
				copy.components.Add(clone);
				map[c] = clone;
			}
			foreach (Transform child in source.transform) CloneTree(child.gameObject, copy.transform, map);
			return copy;
		}
	}

	public static class Time
	{
		public static float time;
		public static float deltaTime;
		public static float timeScale = 1f;

		internal static void ResetState()
		{
			time = 0f;
			deltaTime = 0f;
			timeScale = 1f;
		}
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
		Mouse0 = 323, Mouse1 = 324, Mouse2 = 325,
		JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5,
		JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9, JoystickButton10, JoystickButton11,
		JoystickButton12, JoystickButton13, JoystickButton14, JoystickButton15, JoystickButton16, JoystickButton17,
		JoystickButton18, JoystickButton19,
		Joystick1Button0 = 350
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetKey(string name) { return GetKey(ToKeyCode(name)); }
		public static bool GetKeyDown(string name) { return GetKeyDown(ToKeyCode(name)); }
		public static bool GetKeyUp(string name) { return GetKeyUp(ToKeyCode(name)); }

		/// <summary>
		/// An axis never set through SetAxis reads 0 here, whereas Unity throws for an axis name
		/// missing from its input settings.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			float value;
			return axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		/// <summary>
		/// Gives the same value as GetAxis. In Unity, GetAxis is smoothed over time and only
		/// GetAxisRaw is unfiltered.
		/// </summary>
		public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }

		static KeyCode ToKeyCode(string name)
		{
			switch (name)
			{
				case "up": return KeyCode.UpArrow;
				case "down": return KeyCode.DownArrow;
				case "left": return KeyCode.LeftArrow;
				case "right": return KeyCode.RightArrow;
				case "enter": return KeyCode.Return;
			}
			return (KeyCode)Enum.Parse(typeof(KeyCode), name.Replace(" ", "").Replace("ctrl", "control"), true);
		}

		internal static void Press(KeyCode key)
		{
			if (held.Add(key)) down.Add(key);
		}

		internal static void Release(KeyCode key)
		{
			if (held.Remove(key)) up.Add(key);
		}

		internal static void EndFrame()
		{
			down.Clear();
			up.Clear();
		}

		internal static void ResetState()
		{
			held.Clear();
			EndFrame();
			axes.Clear();
		}
	}

	public static class Screen
	{
		public static int width = 1920;
		public static int height = 1080;
		public static bool fullScreen;
		public static bool lockCursor;
		public static bool showCursor = true;

		internal static void ResetState()
		{
			width = 1920;
			height = 1080;
			fullScreen = false;
			lockCursor = false;
			showCursor = true;
		}
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, WindowsWebPlayer = 5, WindowsEditor = 7, LinuxPlayer = 13 }

	public static class Application
	{
		public static int loadedLevel;
		public static string loadedLevelName = "";
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;

		/// <summary>
		/// A PersistentData folder under the program's base directory, created on each read. Unity
		/// gives a per-user application data folder.
		/// </summary>
		public static string persistentDataPath
		{
			get
			{
				string path = Path.Combine(AppContext.BaseDirectory, "PersistentData");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		/// <summary>
		/// Only records the request in Host.Loads: no scene is loaded and no object is destroyed.
		/// The level name is cleared rather than set to the loaded scene's name as in Unity.
		/// </summary>
		public static void LoadLevel(int index)
		{
			Host.Loads.Add(index);
			loadedLevel = index;
			loadedLevelName = "";
		}

		public static void LoadLevel(string name)
		{
			Host.Loads.Add(name);
			loadedLevelName = name;
		}

		public static void LoadLevelAsync(int index) { LoadLevel(index); }
		public static void LoadLevelAsync(string name) { LoadLevel(name); }
		public static void Quit() { Host.QuitRequested = true; }

		internal static void ResetState()
		{
			loadedLevel = 0;
			loadedLevelName = "";
		}
	}

	public enum QualityLevel { Fastest, Fast, Simple, Good, Beautiful, Fantastic }

	public static class QualitySettings
	{
		public static QualityLevel currentLevel = QualityLevel.Good;

		internal static void ResetState() { currentLevel = QualityLevel.Good; }
	}
}
