/*
 * Drives a level-select button by reading its level number from its GameObject name and finding
 * its "lock", "Text" and "Image" children. Each time the button is enabled, it shows itself locked
 * or unlocked based on GameController.completeLevel, and picks zero to three stars from the saved
 * score. Clicking an unlocked button loads the scene whose build index equals that level number.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonLevel : MonoBehaviour {

	int levelIndex;
	int levelStat;
	GameObject lockLayer;
	GameObject unlockLayer;
	Image stars;
	
	public Sprite stars0, stars1, stars2, stars3;
	
	bool locked = true;

	void Awake () {
		// The name must have exactly one underscore, e.g. "Level_4" gives levelIndex 4.
		string[] buttonName = gameObject.name.Split ('_');
		if (buttonName.Length == 2) {
			levelIndex = int.Parse(buttonName[1]);
		} else {
			Debug.LogError("wrong button name " + gameObject.name);
		}
		
		RectTransform[] childLockTransform = GetComponentsInChildren<RectTransform>(true);
		foreach (var child in childLockTransform) {
			if(child.name == "lock"){
				lockLayer = child.gameObject;
				
			}else if(child.name == "Text"){
				unlockLayer = child.gameObject;
				
			}else if(child.name == "Image"){
				stars = child.GetComponent<Image>();
			}
		}
	}
	void OnEnable(){
		
		// With completeLevel 2, levels up to 3 unlock. A missing PlayerPrefs key reads as 0, and
		// thresholds z, y and x map to three, two and one stars.
		if(levelIndex <= GameController.completeLevel + 1){
			locked = false;
		}
		
		if (locked){
			lockLayer.SetActive(true);
			unlockLayer.SetActive(false);
		}else{
			
			lockLayer.SetActive(false);
			unlockLayer.SetActive(true);
			
			levelStat = PlayerPrefs.GetInt(levelIndex.ToString() + "levelStat");
			
			if(levelStat >= GameController.stats[levelIndex].z){
				stars.sprite = stars3;
				
			}else if(levelStat >= GameController.stats[levelIndex].y){
				stars.sprite = stars2;
				
			}else if(levelStat >= GameController.stats[levelIndex].x){
				stars.sprite = stars1;
				
			}else {
				stars.sprite = stars0;
				
			}
		}
	}
	
	public void LoadLevel(){
		if (!locked) {
			MenuMain._loading.SetActive(true);
			Application.LoadLevel(levelIndex);
		}
	}

}
