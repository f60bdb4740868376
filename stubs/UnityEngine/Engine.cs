// The stand-in's player loop (what the engine itself does and the scripts never see): it keeps
// the loaded scene objects, sends the lifecycle messages (Awake, OnEnable, Start, FixedUpdate,
// Update, LateUpdate, OnDisable, OnDestroy), runs coroutines and async operations, loads the
// scenes the host registered and destroys objects at the end of a frame. The host and the tests
// drive it through Step/Run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Engine
	{
		private static readonly List<GameObject> s_objects = new List<GameObject>();
		private static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		private static readonly List<AsyncOperation> s_operations = new List<AsyncOperation>();
		private static readonly List<KeyValuePair<float, Object>> s_destroys = new List<KeyValuePair<float, Object>>();
		private static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
		private static float s_fixedTimeAccumulator;

		/// <summary>Every line written through Debug, as "Kind: message".</summary>
		public static readonly List<string> Log = new List<string>();

		/// <summary>Echo the log to the console (the host's output).</summary>
		public static bool EchoLog = true;

		public static bool QuitRequested { get; private set; }

		internal static IEnumerable<GameObject> SceneObjects { get { return s_objects.ToArray(); } }

		// ---- Host side ---------------------------------------------------------------------
		/// <summary>
		/// Drops the log, every object and the clock: a fresh player. The objects go as on quit:
		/// all are disabled before any is destroyed, and what they log opens the new log.
		/// </summary>
		public static void Reset()
		{
			Log.Clear();
			List<GameObject> roots = s_objects.FindAll(go => go.m_transform.m_parent == null);
			foreach (GameObject go in roots)
				go.SetActive(false);
			foreach (GameObject go in roots)
				DestroyNow(go);
			s_objects.Clear();
			s_behaviours.Clear();
			s_operations.Clear();
			s_destroys.Clear();
			Time.time = Time.unscaledTime = Time.deltaTime = Time.unscaledDeltaTime = 0f;
			Time.frameCount = 0;
			Time.timeScale = 1f;
			s_fixedTimeAccumulator = 0f;
			QuitRequested = false;
			ResetScenes();
		}

		/// <summary>Runs one frame of deltaTime seconds.</summary>
		public static void Step(float deltaTime)
		{
			Time.unscaledDeltaTime = deltaTime;
			Time.unscaledTime += deltaTime;
			// No cap applies here, unlike Unity, which limits deltaTime to Time.maximumDeltaTime.
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.frameCount++;

			foreach (AsyncOperation operation in s_operations.ToArray())
				if (operation.TryComplete())
					s_operations.Remove(operation);

			RunStarts();

			s_fixedTimeAccumulator += Time.deltaTime;
			while (Time.fixedDeltaTime > 0f && s_fixedTimeAccumulator >= Time.fixedDeltaTime)
			{
				s_fixedTimeAccumulator -= Time.fixedDeltaTime;
				SendToAll("FixedUpdate");
				Physics.Simulate(Time.fixedDeltaTime);
			}

			SendToAll("Update");
			RunCoroutines(false);
			SendToAll("LateUpdate");
			RunCoroutines(true);
			RunDestroys();
		}

		/// <summary>Runs frames of deltaTime seconds.</summary>
		public static void Run(int frames, float deltaTime = 1f / 30f)
		{
			for (int i = 0; i < frames && !QuitRequested; i++)
				Step(deltaTime);
		}

		/// <summary>Runs frames until the condition holds; false when it never did within maxFrames.</summary>
		public static bool RunUntil(Func<bool> condition, int maxFrames = 10000, float deltaTime = 1f / 30f)
		{
			for (int i = 0; i < maxFrames && !QuitRequested; i++)
			{
				if (condition()) return true;
				Step(deltaTime);
			}
			return condition();
		}

		internal static void Quit()
		{
			SendToAll("OnApplicationQuit");
			PlayerPrefs.Save();
			QuitRequested = true;
		}

		internal static void WriteLog(string kind, object message)
		{
			string line = kind + ": " + message;
			Log.Add(line);
			if (EchoLog) Console.WriteLine(line);
		}

		// ---- Objects and their lifecycle --------------------------------------------------
		internal static void Register(GameObject go) { s_objects.Add(go); }

		internal static Object FindFirst(Type type)
		{
			foreach (GameObject go in s_objects)
			{
				if (go.m_destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) return go;
				foreach (Component c in go.m_components)
					if (!c.m_destroyed && type.IsInstanceOfType(c))
						return c;
			}
			return null;
		}

		internal static void OnComponentAdded(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) return;
			if (!c.m_gameObject.m_isAsset)
				s_behaviours.Add(mb);
			Refresh(mb);
		}

		internal static void OnEnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb != null) Refresh(mb);
		}

		internal static void OnActiveChanged(GameObject go, bool wasActive)
		{
			if (go.m_isAsset || wasActive == go.activeInHierarchy) return;
			List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
			CollectBehaviours(go, behaviours);
			foreach (MonoBehaviour mb in behaviours)
				Refresh(mb);
		}

		private static void CollectBehaviours(GameObject go, List<MonoBehaviour> into)
		{
			foreach (Component c in go.m_components)
				if (c is MonoBehaviour) into.Add((MonoBehaviour)c);
			foreach (Transform child in go.m_transform.m_children)
				CollectBehaviours(child.m_gameObject, into);
		}

		/// <summary>Sends Awake, OnEnable or OnDisable as the behaviour's state now asks.</summary>
		private static void Refresh(MonoBehaviour mb)
		{
			GameObject go = mb.m_gameObject;
			if (mb.m_destroyed || go == null || go.m_isAsset) return;
			if (!mb.m_awoken && go.activeInHierarchy)
			{
				mb.m_awoken = true;
				Send(mb, "Awake");
			}
			bool shouldBeEnabled = !mb.m_destroyed && mb.m_enabled && go.activeInHierarchy;
			if (shouldBeEnabled && !mb.m_enableSent)
			{
				mb.m_enableSent = true;
				Send(mb, "OnEnable");
			}
			else if (!shouldBeEnabled && mb.m_enableSent)
			{
				mb.m_enableSent = false;
				Send(mb, "OnDisable");
				if (!go.activeInHierarchy)
					mb.StopAllCoroutines();
			}
		}

		private static void RunStarts()
		{
			bool any = true;
			while (any)
			{
				any = false;
				foreach (MonoBehaviour mb in s_behaviours.ToArray())
				{
					if (mb.m_started || !mb.m_enableSent || mb.m_destroyed) continue;
					mb.m_started = true;
					any = true;
					Send(mb, "Start");
				}
			}
		}

		private static void SendToAll(string message)
		{
			foreach (MonoBehaviour mb in s_behaviours.ToArray())
				if (mb.m_enableSent && mb.m_started && !mb.m_destroyed)
					Send(mb, message);
		}

		private static void RunCoroutines(bool endOfFrame)
		{
			foreach (MonoBehaviour mb in s_behaviours.ToArray())
			{
				if (mb.m_destroyed || mb.m_coroutines.Count == 0) continue;
				foreach (Coroutine c in mb.m_coroutines.ToArray())
					if (c.IsReady(endOfFrame))
						c.MoveNext();
			}
		}

		/// <summary>Calls a message method of the behaviour if its class (or a base) has one.</summary>
		internal static object Send(Object target, string message, params object[] args)
		{
			MethodInfo method = FindMessage(target.GetType(), message, args.Length);
			if (method == null) return null;
			try
			{
				object result = method.Invoke(target, args);
				IEnumerator routine = result as IEnumerator;
				// Any message that returns an IEnumerator is run as a coroutine here, while Unity
				// accepts that only for some messages such as Start, not for Awake or Update.
				if (routine != null && target is MonoBehaviour)
					((MonoBehaviour)target).StartCoroutine(routine);
				return result;
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException, target);
				return null;
			}
		}

		/// <summary>Sends a message with arguments to every behaviour of the object (physics events).</summary>
		internal static void SendMessage(GameObject go, string message, params object[] args)
		{
			foreach (Component c in go.m_components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.m_enableSent && !mb.m_destroyed)
					Send(mb, message, args);
			}
		}

		private static MethodInfo FindMessage(Type type, string message, int argCount)
		{
			string key = type.FullName + ":" + message + ":" + argCount;
			MethodInfo found;
			if (s_methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == message && m.GetParameters().Length == argCount && !m.IsAbstract)
					{
						found = m;
						break;
					}
				if (found != null) break;
			}
			s_methods[key] = found;
			return found;
		}

		// ---- Async operations --------------------------------------------------------------
		internal static void Schedule(AsyncOperation operation) { s_operations.Add(operation); }

		// ---- Destruction -------------------------------------------------------------------
		internal static void ScheduleDestroy(Object obj, float delay)
		{
			s_destroys.Add(new KeyValuePair<float, Object>(Time.time + delay, obj));
		}

		private static void RunDestroys()
		{
			foreach (KeyValuePair<float, Object> pending in s_destroys.ToArray())
			{
				if (pending.Key > Time.time) continue;
				s_destroys.Remove(pending);
				DestroyNow(pending.Value);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			GameObject go = obj as GameObject;
			Component component = obj as Component;
			// A Transform skips the component branch below and is only marked destroyed, while
			// Unity refuses to destroy a Transform and logs an error.
			if (go != null)
			{
				List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
				CollectBehaviours(go, behaviours);
				foreach (MonoBehaviour mb in behaviours)
					DestroyBehaviour(mb);
				if (go.m_transform.m_parent != null)
					go.m_transform.m_parent.m_children.Remove(go.m_transform);
				go.m_transform.m_parent = null;
				MarkDestroyed(go);
			}
			else if (component != null && !(component is Transform))
			{
				if (component is MonoBehaviour)
					DestroyBehaviour((MonoBehaviour)component);
				component.m_destroyed = true;
				component.m_gameObject.m_components.Remove(component);
			}
			else
				obj.m_destroyed = true;
		}

		private static void DestroyBehaviour(MonoBehaviour mb)
		{
			if (mb.m_destroyed) return;
			if (mb.m_enableSent)
			{
				mb.m_enableSent = false;
				Send(mb, "OnDisable");
			}
			mb.StopAllCoroutines();
			if (mb.m_awoken)
				Send(mb, "OnDestroy");
			mb.m_destroyed = true;
			s_behaviours.Remove(mb);
		}

		private static void MarkDestroyed(GameObject go)
		{
			go.m_destroyed = true;
			s_objects.Remove(go);
			foreach (Component c in go.m_components)
				c.m_destroyed = true;
			foreach (Transform child in go.m_transform.m_children)
				MarkDestroyed(child.m_gameObject);
		}
	}

	public partial class MonoBehaviour
	{
		internal bool m_awoken;
		internal bool m_enableSent;
		internal bool m_started;
	}
}
