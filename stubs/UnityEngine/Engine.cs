// Stand-in for the Unity engine's player loop: the host part that loads a scene, wakes its behaviours,
// runs frames (Start, Update, LateUpdate, coroutines, Invoke, then a level load) and delivers messages by name.
// Not the engine: one global world, driven by the host (the example or a test).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 0.02f;
		public static List<GameObject> objects = new List<GameObject>();
		// The host's scenes by the names the game loads them under.
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Timed> invokes = new List<Timed>();
		static List<Timed> coroutines = new List<Timed>();
		static bool loading;
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		internal class Timed
		{
			public MonoBehaviour owner;
			public string method;
			public IEnumerator routine;
			public float due;
			public int frame;
			public Timed(MonoBehaviour owner, string method, float due) { this.owner = owner; this.method = method; this.due = due; }
		}

		// Builds a scene as the engine loads a scene file: every object and field first, then Awake and OnEnable.
		public static void Load(Action build)
		{
			loading = true;
			try { build(); }
			finally { loading = false; }
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.gameObject.activeInHierarchy) Wake(b);
		}

		// The old scene goes, as on Application.LoadLevel; the saved player prefs stay.
		public static void Unload()
		{
			foreach (GameObject g in objects.ToArray())
				if (g.transform.parent == null) Destroy(g);
			objects.Clear();
			behaviours.Clear();
			invokes.Clear();
			coroutines.Clear();
			Input.Reset();
			Application.Reset();
		}

		public static void Reset()
		{
			Unload();
			Time.time = Time.realtimeSinceStartup = 0f;
			Time.frameCount = 0;
			Time.timeScale = 1f;
			AudioListener.pause = false;
			PlayerPrefs.DeleteAll();
			Debug.History.Clear();
		}

		// A prefab is an asset: it is not part of the scene and only its copies run.
		public static GameObject MakePrefab(GameObject g)
		{
			foreach (Transform t in g.GetComponentsInChildren<Transform>(true))
			{
				t.gameObject.asset = true;
				objects.Remove(t.gameObject);
			}
			return g;
		}

		public static void Frame()
		{
			// Every frame lasts exactly FrameTime, 0.02 seconds of real time, and scaled time
			// follows timeScale.
			Time.unscaledDeltaTime = FrameTime;
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += FrameTime;
			Time.frameCount++;
			// FixedUpdate and OnGUI are never sent in this stub, unlike in Unity.
			MonoBehaviour[] all = behaviours.ToArray();
			foreach (MonoBehaviour b in all)
				if (!b.destroyed && !b.started && b.isActiveAndEnabled) { b.started = true; Send(b, "Start", null); }
			foreach (MonoBehaviour b in all)
				if (!b.destroyed && b.started && b.isActiveAndEnabled) Send(b, "Update", null);
			foreach (Timed c in coroutines.ToArray())
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) coroutines.Remove(c);
				else if (Time.frameCount > c.frame && Time.time >= c.due) Step(c);
			foreach (Timed t in invokes.ToArray())
				if (t.owner.destroyed) invokes.Remove(t);
				else if (Time.time >= t.due) { invokes.Remove(t); Send(t.owner, t.method, null); }
			foreach (MonoBehaviour b in all)
				if (!b.destroyed && b.started && b.isActiveAndEnabled) Send(b, "LateUpdate", null);
			Input.EndFrame();
			// As in the engine, a load that the game asked for is carried out at the end of the frame.
			Action scene;
			if (Application.levelToLoad != null && scenes.TryGetValue(Application.levelToLoad, out scene)) scene();
		}

		public static void Frames(int n)
		{
			for (int i = 0; i < n; i++) Frame();
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Timed c = new Timed(owner, null, 0f);
			c.routine = routine;
			coroutines.Add(c);
			Step(c);
			return new Coroutine();
		}

		static void Step(Timed c)
		{
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Report(e); more = false; }
			if (!more) { coroutines.Remove(c); return; }
			// Any yield other than WaitForSeconds resumes on the next frame, so yielding another
			// coroutine does not wait for it to finish as Unity does.
			WaitForSeconds w = c.routine.Current as WaitForSeconds;
			c.due = w == null ? 0f : Time.time + w.seconds;
			c.frame = Time.frameCount;
		}

		internal static void Added(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null) return;
			behaviours.Add(b);
			if (!loading && b.gameObject.activeInHierarchy) Wake(b);
		}

		static void Wake(MonoBehaviour b)
		{
			if (!b.awoken)
			{
				b.awoken = true;
				Send(b, "Awake", null);
			}
			if (b.isActiveAndEnabled && !b.onEnabled)
			{
				b.onEnabled = true;
				Send(b, "OnEnable", null);
			}
		}

		static void Sleep(MonoBehaviour b)
		{
			if (!b.onEnabled) return;
			b.onEnabled = false;
			Send(b, "OnDisable", null);
		}

		internal static void EnabledChanged(MonoBehaviour b)
		{
			if (loading || !b.awoken) return;
			if (b.isActiveAndEnabled) Wake(b);
			else Sleep(b);
		}

		internal static void ActiveChanged(GameObject g, bool before)
		{
			if (loading || before == g.activeInHierarchy) return;
			foreach (MonoBehaviour b in g.GetComponentsInChildren<MonoBehaviour>(true))
			{
				if (b.gameObject.activeInHierarchy) Wake(b);
				else Sleep(b);
			}
		}

		internal static void Destroy(Object o)
		{
			// The stub destroys at once, sending OnDisable and OnDestroy right away; Unity carries
			// out Destroy at the end of the frame.
			if (o == null) return;
			GameObject g = o as GameObject;
			if (g != null)
			{
				g.SetActive(false);
				foreach (Transform t in g.GetComponentsInChildren<Transform>(true))
				{
					foreach (Component c in t.gameObject.components.ToArray()) Remove(c);
					t.gameObject.destroyed = true;
					objects.Remove(t.gameObject);
				}
				if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
			}
			else if (o is Component)
			{
				Component c = (Component)o;
				if (c is MonoBehaviour) Sleep((MonoBehaviour)c);
				Remove(c);
				c.gameObject.components.Remove(c);
			}
			else o.destroyed = true;
		}

		static void Remove(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && b.awoken) Send(b, "OnDestroy", null);
			c.destroyed = true;
			behaviours.Remove(b);
		}

		// Messages and lifecycle methods are found by name, private ones and those of base classes too.
		public static bool Send(object target, string method, object arg)
		{
			Type type = target.GetType();
			string key = type.FullName + "." + method;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = type; t != null && m == null; t = t.BaseType)
					foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (mi.Name == method && mi.GetParameters().Length <= 1 && m == null) m = mi;
				methods[key] = m;
			}
			if (m == null) return false;
			try { m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { arg }); }
			catch (TargetInvocationException e) { Report(e.InnerException); }
			return true;
		}

		// As in the engine, an exception in a script is logged and the frame goes on.
		static void Report(Exception e)
		{
			Debug.Log("Exception: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		internal static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				foreach (Type t in a.GetTypes())
					if (t.Name == name && typeof(Component).IsAssignableFrom(t)) return t;
			return null;
		}

		// Instantiate copies the whole tree; references inside it point at the copies.
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			bool was = loading;
			loading = true;
			GameObject copy = Copy(src, null, map);
			copy.name = src.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> p in map)
				if (p.Key is Component && !(p.Key is Transform)) CopyFields((Component)p.Key, (Component)p.Value, map);
			loading = was;
			if (position.HasValue)
			{
				copy.transform.position = position.Value;
				copy.transform.rotation = rotation.Value;
			}
			if (!loading && copy.activeInHierarchy)
				foreach (MonoBehaviour b in copy.GetComponentsInChildren<MonoBehaviour>()) Wake(b);
			return map[original];
		}

		static GameObject Copy(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(src.name);
			map[src] = g;
			map[src.transform] = g.transform;
			g.SetActive(src.activeSelf);
			g.tag = src.tag;
			g.layer = src.layer;
			g.transform.parent = parent;
			g.transform.localPosition = src.transform.localPosition;
			g.transform.localRotation = src.transform.localRotation;
			g.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components)
				if (!(c is Transform)) map[c] = g.AddComponent(c.GetType());
			foreach (Transform t in src.transform) Copy(t.gameObject, g.transform, map);
			return g;
		}

		// Only what the engine serializes is copied: public fields and [SerializeField] ones.
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) continue;
					// The stub copies any public or [SerializeField] field whatever its type, and
					// a reference that is not an engine object, array or generic list stays shared
					// with the original; Unity serializes only supported types and deep-copies
					// serializable classes.
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			Object o = v as Object;
			if (o != null) return map.ContainsKey(o) ? map[o] : o;
			Array a = v as Array;
			if (a != null)
			{
				Array r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(Remap(a.GetValue(i), map), i);
				return r;
			}
			IList l = v as IList;
			if (l != null && v.GetType().IsGenericType)
			{
				IList r = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in l) r.Add(Remap(e, map));
				return r;
			}
			return v;
		}
	}
}
