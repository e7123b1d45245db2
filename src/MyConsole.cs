/*
 * Writes a debug readout each frame: the pause flag, the Penguin's state, the ads flag and the UI
 * selection. PrintText shows a message in the static consoleText and restarts its fade. The fade
 * drops alpha from 1 to 0 over about two seconds. Awake must run before any PrintText call, and
 * GameController.eventSystem must be set before Update runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyConsole : MonoBehaviour {

	private static float timer = 0;
	
	public Text text;
	public Text debugText;
	public static Text consoleText;

	private string sel, penguin, iad; 

	// Встановлюємо дійсний текст до невидимого 
	void Awake() {
		// Publishes the inspector text so the static PrintText can reach it.
		consoleText = debugText;
	}
	
	// Update is called once per frame
	void Update (){
		if (GameController.eventSystem.currentSelectedGameObject != null) {
			sel = GameController.eventSystem.currentSelectedGameObject.ToString ();
		} else {
			sel = "null";
		}
	
		if (GameController.PenguinControl != null) {
			penguin = GameController.PenguinControl.state.ToString();
		} else {
			penguin = "null";
		}
	
		iad = "";

		text.text = "Pause: " + GameController.Pause.ToString() + "\n" + 
					"Penguin: " + penguin + "\n" +
					"iAD Flag: " + ads.iAD.ToString() + "\n" +
					"iAD: " + iad + "\n" + 
					"EventSys: " + sel;

		if (timer <= 1) {
			timer += Time.deltaTime * 0.5f;
			// Alpha is 1 - timer; after one second timer is 0.5, so alpha is 0.5.
			debugText.color = new Color(1,1,1,1.0f - timer);
		}

	}

	public static void PrintText(string message){
		consoleText.text = message;
		// Zeroing timer restarts the fade from fully opaque.
		timer = 0;
	}
}
