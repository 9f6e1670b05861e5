// Stand-in for the Unity engine's player loop, scene loading, time, input and application
// services (UnityEngine.Time, Input, Screen, Application, Debug, QualitySettings). The static
// class Host is this stand-in's own: the host program (example/) registers scene builders by
// name, feeds touches and keys, and runs frames at a fixed 60 frames a second.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Host
	{
		public const float FrameTime = 1f / 60f;
		public static int ScreenWidth = 960, ScreenHeight = 640;
		public static string DataPath = System.IO.Path.GetTempPath();
		public static string CurrentScene { get; private set; } = "";
		public static bool QuitRequested { get; private set; }
		/// <summary>True while the pointer is over UI (the frames of a click, or of a tap on a visible screen or button).</summary>
		public static bool PointerOverUI;
		public static int Frame => Time.frameCount;
		/// <summary>Where printed lines go (Debug.Log and the plug-in stand-ins); Console by default.</summary>
		public static Action<string> Output = Console.WriteLine;
		public static readonly List<string> Errors = new List<string>();
		public static event Action<AudioSource> SoundPlayed;

		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<GameObject> roots = new List<GameObject>();
		static readonly List<Component> all = new List<Component>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Component> pending = new List<Component>();
		static readonly List<(Object obj, float due)> destroyQueue = new List<(Object, float)>();
		static readonly List<(MonoBehaviour target, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
		static readonly List<(Coroutine c, int frame)> coroutines = new List<(Coroutine, int)>();
		static readonly Dictionary<(Type, string), (MethodInfo method, bool takesArg)> methodCache = new Dictionary<(Type, string), (MethodInfo, bool)>();
		static string pendingScene;
		static bool building, anyDestroyed;
		internal static int suspend;

		public static void Print(string line) => Output?.Invoke(line);
		internal static void RaiseSoundPlayed(AudioSource s) => SoundPlayed?.Invoke(s);

		// ---------------------------------------------------------------- scenes
		public static void RegisterScene(string name, Action builder) => scenes[name] = builder;
		internal static void RequestLoad(string name) => pendingScene = name;
		/// <summary>Loads a scene now (the host's first scene); LoadLevel loads at the end of the frame.</summary>
		public static void LoadScene(string name)
		{
			if (!scenes.TryGetValue(name, out Action builder)) { Debug.LogError("Scene '" + name + "' couldn't be loaded"); return; }
			foreach (GameObject root in roots.ToArray())
				if (!root.kept) DestroyNow(root);
			Prune();
			CurrentScene = name;
			building = true;
			try { builder(); }
			finally { building = false; }
			FlushPending();
		}

		/// <summary>Destroys every object, kept ones too, and clears time, input, invokes and tweens.</summary>
		public static void Reset()
		{
			foreach (GameObject root in roots.ToArray()) DestroyNow(root);
			Prune();
			roots.Clear(); pending.Clear(); destroyQueue.Clear(); invokes.Clear(); coroutines.Clear();
			pendingScene = null; QuitRequested = false; PointerOverUI = false; CurrentScene = "";
			Errors.Clear();
			Time.Reset();
			Input.Reset();
			Physics.Reset();
			DG.Tweening.TweenRunner.Clear();
		}

		// ---------------------------------------------------------------- frames
		public static void RunFrame()
		{
			Time.Advance(FrameTime);
			Input.BeginFrame();
			// Physics steps once per frame by the scaled frame time, before Start and Update,
			// instead of on Unity's separate fixed timestep.
			Physics.Step(Time.deltaTime);
			RunStarts();
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed && mb.started && mb.isActiveAndEnabled) Send(mb, "Update");
			RunInvokes();
			RunCoroutines(false);
			DG.Tweening.TweenRunner.Step(Time.deltaTime, Time.unscaledDeltaTime);
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed && mb.started && mb.isActiveAndEnabled) Send(mb, "LateUpdate");
			AudioSource.Tick(Time.unscaledDeltaTime);
			RunCoroutines(true);
			ProcessDestroys();
			if (pendingScene != null)
			{
				string s = pendingScene;
				pendingScene = null;
				LoadScene(s);
			}
		}

		public static void RunSeconds(float seconds)
		{
			int frames = Mathf.RoundToInt(seconds / FrameTime);
			for (int i = 0; i < frames && !QuitRequested; i++) RunFrame();
		}

		internal static void Quit() { QuitRequested = true; Print("[app] Application.Quit"); }

		static void RunStarts()
		{
			for (int pass = 0; pass < 10; pass++)
			{
				bool any = false;
				foreach (MonoBehaviour mb in behaviours.ToArray())
				{
					if (mb.destroyed || mb.started || !mb.awoken || !mb.isActiveAndEnabled) continue;
					mb.started = true;
					any = true;
					Send(mb, "Start");
				}
				if (!any) return;
			}
		}

		// ---------------------------------------------------------------- registry
		public static IEnumerable<GameObject> Roots => roots.ToArray();
		internal static void AddRoot(GameObject go) => roots.Add(go);
		internal static void RemoveRoot(GameObject go) => roots.Remove(go);
		internal static IEnumerable<Component> AllComponents()
		{
			foreach (Component c in all.ToArray()) if (!c.destroyed) yield return c;
		}
		internal static IEnumerable<GameObject> AllGameObjects()
		{
			foreach (Component c in AllComponents()) if (c is Transform) yield return c.gameObject;
		}
		/// <summary>Every live component of type T, in creation order.</summary>
		public static List<T> FindAll<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in AllComponents()) if (c is T t) list.Add(t);
			return list;
		}

		internal static void Register(Component c)
		{
			all.Add(c);
			if (c is MonoBehaviour mb) behaviours.Add(mb);
		}

		internal static void Created(Component c)
		{
			pending.Add(c);
			if (suspend == 0 && !building) FlushPending();
		}

		internal static void FlushPending()
		{
			while (pending.Count > 0)
			{
				Component[] batch = pending.ToArray();
				pending.Clear();
				foreach (Component c in batch) Wake(c);
			}
		}

		static void Wake(Component c)
		{
			if (c.destroyed || c.awoken || !c.gameObject.activeInHierarchy) return;
			c.awoken = true;
			Send(c, "Awake");
			if (!c.destroyed && (!(c is Behaviour b) || b.enabled) && c.gameObject.activeInHierarchy) Send(c, "OnEnable");
		}

		internal static void ActivationChanged(GameObject go, bool nowActive)
		{
			List<Component> list = new List<Component>();
			Collect(go, list);
			if (nowActive)
			{
				if (building || suspend > 0) { pending.AddRange(list); return; }
				foreach (Component c in list)
				{
					if (c.destroyed) continue;
					if (!c.awoken) Wake(c);
					else if ((!(c is Behaviour b) || b.enabled) && c.gameObject.activeInHierarchy) Send(c, "OnEnable");
				}
			}
			else
			{
				foreach (Component c in list)
					if (c.awoken && !c.destroyed && (!(c is Behaviour b) || b.enabled)) Send(c, "OnDisable");
				coroutines.RemoveAll(e => e.c.owner.gameObject != null && !e.c.owner.gameObject.activeInHierarchy);
			}
		}

		static void Collect(GameObject go, List<Component> list)
		{
			list.AddRange(go.components);
			foreach (Transform child in go.transform.children)
				if (child.gameObject.activeSelf) Collect(child.gameObject, list);
		}

		// ---------------------------------------------------------------- destroy
		internal static void QueueDestroy(Object obj, float t) => destroyQueue.Add((obj, Time.time + t));

		static void ProcessDestroys()
		{
			for (int i = 0; i < destroyQueue.Count; i++)
			{
				if (destroyQueue[i].due > Time.time) continue;
				Object obj = destroyQueue[i].obj;
				destroyQueue.RemoveAt(i--);
				DestroyNow(obj);
			}
			Prune();
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				List<GameObject> tree = new List<GameObject>();
				Tree(go, tree);
				foreach (GameObject g in tree)
					foreach (Component c in g.components.ToArray()) EndComponent(c);
				foreach (GameObject g in tree) g.destroyed = true;
				if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
				else roots.Remove(go);
			}
			else if (obj is Component c)
			{
				if (c is Transform) { DestroyNow(c.gameObject); return; }
				EndComponent(c);
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
			anyDestroyed = true;
		}

		static void Tree(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform child in go.transform.children) Tree(child.gameObject, list);
		}

		static void EndComponent(Component c)
		{
			if (c.destroyed) return;
			if (c.awoken)
			{
				if (c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled)) Send(c, "OnDisable");
				Send(c, "OnDestroy");
			}
			c.destroyed = true;
		}

		static void Prune()
		{
			if (!anyDestroyed) return;
			anyDestroyed = false;
			all.RemoveAll(c => c.destroyed);
			behaviours.RemoveAll(c => c.destroyed);
			invokes.RemoveAll(e => e.target.destroyed);
			coroutines.RemoveAll(e => e.c.owner.destroyed);
			Physics.Prune();
		}

		// ---------------------------------------------------------------- messages
		/// <summary>The message method (cached per type and name), and whether it takes the argument.</summary>
		static (MethodInfo method, bool takesArg) FindMethod(Type t, string name)
		{
			if (methodCache.TryGetValue((t, name), out var found)) return found;
			MethodInfo m = null;
			for (Type k = t; k != null && k != typeof(Component); k = k.BaseType)
			{
				foreach (MethodInfo mi in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length <= 1) { m = mi; break; }
				if (m != null) break;
			}
			return methodCache[(t, name)] = (m, m != null && m.GetParameters().Length == 1);
		}

		/// <summary>Calls a message method by name (any visibility); an exception is logged, as Unity does.</summary>
		public static bool Send(Component c, string name, object arg = null)
		{
			var (m, takesArg) = FindMethod(c.GetType(), name);
			if (m == null) return false;
			try
			{
				object result = m.Invoke(c, takesArg ? new[] { arg } : null);
				if (result is IEnumerator routine && c is MonoBehaviour mb) StartCoroutine(mb, routine);
			}
			catch (TargetInvocationException e)
			{
				Exception inner = e.InnerException ?? e;
				string text = inner.GetType().Name + ": " + inner.Message + " (" + c.GetType().Name + "." + name + ")\n" + inner.StackTrace;
				Errors.Add(text);
				Print("[error] " + text);
			}
			return true;
		}

		// ---------------------------------------------------------------- invoke and coroutines
		internal static void AddInvoke(MonoBehaviour mb, string method, float delay) => invokes.Add((mb, method, Time.time + delay));
		internal static void CancelInvokes(MonoBehaviour mb, string method) => invokes.RemoveAll(e => e.target == mb && (method == null || e.method == method));
		internal static bool IsInvoking(MonoBehaviour mb, string method) => invokes.Exists(e => e.target == mb && e.method == method);

		static void RunInvokes()
		{
			for (int i = 0; i < invokes.Count; i++)
			{
				var e = invokes[i];
				if (e.due > Time.time) continue;
				invokes.RemoveAt(i--);
				if (!e.target.destroyed) Send(e.target, e.method);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { routine = routine, owner = owner };
			if (Advance(c)) coroutines.Add((c, Time.frameCount));
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner) => coroutines.RemoveAll(e => e.c.owner == owner);

		static bool Advance(Coroutine c)
		{
			try
			{
				if (!c.routine.MoveNext()) return false;
			}
			catch (Exception e)
			{
				Errors.Add(e.ToString());
				Print("[error] " + e.Message);
				return false;
			}
			object y = c.routine.Current;
			// Only WaitForEndOfFrame and WaitForSeconds are told apart here; any other yielded
			// value, a nested IEnumerator or Coroutine included, just resumes on the next frame,
			// whereas Unity waits for a nested routine to finish.
			c.atEndOfFrame = y is WaitForEndOfFrame;
			c.resumeTime = y is WaitForSeconds w ? Time.time + w.seconds : 0f;
			return true;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (var e in coroutines.ToArray())
			{
				Coroutine c = e.c;
				if (c.atEndOfFrame != endOfFrame || c.resumeTime > Time.time) continue;
				if (!endOfFrame && e.frame == Time.frameCount) continue;
				coroutines.Remove(e);
				if (c.owner.destroyed) continue;
				if (Advance(c)) coroutines.Add((c, Time.frameCount));
			}
		}
	}

	public static class Time
	{
		static float scale = 1f;
		public static float timeScale { get => scale; set => scale = value; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static int frameCount { get; private set; }
		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			deltaTime = dt * scale;
			time += deltaTime;
			unscaledTime += dt;
		}
		internal static void Reset() { scale = 1f; deltaTime = unscaledDeltaTime = time = unscaledTime = 0f; frameCount = 0; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
		public int tapCount;
	}

	public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, A = 97, D = 100, LeftArrow = 276, RightArrow = 275, UpArrow = 273, DownArrow = 274 }

	/// <summary>Touches and keys for this frame, fed by the host through QueueTouch and QueueKeyUp.</summary>
	public static class Input
	{
		static List<Touch> current = new List<Touch>(), next = new List<Touch>();
		static HashSet<KeyCode> keysUp = new HashSet<KeyCode>(), nextKeysUp = new HashSet<KeyCode>();
		public static int touchCount => current.Count;
		public static Touch GetTouch(int index) => current[index];
		public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
		/// <summary>
		/// Axes always read 0 and buttons are never down in this stub, unlike Unity, which reads
		/// them from its input settings and devices.
		/// </summary>
		public static float GetAxisRaw(string axis) => 0f;
		public static bool GetButtonDown(string button) => false;

		/// <summary>Host side: a touch that the next frame sees.</summary>
		public static void QueueTouch(TouchPhase phase, Vector2 position, Vector2 delta = default)
		{
			// Every queued touch has fingerId 0 and tapCount 1, so several queued touches look
			// like the same finger, unlike Unity, which gives each finger its own id and counts
			// taps.
			next.Add(new Touch { fingerId = 0, position = position, deltaPosition = delta, phase = phase, tapCount = 1 });
		}
		public static void QueueKeyUp(KeyCode key) => nextKeysUp.Add(key);
		internal static void BeginFrame()
		{
			(current, next) = (next, current);
			next.Clear();
			(keysUp, nextKeysUp) = (nextKeysUp, keysUp);
			nextKeysUp.Clear();
		}
		internal static void Reset() { current.Clear(); next.Clear(); keysUp.Clear(); nextKeysUp.Clear(); }
	}

	public static class Screen
	{
		/// <summary>
		/// The screen size is whatever Host.ScreenWidth and Host.ScreenHeight hold, 960 by 640
		/// unless the host changes them, not the real display size that Unity reports.
		/// </summary>
		public static int width => Host.ScreenWidth;
		public static int height => Host.ScreenHeight;
	}

	public static class Application
	{
		/// <summary>
		/// RunFrame always advances by FrameTime whatever this holds, whereas Unity uses
		/// targetFrameRate to pace frames.
		/// </summary>
		public static int targetFrameRate = -1;
		public static bool isPlaying => true;
		/// <summary>
		/// The data path is the system temp folder unless the host sets Host.DataPath, not a
		/// per-app folder as in Unity.
		/// </summary>
		public static string persistentDataPath => Host.DataPath;
		public static void LoadLevel(string name) => Host.RequestLoad(name);
		/// <summary>
		/// Quit only sets Host.QuitRequested, which ends RunSeconds, and prints a line; further
		/// RunFrame calls still run, unlike Unity's Application.Quit, which shuts the player down.
		/// </summary>
		public static void Quit() => Host.Quit();
	}

	public static class QualitySettings
	{
		public static int antiAliasing;
	}

	public static class Debug
	{
		public static void Log(object message) => Host.Print("[log] " + message);
		public static void LogWarning(object message) => Host.Print("[warning] " + message);
		public static void LogError(object message) { Host.Errors.Add("" + message); Host.Print("[error] " + message); }
	}

	public static class Gizmos
	{
		public static Color color;
		/// <summary>
		/// Draws nothing in this stub; Unity draws a solid sphere in the Scene view.
		/// </summary>
		public static void DrawSphere(Vector3 center, float radius) { }
	}
}
