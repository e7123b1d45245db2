/*
 * Runs the in-level HUD and menus by switching canvases between the overview, game, pause,
 * game-over and finish states. Each frame it copies GameController's static score, lives, energy
 * and progress into the UI. Ads are shown when play stops (pause, game over, finish) and hidden
 * when it resumes. The static powerUIPos is shared with item2, which flies energy pickups toward
 * the power bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameUIControls : MonoBehaviour {

	public Canvas gameUI;
	public Canvas pauseMenu;
	public Canvas gameOverMenu;
	public Canvas overviewUI;
	
	public GameObject startHelp;
	
	public Text overviewText;
	public Text levelText;
	public Text gameScoreText;
	public Text livesText;

	public Slider powerBarSlider;
	public Slider levelProgress;
	
	public GameObject loading;
	public GameObject help;
	
	public Canvas finishUI;
	public Image nextButton;

	public Text scoreText;
	public Text totalScoreText;
	public Text totalLivesText;
	public Text newHStext;
	
	public Text finishText;
	
	public Image star1;
	public Image star2;
	public Image star3;
	public Sprite starActive;
	public Sprite starInactive;
		
	public Font customFont; //dynamic text font

	AudioClip penguinScr;
	
	const string cacheString = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789!@#$%^&*()-_+=~`[]{}|\\:;\"'<>,.?/ "; //cache characters
	
	Vector3 scoreInitScale;
	float  scaleFactor = 0.2f;
	
	public static Vector3 powerUIPos;
	
	int oldScore;
	int oldLives;
	int totalScore;
	
	float timer = 0;
	float delay = 0;

	
	void Awake () {
		penguinScr = Resources.Load("Sounds/pingscr") as AudioClip;
		
		//Chache font(script based text)
		for (int i =0; i < cacheString.Length; i++){
			// Asks the dynamic font to render every listed character at size 75 ahead of time, so
			// script-set text needs no glyph rebuild mid-game.
			customFont.RequestCharactersInTexture(cacheString[i].ToString(),75,FontStyle.Normal);
		}
	}
	
	// Use this for initialization
	void Start () {
		//level text
		levelText.text = "Level " +GameController.currentLevel;
		overviewText.text = "Level " +GameController.currentLevel;
		finishText.text = "Level " +GameController.currentLevel;
		
		gameScoreText.text = GameController.Score.ToString();
		
		//enable overview UI
		overviewUI.enabled = true;
		
		//get withed energy power bar and control it
		powerUIPos = powerBarSlider.transform.position;
		
		// This is the resting scale that the score and lives pulses shrink back toward.
		scoreInitScale = gameScoreText.transform.localScale;
		
		//disable next button on the last level
		if(GameController.currentLevel == Application.levelCount -1){
			// The last build index has no next level, so its Next button is hidden.
			nextButton.enabled = false;
		}
		
		loading.SetActive(false);
		if(ads.instance != null){
			ads.HideAds();
		}
	}
	
	// Update is called once per frame
	void Update () {

		// item2 passes this point to Camera.ScreenToWorldPoint, which treats z as distance from
		// the camera. Setting it to the camera offset magnitude puts the target at the penguin's
		// depth.
		powerUIPos.z = Mathf.Abs(PlayerCamera.curOffsetZ);
		//PlayerCamera penguin`s z-position
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if(GameController.finish || GameController.gameOver || GameController.Pause || PlayerCamera.CameraState == PlayerCamera.CamStates.free){
				// Time scale must be restored before leaving, because PauseGame sets it to 0 and
				// that value would carry into scene 0.
				Time.timeScale = 1f;
				Application.LoadLevel(0);
			}else if(!GameController.Pause){
				PauseGame();
			}
		}
		
		if (help.activeSelf) {
			//help Screen
			if (GameController.touchBegan) {
				help.SetActive(false);
			}
		}
		//start helper screen
		if(startHelp.activeSelf){
			if(GameController.touchBegan){
				startHelp.SetActive(false);
			}
		}
		//power energy
		if (GameController.PenguinControl != null) {
			// The slider gets a 0–1 ratio, e.g. energy 30 of max 60 gives 0.5.
			powerBarSlider.value = PlayerControl.energy / GameController.PenguinControl.MaxEnergy;
		}
		
		
		levelProgress.value = GameController.levelCompleteness;
		
		if (GameController.finish) {
			// Waits 2 seconds of scaled time after finishing, then calls LevelFinish every frame
			// so its score count-up can run.
			if (delay < 2) {
				delay += Time.deltaTime;
			} else {
				LevelFinish();
			}
		}
		
		// Score Text Update
		
		if(oldScore != GameController.Score && !GameController.finish){
			// A score change stretches the text's height by scaleFactor (1 becomes 1.2), and the
			// else branch eases it back at a rate of 6 × deltaTime per frame.
			gameScoreText.text = GameController.Score.ToString();
			
			gameScoreText.transform.localScale = new Vector3 (scoreInitScale.x,
			                                                  (scoreInitScale.y +scaleFactor),scoreInitScale.z);
			oldScore = GameController.Score;
		}else{
			gameScoreText.transform.localScale = Vector3.Lerp (gameScoreText.transform.localScale,scoreInitScale,
			                                                   Time.deltaTime*6f);
		}
		
		// Lives Update
		if (oldLives != GameController.lives) {
			livesText.text = "x "+ GameController.lives;
			
			livesText.transform.localScale = new Vector3 (scoreInitScale.x,
			                                              (scoreInitScale.y +scaleFactor),scoreInitScale.z);
			// The sound plays only when lives increase and the camera is not in free mode.
			if((oldLives < GameController.lives) && PlayerCamera.CameraState != PlayerCamera.CamStates.free){
				SoundManager.instance.PlaySingle(penguinScr);
			}
			oldLives = GameController.lives;
		}else{
			livesText.transform.localScale = Vector3.Lerp (livesText.transform.localScale,scoreInitScale,
			                                               Time.deltaTime*6f);
		}
		
		//if Game over
		if (GameController.gameOver && !gameOverMenu.enabled) {
			//ad
			if(ads.instance != null){
				// Checking gameOverMenu.enabled makes this block run only on the first game-over
				// frame.
				ads.ShowAds();
			}
			//UI
			gameUI.enabled = false;
			gameOverMenu.enabled = true;
		}
		
	}

	public void PauseGame(){
		//ad
		if(ads.instance != null){
			ads.ShowAds();
		}
		GameController.Pause = true;
		// A time scale of 0 freezes every deltaTime-driven update, including the finish delay and
		// pickup motion.
		Time.timeScale = 0;
		gameUI.enabled = false;
		pauseMenu.enabled = true;
	}
	
	public void ResumeGame(){
		if(ads.instance != null){
			ads.HideAds();
		}
		GameController.Pause = false;
		Time.timeScale = 1;
		gameUI.enabled = true;
		pauseMenu.enabled = false;
	}
	
	public void RestartGame(){
		// GameController's flags are static and survive the scene reload, so they are cleared
		// here.
		GameController.finish = false;
		GameController.Pause = false;
		Time.timeScale = 1;
		//Reload Scene
		loading.SetActive(true);
		Application.LoadLevel(Application.loadedLevel);
	}
	
	public void ExitGame(){
		Time.timeScale = 1f;
		GameController.Pause = false;
		Application.LoadLevel(0);
	}
	
	public void NextLevel(){
		if (GameController.currentLevel < Application.levelCount - 1) {
			loading.SetActive(true);
			Application.LoadLevel(GameController.currentLevel + 1);
		}
	}

	public void PlayButton(){
		// Leaving the overview hands the camera to follow mode, which Update's Escape check and
		// OnApplicationPause treat as play in progress.
		overviewUI.enabled = false;
		gameUI.enabled = true;
		help.SetActive(true);
		PlayerCamera.CameraState = PlayerCamera.CamStates.follow;
	}
	
	
	void OnApplicationPause(bool paused){
		// Unity calls this with false when the app returns to the foreground. An active level is
		// then paused, so play does not resume unattended.
		if (paused == false && 
		    (!GameController.finish && 
		 !GameController.gameOver &&
		PlayerCamera.CameraState != PlayerCamera.CamStates.free)) {
			PauseGame();
		}
	}
	
	void LevelFinish(){
		// The first call sets up the finish screen. Later calls only run the total-score count-up
		// below.
		if (!finishUI.enabled) {
			if(ads.instance != null){
				ads.ShowAds();
			}
			gameUI.enabled = false;
			finishUI.enabled = true;
			
			scoreText.text = "Score: " + GameController.Score;
			totalLivesText.text = "x" + GameController.lives + ": " +
				GameController.lives * GameController.instance.livesToScore;
			
			if(GameController.newHighScore){
				newHStext.text = "New High Score!";
				newHStext.color = new Color32(255,235,105,255);
			}else {
				newHStext.text = "High Score: " + PlayerPrefs.GetInt(GameController.currentLevel.ToString() + "levelStat");
				newHStext.color = new Color32(242,239,219,255);
			}
		}
		if(totalScore != GameController.totalScore){
			// t grows by 0.7 per second, and Mathf.Lerp clamps it, so the count reaches the total
			// in about 1.43 s. For a total of 1000, after 0.5 s the count is 350. Each star lights
			// once the count passes the x, y or z threshold.
			timer +=Time.deltaTime *0.7f;
			//Total Points animation
			totalScore = (int)Mathf.Lerp(0,GameController.totalScore,timer);
			//Highlight Stars
			if (totalScore >= GameController.stats[GameController.currentLevel].x && star1.sprite != starActive) {
				star1.sprite = starActive;
			}
			if (totalScore >= GameController.stats[GameController.currentLevel].y && star2.sprite != starActive) {
				star2.sprite = starActive;
			}
			if (totalScore >= GameController.stats[GameController.currentLevel].z && star3.sprite != starActive) {
				star3.sprite = starActive;
			}
			
			totalScoreText.text = "Total Score: " + totalScore;
		}
	}

}
