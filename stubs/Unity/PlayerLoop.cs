// Stand-in for Unity's player loop, driven by the host (example/) or a test instead of the engine:
// Load() wakes the scene the host built, Frame() runs one frame of 1/60 s:
// Start, FixedUpdate, Update, coroutines, animation, LateUpdate, OnGUI, then the deferred destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Collider> colliders = new List<Collider>();
		internal static List<Camera> cameras = new List<Camera>();
		internal static List<Animation> animations = new List<Animation>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Object> toDestroy = new List<Object>();
		static double time, realtime;
		static bool running;	// inside Frame(); what the host does between frames takes effect in the next one
		/// <summary>
		/// Only these six messages are sent; unlike Unity, this stub never calls OnEnable,
		/// OnDisable, OnDestroy or other messages.
		/// </summary>
		static readonly string[] messageNames = { "Awake", "Start", "FixedUpdate", "Update", "LateUpdate", "OnGUI" };

		public static bool loaded { get; private set; }
		public static bool quit { get; internal set; }

		// Forgets the scene, the clock, the input and the cached PlayerPrefs, as a new start of the player would.
		public static void Reset()
		{
			objects.Clear(); colliders.Clear(); cameras.Clear(); animations.Clear(); behaviours.Clear(); coroutines.Clear(); toDestroy.Clear();
			loaded = quit = false;
			time = realtime = 0;
			Time.time = Time.deltaTime = Time.smoothDeltaTime = Time.realtimeSinceStartup = 0;
			Time.timeScale = 1;
			Time.frameCount = 0;
			Input.Reset();
			PlayerPrefs.loaded = false;
			TouchScreenKeyboard.current = null;
			GUI.drawn.Clear();
		}

		// Keeps an object and its children out of the scene: no messages, only copies by Instantiate live.
		public static void MakePrefab(GameObject go) { foreach (GameObject o in Tree(go)) o.inScene = false; }

		// The scene's objects that have no parent.
		public static GameObject[] Roots() => objects.Where(o => o.inScene && !o.destroyed && o.transform.parent is null).ToArray();

		public static void Load()
		{
			loaded = true;
			foreach (GameObject go in objects.ToList()) Wake(go);
		}

		public static void Frame()
		{
			running = true;
			Time.frameCount++;
			realtime += 1 / 60.0;
			Time.realtimeSinceStartup = (float)realtime;
			Time.deltaTime = Time.smoothDeltaTime = Time.timeScale / 60f;
			time += Time.deltaTime;
			Time.time = (float)time;
			Event.current = new Event { type = Input.FrameEvent() };

			List<MonoBehaviour> list = behaviours.ToList();
			foreach (MonoBehaviour b in list)
				if (Live(b) && b.awoken && !b.started && b.isActiveAndEnabled) { b.started = true; Call(b, "Start"); }
			// FixedUpdate runs once per frame here, while Unity runs it once per fixed step of
			// game time (0.02 s by default), so zero to several times a frame.
			if (Time.timeScale > 0) Pass(list, "FixedUpdate");
			Pass(list, "Update");
			foreach (Coroutine c in coroutines.ToList())
			{
				if (c.done) continue;
				if (!c.owner || !c.owner.gameObject.activeInHierarchy) c.done = true;
				else if (c.waitFor is Coroutine inner ? inner.done : Time.frameCount > c.yieldFrame) Step(c);
			}
			coroutines.RemoveAll(c => c.done);
			foreach (Animation a in animations.ToList())
				if (a && a.isActiveAndEnabled && a.gameObject.inScene) a.Advance(Time.deltaTime);
			Pass(list, "LateUpdate");
			GUI.drawn.Clear();
			foreach (MonoBehaviour b in list)
				if (Live(b) && b.started && b.isActiveAndEnabled && b.messages.ContainsKey("OnGUI")) { GUI.Begin(); Call(b, "OnGUI"); }
			DestroyPending();
			Input.EndFrame();
			running = false;
		}

		static bool Live(MonoBehaviour b) => !b.destroyed && b.gameObject.inScene;

		static void Pass(List<MonoBehaviour> list, string message)
		{
			foreach (MonoBehaviour b in list)
				if (Live(b) && b.started && b.isActiveAndEnabled) Call(b, message);
		}

		static void Call(MonoBehaviour b, string message)
		{
			if (b.messages.TryGetValue(message, out Action a))
				try { a(); } catch (Exception e) { Debug.LogException(e is TargetInvocationException t ? t.InnerException : e); }
		}

		// Messages are found by name at any access level, with no parameters.
		static Dictionary<string, Action> Messages(MonoBehaviour b)
		{
			var found = new Dictionary<string, Action>();
			for (Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (messageNames.Contains(m.Name) && m.GetParameters().Length == 0 && !found.ContainsKey(m.Name))
						found[m.Name] = () => m.Invoke(b, null);
			return found;
		}

		internal static void Added(Component c)
		{
			if (c is Collider col) colliders.Add(col);
			if (c is Camera cam) cameras.Add(cam);
			if (c is Animation anim) animations.Add(anim);
			if (c is MonoBehaviour b)
			{
				behaviours.Add(b);
				if (loaded && c.gameObject.inScene && c.gameObject.activeInHierarchy) Awake(b);
			}
		}

		static void Awake(MonoBehaviour b)
		{
			b.awoken = true;
			b.messages = Messages(b);
			Call(b, "Awake");
		}

		static IEnumerable<GameObject> Tree(GameObject go) =>
			new[] { go }.Concat(go.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));

		static void Wake(GameObject root)
		{
			foreach (GameObject go in Tree(root).ToList())
				if (go.inScene && go.activeInHierarchy && !go.destroyed)
					foreach (Component c in go.components.ToList())
						if (c is MonoBehaviour b && !b.awoken) Awake(b);
		}

		internal static void Entered(GameObject root)
		{
			foreach (GameObject go in Tree(root)) go.inScene = true;
			if (loaded) Wake(root);
		}

		internal static void ActiveChanged(GameObject go, bool active)
		{
			if (active) { if (loaded && go.inScene) Wake(go); return; }
			var inside = new HashSet<GameObject>(Tree(go));
			foreach (Coroutine c in coroutines) if (c.owner && inside.Contains(c.owner.gameObject)) c.done = true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, method = method };
			c.stack.Push(routine);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		// Runs a coroutine to its next yield; a yielded IEnumerator runs inside it to its end.
		static void Step(Coroutine c)
		{
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); c.done = true; return; }
				if (!moved)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) c.done = true;
					continue;
				}
				if (top.Current is IEnumerator nested) { c.stack.Push(nested); continue; }
				c.waitFor = top.Current;
				c.yieldFrame = Time.frameCount + (running ? 0 : 1);
				return;
			}
		}

		static void DestroyPending()
		{
			while (toDestroy.Count > 0)
			{
				List<Object> list = toDestroy.ToList();
				toDestroy.Clear();
				foreach (Object o in list)
				{
					if (o is GameObject go)
					{
						foreach (GameObject g in Tree(go))
						{
							g.destroyed = true;
							foreach (Component c in g.components) c.destroyed = true;
						}
						go.transform.AttachTo(null);
					}
					else if (o is Component c && !(o is Transform))
					{
						c.destroyed = true;
						c.gameObject.components.Remove(c);
					}
				}
				foreach (Coroutine c in coroutines) if (!c.owner) c.done = true;
				objects.RemoveAll(o => o.destroyed);
				colliders.RemoveAll(c => c.destroyed);
				cameras.RemoveAll(c => c.destroyed);
				animations.RemoveAll(c => c.destroyed);
				behaviours.RemoveAll(b => b.destroyed);
			}
		}
	}
}
