/*
 * Holds game-wide state in static fields that other scripts read and write: lives, score, the
 * pause/finish/game-over flags, level progress and one shared touch state. Awake resets the
 * per-run values and loads the saved completed level. Start looks up the Penguin, Finish and
 * EventSystem objects and clears the flags. Each frame, Update recomputes progress, turns
 * accumulated score into lives and raises game over once. It also re-enables spent power-ups, maps
 * touch or mouse input onto the touch fields, and on finish saves the high score once and raises
 * the level-finish event.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GameController : MonoBehaviour {

	public static int lives = 3;
    /// <summary>
    /// Threshold for an extra life: once _scoreToLive reaches it, Update adds one life and zeroes
    /// the counter.
    /// </summary>
    public int scoreToLive = 100;

	/// <summary>
	/// Counter compared against scoreToLive; it is zeroed in Start and after each awarded life.
	/// </summary>
	public static int _scoreToLive;

    public static bool newHighScore;
	public static bool Pause;
	public static bool finish;
	public static bool gameOver;

	// Score
	public static int Score;
    public static int totalScore;
    /// <summary>
    /// Each remaining life adds this much at finish, e.g. Score 300 with 2 lives gives 300 + 2*50 =
    /// 400.
    /// </summary>
    public int livesToScore = 50;

	public static int[] Records;

	// Current level
	public static int currentLevel ;
	/// <summary>
	/// Highest finished level index saved under "completeLevel"; it only grows, because Update
	/// writes it only when the current level is higher.
	/// </summary>
	public static int completeLevel;

	private TextMesh Text;

	public bool TouchInput;

	public static GameObject Penguin;
	public static PlayerControl PenguinControl;
	public static List<GameObject> Powers;
	public static EventSystem eventSystem;

	// Змінні телефонного тача
	public static Vector3 [] stats;
	public static int touchCount;
	public static bool touchBegan;
	public static bool touchStationary;
	public static bool touchMoved;
	public static bool touchEnded;
	public static Vector3 touchPosition;
	public static Vector2 touchDelta;
	private Vector2 curMousePos;
	private Vector2 oldMousePos;

    /// <summary>
    /// Applied as Application.targetFrameRate in Start.
    /// </summary>
    private int frameLimit = 50;

	// рекорди в грі для розуміння свого успіху
	private bool saveStats;

	// Обрахунки відстаней до фінішу
	public static float levelStart;
	public static float levelFinish;
	private float playerCurPosX;
	/// <summary>
	/// Fraction from 0 to 1 of the horizontal distance from levelStart to levelFinish covered by
	/// the Penguin.
	/// </summary>
	public static float levelCompleteness;

	// Синглтон
	public static GameController instance;

	/// <summary>
	/// Keeps the first instance as the singleton and destroys later copies, but the static resets
	/// below still run for every instance.
	/// </summary>
	private void Awake() {
		if (instance == null) {
			instance = this;
        } else if (instance != this) {
            Destroy(gameObject);            
        }	

        // Build index of the scene; Start treats index 0 as the menu.
        currentLevel = Application.loadedLevel;
		completeLevel = PlayerPrefs.GetInt("completeLevel");
		Score = 0;
        totalScore = 0;
        lives = 3;
        newHighScore = false;

        // PlayerCamera drives Time.timeScale during portal travel, so a new scene forces normal
        // speed here.
        if (Time.timeScale != 1.0f){
            Time.timeScale = 1.0f;
        }
    }

    void Start (){
        Application.targetFrameRate = frameLimit;

        if (currentLevel == 0){
            JPEventHandler.OnMenuLoaded();
        }

        // Recreated empty each scene; Update re-activates any inactive entry in it.
        Powers = new List<GameObject>();

		var sys = GameObject.Find("EventSystem");
		if (sys != null) {
			eventSystem = sys.GetComponent<EventSystem>();
		}

		Pause = false;
		finish = false;
		gameOver = false;

		saveStats = false;

		Penguin = GameObject.Find ("Penguin");
		if (Penguin != null) {
			PenguinControl = Penguin.GetComponent<PlayerControl>();
			// The Penguin's starting x is the left end for progress and for the camera's
			// horizontal clamp.
			levelStart   = Penguin.transform.position.x;
        }

		var Fin = GameObject.Find ("Finish");
		if (Fin != null) {
			levelFinish = Fin.transform.position.x;
		}

		_scoreToLive = 0;
		PlayerControl.drag = false;
    }

	void Update() {
		// Penguin is only set when an object named "Penguin" exists in the scene; without one the
		// progress keeps its last value and the rest of Update still runs.
		if (Penguin != null) {
			playerCurPosX = Penguin.transform.position.x;
		}
		
		// Example: start 0, finish 200, player at 50 gives 0.25; past the finish it clamps to 1,
		// behind the start to 0.
		levelCompleteness = Mathf.Clamp01( (playerCurPosX - levelStart) / (levelFinish-levelStart) );

        // The counter is zeroed rather than reduced, so overshoot is lost: 130 against 100 gives
        // one life and a counter of 0.
        if (_scoreToLive >= scoreToLive ) {
			lives++;
            _scoreToLive = 0;
		}

		// The gameOver flag makes OnGameOver fire once; only Start clears it.
		if (lives < 1 && !gameOver) {
            JPEventHandler.OnGameOver(); 
            gameOver = true;
        }

		// While PlayerControl.Rend is false, every deactivated power-up is moved back to its
		// item2.startPos and enabled again.
		if (! PlayerControl.Rend) {
			foreach (GameObject p in Powers){
				if (!p.activeSelf) {					
					p.transform.position = p.GetComponent<item2>().startPos;
					p.SetActive(true);
				}
			}
		}

		// Both branches write the same static touch fields, so other scripts read one interface
		// for finger or mouse.
		if (TouchInput) {
			touchCount = Input.touchCount;
			// Cleared each frame so touchEnded is true only on the frame the Ended phase is seen.
			touchEnded = false;

			if (touchCount > 0) {
				// Only the first touch is tracked; other fingers are ignored.
				touchDelta = Input.GetTouch (0).deltaPosition;

				// Began leaves touchMoved and touchStationary at their previous values until a
				// Moved or Stationary phase arrives.
				if (Input.GetTouch (0).phase == TouchPhase.Began) {
					touchBegan = true;
				} else if (Input.GetTouch (0).phase == TouchPhase.Moved) {
					touchMoved = true;
					touchStationary = false;
					touchBegan = false;
				} else if (Input.GetTouch (0).phase == TouchPhase.Stationary) {
					touchMoved = false;
					touchStationary = true;
					touchBegan = false;
				} else if (Input.GetTouch (0).phase == TouchPhase.Ended) {
					touchEnded = true;
					touchBegan = false;
					touchMoved = false;
					touchStationary = false;
					touchDelta = Vector2.zero;
				}

				touchPosition = Input.GetTouch (0).position;
			} else {
				touchMoved = false;
				touchStationary = false;
			}
		} else {
			curMousePos = Input.mousePosition;
			// touchBegan stays true for the press frame only, even after a one-frame click.
			touchBegan = false;

			// While the button is held touchCount stays 1; only the button-up frame sets it back
			// to 0.
			if (Input.GetMouseButton(0)) {
				touchCount = 1;
				touchPosition = Input.mousePosition;
			}

			if (Input.GetMouseButtonDown (0)) {
				touchCount = 1;
				touchBegan = true;
			}

			if (Input.GetMouseButtonUp (0)) {
				touchCount = 0;
				touchEnded = true;
			} else {
				touchEnded = false;
			}

			// Delta is the mouse movement since last frame; a zero delta while pressed counts as
			// stationary.
			if (touchCount > 0) {
				touchDelta = curMousePos - oldMousePos;

				if (touchDelta == Vector2.zero){
					touchMoved = false;
					touchStationary = true;
				} else {
					touchMoved = true;
					touchStationary = false;
				}
			} else{
				touchMoved = false;
				touchStationary = false;
				touchDelta = Vector3.zero;
			}

			// Updated every frame, even with the button up, so the first pressed frame's delta
			// covers only one frame of motion.
			oldMousePos = curMousePos;
		}

		// saveStats limits saving to once per scene; Start resets it.
		if(finish && !saveStats ) {

			totalScore = Score + lives*livesToScore;

			// The key is the level index followed by "levelStat", e.g. "3levelStat"; GetInt
			// returns 0 for a missing key, so any positive total sets the first record.
			if (totalScore > PlayerPrefs.GetInt(currentLevel + "levelStat")) {
				PlayerPrefs.SetInt(currentLevel + "levelStat", totalScore);
                newHighScore = true;
            }
				
			if (completeLevel < currentLevel) {
                PlayerPrefs.SetInt("completeLevel", currentLevel);
            }

            // Raised after the PlayerPrefs writes, so subscribers see the updated record and
            // completed level.
            JPEventHandler.OnLevelFinish();
            saveStats = true;
		}

	}
}
