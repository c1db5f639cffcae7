// Stand-in for the Unity player itself: the scene list, the player loop, message sending and Instantiate, driven by the host program.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 0.02f;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Object> destroyQueue = new List<Object>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static HashSet<long> touching = new HashSet<long>();
		static bool building;
		internal static string pendingScene;

		/// <summary>Exceptions the scripts threw, as Unity would log them.</summary>
		public static int exceptions;

		/// <summary>A new run of the program: the save folder, no scene, fresh clock and preferences.</summary>
		public static void Boot(string saveFolder)
		{
			System.IO.Directory.CreateDirectory(saveFolder);
			Application.persistentDataPath = saveFolder;
			clear();
			objects.Clear();
			scenes.Clear();
			Resources.prefabs.Clear();
			PlayerPrefs.values = null;
			Time.reset();
			exceptions = 0;
		}

		/// <summary>Every object of the scene, inactive ones too, as the host sees them.</summary>
		public static GameObject[] SceneObjects() { return objects.FindAll(go => go.inScene()).ToArray(); }

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>Keeps an object out of the scene, as a prefab that Instantiate copies.</summary>
		public static GameObject MakePrefab(GameObject go)
		{
			go.prefab = true;
			return go;
		}

		public static void RegisterPrefab(string path, GameObject go) { Resources.prefabs[path] = MakePrefab(go); }

		public static void LoadScene(string name)
		{
			clear();
			building = true;
			try { scenes[name](); }
			finally { building = false; }
			foreach (MonoBehaviour mb in behaviours.ToArray())
				awake(mb);
		}

		static void clear()
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.awoken)
					call(mb, "OnDestroy", null);
			foreach (GameObject go in objects)
				if (go.inScene())
				{
					foreach (Component c in go.components)
						c.destroyed = true;
					go.destroyed = true;
				}
			objects.RemoveAll(go => go.destroyed);
			behaviours.Clear();
			destroyQueue.Clear();
			touching.Clear();
			pendingScene = null;
		}

		public static void Frame()
		{
			Time.beginFrame();
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.awoken && !mb.started && live(mb))
				{
					mb.started = true;
					call(mb, "Start", null);
				}
			if (Time.timeScale > 0)
			{
				// FixedUpdate runs exactly once per frame whenever timeScale is above zero. Unity
				// instead runs it once for each whole 0.02 s step of scaled time that has passed,
				// so at timeScale 0.5 Unity calls it every other frame, while this stub calls it
				// every frame.
				each("FixedUpdate");
				// Contacts here are only OnCollisionEnter2D, sent with an empty Collision2D to the
				// started, live scripts of both objects. It fires when their transform boxes first
				// overlap and one of them has any Rigidbody2D. Unlike Unity, the collider's own
				// shape is ignored, and no Stay, Exit or trigger messages are sent.
				contacts();
			}
			// LateUpdate is never sent in this stub, though Unity calls it after every Update.
			each("Update");
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (!mb.gameObject.activeInHierarchy || mb.destroyed)
					continue;
				// Only a yielded WaitForSeconds delays a coroutine here. Any other yielded value,
				// such as a nested coroutine or WaitForEndOfFrame, resumes it on the next frame,
				// where Unity would wait on it.
				foreach (Coroutine co in mb.coroutines.ToArray())
					if (Time.time >= co.resumeAt && mb.coroutines.Contains(co) && !step(co))
						mb.coroutines.Remove(co);
				foreach (MonoBehaviour.Invocation inv in mb.invokes.ToArray())
					if (Time.time >= inv.next && mb.invokes.Contains(inv))
					{
						inv.next += inv.rate;
						call(mb, inv.method, null);
					}
			}
			destroyPending();
			Input.endFrame();
			if (pendingScene != null)
				LoadScene(pendingScene);
		}

		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / FrameTime); i++)
				Frame();
		}

		public static void Pause() { broadcast("OnApplicationPause", true); }

		public static void Quit()
		{
			broadcast("OnApplicationQuit", null);
			PlayerPrefs.Save();
		}

		static void broadcast(string message, object value)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.awoken && !mb.destroyed)
					call(mb, message, value);
		}

		static bool live(MonoBehaviour mb)
		{
			return !mb.destroyed && mb.enabled && !mb.gameObject.prefab && mb.gameObject.activeInHierarchy && mb.gameObject.inScene();
		}

		static void each(string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && live(mb))
					call(mb, message, null);
		}

		internal static void added(MonoBehaviour mb)
		{
			behaviours.Add(mb);
			if (!building)
				awake(mb);
		}

		static void awake(MonoBehaviour mb)
		{
			if (mb.awoken || mb.destroyed || !mb.gameObject.activeInHierarchy || !mb.gameObject.inScene())
				return;
			mb.awoken = true;
			call(mb, "Awake", null);
		}

		internal static void wake(GameObject go)
		{
			if (building)
				return;
			foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
				awake(mb);
			foreach (Transform child in go.transform)
				if (child.gameObject.activeInHierarchy)
					wake(child.gameObject);
		}

		/// <summary>Runs a coroutine to its next yield; false once it has ended.</summary>
		internal static bool step(Coroutine co)
		{
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { report(e); return false; }
			if (more && co.routine.Current is WaitForSeconds)
				co.resumeAt = Time.time + ((WaitForSeconds)co.routine.Current).seconds;
			else
				co.resumeAt = 0;
			return more;
		}

		static MethodInfo find(Type type, string name, object value)
		{
			string key = type.FullName + "." + name + (value == null ? "" : "/1");
			MethodInfo found;
			if (methods.TryGetValue(key, out found))
				return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && (found == null || (m.GetParameters().Length == 1) == (value != null)))
						found = m;
			methods[key] = found;
			return found;
		}

		/// <summary>Calls a method by name, private ones too, as Unity sends its messages; false if there is none.</summary>
		internal static bool call(MonoBehaviour mb, string name, object value)
		{
			MethodInfo m = find(mb.GetType(), name, value);
			if (m == null)
				return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = new object[ps.Length];
			try
			{
				if (ps.Length == 1)
					args[0] = value == null || ps[0].ParameterType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, ps[0].ParameterType);
				object result = m.Invoke(mb, args);
				if (result is IEnumerator)
					mb.StartCoroutine((IEnumerator)result);
			}
			catch (TargetInvocationException e) { report(e.InnerException); }
			// An argument of the wrong kind fails the call, which is logged; the game goes on.
			catch (Exception e) when (e is InvalidCastException || e is FormatException || e is OverflowException)
			{
				Console.WriteLine("SendMessage " + name + " failed: " + e.Message);
			}
			return true;
		}

		static void report(Exception e)
		{
			exceptions++;
			Console.WriteLine("Exception: " + e);
		}

		static void contacts()
		{
			List<Collider2D> colliders = new List<Collider2D>();
			foreach (GameObject go in objects)
				foreach (Collider2D c in go.GetComponents<Collider2D>())
					if (c.enabled && go.activeInHierarchy && go.inScene())
						colliders.Add(c);
			HashSet<long> now = new HashSet<long>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider2D a = colliders[i], b = colliders[j];
					if (a.GetComponent<Rigidbody2D>() == null && b.GetComponent<Rigidbody2D>() == null)
						continue;
					if (!a.transform.bounds().Intersects(b.transform.bounds()))
						continue;
					long key = ((long)a.GetHashCode() << 32) ^ (uint)b.GetHashCode();
					now.Add(key);
					if (touching.Contains(key))
						continue;
					a.gameObject.SendMessageQuiet("OnCollisionEnter2D", new Collision2D());
					b.gameObject.SendMessageQuiet("OnCollisionEnter2D", new Collision2D());
				}
			touching = now;
		}

		static void SendMessageQuiet(this GameObject go, string name, object value)
		{
			foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
				if (mb.started && live(mb))
					call(mb, name, value);
		}

		static void destroyPending()
		{
			while (destroyQueue.Count > 0)
			{
				Object[] queue = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in queue)
					destroyNow(o);
			}
		}

		static void destroyNow(Object o)
		{
			if (o.destroyed)
				return;
			GameObject go = o as GameObject;
			if (go == null)
			{
				Component c = (Component)o;
				if (c is MonoBehaviour && ((MonoBehaviour)c).awoken)
					call((MonoBehaviour)c, "OnDestroy", null);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				behaviours.Remove(c as MonoBehaviour);
				return;
			}
			foreach (Transform child in go.transform)
				destroyNow(child.gameObject);
			foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
				destroyNow(mb);
			foreach (Component c in go.components)
				c.destroyed = true;
			go.destroyed = true;
			go.transform.SetParent(null);
			objects.Remove(go);
		}

		/// <summary>Instantiate: a deep copy of the object, its children and components with their field values.</summary>
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = copyTree(source, null, map);
			copy.name = source.name + "(Clone)";
			foreach (Object o in map.Values)
				if (o is Component)
					remap((Component)o, map);
			if (position.HasValue)
				copy.transform.position = position.Value;
			if (rotation.HasValue)
				copy.transform.rotation = rotation.Value;
			foreach (Object o in map.Values)
				if (o is MonoBehaviour)
					added((MonoBehaviour)o);
			return map[original];
		}

		static GameObject copyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name, true);
			copy.active = source.active;
			copy.tag = source.tag;
			map[source] = copy;
			objects.Add(copy);
			foreach (Component c in source.components)
			{
				Component cc = (Component)c.shallowCopy();
				if (cc is Transform)
				{
					((Transform)cc).children = new List<Transform>();
					((Transform)cc).parentTransform = null;
				}
				if (cc is MonoBehaviour)
				{
					MonoBehaviour mb = (MonoBehaviour)cc;
					mb.awoken = mb.started = false;
					mb.coroutines = new List<Coroutine>();
					mb.invokes = new List<MonoBehaviour.Invocation>();
				}
				copy.attach(cc);
				map[c] = cc;
			}
			if (parent != null)
				copy.transform.SetParent(parent, false);
			foreach (Transform child in source.transform)
				copyTree(child.gameObject, copy.transform, map);
			return copy;
		}

		static void remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(c);
					Object mapped;
					if (v is Material)
						f.SetValue(c, ((Material)v).copy());
					else if (v is Object && !(v is Transform && t == typeof(Transform)) && map.TryGetValue((Object)v, out mapped))
						f.SetValue(c, mapped);
				}
		}
	}
}
