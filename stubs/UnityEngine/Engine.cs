// Stand-in for the Unity engine (UnityEngine), which can't be had here: the player loop, scenes,
// time, input, saved prefs and resources. Engine holds the few entry points of the host program
// (register the scenes, start, run a frame, send the application's messages).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>The build's scenes by index; each one creates its objects.</summary>
		public static readonly List<Action> scenes = new List<Action>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<GameObject> destroyQueue = new List<GameObject>();
		internal static bool building;
		internal static int pendingLevel = -1;
		static readonly List<Tuple<MonoBehaviour, IEnumerator, float, int>> coroutines = new List<Tuple<MonoBehaviour, IEnumerator, float, int>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static float fixedTime;

		/// <summary>Drops every object and timer, then loads scene 0 as the player does at launch.</summary>
		public static void Start()
		{
			foreach(GameObject o in objects.ToArray()) Remove(o);
			coroutines.Clear();
			destroyQueue.Clear();
			Input.mouseHeld = false;
			Input.EndFrame();
			Time.timeScale = 1;
			fixedTime = 0;
			pendingLevel = -1;
			Load(0);
		}

		/// <summary>Takes an object and its children out of the scene, to serve as a prefab.</summary>
		public static GameObject Prefab(GameObject go)
		{
			foreach(Transform t in go.transform.GetComponentsInChildren<Transform>(true)) objects.Remove(t.gameObject);
			return go;
		}

		/// <summary>One frame of dt real seconds.</summary>
		public static void Frame(float dt = 0.02f)
		{
			Time.realtimeSinceStartup += dt;
			Time.frameCount++;
			Time.scaledDelta = dt * Time.timeScale;
			Time.time += Time.scaledDelta;
			StartAll();
			for(fixedTime += Time.scaledDelta; fixedTime >= Time.fixedDeltaTime * 0.999f; fixedTime -= Time.fixedDeltaTime)
			{
				Time.inFixedStep = true;
				Broadcast("FixedUpdate");
				Physics.Step();
				Time.inFixedStep = false;
			}
			StartAll();
			Broadcast("Update");
			foreach(var c in coroutines.ToArray())
			{
				if(!c.Item1 || !c.Item1.gameObject.activeInHierarchy) coroutines.Remove(c);
				else if(Time.time >= c.Item3 && Time.frameCount >= c.Item4)
				{
					coroutines.Remove(c);
					Resume(c.Item1, c.Item2);
				}
			}
			foreach(Animator a in Live<Animator>()) a.Step();
			Broadcast("LateUpdate");
			foreach(AudioSource s in Live<AudioSource>()) s.Advance(dt);
			Input.EndFrame();
			DestroyQueued();
			if(pendingLevel >= 0)
			{
				int level = pendingLevel;
				pendingLevel = -1;
				Load(level);
				DestroyQueued();
			}
		}

		public static void Run(float seconds)
		{
			for(int i = (int)Math.Round(seconds / 0.02f); i > 0; i--) Frame();
		}

		/// <summary>Sends a message by name to every awake script, as the player does with OnApplicationPause.</summary>
		public static void Broadcast(string message, object arg = null)
		{
			foreach(MonoBehaviour b in Scripts()) Send(b, message, arg);
		}

		// The awake, enabled scripts of live objects, each checked as its turn comes, so that one
		// switched off or destroyed earlier in the same pass is left out.
		static IEnumerable<MonoBehaviour> Scripts()
		{
			foreach(GameObject o in objects.ToArray())
			{
				foreach(MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToArray())
				{
					if(b.awoken && b.enabled && o.activeInHierarchy && !o.pendingDestroy) yield return b;
				}
			}
		}

		internal static IEnumerable<T> Live<T>()
		{
			return objects.Where(o => o.activeInHierarchy && !o.pendingDestroy).SelectMany(o => o.components.OfType<T>()).ToArray();
		}

		internal static void Send(MonoBehaviour b, string name, object arg)
		{
			MethodInfo m;
			string key = b.GetType().FullName + "." + name;
			if(!methods.TryGetValue(key, out m))
			{
				methods[key] = m = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}
			if(m == null) return;
			try
			{
				m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch(TargetInvocationException e)
			{
				// As in Unity, a script's error is logged and the loop goes on.
				Debug.LogError(e.InnerException + "\n  in " + b.GetType().Name + "." + name + " of " + b.name);
			}
		}

		/// <summary>Awake (and OnEnable) for the scripts that have not woken yet; enable sends OnEnable to all.</summary>
		internal static void Wake(GameObject go, bool recurse, bool enable = false)
		{
			if(!go.activeInHierarchy) return;
			foreach(MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
			{
				bool fresh = !b.awoken;
				b.awoken = true;
				if(fresh) Send(b, "Awake", null);
				if((fresh || enable) && b.enabled && !go.pendingDestroy) Send(b, "OnEnable", null);
			}
			if(recurse)
			{
				foreach(Transform child in go.transform.children.ToArray()) Wake(child.gameObject, true, enable);
			}
		}

		internal static void Resume(MonoBehaviour owner, IEnumerator routine)
		{
			if(!routine.MoveNext()) return;
			var wait = routine.Current as WaitForSeconds;
			coroutines.Add(Tuple.Create(owner, routine, Time.time + (wait == null ? 0 : wait.seconds), Time.frameCount + 1));
		}

		static void StartAll()
		{
			foreach(MonoBehaviour b in Scripts().Where(b => !b.started))
			{
				b.started = true;
				Send(b, "Start", null);
			}
		}

		static void Load(int level)
		{
			foreach(GameObject o in objects.Where(o => o.transform.parent == null && !o.persistent).ToArray()) Remove(o);
			Application.loadedLevel = level;
			int first = objects.Count;
			building = true;
			try
			{
				scenes[level]();
			}
			finally
			{
				building = false;
			}
			foreach(GameObject o in objects.Skip(first).ToArray()) Wake(o, false);
			Broadcast("OnLevelWasLoaded", level);
		}

		static void DestroyQueued()
		{
			foreach(GameObject go in destroyQueue.ToArray())
			{
				if(go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				Remove(go);
			}
			destroyQueue.Clear();
		}

		static void Remove(GameObject go)
		{
			go.destroyed = go.pendingDestroy = true;
			objects.Remove(go);
			foreach(Transform child in go.transform.children) Remove(child.gameObject);
		}
	}

	public static class Time
	{
		internal static float scaledDelta;
		internal static bool inFixedStep;
		internal static int frameCount;
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1;
		// Inside FixedUpdate, deltaTime is the fixed step, as in Unity.
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : scaledDelta; } }
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
	}

	public static class Application
	{
		public static int targetFrameRate;
		public static int loadedLevel { get; internal set; }
		public static int levelCount { get { return Engine.scenes.Count; } }

		/// <summary>Loads the scene at the end of this frame.</summary>
		public static void LoadLevel(int index)
		{
			Engine.pendingLevel = index;
		}
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
	}

	public enum KeyCode { None, D, P, R, W, Escape }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
		public Vector2 deltaPosition;
	}

	/// <summary>What the host sets: the mouse, the keys pressed for the next frame, the touches.</summary>
	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool mouseHeld;
		public static Touch[] touches = new Touch[0];
		static bool wasHeld;
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseHeld && !wasHeld; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !mouseHeld && wasHeld; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static void PressKey(KeyCode key) { keysDown.Add(key); }

		internal static void EndFrame()
		{
			wasHeld = mouseHeld;
			keysDown.Clear();
		}
	}

	/// <summary>Saved prefs, kept in memory.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt(string key, int defaultValue = 0) { int v; return ints.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { ints[key] = value; }
		public static void DeleteAll() { ints.Clear(); }
	}

	public static class Resources
	{
		/// <summary>Reads Resources/PATH.wav beside the program into a clip, or gives null where there is none.</summary>
		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".wav");
			if(!File.Exists(file)) return null;
			byte[] wav = File.ReadAllBytes(file);
			// The canonical RIFF header holds the byte rate at 28 and the data's size at 40.
			return new AudioClip { name = Path.GetFileName(path), length = (float)BitConverter.ToInt32(wav, 40) / BitConverter.ToInt32(wav, 28) };
		}
	}

	public static class Debug
	{
		public static void LogError(object message)
		{
			Console.Error.WriteLine(message);
		}
	}
}
