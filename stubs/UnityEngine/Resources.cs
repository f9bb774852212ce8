// Plain stand-in for the engine's asset loading (Resources read from the shipped Resources folder), PlayerPrefs and ScriptableObject.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type); }
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
	}

	// .wav -> AudioClip (length from the header), .png -> Texture2D (size from the header),
	// .asset -> the requested ScriptableObject type with one `field: value` a line.
	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		internal static void ResetState() { cache.Clear(); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			string full = Path.Combine(Root, path.Replace('/', Path.DirectorySeparatorChar));
			string dir = Path.GetDirectoryName(full), stem = Path.GetFileName(full);
			if (!Directory.Exists(dir)) return null;
			foreach (string f in Directory.GetFiles(dir).OrderBy(x => x, StringComparer.Ordinal))
			{
				if (Path.GetFileNameWithoutExtension(f) != stem) continue;
				Object o = LoadFile(f, systemTypeInstance);
				if (o != null) return o;
			}
			return null;
		}

		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			string dir = Path.Combine(Root, path.Replace('/', Path.DirectorySeparatorChar));
			if (!Directory.Exists(dir)) return new Object[0];
			return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(x => x, StringComparer.Ordinal)
				.Select(f => LoadFile(f, systemTypeInstance)).Where(o => o != null).ToArray();
		}

		static Object LoadFile(string file, Type type)
		{
			type = type ?? typeof(Object);
			string ext = Path.GetExtension(file).ToLowerInvariant();
			Type made = ext == ".wav" ? typeof(AudioClip) : ext == ".png" ? typeof(Texture2D)
				: ext == ".asset" && typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(ScriptableObject) ? type : null;
			if (made == null || !type.IsAssignableFrom(made)) return null;
			Object o;
			if (cache.TryGetValue(file, out o) && o != null && type.IsInstanceOfType(o)) return o;
			o = made == typeof(AudioClip) ? ReadWav(file) : made == typeof(Texture2D) ? (Object)ReadPng(file) : ReadAsset(file, type);
			o.name = Path.GetFileNameWithoutExtension(file);
			cache[file] = o;
			return o;
		}

		static AudioClip ReadWav(string file)
		{
			byte[] b = File.ReadAllBytes(file);
			int channels = 1, rate = 0, bits = 16, data = 0;
			for (int p = 12; p + 8 <= b.Length;)
			{
				string id = Encoding.ASCII.GetString(b, p, 4);
				int size = BitConverter.ToInt32(b, p + 4);
				if (id == "fmt " && p + 24 <= b.Length)
				{
					channels = BitConverter.ToInt16(b, p + 10);
					rate = BitConverter.ToInt32(b, p + 12);
					bits = BitConverter.ToInt16(b, p + 22);
				}
				else if (id == "data") data = size;
				p += 8 + size + (size & 1);
			}
			int frame = Math.Max(1, channels * bits / 8);
			return AudioClip.Create(Path.GetFileNameWithoutExtension(file), data / frame, channels, rate, false);
		}

		static Texture2D ReadPng(string file)
		{
			byte[] b = new byte[24];
			using (FileStream s = File.OpenRead(file)) s.ReadExactly(b, 0, Math.Min(24, (int)s.Length));
			Func<int, int> be = i => (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3];
			return new Texture2D(be(16), be(20));
		}

		static Object ReadAsset(string file, Type type)
		{
			ScriptableObject o = ScriptableObject.CreateInstance(type);
			string dir = Path.GetDirectoryName(file);
			foreach (string line in File.ReadAllLines(file))
			{
				int c = line.IndexOf(':');
				if (c <= 0) continue;
				FieldInfo f = type.GetField(line.Substring(0, c).Trim(), BindingFlags.Public | BindingFlags.Instance);
				if (f == null) continue;
				string v = line.Substring(c + 1).Trim();
				Type ft = f.FieldType;
				if (ft == typeof(float)) f.SetValue(o, float.Parse(v, CultureInfo.InvariantCulture));
				else if (ft == typeof(int)) f.SetValue(o, int.Parse(v, CultureInfo.InvariantCulture));
				else if (ft == typeof(bool)) f.SetValue(o, v == "1" || v.Equals("true", StringComparison.OrdinalIgnoreCase));
				else if (ft == typeof(string)) f.SetValue(o, v.Length >= 2 && v[0] == '"' && v[v.Length - 1] == '"' ? v.Substring(1, v.Length - 2) : v);
				else if (ft.IsArray && ft.GetElementType().IsAssignableFrom(typeof(Texture2D)))
				{
					Texture2D[] t = v.Split(',').Select(n => n.Trim()).Where(n => n.Length > 0)
						.Select(n => Path.Combine(dir, n.EndsWith(".png", StringComparison.OrdinalIgnoreCase) ? n : n + ".png"))
						.Select(p => File.Exists(p) ? (Texture2D)LoadFile(p, typeof(Texture2D)) : null).ToArray();
					Array a = Array.CreateInstance(ft.GetElementType(), t.Length);
					Array.Copy(t, a, t.Length);
					f.SetValue(o, a);
				}
			}
			return o;
		}
	}

	// Kept in memory; read lazily from and written by Save() to PlayerPrefs.txt under persistentDataPath.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, object> Prefs
		{
			get
			{
				if (prefs != null) return prefs;
				prefs = new Dictionary<string, object>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						string[] p = line.Split('\t');
						if (p.Length != 3) continue;
						string key = Unescape(p[0]), v = Unescape(p[2]);
						if (p[1] == "int") prefs[key] = int.Parse(v, CultureInfo.InvariantCulture);
						else if (p[1] == "float") prefs[key] = float.Parse(v, CultureInfo.InvariantCulture);
						else prefs[key] = v;
					}
				return prefs;
			}
		}

		internal static void ResetState()
		{
			prefs = null;
			if (File.Exists(FilePath)) File.Delete(FilePath);
		}

		static T Get<T>(string key, T defaultValue)
		{
			object v;
			return Prefs.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
		}

		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Prefs[key] = value; }
		public static void SetFloat(string key, float value) { Prefs[key] = value; }
		public static void SetString(string key, string value) { Prefs[key] = value ?? ""; }
		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { Prefs.Remove(key); }
		public static void DeleteAll() { Prefs.Clear(); }

		public static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in Prefs)
			{
				string type = kv.Value is int ? "int" : kv.Value is float ? "float" : "string";
				string v = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(Escape(kv.Key)).Append('\t').Append(type).Append('\t').Append(Escape(v)).Append('\n');
			}
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			File.WriteAllText(FilePath, sb.ToString());
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}
	}
}
