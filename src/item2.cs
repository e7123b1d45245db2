/*
 * An energy pickup registered in GameController.Powers. On touch it adds AddEnergy once, then
 * flies toward the power bar and deactivates itself rather than being destroyed.
 */
using UnityEngine;

public class item2 : MonoBehaviour {
	public GameObject Effect;
	public float AddEnergy = 5f;
	bool collect;
	AudioClip sound;
	
	[HideInInspector]
	public Vector3 startPos;

	float timer;
	Vector3 newPos;


	void Awake (){
		sound = Resources.Load("Sounds/fish") as AudioClip;
	}

	void Start (){
		startPos = transform.position;
		GameController.Powers.Add(gameObject);
	}

	void Update(){

		if (collect) {
			timer += Time.deltaTime * 4f;

			// timer × 4 makes the flight last 0.25 s of scaled time, and the flag stops repeat
			// triggers during it.
			newPos = Camera.main.ScreenToWorldPoint(GameUIControls.powerUIPos);

			transform.position = Vector3.Lerp(startPos,new Vector3(newPos.x,newPos.y,startPos.z),timer);
			
			if(timer > 1f){
				collect = false;
				timer = 0f;
				gameObject.SetActive(false);
			}
		}
	}

	void OnTriggerEnter(Collider col){
		if (col.gameObject == GameController.Penguin && !collect) {
			PlayerControl.energy += AddEnergy;
			if(sound != null){
				SoundManager.instance.PlaySingle(sound);
			}
			if(Effect!= null) {
				Instantiate(Effect,startPos,Quaternion.identity);
			}
			collect = true;
		}
	}
	
}
