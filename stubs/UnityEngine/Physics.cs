// A stand-in for the Unity engine: plain physics. Bodies drift by their velocity and colliders are
// spheres that report overlaps as collision and trigger messages; there is no collision response.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		public float mass = 1;
		public Vector3 velocity;
		public bool isKinematic;

		/// <summary>
		/// In this stub, velocity changes even when isKinematic is set. Unity ignores forces added
		/// to a kinematic body.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			switch (mode)
			{
				case ForceMode.Impulse: velocity += force / mass; break;
				case ForceMode.VelocityChange: velocity += force; break;
				case ForceMode.Force: velocity += force / mass * Time.deltaTime; break;
				default: velocity += force * Time.deltaTime; break;
			}
		}

		// No torque: the force acts as if at the centre.
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force) { AddForce(force, mode); }
	}

	// Any collider is a sphere; a plain Collider has radius 0.5 about its transform's position.
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.GetComponent<Rigidbody>();
					if (r != null)
						return r;
				}
				return null;
			}
		}

		internal virtual Vector3 WorldCenter { get { return transform.position; } }
		internal virtual float WorldRadius { get { return 0.5f * MaxScale(); } }

		internal float MaxScale()
		{
			Vector3 s = transform.lossyScale;
			return Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
		}

		internal bool Live { get { return this && enabled && gameObject.activeInHierarchy; } }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		public Vector3 center;

		internal override Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
		internal override float WorldRadius { get { return radius * MaxScale(); } }
	}

	public struct ContactPoint
	{
		public Vector3 point, normal;
		public Collider thisCollider, otherCollider;
	}

	public class Collision
	{
		public ContactPoint[] contacts;
		public Collider collider;
		public Rigidbody rigidbody;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return rigidbody != null ? rigidbody.transform : collider.transform; } }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
		public Vector3 point, normal;
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		// A pair of colliders in either order, compared by reference.
		struct Pair
		{
			public Collider a, b;
			public Pair(Collider a, Collider b) { this.a = a; this.b = b; }
		}

		sealed class PairComparer : IEqualityComparer<Pair>
		{
			public bool Equals(Pair p, Pair q)
			{
				return ReferenceEquals(p.a, q.a) && ReferenceEquals(p.b, q.b) || ReferenceEquals(p.a, q.b) && ReferenceEquals(p.b, q.a);
			}
			public int GetHashCode(Pair p) { return RuntimeHelpers.GetHashCode(p.a) ^ RuntimeHelpers.GetHashCode(p.b); }
		}

		// A collider as it stands at the start of a step.
		struct Shape
		{
			public Collider collider;
			public Rigidbody body;
			public Vector3 center;
			public float radius;
		}

		static readonly PairComparer comparer = new PairComparer();
		static readonly HashSet<Pair> ignoredPairs = new HashSet<Pair>(comparer);
		static readonly HashSet<int> ignoredLayers = new HashSet<int>();
		static HashSet<Pair> overlapping = new HashSet<Pair>(comparer);

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
		{
			if (ignore)
				ignoredPairs.Add(new Pair(collider1, collider2));
			else
				ignoredPairs.Remove(new Pair(collider1, collider2));
		}

		static int LayerKey(int a, int b) { return a < b ? a * 32 + b : b * 32 + a; }

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			if (ignore)
				ignoredLayers.Add(LayerKey(layer1, layer2));
			else
				ignoredLayers.Remove(LayerKey(layer1, layer2));
		}

		public static RaycastHit[] RaycastAll(Ray ray) { return Cast(ray, 0, float.PositiveInfinity); }
		public static RaycastHit[] RaycastAll(Ray ray, float distance) { return Cast(ray, 0, distance); }
		public static RaycastHit[] SphereCastAll(Ray ray, float radius, float distance) { return Cast(ray, radius, distance); }

		// Every live collider whose sphere, grown by grow, the ray enters within distance, nearest first.
		static RaycastHit[] Cast(Ray ray, float grow, float distance)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			Vector3 o = ray.origin, d = ray.direction;
			// Every layer is searched here, including Ignore Raycast. Unity's default ray query
			// leaves that layer out.
			foreach (Shape s in Shapes())
			{
				float r = s.radius + grow;
				Vector3 oc = s.center - o;
				float t;
				// A ray that starts inside a sphere reports a hit at distance 0 here. Unity's
				// Raycast and RaycastAll do not report colliders that contain the ray's origin.
				if (oc.sqrMagnitude <= r * r)
					t = 0;
				else
				{
					float along = Vector3.Dot(oc, d);
					float miss = oc.sqrMagnitude - along * along;
					if (along < 0 || miss > r * r)
						continue;
					t = along - Mathf.Sqrt(r * r - miss);
				}
				if (t > distance)
					continue;
				Vector3 at = o + d * t;
				Vector3 normal = t == 0 ? -d : (at - s.center).normalized;
				hits.Add(new RaycastHit { collider = s.collider, distance = t, normal = normal, point = t == 0 ? o : s.center + normal * s.radius });
			}
			// The hits are sorted by distance here, whereas Unity gives RaycastAll hits in no
			// defined order.
			hits.Sort((x, y) => x.distance.CompareTo(y.distance));
			return hits.ToArray();
		}

		static List<Shape> Shapes()
		{
			List<Shape> shapes = new List<Shape>();
			foreach (GameObject go in Host.SceneObjects())
				if (go.activeInHierarchy)
					foreach (Collider c in go.GetComponents<Collider>())
						if (c.enabled)
							shapes.Add(new Shape { collider = c, body = c.attachedRigidbody, center = c.WorldCenter, radius = c.WorldRadius });
			return shapes;
		}

		internal static void Simulate(float dt)
		{
			foreach (GameObject go in Host.SceneObjects())
				if (go.activeInHierarchy)
					foreach (Rigidbody rb in go.GetComponents<Rigidbody>())
						if (!rb.isKinematic)
							rb.transform.position += rb.velocity * dt;
			List<Shape> shapes = Shapes();
			HashSet<Pair> now = new HashSet<Pair>(comparer);
			for (int i = 0; i < shapes.Count; i++)
				for (int j = i + 1; j < shapes.Count; j++)
				{
					Shape a = shapes[i], b = shapes[j];
					// A pair in which the only bodies are kinematic still gets OnCollisionEnter
					// here. Unity sends no collision messages for kinematic-versus-kinematic or
					// kinematic-versus-static pairs.
					if (a.body == null && b.body == null || ReferenceEquals(a.body, b.body))
						continue;
					if (!a.collider.Live || !b.collider.Live)
						continue;
					Pair pair = new Pair(a.collider, b.collider);
					if (ignoredPairs.Contains(pair) || ignoredLayers.Contains(LayerKey(a.collider.gameObject.layer, b.collider.gameObject.layer)))
						continue;
					if ((a.center - b.center).sqrMagnitude >= (a.radius + b.radius) * (a.radius + b.radius))
						continue;
					now.Add(pair);
					// This stub sends only OnTriggerStay on every step and OnCollisionEnter on the
					// first step of an overlap. It never sends OnTriggerEnter, OnTriggerExit,
					// OnCollisionStay or OnCollisionExit, all of which Unity sends.
					if (a.collider.isTrigger || b.collider.isTrigger)
					{
						Send(a, "OnTriggerStay", b.collider, b);
						Send(b, "OnTriggerStay", a.collider, a);
					}
					else if (!overlapping.Contains(pair))
					{
						Send(a, "OnCollisionEnter", Hit(a, b), b);
						Send(b, "OnCollisionEnter", Hit(b, a), a);
					}
				}
			overlapping = now;
		}

		// The collision as the side self sees it.
		static Collision Hit(Shape self, Shape other)
		{
			Vector3 dir = (other.center - self.center).normalized;
			Vector3 point = (self.center + dir * self.radius + other.center - dir * other.radius) * 0.5f;
			ContactPoint contact = new ContactPoint { point = point, normal = -dir, thisCollider = self.collider, otherCollider = other.collider };
			return new Collision { contacts = new ContactPoint[] { contact }, collider = other.collider, rigidbody = other.body };
		}

		// To the side's body's object, else its collider's, while both sides are still live.
		static void Send(Shape to, string message, object arg, Shape other)
		{
			if (!to.collider.Live || !other.collider.Live)
				return;
			GameObject target = to.body != null ? to.body.gameObject : to.collider.gameObject;
			if (target.activeInHierarchy)
				target.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		internal static void Reset()
		{
			ignoredPairs.Clear();
			ignoredLayers.Clear();
			overlapping.Clear();
		}
	}
}
