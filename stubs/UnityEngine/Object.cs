// Stand-in for the game engine's UnityEngine.Object (Unity 4.x API), not the engine: the root of every
// engine object, with the engine's null rule (a destroyed object equals null and tests false).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		// Like the engine, using a destroyed object throws.
		internal void CheckAlive()
		{
			if (destroyed)
			{
				throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.");
			}
		}

		internal static bool IsNull(Object obj)
		{
			return ReferenceEquals(obj, null) || obj.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b))
			{
				return IsNull(a) && IsNull(b);
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object obj)
		{
			return !IsNull(obj);
		}

		public override bool Equals(object other)
		{
			if (other == null)
			{
				return IsNull(this);
			}
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			// The type is given without its namespace here, where Unity's ToString gives the full
			// name, such as UnityEngine.GameObject.
			return name + " (" + GetType().Name + ")";
		}

		public static void Destroy(Object obj)
		{
			if (!IsNull(obj))
			{
				Host.QueueDestroy(obj);
			}
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component).gameObject;
			go.transform.root.gameObject.persistent = true;
		}

		/// <summary>
		/// Only components on objects active in the hierarchy are searched here, whereas Unity's
		/// FindObjectOfType can also return a GameObject itself.
		/// </summary>
		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Host.LiveObjects())
			{
				if (go.activeInHierarchy)
				{
					Component c = go.GetComponent(type);
					if (c)
					{
						return c;
					}
				}
			}
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return FindObjectOfType(typeof(T)) as T;
		}

		public static T[] FindObjectsOfType<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (GameObject go in Host.LiveObjects())
			{
				if (go.activeInHierarchy)
				{
					found.AddRange(go.GetComponents<T>());
				}
			}
			return found.ToArray();
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object clone = Host.Clone(original);
			GameObject go = clone as GameObject ?? (clone as Component).gameObject;
			go.transform.position = position;
			go.transform.rotation = rotation;
			Host.AwakeTree(go);
			return clone;
		}
	}

	public class MissingReferenceException : Exception
	{
		public MissingReferenceException(string message) : base(message)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public enum Space
	{
		World,
		Self
	}
}
