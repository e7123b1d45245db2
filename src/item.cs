/*
 * A score pickup that bobs its first child while visible. When the penguin touches it, it adds
 * Value to Score and to GameController._scoreToLive, plays a sound and effect, and destroys
 * itself.
 */
using UnityEngine;


public class item : MonoBehaviour {
	
	public GameObject Effect;
	AudioClip sound;
	Vector3 MyPos;
	float height;
	float Ymove;
	public Transform geom;
	public int	Value = 1;

	MeshRenderer itemMesh;
	float	Speed = 10f;
	float	Amplitude = 0.15f;

	void Awake (){
		if (gameObject.name == "coin") {
			// An object named "coin" gets the gold sound, and every other name gets the diamond
			// sound.
			sound = Resources.Load("Sounds/gold") as AudioClip;
		} else {
			sound = Resources.Load("Sounds/diamond") as AudioClip;
		}
	}

	void Start (){
		geom = transform.GetChild(0);
		itemMesh =geom.GetComponentInChildren<MeshRenderer> ();
		height = geom.transform.position.y;
		MyPos = transform.position;
	}
	
	void Update () {
		if(itemMesh.GetComponent<Renderer>().isVisible){
			// Adding x to the phase keeps neighbouring items out of step. The child moves ±0.15
			// around its start height at 10 radians per second.
			Ymove = Mathf.Sin(Time.time *Speed + MyPos.x) * Amplitude + height;
			geom.transform.position = new Vector3 (MyPos.x,Ymove,MyPos.z);
		}
	}

	void OnTriggerEnter(Collider col){
		if (col.gameObject == GameController.Penguin) {
			GameController.Score += Value;
			GameController._scoreToLive += Value;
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
