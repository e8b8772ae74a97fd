// Stand-in for the Unity engine (UnityEngine): colliders, rigidbodies, contacts and the Physics queries
// (OverlapSphere, Raycast, SphereCast). Plain: it simulates no motion and finds no contacts itself; the queries test
// the collider shapes where their transforms put them, and the host delivers contacts with SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		// The shape in world space as a box (centre, rotation, half extents) rounded by a radius:
		// a sphere is a box of no extent rounded by its radius. A bare Collider is a point.
		internal virtual void Shape(out Vector3 centre, out Quaternion rotation, out Vector3 half, out float round)
		{
			centre = transform.position; rotation = transform.rotation; half = Vector3.zero; round = 0f;
		}

		// The body this collider belongs to: a Rigidbody on its object or the nearest one above it.
		internal Rigidbody body
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.gameObject.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public float radius { get; set; } = 0.5f;

		internal override void Shape(out Vector3 centre, out Quaternion rotation, out Vector3 half, out float round)
		{
			Vector3 s = transform.lossyScale;
			centre = transform.TransformPoint(center); rotation = transform.rotation; half = Vector3.zero;
			round = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public Vector3 size { get; set; } = Vector3.one;

		internal override void Shape(out Vector3 centre, out Quaternion rotation, out Vector3 half, out float round)
		{
			Vector3 s = transform.lossyScale;
			centre = transform.TransformPoint(center); rotation = transform.rotation; round = 0f;
			half = new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z)) * 0.5f;
		}
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	// Holds the body's settings; nothing moves it.
	public class Rigidbody : Component
	{
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public Vector3 velocity { get; set; }
		public float drag { get; set; }
		public RigidbodyConstraints constraints { get; set; }
	}

	public struct ContactPoint
	{
		public Vector3 point { get; private set; }
		public Vector3 normal { get; private set; }
		public ContactPoint(Vector3 point, Vector3 normal) : this() { this.point = point; this.normal = normal; }
	}

	// Made by the host when it delivers OnCollisionEnter/Stay/Exit: the collider that was touched and the contacts.
	public class Collision
	{
		public Collider collider { get; private set; }
		public ContactPoint[] contacts { get; private set; }
		public Rigidbody rigidbody { get { return collider != null ? collider.body : null; } }
		public Transform transform { get { return rigidbody != null ? rigidbody.transform : collider.transform; } }
		public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; } }

		public Collision(Collider collider, ContactPoint[] contacts = null)
		{
			this.collider = collider;
			this.contacts = contacts ?? new ContactPoint[0];
		}
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
		public Rigidbody rigidbody { get { return collider != null ? collider.body : null; } }
		public Transform transform { get { return rigidbody != null ? rigidbody.transform : collider != null ? collider.transform : null; } }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5, AllLayers = -1;

		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		// Triggers count too (Unity's default: queries hit triggers).
		static IEnumerable<Collider> Colliders(int layerMask)
		{
			foreach (GameObject go in GameObject.all.ToArray())
				if (go.activeInHierarchy && (layerMask & (1 << go.layer)) != 0)
					foreach (Component c in go.components.ToArray())
						if (c is Collider && ((Collider)c).enabled && !c.destroyed) yield return (Collider)c;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			List<Collider> found = new List<Collider>();
			RaycastHit hit;
			foreach (Collider c in Colliders(layerMask))
				if (Sweep(c, position, Vector3.up, radius, 0f, out hit) < 0) found.Add(c);
			return found.ToArray();
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return SphereCast(origin, 0f, direction, out hitInfo, distance, layerMask);
		}

		// The nearest collider that a sphere moved from origin along direction touches within distance. As in Unity,
		// colliders that the ray starts inside (the sphere starts overlapping) are not hit.
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			if (direction.sqrMagnitude == 0f) return false;
			direction = direction.normalized;
			double best = double.PositiveInfinity;
			RaycastHit hit;
			foreach (Collider c in Colliders(layerMask))
			{
				double t = Sweep(c, origin, direction, radius, distance, out hit);
				if (t >= 0 && t < best) { best = t; hitInfo = hit; }
			}
			return best < double.PositiveInfinity;
		}

		// How far a sphere of the given radius (0 for a ray) goes from origin along the unit direction before it first
		// touches the collider, filling hit: -1 if it touches at the start, NaN if not within maxDistance.
		static double Sweep(Collider c, Vector3 origin, Vector3 direction, float radius, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			Vector3 centre, half; Quaternion rotation; float round;
			c.Shape(out centre, out rotation, out half, out round);
			// Quick miss: the path never comes within the shape's bounding sphere.
			Vector3 w = centre - origin;
			float along = Mathf.Clamp(Vector3.Dot(w, direction), 0f, maxDistance), bound = half.magnitude + round + radius;
			if ((w - direction * along).sqrMagnitude > bound * bound * 1.0001f + 1e-6f) return double.NaN;
			Quaternion inverse = Quaternion.Inverse(rotation);
			// In the box's own frame it is axis-aligned: [-h, h] on each axis.
			double[] o = D(inverse * (origin - centre)), d = D(inverse * direction), h = D(half);
			double r = round + radius, r2 = r * r;
			if (Distance2(o, h) <= r2) return -1;
			// Between the points where the path crosses a face plane the same axes lie outside the box, so there the
			// squared distance to the box is a single quadratic in t; the first root of it equal to r2 is the touch.
			List<double> cuts = new List<double> { 0, maxDistance };
			for (int i = 0; i < 3; i++)
				for (int s = -1; s <= 1 && d[i] != 0; s += 2)
				{
					double t = (s * h[i] - o[i]) / d[i];
					if (t > 0 && t < maxDistance) cuts.Add(t);
				}
			cuts.Sort();
			for (int k = 0; k + 1 < cuts.Count; k++)
			{
				double a = cuts[k], b = cuts[k + 1], mid = double.IsInfinity(b) ? a + 1 : (a + b) / 2, qa = 0, qb = 0, qc = -r2;
				for (int i = 0; i < 3; i++)
				{
					double p = o[i] + mid * d[i];
					if (Math.Abs(p) <= h[i]) continue;
					double e = o[i] - Math.Sign(p) * h[i];
					qa += d[i] * d[i]; qb += 2 * d[i] * e; qc += e * e;
				}
				double disc = qb * qb - 4 * qa * qc;
				if (qa == 0 || disc < 0) continue;
				double root = (-qb - Math.Sqrt(disc)) / (2 * qa);
				if (root < a - 1e-9 || root > b) continue;
				root = Math.Max(root, a);
				// The sphere's centre at the touch, the nearest point of the box to it, and the normal between them.
				double[] at = new double[3], near = new double[3], n = new double[3];
				double len = 0;
				for (int i = 0; i < 3; i++)
				{
					at[i] = o[i] + root * d[i];
					near[i] = Math.Max(-h[i], Math.Min(h[i], at[i]));
					n[i] = at[i] - near[i]; len += n[i] * n[i];
				}
				len = Math.Sqrt(len);
				if (len > 1e-9) for (int i = 0; i < 3; i++) n[i] /= len;
				else
				{
					// A ray on a face of the box: the normal of the face it is on.
					int f = 0;
					for (int i = 1; i < 3; i++) if (Math.Abs(at[i]) - h[i] > Math.Abs(at[f]) - h[f]) f = i;
					n[f] = at[f] != 0 ? Math.Sign(at[f]) : -Math.Sign(d[f]);
				}
				for (int i = 0; i < 3; i++) near[i] += n[i] * round;
				hit.point = centre + rotation * V(near);
				hit.normal = rotation * V(n);
				hit.distance = (float)root;
				hit.collider = c;
				return root;
			}
			return double.NaN;
		}

		// The squared distance from point o to the box [-h, h].
		static double Distance2(double[] o, double[] h)
		{
			double sum = 0;
			for (int i = 0; i < 3; i++)
			{
				double e = Math.Max(0, Math.Abs(o[i]) - h[i]);
				sum += e * e;
			}
			return sum;
		}

		static double[] D(Vector3 v) { return new double[] { v.x, v.y, v.z }; }
		static Vector3 V(double[] v) { return new Vector3((float)v[0], (float)v[1], (float)v[2]); }
	}
}
