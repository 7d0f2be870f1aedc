// Stand-in for Unity's engine: the frame loop (Engine, host-facing), Time, Application, Screen, Input, Debug, Random, Resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static float frameTime = 1f / 60f;
		public static bool quitRequested;
		public static readonly List<GameObject> objects = new List<GameObject>();
		public static readonly List<string> errors = new List<string>();
		public static readonly List<string> log = new List<string>();

		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static bool began;
		internal static long frame;
		internal static int screenWidth = 1024, screenHeight = 768;
		internal static RuntimePlatform platform = RuntimePlatform.Android;
		internal static System.Random random = new System.Random(0);
		internal static string saveFile;
		internal static HashSet<KeyCode> keysNext = new HashSet<KeyCode>(), keysNow = new HashSet<KeyCode>();
		internal static HashSet<int> mouseNext = new HashSet<int>(), mouseNow = new HashSet<int>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		public static void Reset()
		{
			foreach (GameObject g in objects)
				g.destroyed = true;
			foreach (Component c in components)
				c.destroyed = true;
			objects.Clear();
			components.Clear();
			coroutines.Clear();
			errors.Clear();
			log.Clear();
			began = quitRequested = false;
			frame = 0;
			frameTime = 1f / 60f;
			Time.now = Time.loaded = Time.unscaled = 0;
			Time.delta = frameTime;
			Time.scale = 1;
			screenWidth = 1024;
			screenHeight = 768;
			platform = RuntimePlatform.Android;
			random = new System.Random(0);
			saveFile = null;
			PlayerPrefs.prefs.Clear();
			keysNext.Clear();
			keysNow.Clear();
			mouseNext.Clear();
			mouseNow.Clear();
			AudioListener.volume = 1;
		}

		// The scene is built: Awake (then OnEnable) on every behaviour active in the hierarchy, in creation order.
		public static void Begin()
		{
			if (began)
				return;
			began = true;
			Time.loaded = Time.now;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour m && !m.destroyed && !m.awoken && m.gameObject.activeInHierarchy)
					Wake(m);
		}

		// One frame: Start, Update, LateUpdate, coroutines, then time advances.
		public static void Step()
		{
			if (!began)
				Begin();
			(keysNow, keysNext) = (keysNext, keysNow);
			(mouseNow, mouseNext) = (mouseNext, mouseNow);
			Component[] all = components.ToArray();
			foreach (Component c in all)
				if (c is MonoBehaviour m && !m.started && Live(m))
				{
					m.started = true;
					if (Call(m, "Start") is IEnumerator e)
						StartCoroutine(m, e, "Start");
				}
			foreach (Component c in all)
				if (c is MonoBehaviour m && m.started && Live(m))
					Call(m, "Update");
			foreach (Component c in all)
				if (c is MonoBehaviour m && m.started && Live(m))
					Call(m, "LateUpdate");
			// Coroutines waiting on null or WaitForSeconds resume here after LateUpdate, whereas
			// in Unity they resume after Update and before LateUpdate.
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && (c.waitFor != null ? c.waitFor.done : frame >= c.readyFrame && Time.now + 1e-5 >= c.readyTime))
				{
					c.waitFor = null;
					Advance(c);
				}
			coroutines.RemoveAll(c => c.done);
			frame++;
			Time.delta = frameTime * Time.scale;
			Time.now += Time.delta;
			Time.unscaled += frameTime;
			keysNow.Clear();
			mouseNow.Clear();
		}

		// Steps for that many unscaled seconds.
		public static void Run(float seconds)
		{
			int n = (int)Math.Ceiling(seconds / frameTime - 1e-4);
			for (int i = 0; i < n; i++)
				Step();
		}

		public static void PressKey(KeyCode key) { keysNext.Add(key); }
		public static void PressMouse(int button) { mouseNext.Add(button); }
		public static void SetScreen(int width, int height) { screenWidth = width; screenHeight = height; }
		public static void SetPlatform(RuntimePlatform p) { platform = p; }
		public static void Seed(int seed) { random = new System.Random(seed); }

		public static void SetSaveFile(string path)
		{
			saveFile = path;
			PlayerPrefs.Load(path);
		}

		public static void Error(Exception e)
		{
			Console.Error.WriteLine(e);
			errors.Add(e.ToString());
		}

		public static void Error(string message)
		{
			Console.Error.WriteLine(message);
			errors.Add(message);
		}

		internal static void Print(string line)
		{
			Console.WriteLine(line);
			log.Add(line);
		}

		static bool Live(MonoBehaviour m) { return !m.destroyed && m.awoken && m.enabled && m.gameObject.activeInHierarchy; }

		internal static void Wake(MonoBehaviour m)
		{
			m.awoken = true;
			Call(m, "Awake");
			if (m.enabled && !m.destroyed && m.gameObject.activeInHierarchy)
				Call(m, "OnEnable");
		}

		internal static void EnabledChanged(MonoBehaviour m)
		{
			if (began && m.awoken && !m.destroyed && m.gameObject.activeInHierarchy)
				Call(m, m.enabled ? "OnEnable" : "OnDisable");
		}

		// After a change that may have switched activeInHierarchy: Awake/OnEnable on activation; on
		// deactivation the coroutines stop and OnDisable runs.
		internal static void ActiveChanged(GameObject go, bool was)
		{
			bool now = go.activeInHierarchy;
			if (was == now)
				return;
			if (!now)
				Deactivate(go);
			else if (began)
				Activate(go);
		}

		static void Activate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (!go.activeInHierarchy)
					return;
				if (c is MonoBehaviour m && !m.destroyed)
				{
					if (!m.awoken)
						Wake(m);
					else if (m.enabled)
						Call(m, "OnEnable");
				}
			}
			foreach (Transform t in go.transform.children.ToArray())
				if (t.go.activeInHierarchy)
					Activate(t.go);
		}

		static void Deactivate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour m)
				{
					StopCoroutines(m, null);
					if (began && m.awoken && m.enabled)
						Call(m, "OnDisable");
				}
			foreach (Transform t in go.transform.children.ToArray())
				if (t.go.active)
					Deactivate(t.go);
		}

		internal static void DestroyObject(GameObject g)
		{
			if (g.activeInHierarchy)
			{
				g.active = false;
				Deactivate(g);
			}
			g.transform.parentT?.children.Remove(g.transform);
			g.transform.parentT = null;
			MarkDestroyed(g);
			objects.RemoveAll(o => o.destroyed);
			components.RemoveAll(c => c.destroyed);
		}

		static void MarkDestroyed(GameObject g)
		{
			g.destroyed = true;
			foreach (Component c in g.components)
			{
				c.destroyed = true;
				if (c is MonoBehaviour m)
					StopCoroutines(m, null);
			}
			foreach (Transform t in g.transform.children)
				MarkDestroyed(t.go);
		}

		// Finds an instance method by name and parameter count in the type or its bases, public or not.
		internal static MethodInfo FindMethod(Type type, string name, int parameters)
		{
			if (methods.TryGetValue((type, name, parameters), out MethodInfo found))
				return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length == parameters && !mi.IsGenericMethodDefinition)
					{
						found = mi;
						break;
					}
			methods[(type, name, parameters)] = found;
			return found;
		}

		// Calls a parameterless method by name if the behaviour has one; exceptions are caught as Unity does.
		internal static object Call(MonoBehaviour m, string name)
		{
			MethodInfo mi = FindMethod(m.GetType(), name, 0);
			if (mi == null)
				return null;
			try
			{
				return mi.Invoke(m, BindingFlags.DoNotWrapExceptions, null, null, null);
			}
			catch (Exception e)
			{
				Error(e);
				return null;
			}
		}

		// Invokes with the value converted to the parameter's type (a string becomes bool/int/float/enum).
		internal static object Invoke(MonoBehaviour m, MethodInfo mi, object value)
		{
			ParameterInfo[] ps = mi.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { Convert(value, ps[0].ParameterType) };
			return mi.Invoke(m, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		static object Convert(object value, Type type)
		{
			if (value == null)
				return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type.IsInstanceOfType(value))
				return value;
			// Unity's SendMessage does not turn a string into a bool or an enum, and does not
			// convert other values through ChangeType; this stub does. For example, "1" becomes
			// true and "0" becomes false, and any other string for a bool goes through bool.Parse.
			if (value is string s)
			{
				if (type == typeof(bool))
					return s == "1" || (s != "0" && bool.Parse(s));
				if (type.IsEnum)
					return Enum.Parse(type, s, true);
			}
			return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}

		// SendMessage to one object: every behaviour with the method receives it; returns how many did.
		internal static int Deliver(GameObject go, string name, object value)
		{
			int n = 0;
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour m) || m.destroyed)
					continue;
				Type t = m.GetType();
				MethodInfo mi = FindMethod(t, name, value != null ? 1 : 0) ?? FindMethod(t, name, value != null ? 0 : 1);
				if (mi == null)
					continue;
				n++;
				try
				{
					if (Invoke(m, mi, value) is IEnumerator e)
						StartCoroutine(m, e, name);
				}
				catch (Exception e)
				{
					Error(e);
				}
			}
			return n;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour m, IEnumerator routine, string name)
		{
			if (m.destroyed || !m.gameObject.activeInHierarchy)
			{
				Debug.LogWarning("Coroutine couldn't be started because the game object '" + m.name + "' is inactive!");
				return null;
			}
			if (routine == null)
				return null;
			var c = new Coroutine { owner = m, routine = routine, methodName = name };
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		// Runs the coroutine to its next yield and records what it waits for.
		static void Advance(Coroutine c)
		{
			while (true)
			{
				bool more;
				try
				{
					more = c.routine.MoveNext();
				}
				catch (Exception e)
				{
					Error(e);
					more = false;
				}
				if (!more || c.done)
				{
					c.done = true;
					return;
				}
				object y = c.routine.Current;
				c.readyFrame = frame + 1;
				c.readyTime = 0;
				if (y is WaitForSeconds w)
					c.readyTime = Time.now + w.seconds;
				else if (y is IEnumerator nested)
					c.waitFor = StartCoroutine(c.owner, nested, null);
				else if (y is Coroutine other)
					c.waitFor = other;
				if (c.waitFor == null || !c.waitFor.done)
					return;
				c.waitFor = null;
			}
		}

		internal static void StopCoroutines(MonoBehaviour m, Predicate<Coroutine> match)
		{
			foreach (Coroutine c in coroutines)
				if (c.owner == m && (match == null || match(c)))
					c.done = true;
		}
	}

	public sealed class Time
	{
		internal static double now, loaded, unscaled;
		internal static float delta = 1f / 60f, scale = 1;

		public static float time { get { return (float)now; } }
		public static float deltaTime { get { return delta; } }
		public static float unscaledTime { get { return (float)unscaled; } }
		public static float timeSinceLevelLoad { get { return (float)(now - loaded); } }
		public static float timeScale { get { return scale; } set { scale = Math.Max(0, value); } }
	}

	public sealed class Application
	{
		public static bool isPlaying { get { return Engine.began; } }
		public static RuntimePlatform platform { get { return Engine.platform; } }
		public static void Quit() { Engine.quitRequested = true; }
	}

	public sealed class Screen
	{
		public static int width { get { return Engine.screenWidth; } }
		public static int height { get { return Engine.screenHeight; } }
	}

	public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32 }

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public TouchPhase phase { get; set; }
	}

	// No touches; keys and mouse buttons are pressed by the host for one frame.
	public sealed class Input
	{
		public static int touchCount { get { return 0; } }
		/// <summary>
		/// Unity throws for an index with no touch; here a default Touch comes back, whose phase is
		/// Began.
		/// </summary>
		public static Touch GetTouch(int index) { return new Touch(); }
		/// <summary>
		/// True only during the single frame after the host's PressKey; there is no separate down
		/// or held phase, whereas Unity's GetKeyUp marks the frame a held key is released.
		/// </summary>
		public static bool GetKeyUp(KeyCode key) { return Engine.keysNow.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return Engine.mouseNow.Contains(button); }
	}

	public sealed class Debug
	{
		public static void Log(object message) { Engine.Print(message?.ToString() ?? "Null"); }
		public static void LogWarning(object message) { Engine.Print("Warning: " + (message?.ToString() ?? "Null")); }
	}

	public sealed class Random
	{
		public static float Range(float minInclusive, float maxInclusive)
		{
			return minInclusive + (maxInclusive - minInclusive) * (Engine.random.Next(0, 16777217) / 16777216f);
		}

		public static int Range(int minInclusive, int maxExclusive)
		{
			return maxExclusive <= minInclusive ? minInclusive : Engine.random.Next(minInclusive, maxExclusive);
		}
	}

	public sealed class Resources
	{
		// Every live object of the type, inactive ones included; the array's element type is that type.
		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			var found = new List<Object>();
			// Unity also returns loaded assets, such as prefabs and textures, whereas this stub
			// searches only Engine's lists of objects and components.
			if (type.IsAssignableFrom(typeof(GameObject)))
				found.AddRange(Engine.objects);
			foreach (Component c in Engine.components)
				if (type.IsInstanceOfType(c))
					found.Add(c);
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++)
				result.SetValue(found[i], i);
			return (Object[])result;
		}
	}
}
