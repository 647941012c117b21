// Stand-in for the game engine's GameObject (Unity 4.x API), not the engine: a named, tagged node
// that holds components, can be switched on and off, and takes messages by method name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		// A prefab root is an asset: it and its children stay out of the scene until instantiated.
		internal bool prefab;
		internal bool persistent;
		Transform tf;

		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			tf = new Transform();
			tf.owner = this;
			components.Add(tf);
			Host.Register(this);
		}

		public Transform transform
		{
			get
			{
				CheckAlive();
				return tf;
			}
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return active; }
		}

		public bool activeInHierarchy
		{
			get { return active && (tf.parent == null || tf.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			CheckAlive();
			if (value == active)
			{
				return;
			}
			bool wasActive = activeInHierarchy;
			active = value;
			if (wasActive && !value)
			{
				foreach (MonoBehaviour mb in GetComponentsInChildren<MonoBehaviour>(true))
				{
					Host.StopCoroutines(mb, null);
				}
			}
			else if (activeInHierarchy)
			{
				Host.AwakeTree(this);
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (c is MonoBehaviour && activeInHierarchy)
			{
				Host.AwakeTree(this);
			}
			return c;
		}

		internal void Attach(Component c)
		{
			c.owner = this;
			components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				Host.behaviours.Add(mb);
			}
		}

		public Component GetComponent(Type type)
		{
			CheckAlive();
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c) && !c.destroyed)
				{
					return c;
				}
			}
			return null;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public T[] GetComponents<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
			{
				if (c is T && !c.destroyed)
				{
					found.Add((T)c);
				}
			}
			return found.ToArray();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			T[] found = GetComponentsInChildren<T>();
			return found.Length > 0 ? found[0] : null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			List<T> found = new List<T>();
			Collect(this, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> found) where T : Component
		{
			if (!includeInactive && !go.activeInHierarchy)
			{
				return;
			}
			found.AddRange(go.GetComponents<T>());
			foreach (Transform child in go.tf.children.ToArray())
			{
				Collect(child.gameObject, includeInactive, found);
			}
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			CheckAlive();
			if (!Host.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Host.LiveObjects())
			{
				// Only the whole name is compared in this stub, so a path such as "Parent/Child"
				// finds nothing, unlike Unity, which accepts a path of names separated by slashes.
				if (go.name == name && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			GameObject[] found = FindGameObjectsWithTag(tag);
			return found.Length > 0 ? found[0] : null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag that is not defined gives an empty array in this stub, and so null from
			// FindWithTag, unlike Unity, which throws.
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in Host.LiveObjects())
			{
				if (go.tag == tag && go.activeInHierarchy)
				{
					found.Add(go);
				}
			}
			return found.ToArray();
		}

		public Rigidbody rigidbody
		{
			get { return GetComponent<Rigidbody>(); }
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public Light light
		{
			get { return GetComponent<Light>(); }
		}

		public ParticleSystem particleSystem
		{
			get { return GetComponent<ParticleSystem>(); }
		}

		public Collider collider
		{
			get { return GetComponent<Collider>(); }
		}
	}
}
