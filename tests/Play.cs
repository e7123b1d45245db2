using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The game's state is static, as in Unity, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the host's part: the example's scenes, the mouse, the keys and the frames.</summary>
static class Play
{
	public static GameUIControls ui;
	public static PlayerControl penguin { get { return GameController.PenguinControl; } }
	public static Rigidbody body { get { return penguin.GetComponent<Rigidbody>(); } }
	public static SoundManager sound { get { return SoundManager.instance; } }

	public static void Menu(bool keepPrefs = false)
	{
		if(!keepPrefs) PlayerPrefs.DeleteAll();
		Scenes.Register();
		Engine.Start();
		Engine.Frame();
	}

	/// <summary>The level's overview screen, reached from the menu.</summary>
	public static GameUIControls Level(int level = 1, bool keepPrefs = false)
	{
		Menu(keepPrefs);
		Application.LoadLevel(level);
		Engine.Run(0.04f);
		return ui = GameObject.Find("UI").GetComponent<GameUIControls>();
	}

	public static GameUIControls Playing()
	{
		Level();
		ui.PlayButton();
		Engine.Frame();
		return ui;
	}

	public static void Hold(float seconds)
	{
		Input.mouseHeld = true;
		Engine.Run(seconds);
		Input.mouseHeld = false;
		Engine.Frame();
	}

	/// <summary>A press of one frame by the mouse or a touch; onRelease runs as the release comes, as a UI button's click does.</summary>
	public static void Tap(bool touch, Action onRelease = null)
	{
		Input.mouseHeld = !touch;
		Input.touches = touch ? new[] { new Touch { phase = TouchPhase.Began } } : new Touch[0];
		Engine.Frame();
		Input.mouseHeld = false;
		Input.touches = touch ? new[] { new Touch { phase = TouchPhase.Ended } } : new Touch[0];
		if(onRelease != null) onRelease();
		Engine.Frame();
		Input.touches = new Touch[0];
	}

	public static void Key(KeyCode key)
	{
		Input.PressKey(key);
		Engine.Frame();
	}

	/// <summary>Puts the penguin somewhere with the camera beside it, so it stays on screen.</summary>
	public static void MovePenguin(float x, float y)
	{
		penguin.transform.position = new Vector3(x, y, 0);
		Camera.main.transform.position = new Vector3(x + 2, y, Camera.main.transform.position.z);
		Engine.Frame();
	}

	/// <summary>Puts the penguin far below the camera's view, for the scripts to see on the next frame.</summary>
	public static void Hide()
	{
		penguin.transform.position = new Vector3(penguin.transform.position.x, -50, 0);
		Engine.Run(0.04f);
	}

	/// <summary>A script on a new object, set up before it wakes.</summary>
	public static T Spawn<T>(string name, float x, float y, Action<T> setup = null) where T : Component
	{
		var go = new GameObject(name);
		go.SetActive(false);
		go.transform.position = new Vector3(x, y, 0);
		var c = go.AddComponent<T>();
		if(setup != null) setup(c);
		go.SetActive(true);
		return c;
	}

	public static BoxCollider Box(string name, float x, float y, float width, float height, bool trigger = false)
	{
		return Scenes.Box(Scenes.Node(name, x, y), width, height, trigger);
	}

	public static GameObject Child(Component parent, string name)
	{
		return parent.GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject;
	}

	/// <summary>What the run writes to the error output, where the engine logs.</summary>
	public static string Errors(Action run)
	{
		TextWriter stderr = Console.Error;
		var log = new StringWriter();
		Console.SetError(log);
		try
		{
			run();
		}
		finally
		{
			Console.SetError(stderr);
		}
		return log.ToString();
	}

	public static int Count(Action<JPEventHandler.EventHandler> subscribe, Action<JPEventHandler.EventHandler> unsubscribe, Action run)
	{
		int raised = 0;
		JPEventHandler.EventHandler handler = () => raised++;
		subscribe(handler);
		try
		{
			run();
		}
		finally
		{
			unsubscribe(handler);
		}
		return raised;
	}
}
