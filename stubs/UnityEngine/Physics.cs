// Stand-in for Unity's physics (Rigidbody, colliders, Physics): plain, with no gravity and no
// collision response. Bodies move by their velocity; contacts come from overlapping bounds.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	[Flags]
	public enum RigidbodyConstraints {
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112, FreezeAll = 126
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public bool isKinematic;
		/// <summary>
		/// Only stored: no step here pulls a body down, whereas Unity applies gravity to
		/// non-kinematic bodies that have this set.
		/// </summary>
		public bool useGravity = true;
		public RigidbodyConstraints constraints;
		// host: slows the body each step, as air or ground friction would.
		public float drag;

		// Mass 1 and force applied over one physics step.
		public void AddForce(Vector3 force) {
			if(!isKinematic)
				velocity = velocity + force * Time.deltaTime;
		}

		// Pushes away from position, falling off linearly to nothing at radius; a body right at the
		// position has no direction to be pushed in.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) {
			Vector3 away = transform.position - explosionPosition;
			if(away.magnitude <= explosionRadius)
				AddForce(away.normalized * explosionForce * (1 - away.magnitude / explosionRadius));
		}

		internal void Move() {
			velocity = velocity * Math.Max(0, 1 - drag * Time.deltaTime);
			Vector3 step = velocity * Time.deltaTime;
			if((constraints & RigidbodyConstraints.FreezePositionX) != 0) step.x = 0;
			if((constraints & RigidbodyConstraints.FreezePositionY) != 0) step.y = 0;
			if((constraints & RigidbodyConstraints.FreezePositionZ) != 0) step.z = 0;
			transform.position = transform.position + step;
		}
	}

	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider {
		public Vector3 size = new Vector3(1, 1, 1);
		public override Bounds bounds { get { return new Bounds(transform.position, size / 2); } }
	}

	public class CapsuleCollider : Collider {
		public float radius = 0.5f;
		public float height = 2;
		// host: the capsule's centre in the object's own space, so that a model's pivot can sit at its feet.
		public Vector3 center;
		public override Bounds bounds {
			get { return new Bounds(transform.position + transform.TransformDirection(center), new Vector3(radius, Math.Max(height / 2, radius), radius)); }
		}
	}

	/// <summary>
	/// Gives only the other object, while Unity's Collision also gives contact points, the other
	/// collider and the relative velocity.
	/// </summary>
	public class Collision {
		public GameObject gameObject { get; private set; }
		public Transform transform { get { return gameObject.transform; } }
		internal Collision(GameObject other) { gameObject = other; }
	}

	public struct RaycastHit {
		public Transform transform { get; internal set; }
	}

	public static class Physics {
		internal class Contact {
			public Collider a, b;
			public bool trigger;
		}

		internal static readonly List<Contact> contacts = new List<Contact>();

		static List<Collider> Colliders() {
			var found = new List<Collider>();
			foreach(Component c in Engine.components)
				if(c is Collider && ((Collider)c).enabled && !c.destroyed && c.gameObject.activeInHierarchy)
					found.Add((Collider)c);
			return found;
		}

		static bool Overlap(Bounds a, Bounds b) {
			return a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y
				&& a.min.z < b.max.z && b.min.z < a.max.z;
		}

		internal static void Step() {
			foreach(Component c in Engine.components.ToArray())
				if(c is Rigidbody && !((Rigidbody)c).isKinematic && c.gameObject.activeInHierarchy)
					((Rigidbody)c).Move();
			List<Collider> colliders = Colliders();
			foreach(Contact contact in contacts.ToArray())
				if(!colliders.Contains(contact.a) || !colliders.Contains(contact.b))
					contacts.Remove(contact);
				else if(!Overlap(contact.a.bounds, contact.b.bounds)) {
					contacts.Remove(contact);
					Tell(contact, "Exit");
				}
			for(int i = 0; i < colliders.Count; i++)
				for(int j = i + 1; j < colliders.Count; j++) {
					Collider a = colliders[i], b = colliders[j];
					if(a.gameObject == b.gameObject || (!a.GetComponent<Rigidbody>() && !b.GetComponent<Rigidbody>()))
						continue;
					if(contacts.Exists(c => (c.a == a && c.b == b) || (c.a == b && c.b == a)) || !Overlap(a.bounds, b.bounds))
						continue;
					var contact = new Contact { a = a, b = b, trigger = a.isTrigger || b.isTrigger };
					contacts.Add(contact);
					Tell(contact, "Enter");
				}
		}

		static void Tell(Contact contact, string phase) {
			if(contact.trigger) {
				contact.a.SendMessage("OnTrigger" + phase, contact.b, SendMessageOptions.DontRequireReceiver);
				contact.b.SendMessage("OnTrigger" + phase, contact.a, SendMessageOptions.DontRequireReceiver);
			}
			else {
				contact.a.SendMessage("OnCollision" + phase, new Collision(contact.b.gameObject), SendMessageOptions.DontRequireReceiver);
				contact.b.SendMessage("OnCollision" + phase, new Collision(contact.a.gameObject), SendMessageOptions.DontRequireReceiver);
			}
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius) {
			return Colliders().FindAll(c => {
				Bounds b = c.bounds;
				var closest = new Vector3(Math.Max(b.min.x, Math.Min(position.x, b.max.x)),
					Math.Max(b.min.y, Math.Min(position.y, b.max.y)), Math.Max(b.min.z, Math.Min(position.z, b.max.z)));
				return Vector3.Distance(closest, position) <= radius;
			}).ToArray();
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) {
			RaycastHit hit;
			// Every layer is searched here, whereas Unity's overload without a mask leaves out the
			// Ignore Raycast layer.
			return Raycast(origin, direction, out hit, maxDistance, ~0);
		}

		// A ray that starts inside a collider does not hit it, as in Unity.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) {
			hitInfo = new RaycastHit();
			float nearest = float.MaxValue;
			Vector3 d = direction.normalized;
			foreach(Collider c in Colliders()) {
				if(((1 << c.gameObject.layer) & layerMask) == 0)
					continue;
				float t = Entry(origin, d, c.bounds);
				if(t >= 0 && t <= maxDistance && t < nearest) {
					nearest = t;
					hitInfo.transform = c.transform;
				}
			}
			return hitInfo.transform != null;
		}

		// Distance along the ray to where it enters the box, or -1 for a miss or a start inside.
		static float Entry(Vector3 o, Vector3 d, Bounds b) {
			float[] origin = { o.x, o.y, o.z }, dir = { d.x, d.y, d.z };
			float[] min = { b.min.x, b.min.y, b.min.z }, max = { b.max.x, b.max.y, b.max.z };
			float near = float.MinValue, far = float.MaxValue;
			for(int i = 0; i < 3; i++) {
				if(Math.Abs(dir[i]) < 1e-7f) {
					if(origin[i] < min[i] || origin[i] > max[i])
						return -1;
					continue;
				}
				float t1 = (min[i] - origin[i]) / dir[i], t2 = (max[i] - origin[i]) / dir[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			return near <= far && near >= 0 ? near : -1;
		}
	}
}
