// Stand-in for the Unity engine (not the real UnityEngine): the frame loop as Unity runs it, messages
// found by name, coroutines, Invoke, scenes that the host registers, and the host's hooks (Engine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Invocation { public MonoBehaviour owner; public string method; public float next, rate; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Component> pendingAwake = new List<Component>();
		static readonly Dictionary<int, Tuple<string, Action>> scenes = new Dictionary<int, Tuple<string, Action>>();
		static readonly Dictionary<Tuple<Type, string>, MethodInfo> messageCache = new Dictionary<Tuple<Type, string>, MethodInfo>();
		static bool building;
		internal static int pendingLoad = -1;
		internal static AsyncOperation pendingAsync;

		/// <summary>Lines that the engine logs; the host prints them.</summary>
		public static Action<string> Output = Console.WriteLine;

		public static void RegisterScene(int index, string name, Action build) { scenes[index] = Tuple.Create(name, build); }

		/// <summary>Every live object, for the host to look up by name.</summary>
		public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }

		/// <summary>Forgets every object and scene state (a fresh start of the player).</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) go.destroyed = true;
			objects.Clear(); coroutines.Clear(); invokes.Clear(); pendingAwake.Clear();
			pendingLoad = -1; pendingAsync = null;
			Time.Reset();
			GUI.Reset();
			Input.Reset();
		}

		/// <summary>Loads a scene now, as playing it from the editor.</summary>
		public static void LoadScene(int index)
		{
			foreach (GameObject go in objects.Where(o => !Root(o).keep).ToArray()) Destroy(go);
			coroutines.RemoveAll(c => c.owner.gameObject.destroyed);
			invokes.RemoveAll(i => i.owner.gameObject.destroyed);
			Application.loadedLevel = index;
			Application.loadedLevelName = scenes[index].Item1;
			building = true;
			try { scenes[index].Item2(); }
			finally { building = false; }
			Component[] toWake = pendingAwake.ToArray();
			pendingAwake.Clear();
			foreach (Component c in toWake) Wake(c);
		}

		/// <summary>Takes an object out of the scene, as a prefab that Instantiate copies.</summary>
		public static GameObject Prefab(GameObject go)
		{
			foreach (Transform child in go.transform.children) Prefab(child.gameObject);
			objects.Remove(go);
			pendingAwake.RemoveAll(c => c.gameObject == go);
			return go;
		}

		static GameObject Root(GameObject go)
		{
			while (go.transform.parent != null) go = go.transform.parent.gameObject;
			return go;
		}

		internal static void Destroy(GameObject go)
		{
			foreach (Transform child in go.transform.children.ToArray()) Destroy(child.gameObject);
			foreach (Component c in go.components.ToArray()) if (c.awoken && c is MonoBehaviour) Send(c, "OnDestroy");
			go.destroyed = true;
			objects.Remove(go);
		}

		internal static void Added(Component c)
		{
			if (building) pendingAwake.Add(c);
			else Wake(c);
		}

		internal static void AwakeAll(GameObject go)
		{
			if (building) return;
			foreach (Component c in go.components.ToArray()) Wake(c);
			foreach (Transform child in go.transform.children.ToArray()) if (child.gameObject.active) AwakeAll(child.gameObject);
		}

		static void Wake(Component c)
		{
			if (c.awoken || !c.gameObject.activeInHierarchy) return;
			c.awoken = true;
			Send(c, "Awake");
		}

		/// <summary>Unity fills a script's serialized fields: arrays, lists, strings and plain classes are never null.</summary>
		internal static void InitSerializedFields(object o)
		{
			foreach (FieldInfo f in o.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (f.GetValue(o) != null || f.IsInitOnly) continue;
				Type t = f.FieldType;
				if (t.IsArray) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
				else if (t == typeof(string)) f.SetValue(o, "");
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(t));
				else if (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
					f.SetValue(o, Activator.CreateInstance(t));
			}
		}

		internal static GameObject Clone(GameObject original)
		{
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject copy = CloneTree(original, map, null);
			copy.name = original.name + "(Clone)";
			foreach (object o in map.Values)
			{
				if (!(o is Component) || o is Transform) continue;
				for (Type t = o.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
					{
						object v = f.GetValue(o), mapped;
						if (v != null && map.TryGetValue(v, out mapped)) f.SetValue(o, mapped);
					}
			}
			AwakeAll(copy);
			return copy;
		}

		static GameObject CloneTree(GameObject original, Dictionary<object, object> map, Transform parent)
		{
			GameObject copy = new GameObject(original.name) { tag = original.tag, active = original.active };
			map[original] = copy;
			map[original.transform] = copy.transform;
			if (parent != null) copy.transform.parent = parent;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			copy.transform.localScale = original.transform.localScale;
			foreach (Component c in original.components.Where(c => !(c is Transform)))
			{
				Component cc = c.CloneFor(copy);
				map[c] = cc;
				copy.components.Add(cc);
			}
			foreach (Transform child in original.transform.children.ToArray()) CloneTree(child.gameObject, map, copy.transform);
			return copy;
		}

		static MethodInfo FindMessage(Type type, string message)
		{
			Tuple<Type, string> key = Tuple.Create(type, message);
			MethodInfo m;
			if (messageCache.TryGetValue(key, out m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
			return messageCache[key] = m;
		}

		/// <summary>Sends a message to one script, as Unity does: by name, at any visibility; an exception is logged.</summary>
		public static void Send(Component c, string message, params object[] args)
		{
			MethodInfo m = FindMessage(c.GetType(), message);
			if (m == null) return;
			try
			{
				object r = m.Invoke(c, m.GetParameters().Length == 0 ? null : args);
				IEnumerator e = r as IEnumerator;
				if (e != null) StartCoroutine((MonoBehaviour)c, e);
			}
			catch (TargetInvocationException ex) { LogException(ex.InnerException, c, message); }
		}

		internal static void LogException(Exception ex, Component c, string where)
		{
			Output(ex.GetType().Name + ": " + ex.Message + " (" + c.GetType().Name + "." + where + ")");
		}

		/// <summary>Sends a message to every script of a game object (Unity's SendMessage).</summary>
		public static void SendToObject(GameObject go, string message, params object[] args)
		{
			foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour) Send(c, message, args);
		}

		static bool Runs(MonoBehaviour b) { return b.enabled && b.awoken && b.gameObject.activeInHierarchy; }

		static List<MonoBehaviour> Live()
		{
			return objects.ToArray().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(Runs).ToList();
		}

		/// <summary>Runs one frame: Start, FixedUpdate, physics and triggers, Update, coroutines, Invoke, OnGUI, then any scene load.</summary>
		public static void Frame()
		{
			Time.Advance();
			foreach (MonoBehaviour b in Live())
				if (!b.started && Runs(b)) { b.started = true; Send(b, "Start"); }
			if (Time.timeScale > 0)
			{
				// One FixedUpdate and one physics step run each frame here, with the step scaled
				// by timeScale, while Unity runs as many fixed steps of fixedDeltaTime as the
				// elapsed time calls for, possibly none.
				foreach (MonoBehaviour b in Live()) if (Runs(b)) Send(b, "FixedUpdate");
				Physics.Step(Time.fixedDeltaTime * Time.timeScale);
			}
			foreach (MonoBehaviour b in Live()) if (Runs(b) && b.started) Send(b, "Update");
			StepCoroutines();
			foreach (Invocation i in invokes.ToArray())
			{
				if (i.owner.gameObject.destroyed || !i.owner.gameObject.activeInHierarchy || Time.time < i.next) continue;
				if (i.rate > 0) i.next += i.rate; else invokes.Remove(i);
				Send(i.owner, i.method);
			}
			GUI.BeginPass();
			foreach (MonoBehaviour b in Live()) if (Runs(b) && b.started) Send(b, "OnGUI");
			GUI.EndPass();
			AsyncOperation op = pendingAsync;
			if (op != null && op.Tick()) { pendingAsync = null; pendingLoad = op.level; }
			if (pendingLoad >= 0) { int level = pendingLoad; pendingLoad = -1; LoadScene(level); }
			if (op != null && pendingAsync == null) { op.isDone = true; op.progress = 1; }
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void StepCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.gameObject.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
				if (c.Waiting()) continue;
				Step(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		static void Step(Coroutine c)
		{
			try
			{
				IEnumerator e = c.routine;
				if (!e.MoveNext()) { c.done = true; return; }
				c.wait = e.Current;
				WaitForSeconds w = e.Current as WaitForSeconds;
				if (w != null) c.until = Time.time + w.seconds;
			}
			catch (Exception ex) { c.done = true; LogException(ex, c.owner, "coroutine"); }
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal float until;
		internal bool done;

		internal bool Waiting()
		{
			if (wait is WaitForSeconds) return Time.time < until;
			Coroutine inner = wait as Coroutine;
			if (inner != null) return !inner.done;
			AsyncOperation op = wait as AsyncOperation;
			return op != null && !op.isDone;
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal int level, frames;
		public bool isDone;
		public float progress;
		internal bool Tick()
		{
			frames++;
			// Progress here is a count of frames: 0.3 per tick, up to 0.9. The load happens on the
			// fourth tick whatever the scene, while Unity's progress follows the real loading.
			progress = Math.Min(0.9f, frames * 0.3f);
			return frames > 3;
		}
	}

	public static class Time
	{
		public static float deltaTime, time, timeScale = 1;
		/// <summary>
		/// Read-only and fixed at 0.02 here, while in Unity fixedDeltaTime is settable and 0.02 is
		/// only its default.
		/// </summary>
		public static float fixedDeltaTime { get { return 0.02f; } }
		/// <summary>
		/// Returns deltaTime unchanged, while Unity's smoothDeltaTime is a smoothed value over
		/// recent frames.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		/// <summary>
		/// Every frame lasts 0.02 seconds times timeScale here, while Unity's deltaTime follows the
		/// real time each frame takes.
		/// </summary>
		internal static void Advance() { deltaTime = 0.02f * timeScale; time += deltaTime; }
		internal static void Reset() { deltaTime = time = 0; timeScale = 1; }
	}

	public enum RuntimePlatform { LinuxPlayer, IPhonePlayer, Android }

	public static class Application
	{
		public static int loadedLevel;
		public static string loadedLevelName = "";
		/// <summary>The host may run the game as on a phone.</summary>
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static void LoadLevel(int index) { Engine.pendingLoad = index; }
		public static AsyncOperation LoadLevelAsync(int index)
		{
			AsyncOperation op = new AsyncOperation { level = index };
			Engine.pendingAsync = op;
			return op;
		}
		/// <summary>
		/// Only logs the URL, while Unity opens it in the browser or an app that handles it.
		/// </summary>
		public static void OpenURL(string url) { Engine.Output("OpenURL: " + url); }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Output(message == null ? "Null" : message.ToString()); }
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 1280 by 720 that code may overwrite, while Unity's Screen.width and height
		/// report the real display and are read-only.
		/// </summary>
		public static int width = 1280, height = 720;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
		public int fingerId;
	}

	public static class Input
	{
		static readonly bool[] buttons = new bool[3];
		/// <summary>The host sets the pointer; y counts from the bottom of the screen, as in Unity.</summary>
		public static Vector3 mousePosition;
		/// <summary>The host sets the touches on the screen.</summary>
		public static Touch[] touches = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		/// <summary>
		/// Reads the button states that the host sets with SetMouseButton, which Unity's Input
		/// lacks; Unity reads the pointer device itself.
		/// </summary>
		public static bool GetMouseButton(int button) { return buttons[button]; }
		public static void SetMouseButton(int button, bool down) { buttons[button] = down; }
		internal static void Reset() { Array.Clear(buttons, 0, buttons.Length); mousePosition = Vector3.zero; touches = new Touch[0]; Application.platform = RuntimePlatform.LinuxPlayer; }
	}
}
