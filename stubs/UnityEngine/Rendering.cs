// Plain stand-in for the engine's drawing data: renderers, materials, textures (real PNG encoding), cameras, particles, gizmos, Debug and attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	// One material of its own per renderer (a copy made by Instantiate gets copies); material is materials[0].
	public class Renderer : Component
	{
		Material[] m_Materials = { new Material() };

		public Material material { get { return m_Materials[0]; } set { m_Materials[0] = value; } }
		public Material[] materials { get { return (Material[])m_Materials.Clone(); } set { m_Materials = (Material[])value.Clone(); } }

		internal override void Cloned() { m_Materials = m_Materials.Select(m => new Material(m)).ToArray(); }
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public Material() { colors["_Color"] = new Color(1f, 1f, 1f, 1f); }
		public Material(Material source)
		{
			name = source.name; mainTexture = source.mainTexture;
			colors = new Dictionary<string, Color>(source.colors); offsets = new Dictionary<string, Vector2>(source.offsets);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get; set; }

		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
		public Color GetColor(string propertyName) { Color c; colors.TryGetValue(propertyName, out c); return c; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
		public Vector2 GetTextureOffset(string propertyName) { Vector2 v; offsets.TryGetValue(propertyName, out v); return v; }
	}

	public class Texture : Object
	{
		public virtual int width { get { return 0; } }
		public virtual int height { get { return 0; } }
	}

	// Pixels run left to right, bottom row first, as the engine's.
	public class Texture2D : Texture
	{
		readonly int m_Width, m_Height;
		Color[] m_Pixels;

		public Texture2D(int width, int height) { m_Width = width; m_Height = height; }

		public override int width { get { return m_Width; } }
		public override int height { get { return m_Height; } }
		Color[] Pixels { get { return m_Pixels ?? (m_Pixels = new Color[m_Width * m_Height]); } }

		public void ReadPixels(Rect source, int destX, int destY)
		{
			RenderTexture rt = RenderTexture.active;
			// With no active render texture this stub leaves the pixels unchanged, unlike the
			// engine, which then reads from the screen.
			if (rt == null) return;
			int sx = (int)source.x, sy = (int)source.y, w = (int)source.width, h = (int)source.height;
			for (int j = 0; j < h; j++)
				for (int i = 0; i < w; i++)
				{
					int x = sx + i, y = sy + j;
					int dx = destX + i, dy = destY + j;
					if (x >= 0 && y >= 0 && x < rt.width && y < rt.height && dx < m_Width && dy < m_Height) Pixels[dy * m_Width + dx] = rt.pixels[y * rt.width + x];
				}
		}

		/// <summary>
		/// Does nothing in this stub, unlike the engine, where Apply uploads changed pixels to the
		/// GPU; here pixels written by ReadPixels are seen by EncodeToPNG at once.
		/// </summary>
		public void Apply() { }

		// 8-bit RGBA, top row first, no filtering, zlib-compressed IDAT.
		public byte[] EncodeToPNG()
		{
			byte[] raw = new byte[m_Height * (m_Width * 4 + 1)];
			int k = 0;
			for (int y = m_Height - 1; y >= 0; y--)
			{
				raw[k++] = 0;
				for (int x = 0; x < m_Width; x++)
				{
					Color c = Pixels[y * m_Width + x];
					raw[k++] = ToByte(c.r); raw[k++] = ToByte(c.g); raw[k++] = ToByte(c.b); raw[k++] = ToByte(c.a);
				}
			}
			MemoryStream z = new MemoryStream();
			using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Fastest, true)) zs.Write(raw, 0, raw.Length);
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			byte[] ihdr = new byte[13];
			BigEndian(ihdr, 0, (uint)m_Width); BigEndian(ihdr, 4, (uint)m_Height);
			ihdr[8] = 8; ihdr[9] = 6;
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static byte ToByte(float v) { return (byte)Math.Round(Math.Max(0f, Math.Min(1f, v)) * 255f); }

		static void BigEndian(byte[] b, int at, uint v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] head = new byte[8];
			BigEndian(head, 0, (uint)data.Length);
			Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			uint crc = Crc(0xFFFFFFFFu, head, 4, 4);
			crc = Crc(crc, data, 0, data.Length) ^ 0xFFFFFFFFu;
			byte[] tail = new byte[4];
			BigEndian(tail, 0, crc);
			s.Write(tail, 0, 4);
		}

		static uint Crc(uint crc, byte[] b, int at, int count)
		{
			for (int i = at; i < at + count; i++)
			{
				crc ^= b[i];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
			}
			return crc;
		}
	}

	public class RenderTexture : Texture
	{
		readonly int m_Width, m_Height;
		internal Color[] pixels;

		public RenderTexture(int width, int height, int depth) { m_Width = width; m_Height = height; pixels = new Color[width * height]; }

		public override int width { get { return m_Width; } }
		public override int height { get { return m_Height; } }

		public static RenderTexture active { get; set; }

		internal static void ResetState() { active = null; }
	}

	public class Camera : Behaviour
	{
		public static Camera main { get { return Host.All<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); } }

		public float nearClipPlane { get; set; } = 0.3f;
		public float fieldOfView { get; set; } = 60f;
		/// <summary>
		/// Read-only and taken from the screen size in this stub, whereas in the engine aspect can
		/// also be set.
		/// </summary>
		public float aspect { get { return Screen.width / (float)Screen.height; } }
		public float[] layerCullDistances = new float[32];

		// x, y in viewport units (0..1 from the bottom left), z the distance in front of the camera.
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float halfH = position.z * (float)Math.Tan(fieldOfView * 0.5f * Math.PI / 180.0), halfW = halfH * aspect;
			Transform t = transform;
			return t.position + t.right * ((position.x * 2f - 1f) * halfW) + t.up * ((position.y * 2f - 1f) * halfH) + t.forward * position.z;
		}
	}

	public class Projector : Behaviour
	{
		Material m_Material;
		public Material material { get { if (m_Material == null) m_Material = new Material(); return m_Material; } set { m_Material = value; } }
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public float minEmission, maxEmission;
		public Vector3 localVelocity, worldVelocity;
	}

	public class ParticleAnimator : Component
	{
		public Vector3 force;
		public float sizeGrow;
	}

	public class GizmoDraw
	{
		public string kind;
		public Vector3 a, b;
		public float radius;
		public Color color;
	}

	// Records what is drawn (DrawLine: a to b; DrawCube: centre a, size b; DrawSphere: centre a, radius).
	public static class Gizmos
	{
		internal static readonly List<GizmoDraw> drawn = new List<GizmoDraw>();

		public static Color color { get; set; } = new Color(1f, 1f, 1f, 1f);

		public static void DrawLine(Vector3 from, Vector3 to) { drawn.Add(new GizmoDraw { kind = "Line", a = from, b = to, color = color }); }
		public static void DrawCube(Vector3 center, Vector3 size) { drawn.Add(new GizmoDraw { kind = "Cube", a = center, b = size, color = color }); }
		public static void DrawSphere(Vector3 center, float radius) { drawn.Add(new GizmoDraw { kind = "Sphere", a = center, radius = radius, color = color }); }

		internal static void ResetState() { drawn.Clear(); color = new Color(1f, 1f, 1f, 1f); }
	}

	public static class Debug
	{
		/// <summary>
		/// Written to standard output in this stub, with warnings and errors marked only by a text
		/// prefix, rather than to the engine's console.
		/// </summary>
		public static void Log(object message) { Console.Out.WriteLine(Text(message)); }
		public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + Text(message)); }
		public static void LogError(object message) { Console.Out.WriteLine("Error: " + Text(message)); }
		/// <summary>
		/// These two draw nothing in this stub, unlike the engine, where they draw lines in the
		/// Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }

		static string Text(object message) { return message == null ? "Null" : message.ToString(); }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute { }
}
