// Stand-in for UnityEngine physics: Rigidbody motion, sphere/box colliders, overlap messages (collision and trigger), ray hits.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public class Rigidbody : Component
	{
		public float mass = 1f;
		public bool isKinematic;
		Vector3 vel;
		bool sleeping;

		public Vector3 velocity { get { return vel; } set { vel = value; sleeping = false; } }
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		/// <summary>
		/// The velocity changes at once here, while Unity applies an added force during the next
		/// physics step.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			float dt = Time.fixedDeltaTime;
			vel += mode == ForceMode.Force ? force * (dt / mass) : mode == ForceMode.Acceleration ? force * dt : mode == ForceMode.Impulse ? force / mass : force;
			sleeping = false;
		}
		public void Sleep() { sleeping = true; vel = Vector3.zero; }
		public void WakeUp() { sleeping = false; }
		public bool IsSleeping() { return sleeping; }
		/// <summary>
		/// Bodies move only by their velocity, with no gravity or drag. Unity applies gravity by
		/// default, plus drag.
		/// </summary>
		internal void Step(float dt) { if (!isKinematic && !sleeping) transform.position += vel * dt; }
	}

	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center = Vector3.zero;

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent) { var r = t.GetComponent<Rigidbody>(); if (r != null) return r; }
				return null;
			}
		}
		/// <summary>
		/// The hit's normal is left zero here, whereas Unity fills in the surface normal.
		/// </summary>
		public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			float d = Hit(ray);
			hit = new RaycastHit { collider = this, distance = d, point = ray.GetPoint(d) };
			return d >= 0 && d <= maxDistance;
		}
		internal abstract float Hit(Ray ray); // distance along the ray, or -1
		internal Vector3 worldCenter { get { return transform.TransformPoint(center); } }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal float worldRadius { get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); } }
		internal override float Hit(Ray ray)
		{
			Vector3 oc = ray.origin - worldCenter;
			float b = Vector3.Dot(oc, ray.direction), c = Vector3.Dot(oc, oc) - worldRadius * worldRadius, disc = b * b - c;
			if (disc < 0) return -1;
			float t = -b - Mathf.Sqrt(disc);
			// A ray that starts inside the sphere reports its far side here, whereas Unity's
			// raycasts do not detect a collider that contains their origin.
			if (t < 0) t = -b + Mathf.Sqrt(disc);
			return t < 0 ? -1 : t;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override float Hit(Ray ray)
		{
			// Slab test in the box's local space: points along the ray map to points along the local ray at the same parameter.
			Vector3 o = transform.InverseTransformPoint(ray.origin), d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
			float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float lo = center[i] - size[i] / 2, hi = center[i] + size[i] / 2;
				if (Mathf.Abs(d[i]) < 1e-9f) { if (o[i] < lo || o[i] > hi) return -1; continue; }
				float t1 = (lo - o[i]) / d[i], t2 = (hi - o[i]) / d[i];
				tMin = Mathf.Max(tMin, Mathf.Min(t1, t2)); tMax = Mathf.Min(tMax, Mathf.Max(t1, t2));
			}
			if (tMax < tMin || tMax < 0) return -1;
			return tMin >= 0 ? tMin : tMax;
		}
		internal Vector3 Closest(Vector3 p)
		{
			Vector3 l = transform.InverseTransformPoint(p);
			for (int i = 0; i < 3; i++) l[i] = Mathf.Clamp(l[i], center[i] - size[i] / 2, center[i] + size[i] / 2);
			return transform.TransformPoint(l);
		}
		internal void WorldBounds(out Vector3 min, out Vector3 max)
		{
			min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue); max = -min;
			for (int i = 0; i < 8; i++)
			{
				Vector3 w = transform.TransformPoint(center + new Vector3(((i & 1) - 0.5f) * size.x, ((i >> 1 & 1) - 0.5f) * size.y, ((i >> 2 & 1) - 0.5f) * size.z));
				for (int k = 0; k < 3; k++) { min[k] = Mathf.Min(min[k], w[k]); max[k] = Mathf.Max(max[k], w[k]); }
			}
		}
	}

	public struct ContactPoint { public Vector3 point, normal; public Collider thisCollider, otherCollider; }

	public class Collision
	{
		public GameObject gameObject;
		public Transform transform;
		public Collider collider;
		public Rigidbody rigidbody;
		public ContactPoint[] contacts;
		public Vector3 relativeVelocity;
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 GetPoint(float distance) { return origin + direction * distance; }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
	}

	public static class Physics
	{
		static Dictionary<(int, int), (Collider, Collider, bool)> touching = new Dictionary<(int, int), (Collider, Collider, bool)>();

		internal static void Reset() { touching.Clear(); }
		internal static List<Collider> Colliders()
		{
			var list = new List<Collider>();
			foreach (GameObject go in Engine.AllObjects())
				if (go.activeInHierarchy) foreach (Component c in go.components) if (c is Collider col && col.enabled) list.Add(col);
			return list;
		}

		// Nearest enabled collider on the ray within maxDistance.
		internal static bool Raycast(Ray ray, out RaycastHit best, float maxDistance)
		{
			best = new RaycastHit { distance = float.MaxValue };
			bool any = false;
			foreach (Collider c in Colliders())
				if (c.Raycast(ray, out RaycastHit h, maxDistance) && h.distance < best.distance) { best = h; any = true; }
			return any;
		}

		// One physics step: move bodies by their velocity, then send collision/trigger messages for pairs that overlap.
		internal static void Step(float dt)
		{
			foreach (GameObject go in Engine.AllObjects())
				if (go.activeInHierarchy) foreach (Component c in go.components) if (c is Rigidbody r) r.Step(dt);
			List<Collider> cols = Colliders();
			List<Rigidbody> bodies = cols.Select(c => c.attachedRigidbody).ToList();
			var now = new Dictionary<(int, int), (Collider, Collider, bool)>();
			var messages = new List<Action>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider a = cols[i], b = cols[j];
					Rigidbody ra = bodies[i], rb = bodies[j];
					if ((ra == null && rb == null) || ra == rb) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					if (!trigger && (ra == null || ra.isKinematic) && (rb == null || rb.isKinematic)) continue;
					if (!Overlap(a, b, out Vector3 point)) continue;
					var key = (a.GetInstanceID(), b.GetInstanceID());
					bool was = touching.ContainsKey(key);
					now[key] = (a, b, trigger);
					if (trigger)
					{
						string m = was ? "OnTriggerStay" : "OnTriggerEnter";
						messages.Add(() => { Engine.SendAll(a.gameObject, m, b); Engine.SendAll(b.gameObject, m, a); });
					}
					else if (!was)
					{
						Vector3 va = ra == null ? Vector3.zero : ra.velocity, vb = rb == null ? Vector3.zero : rb.velocity;
						// Only this velocity mirror is applied: two moving bodies pass through
						// each other and nothing is pushed apart, unlike Unity's solver.
						if (rb == null || rb.isKinematic) Bounce(ra, a, point); else if (ra == null || ra.isKinematic) Bounce(rb, b, point);
						// Only OnCollisionEnter is sent. The OnCollisionStay and OnCollisionExit
						// messages that Unity also sends never occur here.
						messages.Add(() => { Engine.SendAll(a.gameObject, "OnCollisionEnter", Hit(a, b, rb, point, va - vb)); Engine.SendAll(b.gameObject, "OnCollisionEnter", Hit(b, a, ra, point, vb - va)); });
					}
				}
			foreach (var pair in touching)
				if (!now.ContainsKey(pair.Key) && pair.Value.Item3 && pair.Value.Item1 != null && pair.Value.Item2 != null)
				{
					var (a, b, _) = pair.Value;
					messages.Add(() => { Engine.SendAll(a.gameObject, "OnTriggerExit", b); Engine.SendAll(b.gameObject, "OnTriggerExit", a); });
				}
			touching = now;
			foreach (Action m in messages) m();
		}

		// A body that meets a collider with no moving body (a wall, a shield) bounces off it: its velocity is mirrored about the contact normal.
		static void Bounce(Rigidbody r, Collider c, Vector3 point)
		{
			Vector3 n = (c.worldCenter - point).normalized;
			float d = Vector3.Dot(r.velocity, n);
			if (d < 0) r.velocity -= 2 * d * n;
		}

		static Collision Hit(Collider self, Collider other, Rigidbody otherBody, Vector3 point, Vector3 relVel)
		{
			return new Collision
			{
				gameObject = other.gameObject, transform = other.transform, collider = other, rigidbody = otherBody, relativeVelocity = relVel,
				contacts = new[] { new ContactPoint { point = point, normal = (self.worldCenter - other.worldCenter).normalized, thisCollider = self, otherCollider = other } }
			};
		}

		static bool Overlap(Collider a, Collider b, out Vector3 point)
		{
			if (a is SphereCollider sa && b is SphereCollider sb)
			{
				Vector3 d = sb.worldCenter - sa.worldCenter;
				float ra = sa.worldRadius, rb = sb.worldRadius, dist = d.magnitude;
				point = sa.worldCenter + d.normalized * (ra - (ra + rb - dist) / 2);
				return dist < ra + rb;
			}
			if (a is BoxCollider && b is SphereCollider) return Overlap(b, a, out point);
			if (a is SphereCollider s && b is BoxCollider box)
			{
				point = box.Closest(s.worldCenter);
				return (point - s.worldCenter).magnitude < s.worldRadius;
			}
			// Two boxes are compared by their world-axis bounds, so rotated boxes can count as
			// overlapping where Unity's exact test would not.
			var ba = (BoxCollider)a; var bb = (BoxCollider)b;
			ba.WorldBounds(out Vector3 minA, out Vector3 maxA); bb.WorldBounds(out Vector3 minB, out Vector3 maxB);
			Vector3 lo = minA, hi = maxA;
			for (int k = 0; k < 3; k++) { lo[k] = Mathf.Max(minA[k], minB[k]); hi[k] = Mathf.Min(maxA[k], maxB[k]); }
			point = (lo + hi) / 2;
			return lo.x < hi.x && lo.y < hi.y && lo.z < hi.z;
		}
	}
}
