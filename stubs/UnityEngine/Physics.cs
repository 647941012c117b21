// Stand-in for the game engine's physics (Unity 4.x API), not a physics engine: a Rigidbody adds its
// forces and torques into velocity, position, spin and rotation at each fixed step; a moving sphere
// (the ball) finds its contacts with the scene's sphere and unrotated box colliders, is held out of
// solid ones, and both objects get the engine's contact messages; Raycast tests a ray against the
// same colliders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;
		public float drag;
		public float angularDrag = 0.05f;
		public bool useGravity = true;
		public bool isKinematic;
		public Vector3 centerOfMass;
		public Vector3 angularVelocity;
		public float maxAngularVelocity = 7;
		Vector3 force;
		Vector3 torque;

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public void AddForce(Vector3 f)
		{
			force += f;
		}

		/// <summary>A torque about the body's own axes; its inertia is taken as its mass.</summary>
		public void AddRelativeTorque(Vector3 t)
		{
			torque += transform.rotation * t;
		}

		public void WakeUp()
		{
		}

		internal void Step(float dt)
		{
			Vector3 applied = force;
			Vector3 turn = torque;
			force = Vector3.zero;
			torque = Vector3.zero;
			if (isKinematic)
			{
				velocity = Vector3.zero;
				angularVelocity = Vector3.zero;
				return;
			}
			Vector3 acceleration = applied / mass + (useGravity ? Physics.gravity : Vector3.zero);
			velocity += acceleration * dt;
			velocity = velocity * Mathf.Clamp01(1 - drag * dt);
			transform.position += velocity * dt;
			angularVelocity = Vector3.ClampMagnitude((angularVelocity + turn / mass * dt) * Mathf.Clamp01(1 - angularDrag * dt), maxAngularVelocity);
			transform.rotation = Quaternion.Euler(angularVelocity * (dt * 180 / Mathf.PI)) * transform.rotation;
		}
	}

	public class PhysicMaterial : Object
	{
	}

	public abstract class Collider : Component
	{
		public PhysicMaterial sharedMaterial;
		public bool isTrigger;
		public Vector3 center;

		internal abstract bool Raycast(Ray ray, out float distance);

		/// <summary>
		/// Whether a sphere at c of radius r touches this collider; the contact's normal points out of
		/// this collider toward the sphere, and depth is how far the sphere reaches in.
		/// </summary>
		internal abstract bool Touches(Vector3 c, float r, out ContactPoint contact, out float depth);
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		internal override bool Raycast(Ray ray, out float distance)
		{
			Vector3 toCenter = transform.position + center - ray.origin;
			float along = Vector3.Dot(toCenter, ray.direction);
			float apart = toCenter.sqrMagnitude - along * along;
			distance = 0;
			if (apart > radius * radius)
			{
				return false;
			}
			float half = Mathf.Sqrt(radius * radius - apart);
			distance = along - half >= 0 ? along - half : along + half;
			return distance >= 0;
		}

		internal override bool Touches(Vector3 c, float r, out ContactPoint contact, out float depth)
		{
			Vector3 o = transform.position + center;
			float apart = Vector3.Distance(c, o);
			Vector3 normal = apart > 1e-6f ? (c - o) / apart : Vector3.up;
			contact = new ContactPoint(o + normal * radius, normal);
			depth = r + radius - apart;
			return depth >= 0;
		}
	}

	/// <summary>An axis-aligned box around the object's position.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		internal override bool Raycast(Ray ray, out float distance)
		{
			Vector3 c = transform.position + center;
			float[] origin = { ray.origin.x - c.x, ray.origin.y - c.y, ray.origin.z - c.z };
			float[] dir = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] half = { size.x / 2, size.y / 2, size.z / 2 };
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(dir[i]) < 1e-8f)
				{
					if (Math.Abs(origin[i]) > half[i])
					{
						distance = 0;
						return false;
					}
					continue;
				}
				float t1 = (-half[i] - origin[i]) / dir[i], t2 = (half[i] - origin[i]) / dir[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			distance = near >= 0 ? near : far;
			return near <= far && distance >= 0;
		}

		internal override bool Touches(Vector3 c, float r, out ContactPoint contact, out float depth)
		{
			Vector3 o = transform.position + center;
			Vector3 half = size / 2;
			Vector3 nearest = new Vector3(Mathf.Clamp(c.x, o.x - half.x, o.x + half.x), Mathf.Clamp(c.y, o.y - half.y, o.y + half.y), Mathf.Clamp(c.z, o.z - half.z, o.z + half.z));
			float apart = Vector3.Distance(c, nearest);
			if (apart > 1e-6f)
			{
				contact = new ContactPoint(nearest, (c - nearest) / apart);
				depth = r - apart;
				return depth >= 0;
			}
			// The centre is inside: the sphere leaves by the nearest face.
			Vector3 rel = c - o;
			Vector3 gap = new Vector3(half.x - Math.Abs(rel.x), half.y - Math.Abs(rel.y), half.z - Math.Abs(rel.z));
			Vector3 normal = gap.y <= gap.x && gap.y <= gap.z ? new Vector3(0, rel.y >= 0 ? 1 : -1, 0)
				: gap.x <= gap.z ? new Vector3(rel.x >= 0 ? 1 : -1, 0, 0) : new Vector3(0, 0, rel.z >= 0 ? 1 : -1);
			depth = r + Math.Min(gap.x, Math.Min(gap.y, gap.z));
			contact = new ContactPoint(c + normal * (depth - r), normal);
			return true;
		}
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;

		public ContactPoint(Vector3 point, Vector3 normal)
		{
			this.point = point;
			this.normal = normal;
		}
	}

	/// <summary>A contact as the physics step reports it: the other collider, the relative velocity, the contacts.</summary>
	public class Collision
	{
		public Collider collider;
		public Vector3 relativeVelocity;
		public ContactPoint[] contacts;

		public Collision(Collider collider, Vector3 relativeVelocity, params ContactPoint[] contacts)
		{
			this.collider = collider;
			this.relativeVelocity = relativeVelocity;
			this.contacts = contacts;
		}

		public Transform transform
		{
			get { return collider.transform; }
		}

		public Rigidbody rigidbody
		{
			get { return collider.rigidbody; }
		}

		public GameObject gameObject
		{
			get { return collider.gameObject; }
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		// Each moving sphere's collider with the collider it touched at the last fixed step.
		static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();

		/// <summary>
		/// After the bodies have moved: each sphere with a rigidbody finds what it touches; a solid
		/// collider holds it out and takes the velocity into it. Then both objects get OnCollision- or
		/// OnTrigger- Enter on the first touch, Stay while they touch and Exit when they part.
		/// </summary>
		internal static void Step()
		{
			Collider[] colliders = Object.FindObjectsOfType<Collider>();
			HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
			List<Action> messages = new List<Action>();
			foreach (Collider mover in colliders)
			{
				SphereCollider ball = mover as SphereCollider;
				Rigidbody rb = mover.rigidbody;
				if (ball == null || ball.isTrigger || rb == null)
				{
					continue;
				}
				foreach (Collider other in colliders)
				{
					ContactPoint contact;
					float depth;
					if (other.gameObject == mover.gameObject || !other.Touches(mover.transform.position + ball.center, ball.radius, out contact, out depth))
					{
						continue;
					}
					Vector3 impact = Relative(mover, other);
					if (!other.isTrigger && !rb.isKinematic)
					{
						rb.transform.position += contact.normal * depth;
						float into = Vector3.Dot(impact, contact.normal);
						if (into < 0)
						{
							rb.velocity -= contact.normal * into;
						}
					}
					Tuple<Collider, Collider> pair = Tuple.Create(mover, other);
					now.Add(pair);
					bool entered = !touching.Contains(pair);
					// A first touch reports the impact; a lasting one the sliding that is left.
					Vector3 relative = entered ? impact : Relative(mover, other);
					messages.Add(() => Tell(mover, other, entered ? "Enter" : "Stay", relative, contact));
				}
			}
			foreach (Tuple<Collider, Collider> pair in touching)
			{
				Collider mover = pair.Item1, other = pair.Item2;
				if (!now.Contains(pair) && !Object.IsNull(mover) && !Object.IsNull(other) && Host.IsLive(mover.gameObject) && Host.IsLive(other.gameObject)
					&& mover.gameObject.activeInHierarchy && other.gameObject.activeInHierarchy)
				{
					Vector3 relative = Relative(mover, other);
					messages.Add(() => Tell(mover, other, "Exit", relative, null));
				}
			}
			touching = now;
			foreach (Action message in messages)
			{
				message();
			}
		}

		// The mover's velocity less the other's; a collider without a rigidbody stands still.
		static Vector3 Relative(Collider mover, Collider other)
		{
			return mover.rigidbody.velocity - (other.rigidbody != null ? other.rigidbody.velocity : Vector3.zero);
		}

		static void Tell(Collider mover, Collider other, string phase, Vector3 relative, ContactPoint? contact)
		{
			if (other.isTrigger)
			{
				Host.Send(other.gameObject, "OnTrigger" + phase, mover);
				Host.Send(mover.gameObject, "OnTrigger" + phase, other);
				return;
			}
			ContactPoint[] here = contact.HasValue ? new[] { contact.Value } : new ContactPoint[0];
			ContactPoint[] there = contact.HasValue ? new[] { new ContactPoint(contact.Value.point, -contact.Value.normal) } : new ContactPoint[0];
			Host.Send(mover.gameObject, "OnCollision" + phase, new Collision(other, relative, here));
			Host.Send(other.gameObject, "OnCollision" + phase, new Collision(mover, -relative, there));
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			Ray ray = new Ray(origin, direction);
			hitInfo = new RaycastHit();
			bool hit = false;
			foreach (GameObject go in Host.LiveObjects())
			{
				if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0)
				{
					continue;
				}
				foreach (Collider c in go.GetComponents<Collider>())
				{
					float distance;
					if (c.Raycast(ray, out distance) && distance <= maxDistance && (!hit || distance < hitInfo.distance))
					{
						hit = true;
						hitInfo.distance = distance;
						hitInfo.point = ray.GetPoint(distance);
						hitInfo.collider = c;
					}
				}
			}
			return hit;
		}
	}

	/// <summary>Layer names as the project's settings give them; the host may name more.</summary>
	public static class LayerMask
	{
		public static readonly string[] layerNames = new string[32];

		static LayerMask()
		{
			layerNames[0] = "Default";
			layerNames[1] = "TransparentFX";
			layerNames[2] = "Ignore Raycast";
			layerNames[4] = "Water";
		}

		public static int NameToLayer(string layerName)
		{
			return Array.IndexOf(layerNames, layerName);
		}
	}
}
