using System.Linq;
using ChartboostSDK;
using GoogleMobileAds.Android;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One short test for each job of the game, played through the example's scenes.</summary>
public class JobTests
{
	[Fact]
	public void Menu_raises_its_event_drifts_the_camera_and_starts_the_saved_sound()
	{
		// The handler is added and removed through the two lambdas around Play.Menu, and the check
		// below expects onMenuLoaded exactly once.
		int loaded = Play.Count(h => JPEventHandler.onMenuLoaded += h, h => JPEventHandler.onMenuLoaded -= h, () => Play.Menu());
		// Taken before two seconds run, so that the camera's drift shows as a changed position.
		Vector3 start = Camera.main.transform.position;
		Engine.Run(2);

		Assert.Equal(1, loaded);
		Assert.NotEqual(start, Camera.main.transform.position);
		Assert.Equal("Penguin", GameController.Penguin.name);
		Assert.True(Play.sound.musicSource.isPlaying);
		Assert.True(Play.sound.ambientSource.isPlaying);

		// A menu without its penguin still reads the input.
		Engine.scenes[0] = () => { Scenes.Menu(); GameObject.Find("Penguin").SetActive(false); };
		Application.LoadLevel(0);
		Input.mouseHeld = true;
		Assert.Empty(Play.Errors(() => Engine.Run(0.1f)));
		Assert.Equal(1, GameController.touchCount);
	}

	[Fact]
	public void Level_buttons_lock_above_progress_show_stars_and_load_their_level()
	{
		PlayerPrefs.DeleteAll();
		// After DeleteAll only level 1 has a saved stat, and 210 shows as two stars on it while
		// level 2 stays locked.
		PlayerPrefs.SetInt("1levelStat", 210);
		Play.Menu(keepPrefs: true);
		var first = GameObject.Find("Level_1").GetComponent<ButtonLevel>();
		var second = GameObject.Find("Level_2").GetComponent<ButtonLevel>();

		Assert.Equal("2 stars", Play.Child(first, "Image").GetComponent<Image>().sprite.name);
		Assert.True(Play.Child(second, "lock").activeSelf);
		second.LoadLevel();
		// A locked button's LoadLevel plus a frame leaves level 0, the menu, loaded.
		Engine.Frame();
		Assert.Equal(0, Application.loadedLevel);

		first.LoadLevel();
		// The loading overlay shows at once; the level itself changes only after the next frame.
		Assert.True(MenuMain._loading.activeSelf);
		Engine.Frame();
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void Level_opens_on_the_overview_with_a_drag_camera_held_in_the_level_then_play_follows()
	{
		var ui = Play.Level();
		Assert.True(ui.overviewUI.enabled);
		Assert.Equal(PlayerCamera.CamStates.free, PlayerCamera.CameraState);

		Input.mouseHeld = true;
		// 100 frames of 50 pixels each drag the mouse 5000 pixels right; after release, one second
		// lets the camera settle within one unit of levelStart.
		for(int i = 0; i < 100; i++)
		{
			Input.mousePosition += new Vector3(50, 0, 0);
			Engine.Frame();
		}
		Input.mouseHeld = false;
		Engine.Run(1);
		Assert.InRange(Camera.main.transform.position.x, GameController.levelStart, GameController.levelStart + 1);

		ui.PlayButton();
		Engine.Frame();
		Assert.Equal(PlayerCamera.CamStates.follow, PlayerCamera.CameraState);
		Assert.True(ui.help.activeSelf && ui.gameUI.enabled);
		// A short hold after play is enough to clear both help panels.
		Play.Hold(0.02f);
		Assert.False(ui.help.activeSelf || ui.startHelp.activeSelf);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void A_quick_tap_on_play_leaves_the_help_up_until_the_next_tap(bool touch)
	{
		var ui = Play.Level();
		// Runs once with mouse input and once with touch.
		GameController.instance.TouchInput = touch;
		Play.Tap(touch, () => ui.PlayButton());
		// 0.1 s after the quick tap on play the help is still up; only the second tap hides it.
		Engine.Run(0.1f);
		Assert.True(ui.help.activeSelf);

		Play.Tap(touch);
		Assert.False(ui.help.activeSelf);
	}

	[Fact]
	public void Holding_the_mouse_takes_off_and_thrust_drains_the_energy_bar()
	{
		var ui = Play.Playing();
		Play.Hold(0.3f);

		Assert.True(Play.penguin.transform.position.y > 3);
		Assert.Equal(25, Play.body.velocity.x);
		Assert.True(Play.Child(Play.penguin, "Fire").activeSelf);
		Assert.NotNull(GameObject.Find("Smoke(Clone)"));
		Assert.NotEqual(SoundManager.JetStates.off, Play.sound.jetState);
		// After 0.3 s of thrust, energy lies between 7 and 8.5, and the slider shows it on a scale
		// of 10 to three digits.
		Assert.InRange(PlayerControl.energy, 7, 8.5f);
		Assert.Equal(PlayerControl.energy / 10, ui.powerBarSlider.value, 3);
	}

	[Fact]
	public void Landing_slides_on_the_surface_with_the_drag_sound_at_its_speed()
	{
		Play.Playing();
		Play.Hold(0.1f);
		Engine.Run(2);

		Assert.Equal(PlayerControl.States.sliding, Play.penguin.state);
		Assert.True(PlayerControl.drag);
		Assert.True(Play.sound.dragSource.isPlaying);
		// The drag volume is the speed over 25, so at the speed of 25 seen in flight it would be
		// 25 / 25 = 1.
		Assert.Equal(PlayerControl.curSpeed / 25, Play.sound.dragSource.volume, 3);
	}

	[Fact]
	public void A_crash_ragdolls_costs_a_life_and_a_tap_respawns_at_the_checkpoint()
	{
		Play.Playing();
		Play.Hold(0.06f);
		// A wall 3 units ahead of the penguin, so 0.3 s of flight runs into it.
		Play.Box("Wall", Play.penguin.transform.position.x + 3, 5, 1, 20);
		Engine.Run(0.3f);

		Assert.Equal(PlayerControl.States.ragdolled, Play.penguin.state);
		// Lives go from the starting 3 to 2.
		Assert.Equal(2, GameController.lives);
		Assert.Equal("kick", Play.sound.effectsSource.lastOneShot.name);
		Assert.False(PlayerCamera.follow);

		// After a second of ragdoll, a short hold respawns the penguin at (0, 1, 0) without
		// costing another life.
		Engine.Run(1);
		Play.Hold(0.02f);
		Assert.Equal(new Vector3(0, 1, 0), Play.penguin.transform.position);
		Assert.False(Play.penguin.ragdolled);
		Assert.True(PlayerCamera.follow);
		Assert.Equal(2, GameController.lives);
	}

	[Fact]
	public void Coins_score_toward_a_life_and_fish_refill_energy_then_return()
	{
		var ui = Play.Playing();
		var coin = GameObject.FindGameObjectsWithTag("Untagged").First(o => o.name == "coin").GetComponent<item>();
		// With the coin worth 100 the score reaches 100 in one pickup, and lives go from 3 to 4.
		coin.Value = 100;
		Play.MovePenguin(coin.transform.position.x, coin.transform.position.y);
		Engine.Frame();
		Assert.Equal(100, GameController.Score);
		Assert.Equal(4, GameController.lives);
		Assert.Equal("x 4", ui.livesText.text);

		var fish = GameObject.Find("fish");
		// From 2 the fish brings energy to 7, five more.
		PlayerControl.energy = 2;
		Play.MovePenguin(fish.transform.position.x, fish.transform.position.y);
		Assert.Equal(7, PlayerControl.energy, 3);
		// Half a second later the fish is gone; Play.Hide brings it back.
		Engine.Run(0.5f);
		Assert.False(fish.activeSelf);
		Play.Hide();
		Assert.True(fish.activeSelf);
	}

	[Fact]
	public void Dropping_stones_and_opening_doors_start_when_entered_and_reset_when_the_penguin_is_hidden()
	{
		Play.Playing();
		var stone = Play.Spawn<Rigidbody>("Stone", 20, 15);
		var stones = Play.Spawn<StoneDrop>("StoneDrop", 20, 1, s => s.stones = new[] { stone.gameObject });
		var door = Play.Spawn<MeshRenderer>("Door", 30, 1).transform;
		var opener = Play.Spawn<OpenDoor>("DoorTrigger", 30, 1, d => { d.Door = door; d.yTransform = 0.1f; d.Lenght = 1; });
		// The trigger colliders are added after spawning, so both objects exist before they can be
		// entered.
		opener.gameObject.AddComponent<BoxCollider>().isTrigger = true;
		stones.gameObject.AddComponent<BoxCollider>().isTrigger = true;

		// Entering the triggers at x 20 and 30 starts the stone falling and the door rising.
		Play.MovePenguin(20, 1);
		Play.MovePenguin(30, 1);
		Engine.Run(0.5f);

		Assert.False(stone.isKinematic);
		Assert.True(stone.transform.position.y < 15);
		Assert.True(door.position.y > 1);

		Play.Hide();
		Assert.True(stone.isKinematic);
		Assert.Equal(new Vector3(20, 15, 0), stone.transform.position);
		Assert.Equal(new Vector3(30, 1, 0), door.position);
	}

	[Fact]
	public void Finish_totals_the_score_saves_the_best_and_shows_the_finish_screen()
	{
		var ui = Play.Playing();
		Play.Hold(0.1f);
		// With score 60 the finish total is expected at 210, which is also saved as 1levelStat and
		// earns two of three stars.
		GameController.Score = 60;
		Play.MovePenguin(149, 1);
		// Set again just before the frame so that the finish sees the penguin at speed 25.
		Play.body.velocity = new Vector3(25, 0, 0);
		Engine.Frame();

		Assert.Equal(210, GameController.totalScore);
		Assert.Equal(210, PlayerPrefs.GetInt("1levelStat"));
		Assert.Equal(1, PlayerPrefs.GetInt("completeLevel"));
		Assert.Equal(PlayerCamera.CamStates.finish, PlayerCamera.CameraState);
		// The finish screen is still hidden 1.5 s after the finish and shown by 4 s.
		Engine.Run(1.5f);
		Assert.False(ui.finishUI.enabled);

		Engine.Run(2.5f);
		Assert.True(ui.finishUI.enabled);
		Assert.Equal("Total Score: 210", ui.totalScoreText.text);
		Assert.Equal("New High Score!", ui.newHStext.text);
		Assert.Equal(new[] { "star", "star", "no star" }, new[] { ui.star1, ui.star2, ui.star3 }.Select(s => s.sprite.name));
		Assert.False(GameController.Penguin.activeSelf);
		Assert.Contains(Play.sound.jetState, new[] { SoundManager.JetStates.stop, SoundManager.JetStates.off });
	}

	[Fact]
	public void Losing_the_last_life_raises_game_over_once_and_shows_its_screen()
	{
		var ui = Play.Playing();
		int raised = Play.Count(h => JPEventHandler.onGameOver += h, h => JPEventHandler.onGameOver -= h, () =>
		{
			// The half second spans many frames, yet onGameOver must be raised only once.
			GameController.lives = 0;
			Engine.Run(0.5f);
		});

		Assert.Equal(1, raised);
		Assert.True(GameController.gameOver);
		Assert.True(ui.gameOverMenu.enabled);
		Assert.False(ui.gameUI.enabled);
	}

	[Fact]
	public void Escape_pauses_play_resume_goes_on_and_escape_in_the_pause_goes_to_the_menu()
	{
		var ui = Play.Playing();
		Play.Key(KeyCode.Escape);
		Assert.True(GameController.Pause && ui.pauseMenu.enabled);
		Assert.Equal(0, Time.timeScale);

		ui.ResumeGame();
		Assert.Equal(1, Time.timeScale);
		Assert.False(GameController.Pause);

		// The first Escape pauses and the second, inside the pause, goes to the menu; the frame
		// lets the load happen, and time runs again at scale 1.
		Play.Key(KeyCode.Escape);
		Play.Key(KeyCode.Escape);
		Engine.Frame();
		Assert.Equal(0, Application.loadedLevel);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void Hud_shows_the_level_the_score_with_its_pop_the_lives_and_the_progress()
	{
		var ui = Play.Playing();
		Assert.Equal("Level 1", ui.levelText.text);
		Assert.Equal("x 3", ui.livesText.text);
		// At x 75 the progress slider must read 0.5 to two digits.
		Play.penguin.transform.position = new Vector3(75, 1, 0);
		GameController.Score = 7;
		Engine.Frame();

		Assert.Equal("7", ui.gameScoreText.text);
		// A y scale above 1 right after the change is the score's pop.
		Assert.True(ui.gameScoreText.transform.localScale.y > 1);
		Assert.Equal(0.5f, ui.levelProgress.value, 2);
	}

	[Fact]
	public void Banner_hides_in_play_and_shows_on_pause_finish_and_game_over()
	{
		var ui = Play.Playing();
		Assert.False(AndroidBannerClient.shown);
		ui.PauseGame();
		Assert.True(AndroidBannerClient.shown);
		ui.ResumeGame();
		Assert.False(AndroidBannerClient.shown);

		// One frame with no lives left is enough for the banner to come up.
		GameController.lives = 0;
		Engine.Frame();
		Assert.True(AndroidBannerClient.shown);
	}

	[Fact]
	public void Jet_sound_goes_from_start_to_idle_to_stop_to_off()
	{
		Play.Playing();
		Play.Hold(0.1f);
		Assert.Equal(SoundManager.JetStates.start, Play.sound.jetState);
		// By 0.8 s of thrust the jet sound has reached its looping idle.
		Engine.Run(0.7f);
		Assert.Equal(SoundManager.JetStates.idle, Play.sound.jetState);
		Assert.True(Play.sound.jetSource.loop && Play.sound.jetSource.isPlaying);

		Play.sound.jetState = SoundManager.JetStates.stop;
		// Forced to stop, it still reads stop after 0.5 s and is off, its source silent, after one
		// second.
		Engine.Run(0.5f);
		Assert.Equal(SoundManager.JetStates.stop, Play.sound.jetState);
		Engine.Run(0.5f);
		Assert.Equal(SoundManager.JetStates.off, Play.sound.jetState);
		Assert.False(Play.sound.jetSource.isPlaying);
	}

	[Fact]
	public void Debug_console_shows_the_state_and_keys_win_respawn_and_stop_time()
	{
		Play.Playing();
		// The console's Text fields are set before its first frame runs.
		var console = Play.Spawn<MyConsole>("Console", 0, 0, c =>
		{
			c.text = c.gameObject.AddComponent<Text>();
			c.debugText = Play.Spawn<Text>("DebugText", 0, 0);
		});
		Play.Spawn<DebugControls>("Debug", 0, 0);
		MyConsole.PrintText("hello");
		Engine.Run(1);

		Assert.Equal("Pause: False\nPenguin: idle\niAD Flag: False\niAD: \nEventSys: null", console.text.text);
		Assert.Equal("hello", console.debugText.text);
		// One second after printing, the debug text has faded to about half alpha.
		Assert.InRange(console.debugText.color.a, 0.4f, 0.6f);

		Play.MovePenguin(40, 5);
		// From (40, 5), R puts the penguin back at (0, 1, 0); the first P stops time and the
		// second starts it again, then W wins the level.
		Play.Key(KeyCode.R);
		Assert.Equal(new Vector3(0, 1, 0), Play.penguin.transform.position);
		Play.Key(KeyCode.P);
		Assert.Equal(0, Time.timeScale);
		Play.Key(KeyCode.P);
		Play.Key(KeyCode.W);
		Assert.Equal(879, GameController.Score);
		Assert.True(GameController.finish);
	}

	[Fact]
	public void Store_catalogue_sells_the_lifetime_no_ads_good_as_market_item_no_ads()
	{
		Play.Menu();
		// The store catalogue must hold exactly one good.
		var good = Assert.Single(SoomlaStore.Assets.GetGoods());

		Assert.IsType<LifetimeVG>(good);
		Assert.Equal("no_ads_id", good.ItemId);
		Assert.Equal("no_ads", good.PurchaseType.MarketItem.ProductId);
		Assert.Equal(MarketItem.Consumable.NONCONSUMABLE, good.PurchaseType.MarketItem.consumable);
		Assert.Equal(0, StoreInventory.GetItemBalance("no_ads_id"));
	}
}
