using UnityEngine;

public class PenguinMenu : MonoBehaviour {
	Animator anim;
	public Vector3 target;
	// Use this for initialization
	void Start () {
		// Null when this GameObject has no Animator component attached.
		anim = GetComponent<Animator> (); 
	}
	
	// Update is called once per frame
	void Update () {
		if(GameController.touchCount > 0){
		}
	}
}
