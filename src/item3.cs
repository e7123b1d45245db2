/*
 * A score-multiplier pickup that bobs itself while visible. On penguin contact it multiplies Score
 * by Value, plays its effects and destroys itself.
 */
using UnityEngine;

public class item3 : MonoBehaviour {
	
	public GameObject Effect;
	AudioClip sound;
	Vector3 MyPos;
	float height;
	float Ymove;
	public int	Value = 2;

	MeshRenderer itemMesh;
	float	Speed = 10f;
	float	Amplitude = 0.15f;
	
	void Awake (){
		sound = Resources.Load("Sounds/bnc") as AudioClip;
	}
	
	void Start (){
		height = transform.position.y;
		MyPos = transform.position;
		itemMesh = GetComponent<MeshRenderer> ();
	}
	
	void Update () {
		if(itemMesh.GetComponent<Renderer>().isVisible){
			Ymove = Mathf.Sin(Time.time *Speed + MyPos.x) * Amplitude + height;
			transform.position = new Vector3 (MyPos.x,Ymove,MyPos.z);
		}
	}
	
	void OnTriggerEnter(Collider col){
		if (col.gameObject == GameController.Penguin) {
			// With the default Value 2, a score of 150 becomes 300. Unlike item, this does not add
			// to _scoreToLive.
			GameController.Score *= Value;

			if(sound != null){
				SoundManager.instance.PlaySingle(sound);
			}
			if(Effect!= null) {
				Instantiate(Effect,MyPos,Quaternion.identity);
			}

			Destroy(gameObject);
		}
	}
}
