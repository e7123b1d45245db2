/*
 * Debug keys: W forces a finished game with a fixed score, D jumps the penguin to a random
 * checkpoint, R returns it to the current checkpoint, and P toggles pause through Time.timeScale.
 */
using UnityEngine;

public class DebugControls : MonoBehaviour 
{
	private GameObject[] checkpoints;

	private int index;

	private int oldIndex;

	void Awake () 
	{
		this.checkpoints = GameObject.FindGameObjectsWithTag("Checkpoint");
	}

	void Update ()
	{
		if( Input.GetKeyDown(KeyCode.W))
		{
			GameController.Score = 879;
			GameController.finish = true;
		}

		if( Input.GetKeyDown(KeyCode.D))
		{
			if( this.checkpoints.Length > 0)
			{
				// Rerolls until the pick differs from the previous one. With a single checkpoint
				// the loop is skipped and index 0 is reused.
				while( this.index == this.oldIndex && this.checkpoints.Length > 1)
				{
					this.index = Random.Range(0, this.checkpoints.Length);
				}
				
				PlayerControl.CheckPointPos = this.checkpoints[this.index].transform.position;
				GameController.PenguinControl.ToCheckpoint();
				this.oldIndex = this.index;
			}
		}

		if( Input.GetKeyDown(KeyCode.R))
		{
			GameController.PenguinControl.ToCheckpoint();
		}

		if( Input.GetKeyDown(KeyCode.P))
		{
			if( Time.timeScale == 1)
			{
				Time.timeScale = 0;
			}
			else
			{
				Time.timeScale = 1;
			}
		}
	}
}
