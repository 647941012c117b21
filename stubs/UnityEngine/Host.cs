// Stand-in for the game engine's player loop, not the engine: what the engine does around the
// scripts. The host program (example/, tests) registers a builder per scene, loads one, and advances
// frames of simulated time; this class runs Awake, Start, the updates, fixed steps, coroutines,
// messages, Destroy and scene loads in the engine's order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<Action> later = new List<Action>();
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static readonly List<string> sceneOrder = new List<string>();
		static string pendingLevel;
		static bool building;
		static bool cloning;

		/// <summary>Addresses given to Application.OpenURL, in order.</summary>
		public static readonly List<string> openedUrls = new List<string>();
		/// <summary>Set by Application.Quit.</summary>
		public static bool quit;
		/// <summary>Exceptions thrown by the scripts; the engine logs them and goes on.</summary>
		public static readonly List<Exception> exceptions = new List<Exception>();

		public static void RegisterScene(string sceneName, Action builder)
		{
			builders[sceneName] = builder;
			if (!sceneOrder.Contains(sceneName))
			{
				sceneOrder.Add(sceneName);
			}
		}

		/// <summary>A template object outside the scene, as a prefab asset is.</summary>
		public static GameObject CreatePrefab(string name)
		{
			GameObject go = new GameObject(name);
			go.prefab = true;
			return go;
		}

		/// <summary>Destroys every object, clears time, input and records: a fresh start.</summary>
		public static void Reset()
		{
			foreach (GameObject go in LiveObjects())
			{
				if (!go.destroyed && go.transform.parent == null)
				{
					DestroyNow(go);
				}
			}
			objects.RemoveAll(o => o.destroyed || !o.transform.root.gameObject.prefab);
			behaviours.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			later.Clear();
			pendingLevel = null;
			openedUrls.Clear();
			exceptions.Clear();
			quit = false;
			Time.Reset();
			Input.Reset();
			Application.loadedLevelName = "";
		}

		/// <summary>Loads a scene at once, as the engine does for the first scene.</summary>
		public static void LoadLevel(string sceneName)
		{
			foreach (GameObject go in LiveObjects())
			{
				if (!go.destroyed && go.transform.parent == null && !go.persistent)
				{
					DestroyNow(go);
				}
			}
			List<GameObject> survivors = LiveObjects();
			Application.loadedLevelName = sceneName;
			Action builder;
			// A name with no registered builder still destroys the current scene's objects and
			// sets loadedLevelName, leaving an empty scene; the engine instead logs an error and
			// keeps the current scene when the level is not in the build.
			if (builders.TryGetValue(sceneName, out builder))
			{
				building = true;
				try
				{
					builder();
				}
				finally
				{
					building = false;
				}
			}
			foreach (GameObject go in LiveObjects())
			{
				if (!go.destroyed && go.transform.parent == null)
				{
					AwakeTree(go);
				}
			}
			foreach (GameObject go in survivors)
			{
				if (!go.destroyed)
				{
					Send(go, "OnLevelWasLoaded", sceneOrder.IndexOf(sceneName));
				}
			}
		}

		internal static void RequestLoad(string sceneName)
		{
			pendingLevel = sceneName;
		}

		/// <summary>Runs one frame of dt seconds of real time.</summary>
		public static void Frame(float dt)
		{
			Time.BeginFrame(dt);
			Action[] calls = later.ToArray();
			later.Clear();
			foreach (Action call in calls)
			{
				try
				{
					call();
				}
				catch (Exception e)
				{
					Report(e);
				}
			}
			foreach (MonoBehaviour mb in Running(false))
			{
				if (!mb.started)
				{
					mb.started = true;
					object result = InvokeMethod(mb, "Start", null, true);
					if (result is IEnumerator)
					{
						StartCoroutine(mb, (IEnumerator)result, null);
					}
				}
			}
			while (Time.NextFixedStep())
			{
				foreach (MonoBehaviour mb in Running(true))
				{
					Tick(mb, "FixedUpdate");
				}
				foreach (GameObject go in LiveObjects())
				{
					Rigidbody rb = go.GetComponent<Rigidbody>();
					if (rb && go.activeInHierarchy)
					{
						rb.Step(Time.deltaTime);
					}
				}
				Physics.Step();
			}
			Time.EndFixedSteps();
			foreach (MonoBehaviour mb in Running(true))
			{
				Tick(mb, "Update");
			}
			ResumeCoroutines(false);
			foreach (MonoBehaviour mb in Running(true))
			{
				Tick(mb, "LateUpdate");
			}
			ResumeCoroutines(true);
			Object[] queued = destroyQueue.ToArray();
			destroyQueue.Clear();
			foreach (Object obj in queued)
			{
				DestroyNow(obj);
			}
			Input.EndFrame();
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				LoadLevel(level);
			}
		}

		// An earlier script of the same pass may have switched this one off.
		static void Tick(MonoBehaviour mb, string methodName)
		{
			if (!mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy)
			{
				InvokeMethod(mb, methodName, null, true);
			}
		}

		/// <summary>Runs frames of dt seconds until the given real time has passed.</summary>
		public static void Run(float seconds, float dt = 0.02f)
		{
			int frames = (int)Math.Round(seconds / dt);
			for (int i = 0; i < frames; i++)
			{
				Frame(dt);
			}
		}

		/// <summary>Runs at the start of the next frame, as a plug-in's callbacks reach the scripts.</summary>
		internal static void Later(Action call)
		{
			later.Add(call);
		}

		internal static void Register(GameObject go)
		{
			objects.Add(go);
		}

		internal static bool IsLive(GameObject go)
		{
			return !go.destroyed && !go.transform.root.gameObject.prefab;
		}

		internal static List<GameObject> LiveObjects()
		{
			List<GameObject> live = new List<GameObject>();
			foreach (GameObject go in objects)
			{
				if (IsLive(go))
				{
					live.Add(go);
				}
			}
			return live;
		}

		static List<MonoBehaviour> Running(bool startedOnly)
		{
			List<MonoBehaviour> running = new List<MonoBehaviour>();
			foreach (MonoBehaviour mb in behaviours)
			{
				if (!mb.destroyed && mb.awoken && mb.enabled && (mb.started || !startedOnly)
					&& IsLive(mb.gameObject) && mb.gameObject.activeInHierarchy)
				{
					running.Add(mb);
				}
			}
			return running;
		}

		// Awake runs once on each behaviour of an active object in the scene, never while a scene
		// is being built or an object copied.
		internal static void AwakeTree(GameObject go)
		{
			if (building || cloning || !IsLive(go) || !go.activeInHierarchy)
			{
				return;
			}
			foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>())
			{
				if (!mb.awoken && !mb.destroyed && mb.gameObject.activeInHierarchy)
				{
					mb.awoken = true;
					InvokeMethod(mb, "Awake", null, true);
				}
			}
		}

		internal static void QueueDestroy(Object obj)
		{
			if (!destroyQueue.Contains(obj))
			{
				destroyQueue.Add(obj);
			}
		}

		static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj))
			{
				return;
			}
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component c = (Component)obj;
				DestroyComponent(c);
				c.owner.components.Remove(c);
				return;
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				DestroyNow(child.gameObject);
			}
			foreach (Component c in go.components.ToArray())
			{
				DestroyComponent(c);
			}
			if (go.transform.parent != null)
			{
				go.transform.parent.children.Remove(go.transform);
			}
			go.destroyed = true;
			objects.Remove(go);
		}

		/// <summary>
		/// Destroying a behaviour here calls OnDestroy alone, and only once it has awoken; the
		/// engine also calls OnDisable first on a behaviour that is enabled on an active object.
		/// </summary>
		static void DestroyComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				StopCoroutines(mb, null);
				if (mb.awoken)
				{
					InvokeMethod(mb, "OnDestroy", null, true);
				}
				behaviours.Remove(mb);
			}
			c.destroyed = true;
		}

		internal static Object Clone(Object original)
		{
			GameObject source = original as GameObject ?? (original as Component).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			cloning = true;
			GameObject copy;
			try
			{
				copy = CloneTree(source, null, map);
			}
			finally
			{
				cloning = false;
			}
			copy.name = source.name + "(Clone)";
			foreach (Object made in map.Values)
			{
				Component c = made as Component;
				if (c != null && !(c is Transform))
				{
					Remap(c, map);
				}
			}
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.active = source.active;
			map[source] = copy;
			map[source.transform] = copy.transform;
			if (parent != null)
			{
				copy.transform.parentTf = parent;
				parent.children.Add(copy.transform);
			}
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed)
				{
					continue;
				}
				// MemberwiseClone copies every field, private and unserialized ones included, and
				// the copy shares any List or other non-array collection with the original, since
				// Remap replaces only arrays. The engine's Instantiate copies only serialized
				// fields, gives the copy its own lists, and leaves other fields at their initial
				// values.
				Component made = (Component)CloneMethod.Invoke(c, null);
				made.OnCloned();
				copy.Attach(made);
				map[c] = made;
			}
			foreach (Transform child in source.transform.children)
			{
				CloneTree(child.gameObject, copy.transform, map);
			}
			return copy;
		}

		static readonly MethodInfo CloneMethod = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		// References into the copied hierarchy point at the copies, as in the engine; arrays are copied.
		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = f.GetValue(c);
					Object obj = value as Object;
					Array array = value as Array;
					Object mapped;
					if (obj != null && map.TryGetValue(obj, out mapped))
					{
						f.SetValue(c, mapped);
					}
					else if (array != null)
					{
						Array copy = (Array)array.Clone();
						for (int i = 0; i < copy.Length; i++)
						{
							Object item = copy.GetValue(i) as Object;
							if (item != null && map.TryGetValue(item, out mapped))
							{
								copy.SetValue(mapped, i);
							}
						}
						f.SetValue(c, copy);
					}
				}
			}
		}

		// Message delivery: every method of that name, of any access, on the object's behaviours,
		// called with the value, or with nothing where it takes no parameter.
		internal static bool Send(GameObject go, string methodName, object value)
		{
			bool received = false;
			foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
			{
				MethodInfo method = FindMethod(mb.GetType(), methodName, value);
				if (method == null)
				{
					continue;
				}
				received = true;
				object result = Call(mb, method, value);
				if (result is IEnumerator)
				{
					StartCoroutine(mb, (IEnumerator)result, null);
				}
			}
			return received;
		}

		internal static object InvokeMethod(MonoBehaviour mb, string methodName, object value, bool optional)
		{
			MethodInfo method = FindMethod(mb.GetType(), methodName, value);
			if (method == null)
			{
				if (!optional)
				{
					Debug.LogError("Method " + methodName + " not found on " + mb.GetType().Name);
				}
				return null;
			}
			return Call(mb, method, value);
		}

		static object Call(MonoBehaviour mb, MethodInfo method, object value)
		{
			try
			{
				return method.Invoke(mb, method.GetParameters().Length == 0 ? null : new object[] { value });
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException);
				return null;
			}
		}

		static void Report(Exception e)
		{
			exceptions.Add(e);
			Console.WriteLine(e);
		}

		static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();

		static MethodInfo FindMethod(Type type, string methodName, object value)
		{
			string key = type.FullName + ":" + methodName;
			MethodInfo[] candidates;
			if (!methodCache.TryGetValue(key, out candidates))
			{
				List<MethodInfo> found = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name == methodName && m.GetParameters().Length <= 1 && !m.IsAbstract)
						{
							found.Add(m);
						}
					}
				}
				candidates = found.ToArray();
				methodCache[key] = candidates;
			}
			MethodInfo noParameter = null;
			foreach (MethodInfo m in candidates)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0)
				{
					noParameter = noParameter ?? m;
				}
				else if (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))
				{
					return m;
				}
			}
			return noParameter;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.owner = owner;
			co.routine = routine;
			co.methodName = methodName;
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string methodName, IEnumerator routine = null)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.owner == (object)owner && (methodName == null || co.methodName == methodName) && (routine == null || co.routine == routine))
				{
					co.done = true;
					coroutines.Remove(co);
				}
			}
		}

		// Runs a routine to its next yield and records what it waits for.
		static void Step(Coroutine co)
		{
			while (true)
			{
				bool more;
				try
				{
					more = co.routine != null && co.routine.MoveNext();
				}
				catch (Exception e)
				{
					Report(e);
					more = false;
				}
				if (co.done)
				{
					return;
				}
				if (!more)
				{
					Finish(co);
					return;
				}
				object current = co.routine.Current;
				co.atEndOfFrame = current is WaitForEndOfFrame;
				co.waitingForChild = false;
				co.resumeFrame = Time.frameCount + 1;
				co.resumeTime = 0;
				WaitForSeconds wait = current as WaitForSeconds;
				Coroutine child = current as Coroutine;
				if (wait != null)
				{
					co.resumeTime = Time.timeAsDouble + wait.seconds;
				}
				else if (child != null)
				{
					if (child.done)
					{
						continue;
					}
					co.waitingForChild = true;
					child.waitingParent = co;
				}
				return;
			}
		}

		static void Finish(Coroutine co)
		{
			co.done = true;
			coroutines.Remove(co);
			Coroutine parent = co.waitingParent;
			if (parent != null && !parent.done && parent.waitingForChild)
			{
				parent.waitingForChild = false;
				Step(parent);
			}
		}

		static void ResumeCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || co.waitingForChild || co.atEndOfFrame != endOfFrame)
				{
					continue;
				}
				if (!endOfFrame && (Time.frameCount < co.resumeFrame || Time.timeAsDouble < co.resumeTime - 1e-6))
				{
					continue;
				}
				if (endOfFrame && Time.frameCount < co.resumeFrame - 1)
				{
					continue;
				}
				Step(co);
			}
		}
	}
}
