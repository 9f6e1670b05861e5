// Stand-in for the Unity engine's physics (UnityEngine.Physics, Rigidbody, Collider, BoxCollider,
// Collision, ContactPoint), kept plain: box colliders are axis-aligned 3D boxes (rotation is not
// taken into account); each frame a Rigidbody moves by its velocity under Physics.gravity, is
// pushed out of the solid colliders that have no Rigidbody and loses its speed into them.
// OnCollisionEnter and OnTriggerEnter/Exit go to the collider's object and to its Rigidbody's.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public partial class Rigidbody : Component
	{
		public Vector3 velocity;
		/// <summary>Radians per second.</summary>
		public Vector3 angularVelocity;
		public RigidbodyConstraints constraints;
		public bool useGravity = true;
		public bool isKinematic;
		public float mass = 1f;
		public float maxAngularVelocity = 7f;

		public Rigidbody() { Physics.bodies.Add(this); }

		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
			// Mass and inertia are ignored, so Force acts like Acceleration and Impulse like
			// VelocityChange, whereas Unity scales Force and Impulse torque by the body's inertia.
			bool instant = mode == ForceMode.Impulse || mode == ForceMode.VelocityChange;
			angularVelocity += torque * (instant ? 1f : Time.deltaTime);
			if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
		}

		bool Frozen(RigidbodyConstraints c) => (constraints & c) != 0;

		internal void Move(float dt)
		{
			if (useGravity) velocity += Physics.gravity * dt;
			if (Frozen(RigidbodyConstraints.FreezePositionX)) velocity.x = 0;
			if (Frozen(RigidbodyConstraints.FreezePositionY)) velocity.y = 0;
			if (Frozen(RigidbodyConstraints.FreezePositionZ)) velocity.z = 0;
			transform.position += velocity * dt;
			Vector3 spin = angularVelocity * (Mathf.Rad2Deg * dt);
			if (Frozen(RigidbodyConstraints.FreezeRotationX)) spin.x = 0;
			if (Frozen(RigidbodyConstraints.FreezeRotationY)) spin.y = 0;
			if (Frozen(RigidbodyConstraints.FreezeRotationZ)) spin.z = 0;
			if (spin.magnitude > 0) transform.rotation = Quaternion.Euler(spin) * transform.rotation;
		}
	}

	public abstract partial class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		protected Collider() { Physics.colliders.Add(this); }
		public abstract Bounds bounds { get; }
		public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
		internal bool Live => !destroyed && enabled && gameObject != null && gameObject.activeInHierarchy;
	}

	public partial class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(s.x * size.x), Math.Abs(s.y * size.y), Math.Abs(s.z * size.z)));
			}
		}
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
		public Collider thisCollider;
		public Collider otherCollider;
	}

	public class Collision
	{
		public ContactPoint[] contacts;
		public Collider collider;
		public Rigidbody rigidbody;
		public Vector3 relativeVelocity;
		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
	}

	public static partial class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
		internal static readonly List<Collider> colliders = new List<Collider>();
		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static readonly HashSet<(Collider, Collider)> overlapping = new HashSet<(Collider, Collider)>();
		const float Skin = 0.02f;

		internal static void Prune()
		{
			bodies.RemoveAll(b => b.destroyed);
			colliders.RemoveAll(c => c.destroyed);
			touching.RemoveWhere(p => p.Item1.destroyed || p.Item2.destroyed);
			overlapping.RemoveWhere(p => p.Item1.destroyed || p.Item2.destroyed);
		}

		internal static void Reset()
		{
			gravity = new Vector3(0, -9.81f, 0);
			touching.Clear();
			overlapping.Clear();
		}

		internal static void Step(float dt)
		{
			List<Collider> live = colliders.FindAll(c => c.Live);
			Dictionary<Collider, Rigidbody> owner = new Dictionary<Collider, Rigidbody>();
			foreach (Collider c in live) owner[c] = c.attachedRigidbody;
			List<Collider> statics = live.FindAll(c => owner[c] == null && !c.isTrigger);

			foreach (Rigidbody rb in bodies.ToArray())
			{
				if (rb.destroyed || !rb.gameObject.activeInHierarchy || rb.isKinematic) continue;
				List<Collider> own = live.FindAll(c => owner[c] == rb && !c.isTrigger);
				List<Bounds> before = own.ConvertAll(c => c.bounds);
				if (dt > 0) rb.Move(dt);
				for (int i = 0; i < own.Count; i++)
					foreach (Collider s in statics) PushOut(rb, own[i], before[i], s);
			}

			HashSet<(Collider, Collider)> nowTouching = new HashSet<(Collider, Collider)>();
			HashSet<(Collider, Collider)> nowOverlapping = new HashSet<(Collider, Collider)>();
			foreach (Collider a in live)
			{
				Rigidbody ra = owner[a];
				if (ra == null) continue;
				Bounds ab = a.bounds;
				foreach (Collider b in live)
				{
					if (a == b) continue;
					Rigidbody rb = owner[b];
					if (rb == ra) continue;
					if (!a.isTrigger && !b.isTrigger)
					{
						// Two solid colliders that both have a Rigidbody never collide or get
						// OnCollisionEnter here, unlike Unity, where bodies collide with each
						// other.
						if (rb != null) continue;
						Bounds grown = new Bounds(ab.center, ab.size + Vector3.one * Skin);
						if (grown.Intersects(b.bounds)) nowTouching.Add((a, b));
					}
					else if (ab.Intersects(b.bounds))
					{
						// One entry a pair: when both have a Rigidbody the pair is seen from both sides.
						if (rb != null && a.GetInstanceID() > b.GetInstanceID()) continue;
						nowOverlapping.Add((a, b));
					}
				}
			}
			foreach (var p in nowTouching)
				if (!touching.Contains(p)) SendCollision(p.Item1, p.Item2, owner);
			// Only OnCollisionEnter is sent here, whereas Unity also sends OnCollisionStay and
			// OnCollisionExit.
			touching.Clear();
			touching.UnionWith(nowTouching);
			foreach (var p in nowOverlapping)
				if (!overlapping.Contains(p)) SendTrigger("OnTriggerEnter", p.Item1, p.Item2, owner);
			// OnTriggerStay is never sent here, unlike Unity.
			foreach (var p in overlapping)
				if (!nowOverlapping.Contains(p) && p.Item1.Live && p.Item2.Live) SendTrigger("OnTriggerExit", p.Item1, p.Item2, owner);
			overlapping.Clear();
			overlapping.UnionWith(nowOverlapping);
		}

		static void PushOut(Rigidbody rb, Collider mine, Bounds before, Collider other)
		{
			Bounds a = mine.bounds, b = other.bounds;
			if (!(a.min.x < b.max.x && a.max.x > b.min.x && a.min.y < b.max.y && a.max.y > b.min.y && a.min.z < b.max.z && a.max.z > b.min.z)) return;
			const float eps = 1e-3f;
			// The side the box came from decides the way out; otherwise the axis of least overlap.
			int k = -1, side = 0;
			foreach (int i in new[] { 1, 0, 2 })
			{
				if (before.min[i] >= b.max[i] - eps) { k = i; side = 1; break; }
				if (before.max[i] <= b.min[i] + eps) { k = i; side = -1; break; }
			}
			if (k < 0)
			{
				float best = float.MaxValue;
				for (int i = 0; i < 3; i++)
				{
					float amount = Math.Min(b.max[i] - a.min[i], a.max[i] - b.min[i]);
					if (amount < best) { best = amount; k = i; }
				}
				side = a.center[k] >= b.center[k] ? 1 : -1;
			}
			Vector3 d = Vector3.zero;
			d[k] = side > 0 ? b.max[k] - a.min[k] : b.min[k] - a.max[k];
			rb.transform.position += d;
			Vector3 v = rb.velocity;
			if (side * v[k] < 0) { v[k] = 0; rb.velocity = v; }
		}

		static void SendCollision(Collider mine, Collider other, Dictionary<Collider, Rigidbody> owner)
		{
			Rigidbody rb = owner[mine];
			Vector3 point = other.bounds.ClosestPoint(mine.bounds.center);
			Collision toBody = new Collision
			{
				collider = other, relativeVelocity = rb.velocity,
				contacts = new[] { new ContactPoint { point = point, normal = (mine.bounds.center - point).normalized, thisCollider = mine, otherCollider = other } }
			};
			Collision toOther = new Collision
			{
				collider = mine, rigidbody = rb, relativeVelocity = -rb.velocity,
				contacts = new[] { new ContactPoint { point = point, normal = (point - mine.bounds.center).normalized, thisCollider = other, otherCollider = mine } }
			};
			Deliver(rb.gameObject, mine.gameObject, "OnCollisionEnter", toBody);
			Deliver(other.gameObject, null, "OnCollisionEnter", toOther);
		}

		static void SendTrigger(string message, Collider a, Collider b, Dictionary<Collider, Rigidbody> owner)
		{
			Deliver(a.gameObject, owner[a]?.gameObject, message, b);
			Deliver(b.gameObject, owner[b]?.gameObject, message, a);
		}

		static void Deliver(GameObject first, GameObject second, string message, object arg)
		{
			SendAll(first, message, arg);
			if (second != null && (object)second != (object)first) SendAll(second, message, arg);
		}

		static void SendAll(GameObject go, string message, object arg)
		{
			if (go == null || !go.activeInHierarchy) return;
			// Disabled MonoBehaviours get no collision or trigger messages here, whereas Unity
			// sends these events to disabled scripts too.
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && mb.enabled && !mb.destroyed) Host.Send(mb, message, arg);
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1)
		{
			List<Collider> hits = new List<Collider>();
			foreach (Collider c in colliders)
				if (c.Live && ((1 << c.gameObject.layer) & layerMask) != 0 && Vector3.Distance(c.bounds.ClosestPoint(position), position) <= radius)
					hits.Add(c);
			return hits.ToArray();
		}

		public static bool Linecast(Vector3 start, Vector3 end, int layerMask = -1)
		{
			foreach (Collider c in colliders)
				if (c.Live && ((1 << c.gameObject.layer) & layerMask) != 0 && SegmentHits(start, end, c.bounds)) return true;
			return false;
		}

		static bool SegmentHits(Vector3 a, Vector3 b, Bounds box)
		{
			float t0 = 0, t1 = 1;
			for (int i = 0; i < 3; i++)
			{
				float d = b[i] - a[i];
				if (Math.Abs(d) < 1e-8f)
				{
					if (a[i] < box.min[i] || a[i] > box.max[i]) return false;
					continue;
				}
				float u = (box.min[i] - a[i]) / d, w = (box.max[i] - a[i]) / d;
				if (u > w) (u, w) = (w, u);
				t0 = Math.Max(t0, u);
				t1 = Math.Min(t1, w);
				if (t0 > t1) return false;
			}
			return true;
		}
	}
}
