// Stand-in for the Unity engine (UnityEngine), which can't be had here: plain box physics.
// Bodies fall and move by velocity and are pushed out of solid boxes, which stay axis-aligned;
// rays see a turned box turned, so a ramp gives a tilted normal.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
		public bool useGravity = true;
		public float mass = 1;
		internal Vector3 force;
		public void AddForce(Vector3 f) { force += f; }
		public void AddRelativeForce(Vector3 f) { force += transform.rotation * f; }
	}

	public class Collider : Component
	{
		public bool isTrigger;
		public Vector3 center;
		internal virtual Vector3 extents { get { return Vector3.one * 0.5f; } }
		internal Vector3 min { get { return transform.position + center - worldExtents; } }
		internal Vector3 max { get { return transform.position + center + worldExtents; } }

		// Half the size of the axis-aligned box around the turned one.
		Vector3 worldExtents
		{
			get
			{
				Quaternion r = transform.rotation;
				Vector3 e = extents, x = r * new Vector3(e.x, 0, 0), y = r * new Vector3(0, e.y, 0), z = r * Vector3.forward * e.z;
				return new Vector3(Math.Abs(x.x) + Math.Abs(y.x) + Math.Abs(z.x), Math.Abs(x.y) + Math.Abs(y.y) + Math.Abs(z.y), Math.Abs(x.z) + Math.Abs(y.z) + Math.Abs(z.z));
			}
		}
		/// <summary>
		/// Looks only on the collider's own object; Unity also finds a Rigidbody on a parent.
		/// </summary>
		public Rigidbody attachedRigidbody { get { return GetComponent<Rigidbody>(); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override Vector3 extents { get { return size * 0.5f; } }
	}

	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f;
		public float height = 2;
		public int direction = 1;
		internal override Vector3 extents
		{
			get
			{
				Vector3 e = Vector3.one * radius;
				// A capsule collides as the box around it here, not with rounded ends as in Unity.
				e[direction] = Math.Max(radius, height / 2);
				return e;
			}
		}
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public class Collision
	{
		public Collider collider;
		public Rigidbody rigidbody;
		public ContactPoint[] contacts;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public Vector3 normal;
		public float distance;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();
		static HashSet<Tuple<Collider, Collider>> triggered = new HashSet<Tuple<Collider, Collider>>();

		internal static void Step()
		{
			float dt = Time.fixedDeltaTime;
			List<Collider> colliders = Engine.Live<Collider>().Where(c => c.enabled).ToList();
			var pushed = new HashSet<Tuple<Collider, Collider>>();
			foreach(Rigidbody body in Engine.Live<Rigidbody>())
			{
				if(!body.isKinematic)
				{
					body.velocity += (body.useGravity ? gravity : Vector3.zero) * dt + body.force * (dt / body.mass);
					body.transform.position += body.velocity * dt;
					foreach(Collider own in colliders.Where(c => c.gameObject == body.gameObject && !c.isTrigger))
					{
						foreach(Collider other in colliders.Where(c => !c.isTrigger && c.transform.root != body.transform.root))
						{
							if(PushOut(body, own, other)) pushed.Add(Tuple.Create(own, other));
						}
					}
				}
				body.force = Vector3.zero;
			}

			var nowTouching = new HashSet<Tuple<Collider, Collider>>();
			var nowTriggered = new HashSet<Tuple<Collider, Collider>>();
			for(int i = 0; i < colliders.Count; i++)
			{
				for(int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					var pair = Tuple.Create(a, b);
					bool known = touching.Contains(pair) || triggered.Contains(pair) || pushed.Contains(pair) || pushed.Contains(Tuple.Create(b, a));
					// A kinematic Rigidbody counts here too, so it gets OnCollision messages
					// against a static collider, which Unity does not send.
					if(a.transform.root == b.transform.root || (!a.attachedRigidbody && !b.attachedRigidbody) || !Overlap(a, b, known ? 0.01f : -1e-4f) || !a || !b) continue;
					if(a.isTrigger || b.isTrigger)
					{
						nowTriggered.Add(pair);
						if(!triggered.Contains(pair))
						{
							// Only OnTriggerEnter is sent; Unity also sends OnTriggerStay and
							// OnTriggerExit.
							Send(a, "OnTriggerEnter", b);
							Send(b, "OnTriggerEnter", a);
						}
					}
					else
					{
						nowTouching.Add(pair);
						string message = touching.Contains(pair) ? "OnCollisionStay" : "OnCollisionEnter";
						Send(a, message, Hit(b, a));
						Send(b, message, Hit(a, b));
					}
				}
			}
			foreach(var pair in touching.Where(p => !nowTouching.Contains(p) && p.Item1 && p.Item2))
			{
				Send(pair.Item1, "OnCollisionExit", Hit(pair.Item2, pair.Item1));
				Send(pair.Item2, "OnCollisionExit", Hit(pair.Item1, pair.Item2));
			}
			touching = nowTouching;
			triggered = nowTriggered;
		}

		static void Send(Collider target, string message, object arg)
		{
			if(!target || !target.gameObject.activeInHierarchy || target.gameObject.pendingDestroy) return;
			target.gameObject.SendMessage(message, arg);
		}

		static Collision Hit(Collider other, Collider self)
		{
			Vector3 lo = Max(other.min, self.min), hi = Min(other.max, self.max);
			// One contact at the centre of the boxes' overlap, not Unity's points on the touching
			// surfaces.
			return new Collision { collider = other, rigidbody = other.attachedRigidbody, contacts = new[] { new ContactPoint { point = (lo + hi) * 0.5f } } };
		}

		static Vector3 Max(Vector3 a, Vector3 b) { return new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z)); }
		static Vector3 Min(Vector3 a, Vector3 b) { return new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z)); }

		// Boxes that overlap by more than -margin: a contact begins on entering a box and lasts
		// while the boxes are within a hair, so that a body resting on the ground stays in contact.
		static bool Overlap(Collider a, Collider b, float margin)
		{
			Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
			for(int k = 0; k < 3; k++)
			{
				if(amax[k] <= bmin[k] - margin || bmax[k] <= amin[k] - margin) return false;
			}
			return true;
		}

		// Moves the body out along the axis of least overlap and stops its velocity into the box.
		static bool PushOut(Rigidbody body, Collider own, Collider other)
		{
			Vector3 amin = own.min, amax = own.max, bmin = other.min, bmax = other.max;
			float least = float.MaxValue, push = 0;
			int axis = 0;
			for(int k = 0; k < 3; k++)
			{
				float down = amax[k] - bmin[k], up = bmax[k] - amin[k];
				if(down <= 0 || up <= 0) return false;
				if(down < least) { least = down; axis = k; push = -down; }
				if(up < least) { least = up; axis = k; push = up; }
			}
			Vector3 p = body.transform.position, v = body.velocity;
			p[axis] += push;
			if(v[axis] * push < 0) v[axis] = 0;
			body.transform.position = p;
			body.velocity = v;
			return true;
		}

		/// <summary>The nearest solid box along the ray within maxDistance; a box holding the origin is not seen.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			direction = direction.normalized;
			// Triggers are never hit here, while Unity's Raycast hits them unless
			// queriesHitTriggers is off; there is no layer mask either.
			foreach(Collider c in Engine.Live<Collider>().Where(c => c.enabled && !c.isTrigger))
			{
				Quaternion turn = c.transform.rotation, back = Quaternion.Inverse(turn);
				Vector3 o = back * (origin - c.transform.position) - c.center, d = back * direction, e = c.extents;
				float near = float.MinValue, far = float.MaxValue;
				Vector3 normal = Vector3.zero;
				bool inside = true, miss = false;
				for(int k = 0; k < 3; k++)
				{
					inside &= Math.Abs(o[k]) <= e[k];
					if(Math.Abs(d[k]) < 1e-6f)
					{
						miss |= Math.Abs(o[k]) > e[k];
						continue;
					}
					float t1 = (-e[k] - o[k]) / d[k], t2 = (e[k] - o[k]) / d[k];
					if(Math.Min(t1, t2) > near)
					{
						near = Math.Min(t1, t2);
						normal = Vector3.zero;
						normal[k] = d[k] > 0 ? -1 : 1;
					}
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if(inside || miss || near > far || near < 0 || near > maxDistance) continue;
				maxDistance = near;
				hitInfo = new RaycastHit { collider = c, point = origin + direction * near, normal = turn * normal, distance = near };
			}
			return hitInfo.collider != null;
		}
	}
}
