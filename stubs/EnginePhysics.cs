// Stand-in for the Unity engine (UnityEngine): box and sphere colliders, ray casts and rigidbodies
// that move by their velocity and report new overlaps, written from the game's scripts. No gravity,
// no forces, no response to contact.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		internal bool Usable { get { return enabled && gameObject.activeInHierarchy; } }

		// Distance along the ray to the surface, or -1; a ray that starts inside does not hit.
		internal virtual float Cast(Ray ray, out Vector3 normal)
		{
			normal = Vector3.zero;
			return -1f;
		}

		internal virtual void Bounds(out Vector3 min, out Vector3 max) { min = max = transform.position; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override float Cast(Ray ray, out Vector3 normal)
		{
			normal = Vector3.zero;
			Vector3 o = transform.InverseTransformPoint(ray.origin) - center;
			Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - center - o;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			int axis = -1;
			for (int i = 0; i < 3; i++)
			{
				float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
				float half = (i == 0 ? size.x : i == 1 ? size.y : size.z) * 0.5f;
				if (Math.Abs(di) < 1e-9f)
				{
					if (oi < -half || oi > half)
					{
						return -1f;
					}
					continue;
				}
				float t1 = (-half - oi) / di, t2 = (half - oi) / di;
				if (Math.Min(t1, t2) > near)
				{
					near = Math.Min(t1, t2);
					axis = i;
				}
				far = Math.Min(far, Math.Max(t1, t2));
			}
			if (near > far || near < 0f || axis < 0)
			{
				return -1f;
			}
			float sign = (axis == 0 ? d.x : axis == 1 ? d.y : d.z) > 0f ? -1f : 1f;
			normal = transform.rotation * new Vector3(axis == 0 ? sign : 0f, axis == 1 ? sign : 0f, axis == 2 ? sign : 0f);
			return near;
		}

		internal override void Bounds(out Vector3 min, out Vector3 max)
		{
			min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			max = -min;
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
				Vector3 p = transform.TransformPoint(center + Vector3.Scale(corner, size));
				min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
				max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
			}
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		float WorldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			}
		}

		internal override float Cast(Ray ray, out Vector3 normal)
		{
			normal = Vector3.zero;
			Vector3 c = transform.TransformPoint(center);
			float r = WorldRadius;
			Vector3 oc = ray.origin - c;
			float b = Vector3.Dot(oc, ray.direction), q = oc.sqrMagnitude - r * r;
			if (q < 0f || b * b - q < 0f)
			{
				return -1f;
			}
			float t = -b - Mathf.Sqrt(b * b - q);
			if (t < 0f)
			{
				return -1f;
			}
			normal = (ray.GetPoint(t) - c).normalized;
			return t;
		}

		internal override void Bounds(out Vector3 min, out Vector3 max)
		{
			Vector3 c = transform.TransformPoint(center), r = Vector3.one * WorldRadius;
			min = c - r;
			max = c + r;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform { get { return collider.transform; } }
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		/// <summary>
		/// Without a mask this overload tests every layer (-1), while Unity's default mask leaves
		/// out the Ignore Raycast layer.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity, -1); }

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Raycast(ray, out hitInfo, distance, -1); }

		// The nearest hit among the active colliders on the layers of the mask.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float best = distance;
			foreach (Collider c in Colliders())
			{
				Vector3 normal = Vector3.zero;
				float t = ((layerMask >> c.gameObject.layer) & 1) != 0 ? c.Cast(ray, out normal) : -1f;
				if (t >= 0f && t <= best)
				{
					best = t;
					hitInfo = new RaycastHit { collider = c, point = ray.GetPoint(t), normal = normal, distance = t };
				}
			}
			return hitInfo.collider != null;
		}

		public static void IgnoreLayerCollision(int layer1, int layer2)
		{
			World.ignoredLayers.Add(Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2));
		}

		static List<Collider> Colliders()
		{
			List<Collider> found = new List<Collider>();
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
			{
				if (((Collider)o).Usable)
				{
					found.Add((Collider)o);
				}
			}
			return found;
		}

		// One fixed step: bodies move by their velocity, then each new overlap of a moving body's
		// collider with another is reported to the scripts of both objects.
		internal static void Step()
		{
			List<Collider> colliders = Colliders();
			HashSet<long> now = new HashSet<long>();
			foreach (Object o in Object.FindObjectsOfType(typeof(Rigidbody)))
			{
				Rigidbody body = (Rigidbody)o;
				// Kinematic bodies are skipped whole, so their colliders raise no contact messages
				// here, while Unity still reports trigger contacts for kinematic bodies.
				if (body.isKinematic)
				{
					continue;
				}
				body.transform.position += body.velocity * Time.fixedDeltaTime;
				foreach (Collider mine in body.GetComponentsInChildren<Collider>())
				{
					foreach (Collider other in colliders)
					{
						if (!mine.Usable || !other.Usable || other.transform.root == body.transform.root || !Overlap(mine, other)
							|| World.ignoredLayers.Contains(Math.Min(mine.gameObject.layer, other.gameObject.layer) * 32 + Math.Max(mine.gameObject.layer, other.gameObject.layer)))
						{
							continue;
						}
						long key = (long)mine.GetHashCode() << 32 | (uint)other.GetHashCode();
						now.Add(key);
						if (World.contacts.Contains(key))
						{
							continue;
						}
						// Only Enter messages are sent here, while Unity also sends Stay and Exit
						// messages for ongoing and ended contacts.
						if (mine.isTrigger || other.isTrigger)
						{
							mine.gameObject.SendMessage("OnTriggerEnter", other);
							other.gameObject.SendMessage("OnTriggerEnter", mine);
						}
						else
						{
							mine.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = other });
							other.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = mine });
						}
					}
				}
			}
			World.contacts.Clear();
			World.contacts.UnionWith(now);
		}

		static bool Overlap(Collider a, Collider b)
		{
			Vector3 minA, maxA, minB, maxB;
			a.Bounds(out minA, out maxA);
			b.Bounds(out minB, out maxB);
			// Overlap is tested on world axis-aligned bounds, so a rotated box or a sphere counts
			// as touching near its corners, while Unity tests the exact shapes.
			return minA.x <= maxB.x && minB.x <= maxA.x && minA.y <= maxB.y && minB.y <= maxA.y && minA.z <= maxB.z && minB.z <= maxA.z;
		}
	}
}
