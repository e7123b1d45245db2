// The start: Unity's part for one session, played with the mouse from the menu, printing what the
// game's scripts make of it.
using System;
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Android;

// Register must come first: Engine.Start loads scene 0 by calling Engine.scenes[0], which stays
// empty until Register fills it.
Scenes.Register();
Engine.Start();
// Run rounds seconds / 0.02 to a frame count, so one second is 50 frames, enough for every Start
// and a first Update to run.
Engine.Run(1);
Say("menu", "music " + On(SoundManager.instance.musicSource.isPlaying) + ", level 2 " + Locked(2) + ", banner " + Banner());

GameObject.Find("Level_1").GetComponent<ButtonLevel>().LoadLevel();
Say("press Level_1", "loading screen " + On(MenuMain._loading.activeSelf));
// A level load requested through Application.LoadLevel only happens at the end of Engine.Frame, so
// one frame passes before the level's "UI" object can be found.
Engine.Frame();
var ui = GameObject.Find("UI").GetComponent<GameUIControls>();
Engine.Run(0.5f);
Say("level " + Application.loadedLevel, ui.overviewText.text + " overview " + On(ui.overviewUI.enabled) + ", camera " + PlayerCamera.CameraState + ", banner " + Banner());

ui.PlayButton();
Engine.Frame();
Say("press Play", "camera " + PlayerCamera.CameraState + ", help " + On(ui.help.activeSelf));

// The mouse stays held through the 10 frames of 0.2 s, but GetMouseButtonDown is true only on the
// first of them, because EndFrame records the state as wasHeld.
Input.mouseHeld = true;
Engine.Run(0.2f);
Say("hold the mouse 0.2 s", "penguin " + GameController.PenguinControl.state + " at height " + Height() + ", energy " + PlayerControl.energy.ToString("F1") + ", help " + On(ui.help.activeSelf));
// Releasing makes GetMouseButtonUp true for the next frame only.
Input.mouseHeld = false;

// The loop is capped at 1000 frames, 20 s of frames, in case the finish is never reached. It
// prints on frames 0, 50, 100 and so on, once a second.
for(int i = 0; i < 1000 && !GameController.finish; i++)
{
	Engine.Frame();
	if(i % 50 == 0) Say("  flying", "x " + GameController.Penguin.transform.position.x.ToString("F0") + ", height " + Height() + ", state " + GameController.PenguinControl.state + ", score " + ui.gameScoreText.text + ", lives " + ui.livesText.text + ", energy " + PlayerControl.energy.ToString("F1") + ", progress " + ui.levelProgress.value.ToString("P0"));
}
Say("finish line", "score " + GameController.Score + ", lives " + GameController.lives + ", total " + GameController.totalScore + ", best saved " + PlayerPrefs.GetInt("1levelStat"));

Engine.Run(3.5f);
Say("finish screen", On(ui.finishUI.enabled) + ": " + ui.scoreText.text + ", lives " + ui.totalLivesText.text + ", " + ui.totalScoreText.text + ", " + ui.newHStext.text);
Say("  stars", ui.star1.sprite.name + ", " + ui.star2.sprite.name + ", " + ui.star3.sprite.name + "; penguin " + (GameController.Penguin.activeSelf ? "on screen" : "gone") + ", banner " + Banner());

ui.ExitGame();
Engine.Frame();
// The button's own object has no Image, so this finds the "Image" child that Scenes.Button adds
// and reads the name of the sprite it shows.
var stars = GameObject.Find("Level_1").transform.GetComponentInChildren<Image>().sprite.name;
Say("exit to menu", "level 2 " + Locked(2) + ", level 1 " + stars);
Engine.Run(1.5f);
Say("menu", "interstitials shown " + ChartboostSDK.Chartboost.interstitialsShown);

// Pads the step to 22 columns so the results line up.
static void Say(string step, string result) { Console.WriteLine(step.PadRight(22) + result); }
static string On(bool on) { return on ? "on" : "off"; }
static string Banner() { return AndroidBannerClient.shown ? "shown" : "hidden"; }
static string Height() { return GameController.Penguin.transform.position.y.ToString("F1"); }
static string Locked(int level)
{
	// Index 0 is the button's own RectTransform, since Node gives every object one, and Unity
	// lists the object itself first. Index 1 is then the "lock" child, which Scenes.Button adds
	// before the others. Passing true keeps a hidden lock in the list, so its index does not move.
	return GameObject.Find("Level_" + level).GetComponentsInChildren<RectTransform>(true)[1].gameObject.activeSelf ? "locked" : "unlocked";
}
