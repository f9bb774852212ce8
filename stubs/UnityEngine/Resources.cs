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
			string ext = Path.GetExtension(file);
			Type made = ext == ".wav" ? typeof(AudioClip) : ext == ".png" ? typeof(Texture2D) : ext == ".asset" ? type : null;
			if (made == null || !type.IsAssignableFrom(made)) return null;
			Object o;
			if (cache.TryGetValue(file, out o)) return o;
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
			// Only the channel count, frequency and length come from the file; the sample data
			// itself is not read, unlike a clip the engine loads.
			return AudioClip.Create(Path.GetFileNameWithoutExtension(file), data / frame, channels, rate, false);
		}

		static Texture2D ReadPng(string file)
		{
			byte[] b = new byte[24];
			using (FileStream s = File.OpenRead(file)) s.ReadExactly(b, 0, Math.Min(24, (int)s.Length));
			Func<int, int> be = i => (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3];
			// Only the image size is read from the header; the pixel data is not decoded, so the
			// texture's pixels keep their default values, unlike the engine's loaded texture.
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
				if (ft == typeof(Texture2D[]))
					f.SetValue(o, v.Split(',').Select(n => (Texture2D)LoadFile(Path.Combine(dir, n.Trim()), typeof(Texture2D))).ToArray());
				else f.SetValue(o, Convert.ChangeType(v, ft, CultureInfo.InvariantCulture));
			}
			return o;
		}
	}

	// Kept in memory; read lazily from and written by Save() to PlayerPrefs.txt under persistentDataPath,
	// one `key<TAB>int|float<TAB>value` a line.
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
						if (p[1] == "int") prefs[p[0]] = int.Parse(p[2], CultureInfo.InvariantCulture);
						else prefs[p[0]] = float.Parse(p[2], CultureInfo.InvariantCulture);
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
		public static void SetInt(string key, int value) { Prefs[key] = value; }
		public static void SetFloat(string key, float value) { Prefs[key] = value; }
		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static void DeleteAll() { Prefs.Clear(); }

		public static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in Prefs)
			{
				string type = kv.Value is int ? "int" : "float";
				sb.Append(kv.Key).Append('\t').Append(type).Append('\t').Append(Convert.ToString(kv.Value, CultureInfo.InvariantCulture)).Append('\n');
			}
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			File.WriteAllText(FilePath, sb.ToString());
		}
	}
}
