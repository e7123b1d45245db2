/*
 * Copies the inspector-set per-level star thresholds (x, y, z) into GameController.stats on Awake.
 */
using UnityEngine;

public class stats : MonoBehaviour {
	public Vector3[] levelsStats;

	void Awake(){
		GameController.stats = levelsStats;
	}
}
