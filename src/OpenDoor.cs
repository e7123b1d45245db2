/*
 * Opens a door once the Penguin enters this trigger. For about Lenght seconds, each physics step
 * translates the door while the trigger object sinks 0.005 units. Whenever PlayerControl.Rend is
 * false, the door, the trigger and the countdown go back to their starting values, so the door can
 * open again after a respawn.
 */
using UnityEngine;


public class OpenDoor : MonoBehaviour {

	public Transform Door   ;

	
	public float xTransform;
	public float yTransform;
	public float zTransform;



	private Vector3 DoorInitPosition;
	private Quaternion DoorInitRotation;

	bool StartDoor = false;


	private float tY;

	public float Lenght;
	private float  startLenght;
	private Vector3 startPosition;

	void Start () {
		DoorInitPosition = Door.transform.position;
		
		DoorInitRotation = Door.transform.rotation;

		startPosition = transform.position;
		startLenght = Lenght;

		tY = -0.005f;

	}


	void OnTriggerEnter(Collider col){

		if (col.gameObject == GameController.Penguin) 
			StartDoor = true;
	}
	

	void FixedUpdate () 
	{
		// Начало открытия двери 
		if ( StartDoor & startLenght>=0f)
		{
			// Only the z component is scaled by fixedDeltaTime; x and y are applied as-is each
			// physics step.
			Door.transform.Translate (xTransform,yTransform,zTransform*Time.fixedDeltaTime);

			// Inside FixedUpdate Time.deltaTime returns the fixed step, so startLenght counts down
			// in seconds.
			startLenght-=Time.deltaTime;

			transform.Translate(0f,tY,0f);
		}

		// Runs every physics step while Rend is false, so the door is held closed for that whole
		// period.
		if (! PlayerControl.Rend) {
			Door.transform.position = DoorInitPosition;									

			Door.transform.rotation = DoorInitRotation;

			StartDoor = false;

			startLenght = Lenght;

			transform.position = startPosition;
		}

	}


}
