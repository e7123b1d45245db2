/*
 * Checks the game's rules by driving its scripts through the Play helpers. Each test starts from a
 * fresh menu, level overview or run, then changes static state or spawns objects. It advances
 * Engine frames or seconds and asserts on static GameController, PlayerControl and PlayerCamera
 * values, on PlayerPrefs, and on the SoundManager's last one-shot. Play.Menu clears PlayerPrefs
 * unless keepPrefs is passed, so tests that need saved values set them first. Objects go through
 * Play.Spawn so their fields are filled in before they wake.
 */
using System;
using System.Linq;
using ChartboostSDK;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests
{
	[Fact]
	public void Bonus_points_give_a_life_on_reaching_the_threshold_and_then_start_again()
	{
		Play.Playing();
		// At 99 a frame leaves lives at 3. At 100 it awards one life (3 to 4), resets the counter
		// to 0 and plays the ping sound.
		GameController._scoreToLive = 99;
		Engine.Frame();
		Assert.Equal(3, GameController.lives);

		GameController._scoreToLive = 100;
		Engine.Frame();
		Assert.Equal(4, GameController.lives);
		Assert.Equal(0, GameController._scoreToLive);
		Assert.Equal("pingscr", Play.sound.effectsSource.lastOneShot.name);
	}

	[Fact]
	public void Coins_ring_gold_and_other_pickups_diamond_at_half_volume_and_the_multiplier_doubles()
	{
		Play.Playing();
		// The coin and the diamond together bring the score to 20, and the multiplier then doubles
		// it to 40.
		Scenes.Coin(5, 1);
		Play.MovePenguin(5, 1);
		Assert.Equal("gold", Play.sound.effectsSource.lastOneShot.name);
		Assert.Equal(0.5f, Play.sound.effectsSource.lastOneShotVolume);

		Scenes.Coin(8, 1, "diamond");
		Play.MovePenguin(8, 1);
		Assert.Equal("diamond", Play.sound.effectsSource.lastOneShot.name);
		Assert.Equal(20, GameController.Score);

		// The MeshRenderer is added in setup, before the object wakes; the trigger collider is
		// added afterwards. MovePenguin's frame then fires the pickup.
		Play.Spawn<item3>("multiplier", 11, 1, m => m.gameObject.AddComponent<MeshRenderer>()).gameObject.AddComponent<BoxCollider>().isTrigger = true;
		Play.MovePenguin(11, 1);
		Assert.Equal(40, GameController.Score);
		Assert.Equal("bnc", Play.sound.effectsSource.lastOneShot.name);
		Assert.Equal(1f, Play.sound.effectsSource.lastOneShotVolume);
	}

	[Fact]
	public void Coin_generation_spawns_a_coin_at_the_penguins_root_each_interval()
	{
		Play.Playing();
		var prefab = Engine.Prefab(Scenes.Coin(0, 0).gameObject).transform;
		// 1.1 s holds two full 0.5 s intervals, so the expected 20 is two coins spawned at the
		// penguin and picked up.
		Play.Spawn<GenerationItems>("Generator", 0, 0, g => { g.coin = prefab; g.timeGeneration = 0.5f; g.Generation_ON = true; });
		Engine.Run(1.1f);

		// They appear on the penguin, which picks each one up.
		Assert.Equal(20, GameController.Score);
	}

	[Fact]
	public void A_script_error_is_logged_and_the_frame_goes_on_so_exit_still_leaves_the_level()
	{
		var ui = Play.Playing();
		var prefab = Engine.Prefab(Scenes.Coin(0, 0).gameObject).transform;
		Play.Spawn<GenerationItems>("Generator", 0, 0, g => { g.coin = prefab; g.Generation_ON = true; });
		// Play.Errors captures the error output the engine logs to, so the exception text can be
		// asserted while frames keep running.
		string log = Play.Errors(() =>
		{
			// Once the finished penguin is off screen, its Root is gone and the spawner throws each frame.
			Play.Hold(0.1f);
			// Starting at x 149 with speed 25, 4.5 s carries the finished penguin off screen,
			// where the spawner starts throwing.
			Play.MovePenguin(149, 1);
			Play.body.velocity = new Vector3(25, 0, 0);
			Engine.Run(4.5f);
			// Level 0 loading despite an exception every frame shows that a throwing Update does
			// not stop the frame.
			ui.ExitGame();
			Engine.Frame();
		});
		Assert.Contains("NullReferenceException", log);
		Assert.Contains("GenerationItems.Update", log);
		Assert.Equal(0, Application.loadedLevel);
		// The menu's level button still works after the errors.
		GameObject.Find("Level_1").GetComponent<ButtonLevel>().LoadLevel();
		Engine.Frame();
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void A_lower_total_keeps_the_best_and_progress_is_never_lowered()
	{
		// The best of 500 and progress of 2 are seeded before Play.Level with keepPrefs, so they
		// survive into the level.
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("1levelStat", 500);
		PlayerPrefs.SetInt("completeLevel", 2);
		var ui = Play.Level(1, keepPrefs: true);
		// Forcing finish and running 2.5 s totals this run at 150. Since 150 is below 500, the
		// stored best stays 500 and completeLevel is not lowered to 1.
		GameController.finish = true;
		Engine.Run(2.5f);

		Assert.Equal(150, GameController.totalScore);
		Assert.Equal(500, PlayerPrefs.GetInt("1levelStat"));
		Assert.Equal(2, PlayerPrefs.GetInt("completeLevel"));
		Assert.Equal("High Score: 500", ui.newHStext.text);
	}

	/// <summary>
	/// The pairs 149/150 and 299/300 pin the first and third thresholds to exactly 150 and 300.
	/// </summary>
	[Theory]
	[InlineData(149, "0 stars")]
	[InlineData(150, "1 star")]
	[InlineData(299, "2 stars")]
	[InlineData(300, "3 stars")]
	public void Level_buttons_show_the_stars_whose_threshold_the_best_reaches(int best, string stars)
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("1levelStat", best);
		Play.Menu(keepPrefs: true);

		// The star count is read from the sprite name on the button's Image child.
		Assert.Equal(stars, Play.Child(GameObject.Find("Level_1").transform, "Image").GetComponent<Image>().sprite.name);
	}

	[Fact]
	public void A_misnamed_level_button_logs_an_error()
	{
		Play.Menu();
		// Buttons are expected to be named like Level_1, so Level1 must produce the logged error.
		Assert.Contains("wrong button name Level1", Play.Errors(() => Scenes.Button("Level1")));
	}

	[Fact]
	public void Energy_refills_only_after_the_delay_and_stays_within_its_pool()
	{
		Play.Playing();
		// After 0.5 s of thrust, a 0.4 s wait leaves energy unchanged. The next second must add
		// between 1.5 and 2.5, so refill only starts after the delay.
		Play.Hold(0.5f);
		float left = PlayerControl.energy;
		Engine.Run(0.4f);
		Assert.Equal(left, PlayerControl.energy);
		Engine.Run(1);
		Assert.InRange(PlayerControl.energy, left + 1.5f, left + 2.5f);

		// One frame clamps an overfilled 30 back to the pool's top of 10.
		PlayerControl.energy = 30;
		Engine.Frame();
		Assert.Equal(10, PlayerControl.energy);
	}

	[Fact]
	public void Empty_energy_gives_no_thrust()
	{
		Play.Playing();
		// The short hold gets the penguin flying. With energy at zero, a held frame must leave it
		// in flyIdle and still falling.
		Play.Hold(0.1f);
		PlayerControl.energy = 0;
		Play.body.velocity = new Vector3(25, 0, 0);
		Input.mouseHeld = true;
		Engine.Frame();
		Input.mouseHeld = false;

		Assert.Equal(PlayerControl.States.flyIdle, Play.penguin.state);
		Assert.True(Play.body.velocity.y < 0);
	}

	[Fact]
	public void Above_the_ceiling_vertical_speed_drops_each_physics_step()
	{
		Play.Playing();
		Play.Hold(0.1f);
		// A ceiling of 0 puts the penguin above it. One frame should then take 1 + 20 × 0.02 = 1.4
		// off vertical speed, which assumes one 0.02 s physics step in the frame.
		Play.penguin.maxHeigh = 0;
		float before = Play.body.velocity.y;
		Engine.Frame();

		Assert.Equal(before - 1 - 20 * 0.02f, Play.body.velocity.y, 3);
	}

	[Fact]
	public void Ramps_tilt_the_penguin_and_boost_pads_push_it()
	{
		Play.Playing();
		Play.Hold(0.1f);
		Vector3 at = Play.penguin.transform.position;
		Quaternion upright = Play.penguin.transform.rotation;
		// A thin box tilted 5 degrees lies 4 ahead and 1 below. At speed 5, 0.3 s brings the
		// penguin onto it, where it must slide and turn.
		var ramp = Play.Box("Ramp", at.x + 4, at.y - 1, 10, 0.1f).gameObject;
		ramp.tag = "Ramp";
		ramp.transform.rotation = Quaternion.Euler(0, 0, 5);
		Play.body.velocity = new Vector3(5, 0, 0);
		Engine.Run(0.3f);
		Assert.Equal(PlayerControl.States.sliding, Play.penguin.state);
		Assert.True(Play.penguin.transform.rotation != upright);

		at = Play.penguin.transform.position;
		// A second strip tagged Boost is placed the same way. Crossing it must lift horizontal
		// speed above the 6 asserted below.
		Play.Box("Boost", at.x + 4, at.y - 1, 10, 0.1f).gameObject.tag = "Boost";
		Engine.Run(0.3f);
		Assert.True(Play.body.velocity.x > 6);
	}

	[Fact]
	public void A_falling_stone_crashes_even_at_speed_and_the_camera_shakes_then_follows()
	{
		Play.Playing();
		Play.Hold(0.06f);
		Vector3 at = Play.penguin.transform.position;
		Play.body.velocity = new Vector3(5, 0, 0);
		// The stone is tagged and already falling at 10 before it wakes, and its collider is added
		// afterwards. Within 0.1 s it hits the penguin moving at 5.
		Play.Spawn<Rigidbody>("Stone", at.x + 0.5f, at.y + 1.2f, s => { s.gameObject.tag = "Stone"; s.velocity = Vector3.down * 10; }).gameObject.AddComponent<BoxCollider>();
		Engine.Run(0.1f);

		Assert.Equal(PlayerControl.States.ragdolled, Play.penguin.state);
		Assert.Equal(PlayerCamera.CamStates.shake, PlayerCamera.CameraState);
		Engine.Run(0.5f);
		// The shake lasts under 0.5 s before the camera returns to following.
		Assert.Equal(PlayerCamera.CamStates.follow, PlayerCamera.CameraState);
	}

	[Fact]
	public void Leaving_the_screen_respawns_at_the_last_checkpoint_without_losing_a_life()
	{
		Play.Playing();
		// Passing (60, 1) must make it the checkpoint. A later move to x 70 does not replace it.
		Play.MovePenguin(60, 1);
		Assert.Equal(new Vector3(60, 1, 0), PlayerControl.CheckPointPos);
		Play.MovePenguin(70, 1);
		// Dropping to y −50 must respawn the penguin at the checkpoint, idle, with lives still 3.
		Play.Hide();

		Assert.Equal(new Vector3(60, 1, 0), Play.penguin.transform.position);
		Assert.Equal(PlayerControl.States.idle, Play.penguin.state);
		Assert.Equal(3, GameController.lives);
	}

	[Fact]
	public void Restart_reloads_the_level_next_goes_on_but_not_past_the_last_and_exit_goes_to_the_menu()
	{
		var ui = Play.Playing();
		// The score of 40 is set before the restart to show that the reload resets it to 0.
		GameController.Score = 40;
		ui.RestartGame();
		Engine.Run(0.04f);
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(0, GameController.Score);

		// The reload creates a new UI object, so it is looked up again. On level 2 the next button
		// is disabled and NextLevel must stay on 2.
		GameObject.Find("UI").GetComponent<GameUIControls>().NextLevel();
		Engine.Run(0.04f);
		ui = GameObject.Find("UI").GetComponent<GameUIControls>();
		Assert.Equal(2, Application.loadedLevel);
		Assert.False(ui.nextButton.enabled);
		ui.NextLevel();
		Engine.Frame();
		Assert.Equal(2, Application.loadedLevel);

		ui.ExitGame();
		Engine.Frame();
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void Escape_on_the_overview_goes_to_the_menu()
	{
		Play.Level();
		Play.Key(KeyCode.Escape);
		Engine.Frame();

		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void A_return_from_the_background_pauses_play_but_not_the_overview()
	{
		var ui = Play.Level();
		// On the overview a return does not pause. In play, going to the background (true) does
		// not pause; only the return (false) pauses and shows the pause menu.
		Engine.Broadcast("OnApplicationPause", false);
		Assert.False(GameController.Pause);

		ui.PlayButton();
		Engine.Frame();
		Engine.Broadcast("OnApplicationPause", true);
		Assert.False(GameController.Pause);
		Engine.Broadcast("OnApplicationPause", false);
		Assert.True(GameController.Pause && ui.pauseMenu.enabled);
	}

	[Fact]
	public void Every_third_event_shows_an_interstitial_a_second_later_and_none_with_no_ads_owned()
	{
		Play.Menu();
		// Counts are compared against the start value because the interstitial count is static
		// across tests.
		int shown = Chartboost.interstitialsShown;
		JPEventHandler.OnLevelFinish();
		Engine.Run(1.2f);
		Assert.Equal(shown, Chartboost.interstitialsShown);
		JPEventHandler.OnGameOver();
		// After the game over, the ad is absent at 0.5 s and present by 1.1 s, bracketing the
		// one-second delay.
		Engine.Run(0.5f);
		Assert.Equal(shown, Chartboost.interstitialsShown);
		Engine.Run(0.6f);
		Assert.Equal(shown + 1, Chartboost.interstitialsShown);

		// Taking the item back in finally keeps later tests from inheriting no-ads ownership.
		StoreInventory.GiveItem("no_ads_id", 1);
		try
		{
			Play.Menu();
			JPEventHandler.OnLevelFinish();
			JPEventHandler.OnGameOver();
			Engine.Run(1.2f);
		}
		finally
		{
			StoreInventory.TakeItem("no_ads_id", 1);
		}
		Assert.Equal(shown + 1, Chartboost.interstitialsShown);
	}

	[Fact]
	public void A_pause_pauses_the_sounds_and_play_goes_on_from_where_they_stood()
	{
		var ui = Play.Playing();
		var portal = Play.Spawn<Portal>("Portal", 5, 1, p =>
		{
			p.portalInSource = p.gameObject.AddComponent<AudioSource>();
			p.portalOutSource = p.gameObject.AddComponent<AudioSource>();
		});
		Play.Hold(0.1f);
		Engine.Run(0.2f);
		Assert.True(portal.portalInSource.isPlaying && portal.portalOutSource.isPlaying);
		// After resume, the jet's playback time must lie within 0.05 s of where it stood, so it
		// continues rather than restarts.
		float at = Play.sound.jetSource.time;

		ui.PauseGame();
		Engine.Frame();
		Assert.False(Play.sound.jetSource.isPlaying || Play.sound.ambientSource.isPlaying || portal.portalInSource.isPlaying);
		ui.ResumeGame();
		Engine.Frame();
		Assert.True(Play.sound.jetSource.isPlaying);
		Assert.InRange(Play.sound.jetSource.time, at, at + 0.05f);
	}

	[Fact]
	public void A_portal_moves_the_penguin_to_its_exit_and_ramps_time_back_up()
	{
		Play.Playing();
		// The exit sits at (40, 6). Stepping onto the trigger at (5, 1) must move the penguin
		// there and set the camera's portal flag.
		var exit = Play.Spawn<MeshRenderer>("PortalOut", 40, 6).transform;
		Play.Spawn<Portal>("Portal", 5, 1, p =>
		{
			p.PortalOut = exit;
			p.portalInSource = p.gameObject.AddComponent<AudioSource>();
			p.portalOutSource = p.gameObject.AddComponent<AudioSource>();
		}).gameObject.AddComponent<BoxCollider>().isTrigger = true;
		Play.MovePenguin(5, 1);

		Assert.Equal(new Vector3(40, 6, 0), Play.penguin.transform.position);
		Assert.True(PlayerCamera.portal);
		Engine.Run(0.5f);
		// Half a second in, time is slowed to between 0.2 and 0.8. By 1.5 s it is back to 1 with
		// the flag cleared.
		Assert.InRange(Time.timeScale, 0.2f, 0.8f);
		Engine.Run(1);
		Assert.False(PlayerCamera.portal);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void Animated_blocks_turn_and_sway_around_where_they_started()
	{
		Play.Playing();
		var block = Play.Spawn<AnimBlock>("Block", 4, 3, b =>
		{
			b.gameObject.AddComponent<MeshRenderer>();
			// Spinning at 90 degrees per second and swaying along Y with length 4, the block must
			// keep x at 4. It must also leave y = 3 while staying within 1 to 5.
			b.Rotate = b.Translate = b.Y = true;
			b.SpeedRotate = 90;
			b.SpeedTranslate = 3;
			b.LenghtTranslate = 4;
		});
		Engine.Run(0.5f);

		Assert.True(block.transform.rotation != Quaternion.identity);
		Assert.Equal(4, block.transform.position.x);
		Assert.InRange(block.transform.position.y, 1, 5);
		Assert.NotEqual(3, block.transform.position.y);
	}

	[Fact]
	public void Debug_key_D_jumps_to_another_checkpoint()
	{
		Play.Playing();
		// A second checkpoint is added at x 90. Two presses of D must land on one of the two
		// checkpoints, so the test does not depend on their order.
		var second = Play.Spawn<MeshRenderer>("Checkpoint2", 90, 1).gameObject;
		second.tag = "Checkpoint";
		Play.Spawn<DebugControls>("Debug", 0, 0);
		Play.Key(KeyCode.D);
		Play.Key(KeyCode.D);

		Assert.Contains(PlayerControl.CheckPointPos, new[] { new Vector3(60, 1, 0), second.transform.position });
	}
}
