/*
 * Teleports the player object to PortalOut on trigger entry and sets PlayerCamera.portal, which
 * PlayerControl checks to skip its off-screen respawn. The two portal sounds play only while
 * sounds are on and the game is not paused.
 */
using UnityEngine;

public class Portal : MonoBehaviour 
{
	public Transform PortalOut;
	public AudioSource portalInSource;
	public AudioSource portalOutSource;

	void Start ()
	{
		if(SoundManager.sounds)
		{
			portalInSource.Play();
			portalOutSource.Play();
		}
	}
	
	void Update ()
	{
		// Both sources start and stop together, based only on whether portalInSource is playing.
		if(!GameController.Pause && SoundManager.sounds)
		{
			if(!portalInSource.isPlaying)
			{
				portalInSource.Play();
				portalOutSource.Play();
			}
		}
		else if(portalInSource.isPlaying)
		{
			portalInSource.Stop();
			portalOutSource.Stop();
		}
	}

	void OnTriggerEnter (Collider col)
	{
		if(col.gameObject == GameController.Penguin)
		{
			GameController.Penguin.transform.position = PortalOut.transform.position;
			PlayerCamera.portal = true;
		}
	}
}
