/*
 * While Generation_ON is set, spawns a copy of coin at the "Root" object's position every
 * timeGeneration seconds of accumulated frame time.
 */
using UnityEngine;

public class GenerationItems : MonoBehaviour {


	public Transform coin;
	public float timeGeneration;
	private float timeUP=0;
	public bool Generation_ON=false;
	
	// Update is called once per frame
	void Update () {

		if (Generation_ON == true) {

						timeUP += Time.deltaTime;
						if (timeUP >= timeGeneration) {
				
								Instantiate (coin, GameObject.Find ("Root").transform.position, Quaternion.identity);
						
								// Zeroing drops any overshoot past timeGeneration.
								timeUP = 0;
						}
				}
	
	}



}
