// The host side of the engine stand-in: the scene's objects, the frame loop (Start, FixedUpdate + physics, mouse events, Update, coroutines, LateUpdate, OnGUI, destroys), level loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static string dataPath = "", serverUrl;
		public static bool quit;
		// Gives the setup of a scene by name, or null when the scene is not in the build.
		public static Func<string, Action> sceneLoader;
		public static string[] levelNames = new string[0];
		public static string levelName = "";

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		internal static string pendingLevel;
		internal static Action pendingSetup;
		static double fixedAccumulator;
		static GameObject mouseDownObj, lastMouseObj;
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		public static void Reset()
		{
			foreach (GameObject go in objects) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
			objects.Clear(); behaviours.Clear(); routines.Clear(); destroyQueue.Clear(); WWW.pending.Clear();
			pendingLevel = null; pendingSetup = null; quit = false; levelName = "";
			fixedAccumulator = 0; mouseDownObj = lastMouseObj = null;
			Time.Reset(); Input.Reset(); Physics.Reset(); Resources.Reset();
			GUI.records = new List<GUIRecord>();
		}

		// The scene's GameObjects (prefabs and destroyed objects left out), active or not, in creation order.
		public static List<GameObject> AllObjects() { return objects.Where(go => go.inScene).ToList(); }

		// Marks a GameObject (and everything under it) as a prefab: kept out of the scene, never updated or found, only instantiated.
		public static GameObject Prefab(GameObject go) { go.prefab = true; return go; }

		// Sets up a scene now: objects not kept by DontDestroyOnLoad are destroyed, the scene's setup runs, then OnLevelWasLoaded.
		public static bool Load(string name)
		{
			Action setup = sceneLoader == null ? null : sceneLoader(name);
			if (setup == null) return false;
			foreach (GameObject go in objects.ToList()) if (go.transform.parentT == null && !go.keep && !go.prefab) DestroyNow(go);
			levelName = name;
			Time.levelLoadTime = Time.time;
			setup();
			// The number passed is the name's place in levelNames, or -1 when sceneLoader gave a
			// setup for a name missing there, unlike Unity, which passes the scene's build index.
			foreach (MonoBehaviour b in behaviours.ToList()) if (Ready(b)) Send(b, "OnLevelWasLoaded", Array.IndexOf(levelNames, name));
			return true;
		}

		public static void Frame()
		{
			if (quit) return;
			Input.BeginFrame();
			Time.frameCount++;
			// Each frame moves time by a fixed 1/60 second scaled by timeScale, whatever real time
			// the frame took, unlike Unity, whose frame delta follows real elapsed time; at
			// timeScale 0.5 each frame adds 1/120 s.
			Time.frameDelta = Time.timeScale / 60f;
			Time.exactTime += Time.timeScale / 60.0;
			StartPending();
			fixedAccumulator += Time.timeScale / 60.0;
			while (Time.fixedDeltaTime > 0 && fixedAccumulator + 1e-9 >= Time.fixedDeltaTime)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.exactFixedTime += Time.fixedDeltaTime;
				Time.inFixed = true;
				Each("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
				Time.inFixed = false;
			}
			MouseEvents();
			StartPending();
			Each("Update");
			WWW.WaitAll();
			RunCoroutines();
			StartPending();
			Each("LateUpdate");
			GUI.BeginPass();
			Each("OnGUI");
			GUI.EndPass();
			ProcessDestroys();
			Input.EndFrame();
			if (pendingSetup != null)
			{
				string name = pendingLevel;
				pendingLevel = null; pendingSetup = null;
				Load(name);
			}
		}

		// ---- messages ----
		internal static bool Ready(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy && b.gameObject.inScene; }

		static void StartPending()
		{
			foreach (MonoBehaviour b in behaviours.ToList()) if (!b.started && Ready(b)) { b.started = true; Send(b, "Start"); }
		}

		static void Each(string message)
		{
			foreach (MonoBehaviour b in behaviours.ToList())
				if (b.started && Ready(b))
				{
					if (message == "OnGUI") GUI.ResetState();
					Send(b, message);
				}
		}

		// Calls a Unity message (any access level, with or without its parameter); an IEnumerator result runs as a coroutine.
		internal static bool Send(MonoBehaviour b, string message, object arg = null)
		{
			Type type = b.GetType();
			if (!methods.TryGetValue((type, message), out MethodInfo m))
			{
				for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == message && x.GetParameters().Length <= 1);
				methods[(type, message)] = m;
			}
			if (m == null) return false;
			try
			{
				object r = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
				if (r is IEnumerator e) StartCoroutine(b, e);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			return true;
		}

		internal static void SendAll(GameObject go, string message, object arg = null)
		{
			if (Object.IsNull(go)) return;
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList()) if (!b.destroyed) Send(b, message, arg);
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { owner = owner, routine = routine };
			routines.Add(c);
			Step(c);
			return c;
		}

		// Runs a coroutine to its next yield and records what it waits for.
		static void Step(Coroutine c)
		{
			while (true)
			{
				bool more;
				try { more = c.routine.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); more = false; }
				if (!more) { Finish(c); return; }
				object y = c.routine.Current;
				if (y is IEnumerator nested) y = StartCoroutine(c.owner, nested);
				if (y is Coroutine sub) { if (sub.done) continue; sub.waiter = c; }
				if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
				c.waitFor = y;
				c.yieldFrame = Time.frameCount;
				return;
			}
		}

		static void Finish(Coroutine c)
		{
			c.done = true;
			routines.Remove(c);
			Coroutine w = c.waiter;
			c.waiter = null;
			if (w != null && !w.done && w.waitFor == c) Step(w);
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in routines.ToList())
			{
				if (c.done) continue;
				if (Object.IsNull(c.owner) || !c.owner.gameObject.activeInHierarchy) { c.done = true; routines.Remove(c); continue; }
				// WaitForFixedUpdate and WaitForEndOfFrame get no case of their own, so like a
				// null yield they resume in the next frame after Update; Unity resumes them after
				// the next physics step and at the end of the current frame.
				if (c.waitFor is Coroutine || Time.frameCount <= c.yieldFrame) continue;
				if (c.waitFor is WaitForSeconds && Time.time + 1e-5f < c.resumeAt) continue;
				if (c.waitFor is WWW www && !www.isDone) continue;
				Step(c);
			}
		}

		internal static void StopCoroutines(Predicate<Coroutine> which)
		{
			foreach (Coroutine c in routines.Where(x => which(x)).ToList()) { c.done = true; routines.Remove(c); }
		}

		// ---- mouse: cast from the cameras, highest depth first, and send OnMouse* as Unity does ----
		static void MouseEvents()
		{
			GameObject hit = null;
			Vector3 mp = Input.mousePosition;
			foreach (Camera cam in Camera.allCameras.OrderByDescending(c => c.depth))
			{
				if (!cam.pixelRect.Contains(new Vector2(mp.x, mp.y))) continue;
				if (Physics.Raycast(cam.ScreenPointToRay(mp), out RaycastHit h, cam.farClipPlane - cam.nearClipPlane)) { hit = h.collider.gameObject; break; }
			}
			if (Input.GetMouseButtonDown(0)) { if (hit != null) { mouseDownObj = hit; SendAll(hit, "OnMouseDown"); } }
			else if (!Input.GetMouseButton(0))
			{
				if (mouseDownObj != null)
				{
					if (mouseDownObj == hit) SendAll(mouseDownObj, "OnMouseUpAsButton");
					SendAll(mouseDownObj, "OnMouseUp");
					mouseDownObj = null;
				}
			}
			else if (mouseDownObj != null) SendAll(mouseDownObj, "OnMouseDrag");
			if (hit == lastMouseObj) { if (hit != null) SendAll(hit, "OnMouseOver"); }
			else
			{
				if (lastMouseObj != null) SendAll(lastMouseObj, "OnMouseExit");
				if (hit != null) { SendAll(hit, "OnMouseEnter"); SendAll(hit, "OnMouseOver"); }
			}
			lastMouseObj = hit;
		}

		// ---- destroying ----
		static void ProcessDestroys()
		{
			List<Object> due;
			while ((due = destroyQueue.Where(p => p.Value <= Time.time).Select(p => p.Key).ToList()).Count > 0)
			{
				destroyQueue.RemoveAll(p => p.Value <= Time.time);
				foreach (Object o in due) DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj)) return;
			if (obj is GameObject go)
			{
				foreach (Component c in go.components.ToList()) if (!(c is Transform)) Kill(c);
				foreach (Transform t in go.transform.children.ToList()) DestroyNow(t.gameObject);
				go.destroyed = go.transform.destroyed = true;
				if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
				objects.Remove(go);
			}
			else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead. Destroying the transform component is not allowed.");
			else if (obj is Component c) { Kill(c); c.gameObject.components.Remove(c); }
			else obj.destroyed = true;
		}

		static void Kill(Component c)
		{
			if (c is MonoBehaviour b)
			{
				if (b.awoken)
				{
					if (b.enabled && b.gameObject.activeInHierarchy) Send(b, "OnDisable");
					Send(b, "OnDestroy");
				}
				behaviours.Remove(b);
				StopCoroutines(r => r.owner == b);
			}
			c.destroyed = true;
		}

		// ---- helpers for GameObject.AddComponent ----
		// As Unity's serializer does: a script's public string, List and array fields start empty, not null.
		// (Lists and arrays of System types other than primitives and string are not serialized, so they stay null.)
		internal static void SerializerDefaults(MonoBehaviour b)
		{
			for (Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.GetValue(b) != null) continue;
					Type ft = f.FieldType;
					Type et = ft.IsArray ? ft.GetElementType() : ft.IsGenericType ? ft.GetGenericArguments()[0] : null;
					if (et != null && et.Assembly == typeof(object).Assembly && !et.IsPrimitive && et != typeof(string)) continue; // a System type (FileInfo) it does not serialize: left null
					if (ft == typeof(string)) f.SetValue(b, "");
					else if (ft.IsArray) f.SetValue(b, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(b, Activator.CreateInstance(ft));
				}
		}

		static Dictionary<string, Type> types = new Dictionary<string, Type>();
		internal static Type FindType(string name)
		{
			if (!types.TryGetValue(name, out Type t))
				types[name] = t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name) ?? a.GetType("UnityEngine." + name)).FirstOrDefault(x => x != null);
			return t;
		}
	}
}
