// Unity's part for this game: the build's scenes, made in code from the project's own components,
// since scene files are not written. Scene 0 is the menu, 1 and 2 are levels.
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// The scene builders run inside Engine.Load while Engine.building is set. Load wakes the scene's
/// new objects only after the builder returns, so fields set right after Add are in place by the
/// time Awake runs.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Shared sprites whose names are what the program prints for stars.
	/// </summary>
	public static readonly Sprite starActive = new Sprite { name = "star" }, starInactive = new Sprite { name = "no star" };
	/// <summary>
	/// Indexed by star count, from 0 to 3, in the same order as ButtonLevel's stars0 to stars3.
	/// </summary>
	public static readonly Sprite[] stars = { new Sprite { name = "0 stars" }, new Sprite { name = "1 star" }, new Sprite { name = "2 stars" }, new Sprite { name = "3 stars" } };

	public static void Register()
	{
		// Clearing first means a second Register does not add the scenes twice. The order sets the
		// build index: 0 is Menu, and 1 and 2 both run Level, so the two levels have the same
		// layout.
		Engine.scenes.Clear();
		Engine.scenes.Add(Menu);
		Engine.scenes.Add(Level);
		Engine.scenes.Add(Level);
	}

	/// <summary>An object at a place in the world, under a parent if one is given.</summary>
	public static GameObject Node(string name, float x = 0, float y = 0, Transform parent = null, float z = 0)
	{
		// Every node carries a RectTransform, which Program.Locked counts on when it indexes
		// children.
		var go = new GameObject(name, typeof(RectTransform));
		go.transform.SetParent(parent);
		go.transform.position = new Vector3(x, y, z);
		return go;
	}

	public static T Add<T>(string name, float x = 0, float y = 0, Transform parent = null) where T : Component
	{
		return Node(name, x, y, parent).AddComponent<T>();
	}

	public static BoxCollider Box(GameObject go, float width, float height, bool trigger)
	{
		var box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(width, height, 4);
		box.isTrigger = trigger;
		return box;
	}

	public static void Menu()
	{
		Add<UnityAdsManager>("UnityAdsManager");
		Add<GameController>("GameController");
		// One entry per scene index, with index 0, the menu, left at zero.
		Add<stats>("stats").levelsStats = new[] { Vector3.zero, new Vector3(150, 200, 300), new Vector3(150, 200, 300) };
		Add<EventSystem>("EventSystem");
		Add<PenguinMenu>("Penguin");
		var camera = Node("Main Camera", 0, 1, null, -10);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<MenuCamera>();

		var sound = Add<SoundManager>("SoundManager");
		sound.effectsSource = sound.gameObject.AddComponent<AudioSource>();
		sound.musicSource = sound.gameObject.AddComponent<AudioSource>();
		sound.ambientSource = sound.gameObject.AddComponent<AudioSource>();
		sound.dragSource = sound.gameObject.AddComponent<AudioSource>();
		sound.jetSource = sound.gameObject.AddComponent<AudioSource>();
		// Three of the five sources loop, and the effects and jet sources play once.
		sound.musicSource.loop = sound.ambientSource.loop = sound.dragSource.loop = true;

		// The unit id is set after Add but before ads.Awake runs, which is when the banner is
		// built from it.
		Add<ads>("ads").adUnitId = "banner-unit";
		var menu = Add<MenuMain>("MenuMain");
		// MenuMain.Awake copies this node into the static _loading, so it has to be assigned here,
		// before the scene is woken.
		menu.loading = Node("Loading", 0, 0, menu.transform);
		menu.loading.SetActive(false);

		// There is one button per level scene. With three scenes registered, this makes Level_1
		// and Level_2.
		for(int i = 1; i < Engine.scenes.Count; i++) Button("Level_" + i);
	}

	/// <summary>A level button with its lock, Text and Image, woken once whole.</summary>
	public static ButtonLevel Button(string name)
	{
		var go = Node(name);
		// Wake returns at once on an inactive object, so nothing on the button wakes while its
		// children are still missing.
		go.SetActive(false);
		var button = go.AddComponent<ButtonLevel>();
		button.stars0 = stars[0];
		button.stars1 = stars[1];
		button.stars2 = stars[2];
		button.stars3 = stars[3];
		// Added first so it is the first child, the one Program.Locked reads.
		Node("lock", 0, 0, button.transform);
		Add<Text>("Text", 0, 0, button.transform);
		Add<Image>("Image", 0, 0, button.transform);
		go.SetActive(true);
		return button;
	}

	public static void Level()
	{
		Add<GameController>("GameController").gameObject.AddComponent<GuiTime>();
		Add<EventSystem>("EventSystem");
		Penguin(0, 1);

		var camera = Add<Camera>("Main Camera", 2, 3);
		camera.gameObject.tag = "MainCamera";
		camera.gameObject.AddComponent<PlayerCamera>();

		var ui = Add<GameUIControls>("UI");
		ui.gameUI = Add<Canvas>("GameUI");
		ui.pauseMenu = Add<Canvas>("PauseMenu");
		ui.gameOverMenu = Add<Canvas>("GameOverMenu");
		ui.overviewUI = Add<Canvas>("OverviewUI");
		ui.finishUI = Add<Canvas>("FinishUI");
		// Every canvas starts disabled, so the program can tell which one GameUIControls turned on
		// from its enabled flag.
		ui.gameUI.enabled = ui.pauseMenu.enabled = ui.gameOverMenu.enabled = ui.overviewUI.enabled = ui.finishUI.enabled = false;
		ui.startHelp = Node("StartHelp");
		ui.help = Node("Help");
		ui.help.SetActive(false);
		ui.loading = Node("Loading");
		ui.overviewText = Add<Text>("OverviewText");
		ui.levelText = Add<Text>("LevelText");
		ui.gameScoreText = Add<Text>("GameScoreText");
		ui.livesText = Add<Text>("LivesText");
		ui.scoreText = Add<Text>("ScoreText");
		ui.totalScoreText = Add<Text>("TotalScoreText");
		ui.totalLivesText = Add<Text>("TotalLivesText");
		ui.newHStext = Add<Text>("NewHighScoreText");
		ui.finishText = Add<Text>("FinishText");
		ui.powerBarSlider = Add<Slider>("PowerBar", 200, 680);
		ui.levelProgress = Add<Slider>("LevelProgress", 640, 680);
		ui.nextButton = Add<Image>("Next");
		ui.star1 = Add<Image>("Star1");
		ui.star2 = Add<Image>("Star2");
		ui.star3 = Add<Image>("Star3");
		ui.star1.sprite = ui.star2.sprite = ui.star3.sprite = ui.starInactive = starInactive;
		ui.starActive = starActive;
		ui.customFont = new Font();

		// The ground is centred at x 100 and is 260 wide and 2 high, so it spans x -30 to 230 with
		// its top at y 0. It reaches past the finish at x 150.
		Box(Node("Ground", 100, -1), 260, 2, false);
		// Five coins rise from (10, 7.2) to (26, 10.2), above the ground at the start of the
		// flight.
		foreach(var at in new[] { new Vector3(10, 7.2f), new Vector3(14, 8.7f), new Vector3(18, 9.7f), new Vector3(22, 10.2f), new Vector3(26, 10.2f) })
		{
			Coin(at.x, at.y);
		}
		var fish = Add<item2>("fish", 44, 4);
		Box(fish.gameObject, 1, 1, true);
		var checkpoint = Node("Checkpoint", 60, 1);
		checkpoint.tag = "Checkpoint";
		// The trigger is 40 high and centred at y 1, so it spans y -19 to 21. A penguin crossing x
		// 60 below 21 enters it. The finish, 60 high around y 0, spans -30 to 30.
		Box(checkpoint, 1, 40, true);
		Box(Add<finish>("Finish", 150, 0).gameObject, 1, 60, true);
	}

	/// <summary>The player: body, animator with the controller's two transitions, ragdoll bones, head, fire and mesh.</summary>
	static void Penguin(float x, float y)
	{
		var penguin = Node("Penguin", x, y);
		penguin.tag = "Player";
		// A turn of 90 degrees about y takes forward (0, 0, 1) to (1, 0, 0), so the penguin faces
		// +x, along the course.
		penguin.transform.rotation = Quaternion.Euler(0, 90, 0);
		var control = penguin.AddComponent<PlayerControl>();
		penguin.AddComponent<Rigidbody>();
		penguin.AddComponent<CapsuleCollider>();
		var anim = penguin.AddComponent<Animator>();
		anim.AddTransition("Base Layer.idle", "Base Layer.flyStart", "fly", "jump");
		anim.AddTransition("Base Layer.flyStart", "Base Layer.fly", null, null);
		anim.Play(PlayerControl.idleState, 0);

		var root = Node("Root", x, y, penguin.transform);
		// Two kinematic bones at 0.5 below and 0.2 above the body. Being kinematic, physics does
		// not move them.
		foreach(float height in new[] { -0.5f, 0.2f })
		{
			var bone = Node("Bone", x, y + height, root.transform);
			bone.AddComponent<Rigidbody>().isKinematic = true;
			bone.AddComponent<BoxCollider>().size = Vector3.one * 0.6f;
		}
		// Head ahead of the body and fire behind it along x, to match the +x facing.
		Node("Head", x + 0.4f, y + 0.3f, penguin.transform);
		Node("Fire", x - 0.5f, y, penguin.transform);
		Add<SkinnedMeshRenderer>("Mesh", x, y, penguin.transform).size = new Vector3(2, 2, 1);
		// Engine.Prefab removes the smoke from Engine.objects, so it is never woken or updated and
		// only serves as a template.
		control.SmokeFX = Engine.Prefab(new GameObject("Smoke"));
	}

	public static item Coin(float x, float y, string name = "coin")
	{
		var coin = Add<item>(name, x, y);
		// Each coin is worth 10, so all five make 50.
		coin.Value = 10;
		Box(coin.gameObject, 1, 1, true);
		Add<MeshRenderer>("geom", x, y, coin.transform);
		return coin;
	}
}
