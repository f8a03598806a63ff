// Stand-in for the Unity engine's player loop: a frame loop on a virtual clock (a fixed step, no sleeping,
// Time.timeScale honoured). Each frame: Start for new components, Update, coroutines, the engine's own
// per-frame work (animation, fades), then the objects destroyed during the frame. Scenes are built by the
// start (host/) when the game asks for them by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static partial class Engine
	{
		/// <summary>
		/// Every frame lasts exactly this long in unscaled time, and Step never waits, so frames
		/// run as fast as the code allows; in Unity the frame length follows the real clock. Run,
		/// for example, turns 0.5 seconds into Math.Round(0.5 / (1/60)) = 30 frames.
		/// </summary>
		internal const float FrameStep = 1f / 60f;
		static readonly List<GameObject> roots = new List<GameObject>();
		static List<Component> startQueue = new List<Component>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<KeyValuePair<float, Action>> delayed = new List<KeyValuePair<float, Action>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static readonly List<Action> frameHooks = new List<Action>();
		internal static readonly List<string> log = new List<string>();
		internal static System.IO.TextWriter LogWriter;
		internal static int frameCount;
		internal static float time, unscaledTime, timeScale = 1f;
		internal static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
		/// <summary>Builds the scene of the given name into the running game; set by the start.</summary>
		internal static Action<string> SceneBuilder;
		internal static string[] SceneNames = new string[0];
		internal static int MainThreadId = Environment.CurrentManagedThreadId;

		/// <summary>Destroys every object and clears the clock, for a new run in the same process.</summary>
		internal static void Reset()
		{
			foreach (GameObject go in roots.ToArray()) DestroyNow(go);
			roots.Clear(); startQueue.Clear(); coroutines.Clear(); destroyQueue.Clear(); delayed.Clear();
			frameHooks.Clear(); log.Clear(); keysUp.Clear();
			EventSystems.PointerInput.Reset();
			AndroidDevice.Reset();
			frameCount = 0; time = unscaledTime = 0; timeScale = 1f;
			MainThreadId = Environment.CurrentManagedThreadId;
		}

		internal static void Register(GameObject go) { if (!roots.Contains(go)) roots.Add(go); go.m_Registered = true; }
		internal static void Unregister(GameObject go) { roots.Remove(go); go.m_Registered = false; }
		internal static IEnumerable<GameObject> Roots() { return roots.ToArray(); }

		/// <summary>Every object in the scene, depth first in hierarchy order.</summary>
		internal static List<GameObject> SceneObjects(bool activeOnly)
		{
			var list = new List<GameObject>();
			foreach (GameObject r in roots.ToArray()) Collect(r.transform, activeOnly, list);
			return list;
		}
		static void Collect(Transform t, bool activeOnly, List<GameObject> list)
		{
			if (t.m_Destroyed || (activeOnly && !t.gameObject.m_ActiveSelf)) return;
			list.Add(t.gameObject);
			foreach (Transform c in t.m_Children.ToArray()) Collect(c, activeOnly, list);
		}

		internal static MethodInfo FindMethod(Type type, string name, object arg)
		{
			string key = type.FullName + "." + name + (arg == null ? "" : ":1");
			MethodInfo found;
			lock (methods)
			{
				if (methods.TryGetValue(key, out found)) return found;
				for (Type t = type; t != null && found == null; t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name != name) continue;
						int n = m.GetParameters().Length;
						if (n == 0 || (n == 1 && arg != null && m.GetParameters()[0].ParameterType.IsInstanceOfType(arg))) { found = m; break; }
					}
				methods[key] = found;
			}
			return found;
		}

		/// <summary>Calls an engine message (Awake, Start, Update, ...) if the component declares it.</summary>
		internal static void Call(Component c, string message, params object[] args)
		{
			MethodInfo m = FindMethod(c.GetType(), message, args.Length > 0 ? args[0] : null);
			if (m == null || m.GetParameters().Length != args.Length) return;
			try { m.Invoke(c, args.Length == 0 ? null : args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}

		internal static void QueueStart(Component c) { if (c is MonoBehaviour) startQueue.Add(c); }

		internal static void QueueDestroy(Object o) { if (!destroyQueue.Contains(o)) destroyQueue.Add(o); }

		internal static void Delay(float seconds, Action act) { delayed.Add(new KeyValuePair<float, Action>(time + seconds, act)); }

		internal static void DestroyNow(Object o)
		{
			if (Object.IsNull(o)) return;
			GameObject go = o as GameObject;
			if (go == null)
			{
				var c = (Component)o;
				if (c is Transform) { DestroyNow(c.gameObject); return; }
				if (c.m_Awoken) Call(c, "OnDestroy");
				if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c, null);
				c.m_Destroyed = true;
				c.gameObject.m_Components.Remove(c);
				return;
			}
			foreach (Transform child in go.transform.m_Children.ToArray()) DestroyNow(child.gameObject);
			foreach (Component c in go.m_Components.ToArray())
			{
				if (c.m_Awoken && !(c is Transform)) Call(c, "OnDestroy");
				if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c, null);
				c.m_Destroyed = true;
			}
			Transform tr = go.transform;
			if (tr.m_Parent != null) tr.m_Parent.m_Children.Remove(tr);
			else Unregister(go);
			go.m_Destroyed = true;
		}

		/// <summary>Loads a scene by build index: every object not kept with DontDestroyOnLoad goes first.</summary>
		internal static void LoadLevel(int index)
		{
			foreach (GameObject go in roots.ToArray())
				if (!go.m_DontDestroy) DestroyNow(go);
			// The new scene is built at once, inside this call, by whatever SceneBuilder holds;
			// with none set, the old objects are destroyed and nothing replaces them, where Unity
			// loads the scene at that build index.
			SceneBuilder?.Invoke(SceneNames[index]);
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine(owner, routine, name);
			coroutines.Add(co);
			co.Advance();
			return co;
		}

		internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (co.owner == owner && co.root == routine) co.Stop();
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (co.owner == owner && (name == null || co.name == name)) co.Stop();
		}

		// ---- the frame ----

		/// <summary>Runs one frame.</summary>
		internal static void Step()
		{
			float dt = FrameStep * timeScale;
			frameCount++;
			time += dt;
			unscaledTime += FrameStep;
			Time.deltaTime = dt;

			RunStarts();
			// Only Update is sent to the components each frame; FixedUpdate and LateUpdate, which
			// Unity also calls, are never sent by this loop.
			foreach (GameObject go in SceneObjects(true))
				foreach (Component c in go.m_Components.ToArray())
				{
					var b = c as MonoBehaviour;
					if (b == null || b.m_Destroyed || !b.m_Enabled || !b.m_Started || !go.activeInHierarchy) continue;
					Call(b, "Update");
				}
			RunStarts();

			foreach (Coroutine co in coroutines.ToArray())
				if (!co.done && co.Ready()) co.Advance();
			coroutines.RemoveAll(c => c.done);

			foreach (var d in delayed.ToArray())
				if (d.Key <= time) { delayed.Remove(d); d.Value(); }
			foreach (Action hook in frameHooks.ToArray()) hook();

			keysUp.Clear();
			while (destroyQueue.Count > 0)
			{
				Object[] batch = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in batch) DestroyNow(o);
			}
		}

		static void RunStarts()
		{
			List<Component> pending = startQueue;
			startQueue = new List<Component>();
			foreach (Component c in pending)
			{
				if (c.m_Destroyed || c.m_Started) continue;
				if (!c.gameObject.activeInHierarchy || !((Behaviour)c).m_Enabled) { startQueue.Add(c); continue; }
				c.m_Started = true;
				Call(c, "Start");
			}
		}

		/// <summary>Runs frames for the given span of unscaled time.</summary>
		internal static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / FrameStep);
			for (int i = 0; i < frames; i++) Step();
		}
	}
}
