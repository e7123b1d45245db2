/*
 * Holds its stones kinematic at their starting poses until the player enters the trigger, then
 * releases each one with a random downward push. While the player mesh is not visible, every stone
 * is frozen and put back, which resets them for the next attempt after a respawn.
 */
using UnityEngine;

public class StoneDrop : MonoBehaviour 
{
	public GameObject[] stones;
	Rigidbody[] stoneRigids;
	Vector3[] stonesInitPosition;
	Quaternion[] stonesInitRotation;

	void Start () 
	{
		stoneRigids = new Rigidbody[stones.Length];
		stonesInitPosition = new Vector3[stones.Length];
		stonesInitRotation = new Quaternion[stones.Length];
		for(int i = 0; i < stones.Length; i++)
		{
			stoneRigids[i] = stones[i].GetComponent<Rigidbody>();
			stoneRigids[i].isKinematic = true;
			stonesInitPosition[i] = stones[i].transform.position;
			stonesInitRotation[i] = stones[i].transform.rotation;
		}
	}

	void Update ()
	{
		if(!PlayerControl.Rend)
		{
			for(int i = 0; i < stones.Length; i++)
			{
				stoneRigids[i].isKinematic = true;
				stones[i].transform.position = stonesInitPosition[i];
				stones[i].transform.rotation = stonesInitRotation[i];
			}
		}
	}

	void OnTriggerEnter (Collider col)
	{
		if(col.gameObject == GameController.Penguin)
		{
			foreach(Rigidbody stone in stoneRigids)
			{
				stone.isKinematic = false;
				// Each stone gets its own downward force between 50 and 150, so they fall at
				// different rates.
				stone.AddForce(new Vector3(0, -Random.Range(50f,150f)));
			}
		}
	}
}
