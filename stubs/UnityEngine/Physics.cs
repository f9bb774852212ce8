// Plain stand-in for the engine's physics: rigidbodies integrated without gravity or collisions, a flat terrain and rays that hit it.
using System;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

	public class Rigidbody : Component
	{
		Vector3 m_Force, m_Acceleration;

		public Vector3 velocity { get; set; }
		public float mass { get; set; } = 1f;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }

		// Force and Acceleration act over the next step; Impulse and VelocityChange at once.
		public void AddForce(Vector3 force, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force: m_Force = m_Force + force; break;
				case ForceMode.Acceleration: m_Acceleration = m_Acceleration + force; break;
				case ForceMode.Impulse: velocity = velocity + force * (1f / mass); break;
				case ForceMode.VelocityChange: velocity = velocity + force; break;
			}
		}

		// As the engine: pushed away from the explosion centre lowered by upwardsModifier, falling off
		// linearly to nothing at radius (a radius of 0 means no limit).
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
		{
			Vector3 p = position, d = p - explosionPosition;
			float dist = (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
			if (explosionRadius > 0f && dist >= explosionRadius) return;
			float magnitude = explosionRadius > 0f ? explosionForce * (1f - dist / explosionRadius) : explosionForce;
			Vector3 dir = p - new Vector3(explosionPosition.x, explosionPosition.y - upwardsModifier, explosionPosition.z);
			float len = (float)Math.Sqrt(dir.x * dir.x + dir.y * dir.y + dir.z * dir.z);
			if (len == 0f || magnitude <= 0f) return;
			AddForce(dir * (magnitude / len), mode);
		}

		internal static void Step(float dt)
		{
			foreach (Rigidbody r in Host.All<Rigidbody>().ToList())
			{
				if (r == null) continue;
				if (r.mass > 0f) r.velocity = r.velocity + r.m_Force * (dt / r.mass);
				r.velocity = r.velocity + r.m_Acceleration * dt;
				r.m_Force = new Vector3(0f, 0f, 0f); r.m_Acceleration = new Vector3(0f, 0f, 0f);
				r.transform.position = r.transform.position + r.velocity * dt;
			}
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	// Flat: the height below any point is 0 (relative to the terrain, as the engine's SampleHeight).
	public class Terrain : Component
	{
		public static Terrain activeTerrain { get { return Host.All<Terrain>().FirstOrDefault(); } }

		public float SampleHeight(Vector3 worldPosition) { return 0f; }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Transform transform { get; internal set; }
	}

	public struct LayerMask
	{
		public int value { get; set; }
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int intVal) { return new LayerMask { value = intVal }; }
	}

	public static class Physics
	{
		// Only the active terrain's plane is there to hit, from above; the layer mask is not consulted.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = default(RaycastHit);
			Terrain terrain = Terrain.activeTerrain;
			if (terrain == null) return false;
			float len = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y + direction.z * direction.z);
			if (len == 0f) return false;
			Vector3 dir = direction * (1f / len);
			float planeY = terrain.transform.position.y;
			if (dir.y >= 0f || origin.y < planeY) return false;
			float t = (origin.y - planeY) / -dir.y;
			if (t > distance) return false;
			hitInfo.point = new Vector3(origin.x + dir.x * t, planeY, origin.z + dir.z * t);
			hitInfo.normal = new Vector3(0f, 1f, 0f);
			hitInfo.distance = t;
			hitInfo.transform = terrain.transform;
			return true;
		}
	}
}
