/*
 * On entry of a Player-tagged collider, plays the child animation if there is one, stops the
 * camera from following and sets GameController.finish, so PlayerControl deactivates the player
 * once it is off screen.
 */
using UnityEngine;

public class finish : MonoBehaviour 
{
	Animation anim;

	void Start () 
	{
		anim = GetComponentInChildren<Animation>();
	}

	void OnTriggerEnter (Collider col)
	{
		if(col.gameObject.tag == "Player")
		{
			if(anim != null)
			{
				anim.Play();
			}
			PlayerCamera.follow = false;
			GameController.finish = true;
		}
	}
}
