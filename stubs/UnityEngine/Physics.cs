// Stand-in for the game engine's physics (Unity 4.x API), not a physics engine: a Rigidbody adds its
// forces into velocity and position at each fixed step; contacts and triggers are messages the host
// sends with the Collision it fills; Raycast tests a ray against the scene's sphere and box colliders.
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
		Vector3 force;

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public void AddForce(Vector3 f)
		{
			force += f;
		}

		/// <summary>No rotation is simulated.</summary>
		public void AddRelativeTorque(Vector3 t)
		{
		}

		public void WakeUp()
		{
		}

		internal void Step(float dt)
		{
			Vector3 applied = force;
			force = Vector3.zero;
			if (isKinematic)
			{
				return;
			}
			Vector3 acceleration = applied / mass + (useGravity ? Physics.gravity : Vector3.zero);
			velocity += acceleration * dt;
			velocity = velocity * Mathf.Clamp01(1 - drag * dt);
			transform.position += velocity * dt;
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

	/// <summary>A contact as the host reports it: the other collider, the relative velocity, the contacts.</summary>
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
