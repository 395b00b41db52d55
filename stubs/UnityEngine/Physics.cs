// Stand-in for the Unity engine's physics: colliders with world bounds, rigidbodies whose forces
// change their velocities, the contact data the host delivers, and raycasts against collider bounds.
// Nothing is simulated: the host delivers contacts and triggers.
using System;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezeRotation = 112, FreezeAll = 126
	}

	public enum ConfigurableJointMotion { Limited = 1 }

	public class PhysicMaterial : Object { }

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public PhysicMaterial material;

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody rb = t.GetComponent<Rigidbody>();
					if (rb != null) return rb;
				}
				return null;
			}
		}

		/// <summary>The world box around the collider's local box, turned and scaled with its object.</summary>
		public Bounds bounds
		{
			get
			{
				Bounds local = LocalBounds();
				Vector3 vMin = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), vMax = -vMin;
				for (int i = 0; i < 8; i++)
				{
					Vector3 corner = local.center + Vector3.Scale(local.extents, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
					Vector3 p = transform.TransformPoint(corner);
					vMin = new Vector3(Math.Min(vMin.x, p.x), Math.Min(vMin.y, p.y), Math.Min(vMin.z, p.z));
					vMax = new Vector3(Math.Max(vMax.x, p.x), Math.Max(vMax.y, p.y), Math.Max(vMax.z, p.z));
				}
				return new Bounds((vMin + vMax) * 0.5f, vMax - vMin);
			}
		}

		internal virtual Bounds LocalBounds() { return new Bounds(Vector3.zero, Vector3.one); }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Bounds LocalBounds() { return new Bounds(center, size); }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal override Bounds LocalBounds() { return new Bounds(center, Vector3.one * radius * 2); }
	}

	/// <summary>
	/// Its bounds come from the base unit box around the object's origin, not from a mesh as in
	/// Unity.
	/// </summary>
	public class MeshCollider : Collider { }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1;
		public float drag;
		public float angularDrag = 0.05f;
		public bool isKinematic;
		public bool useGravity = true;
		public RigidbodyConstraints constraints;

		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		/// <summary>
		/// Changes velocity at once, by force times the fixed step over mass, and ignores
		/// constraints; Unity applies forces at the next physics step.
		/// </summary>
		public void AddForce(Vector3 force) { if (!isKinematic) velocity += force * (Time.fixedDeltaTime / mass); }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
		/// <summary>
		/// Divides by mass, where Unity uses the body's inertia tensor.
		/// </summary>
		public void AddTorque(Vector3 torque) { if (!isKinematic) angularVelocity += torque * (Time.fixedDeltaTime / mass); }
		public void AddTorque(float x, float y, float z) { AddTorque(new Vector3(x, y, z)); }
	}

	public class ConfigurableJoint : Component
	{
		public ConfigurableJointMotion angularXMotion, angularZMotion;
	}

	public struct ContactPoint
	{
		public Vector3 point, normal;
	}

	/// <summary>Built by the host for each contact it delivers.</summary>
	public class Collision
	{
		public Collider collider;
		public Vector3 relativeVelocity;
		public Vector3 impactForceSum;
		public ContactPoint[] contacts = new ContactPoint[0];

		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		/// <summary>
		/// Throws when nothing was hit and never gives a rigidbody's transform; Unity gives the
		/// attached rigidbody's transform if there is one, and null for no hit.
		/// </summary>
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray.origin, ray.direction, out hit, float.PositiveInfinity); }

		/// <summary>Nearest hit on the bounds of enabled colliders, skipping the Ignore Raycast layer (2) and, as in Unity, colliders the ray starts inside.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit();
			hit.distance = float.PositiveInfinity;
			direction = direction.normalized;
			foreach (GameObject go in Host.s_Objects.ToArray())
			{
				if (!go.m_bActive || go.layer == 2) continue;
				foreach (Collider c in go.GetComponents<Collider>())
				{
					if (!c.enabled) continue;
					Bounds b = c.bounds;
					float tNear = 0, tFar = distance;
					int iAxis = -1;
					bool bMiss = false;
					for (int a = 0; a < 3 && !bMiss; a++)
					{
						float o = a == 0 ? origin.x : a == 1 ? origin.y : origin.z;
						float d = a == 0 ? direction.x : a == 1 ? direction.y : direction.z;
						float lo = a == 0 ? b.min.x : a == 1 ? b.min.y : b.min.z;
						float hi = a == 0 ? b.max.x : a == 1 ? b.max.y : b.max.z;
						if (Math.Abs(d) < 1e-8f) { bMiss = o < lo || o > hi; continue; }
						float t1 = (lo - o) / d, t2 = (hi - o) / d;
						if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
						if (t1 > tNear) { tNear = t1; iAxis = a; }
						tFar = Math.Min(tFar, t2);
						bMiss = tNear > tFar;
					}
					if (bMiss || iAxis < 0 || tNear >= hit.distance) continue;
					hit.distance = tNear;
					hit.point = origin + direction * tNear;
					hit.collider = c;
					hit.normal = new Vector3(iAxis == 0 ? -Math.Sign(direction.x) : 0, iAxis == 1 ? -Math.Sign(direction.y) : 0, iAxis == 2 ? -Math.Sign(direction.z) : 0);
				}
			}
			return hit.collider != null;
		}
	}
}
