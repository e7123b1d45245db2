/*
 * Positions the camera in LateUpdate according to a shared static state. Free mode pans with drags
 * and keeps sliding after release. Follow tracks "Root" and pulls back at high speed. Shake
 * jitters briefly and returns to follow, and finish slides toward the finish line. Start scales
 * the depth offsets by screen aspect. Positions are clamped by the level bounds from
 * GameController. The static follow, portal and CameraState fields let other scripts switch
 * behaviour.
 */
using System;
using UnityEngine;

public class PlayerCamera : MonoBehaviour {

	public Transform target;

	public float Offset = 2; // Горізонтальний офсет
	public float OffsetZ = -16; // Офсет по глибині
	public float maxOffsetZ = -20; // офсет при швидкому русі

	private float _minHeigh;
	public static float curOffsetZ;
	
	public float Smooth = 2.0f; // Швидкість камери
	public float MaxHeigh = 15.0f; // Для платфоми найвж координати,щоб камера не злітала над платформами
	public float MinHeigh = 2.1f;

	public float k = 1; // Коеффіціент корегування офсету
	private float aspect = 1.0f;

	private Vector3 TargetPos; // Позиція пінгвіна
	private Vector3 MyPos; // Позиція камери
		
	public float shakeRadius = 0.4f;
	public float sensetive = 0.5f;
	private Vector3 newPos;
	private Vector3 cameraDelta;

	private float timer = 0;
	private float Height, Ymin,Ymax; // Обмежувачі для камери

	public static CamStates CameraState;
	public enum CamStates {
		free,
		follow,
		shake,
		finish,
		Win,
	}

	// Портал на пінгвіні
	public static bool portal = false;
	private float portalTimer = 0;

	public static bool follow = true;

	private Vector3 Checkpoint;


	void Start() {
		aspect = (float)Screen.width / Screen.height;
		// Dividing by aspect pushes narrow screens farther back; with k 1 and 16:9 (about 1.78),
		// -16 becomes about -9 and -20 about -11.2.
		OffsetZ = OffsetZ * k / aspect;
		maxOffsetZ = maxOffsetZ * k / aspect;

		target = GameObject.Find ("Root").transform;


		curOffsetZ = maxOffsetZ;
		CameraState = CamStates.free;
		
		_minHeigh = MinHeigh;
		// Raises the floor in proportion to how far the depth is from normal: 2.1 + 2.25 * 0.21 ≈
		// 2.57 with the values above.
		MinHeigh = _minHeigh + Mathf.Abs (curOffsetZ - OffsetZ) * (_minHeigh*0.1f);

		transform.position = LimitTranslate (new Vector3 (
			transform.position.x, 
			transform.position.y, 
			curOffsetZ));			

		newPos = transform.position;

		follow = true;
	}

	void LateUpdate() {
		if(GameController.finish) {
			// Checked every frame, so once finish is set no other state can take over.
			CameraState = CamStates.finish;
		}

		switch (CameraState) {
			case CamStates.free:
			FreeCamera();
				break;
			case CamStates.follow:
			Follow ();
				break;
			case CamStates.shake:
			Shake ();
				break;
			case CamStates.finish:
			ToFinish ();
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Clamps y to MinHeigh..MaxHeigh and, unless limitHorizontal is false, x to the level range.
	/// The x bounds sit just inside the ends: with Smooth 2 and a 0.02 s frame, Xmax is finish -
	/// 0.96.
	/// </summary>
	private Vector3 LimitTranslate(Vector3 translate, bool limitHorizontal = true){
		MyPos = transform.position;

		Ymax = Mathf.Lerp(MaxHeigh-1,MaxHeigh,Smooth*Time.deltaTime);
		Ymin = Mathf.Lerp(MinHeigh+1,MinHeigh,Smooth*Time.deltaTime);
		
		Height = translate.y;

		Height = Mathf.Clamp(Height,MinHeigh,MaxHeigh);

		if (!limitHorizontal) {
			return new Vector3 (translate.x, Height, translate.z);
		}

		float Xmax,Xmin;
		Xmax = Mathf.Lerp (GameController.levelFinish - 1, 
		                   GameController.levelFinish, Smooth * Time.deltaTime);
		Xmin = Mathf.Lerp (GameController.levelStart + 1, 
		                   GameController.levelStart, Smooth * Time.deltaTime);

		return new Vector3 (Mathf.Clamp(translate.x, Xmin, Xmax), Height, translate.z);
	}

	private void FreeCamera() {
		MyPos = transform.position;

		if (GameController.touchCount > 0) {
			newPos = new Vector3 (MyPos.x - GameController.touchDelta.x * sensetive, 
			                      MyPos.y - GameController.touchDelta.y * sensetive, 
			                      curOffsetZ);
		}
		
		if (GameController.touchEnded) {
			// After release the last step is repeated, so the camera keeps sliding and then eases
			// to a stop.
			newPos = MyPos - cameraDelta;
		}
		
		cameraDelta = MyPos - newPos;
		
		// The camera moves 4*deltaTime of the way toward the clamped goal, and stops once less
		// than 0.1 remains.
		if (cameraDelta.magnitude > 0.1f) {
			transform.position = Vector3.Lerp (MyPos, LimitTranslate (MyPos - cameraDelta), Time.deltaTime*4);
		}
	}

	private void Follow(){
		TargetPos = target.position;
		MyPos = transform.position;

		// Above Speed+5 horizontal velocity the depth eases toward maxOffsetZ for a wider view;
		// otherwise back to OffsetZ.
		if(GameController.Penguin.GetComponent<Rigidbody>().velocity.x > GameController.PenguinControl.Speed+5) {	    
			curOffsetZ = Mathf.Lerp (curOffsetZ, maxOffsetZ, Time.deltaTime);
		} else {
			curOffsetZ = Mathf.Lerp (curOffsetZ, OffsetZ, Time.deltaTime);
		}

		MinHeigh = _minHeigh + Mathf.Abs (curOffsetZ - OffsetZ) * (_minHeigh*0.1f);
		
		Ymax = Mathf.Lerp (MyPos.y, MaxHeigh, Smooth * Time.deltaTime);
		Ymin = Mathf.Lerp (MyPos.y, MinHeigh, Smooth * Time.deltaTime);
		
		Height = Mathf.Lerp (MyPos.y, TargetPos.y, Smooth * Time.deltaTime);
		
		// Ymin and Ymax themselves ease from the current height toward the limits, so vertical
		// limits are reached gradually.
		Height = Mathf.Clamp(Height, Ymin, Ymax);
		
		if (portal && !GameController.Pause)
		{
			// portalTimer serves as both the time scale and the lerp factor: the game speeds up
			// from near stop as the camera closes in, and both reset once it passes 1.
			portalTimer += GuiTime.deltaTime;
			
			Time.timeScale = portalTimer;
			
			// Binding transform to Penguin plus offset
			TargetPos = new Vector3( 
			                        TargetPos.x + Offset, 
			                        Mathf.Clamp(TargetPos.y,MinHeigh,MaxHeigh),
			                        curOffsetZ );
			                        
			transform.position = Vector3.Lerp(MyPos,TargetPos,portalTimer);
			
			if (portalTimer > 1.0f)
			{
				portalTimer = 0;
				Time.timeScale = 1;
				portal = false;
			}
		} else if (follow) {
			transform.position = new Vector3 (
           		TargetPos.x + Offset, 
           		Height, 
				curOffsetZ );
		}
		
		else if(!GameController.gameOver && !GameController.finish){
			// When not following, the camera eases toward the checkpoint without horizontal
			// clamping.
			Checkpoint = new Vector3(PlayerControl.CheckPointPos.x,
			                         PlayerControl.CheckPointPos.y,curOffsetZ);

			transform.position = Vector3.Lerp(MyPos,LimitTranslate(Checkpoint,false),Time.deltaTime);

			// Following resumes once the Penguin is upright and visible and the camera is not
			// ahead of the follow point.
			if (!GameController.PenguinControl.ragdolled && PlayerControl.Rend && MyPos.x <= TargetPos.x+Offset) {
				follow = true;
			}
			
			// A tap released while no UI element is selected sends the Penguin to the checkpoint
			// and snaps the camera back.
			if (GameController.touchEnded && (GameController.eventSystem.currentSelectedGameObject == null)
			    && !GameController.Pause) {
				GameController.PenguinControl.ToCheckpoint();
				transform.position = new Vector3 (
            		TargetPos.x + Offset, 
          			Height, curOffsetZ );
				follow = true;
			}
		}

	}
	
	private void Shake(){
		timer += Time.deltaTime;

		// MyPos is the position stored on an earlier frame, so the jitter stays centred there and
		// uses the same offset on x and y; it runs 0.1 s, then holds until 0.5 s before switching
		// to follow.
		if (timer < 0.1 && !GameController.Pause) {
			float shake = UnityEngine.Random.Range(-shakeRadius, shakeRadius);
			transform.position = new Vector3(MyPos.x + shake, MyPos.y + shake, MyPos.z);
		} else if (timer > 0.5) {
			timer = 0;
			CameraState = CamStates.follow;
		}
	}

	private void ToFinish() {
		MyPos = transform.position;
		Vector3 finishPos = new Vector3(GameController.levelFinish, MyPos.y, MyPos.z);
		// Eases only x toward levelFinish by deltaTime of the remaining gap each frame, keeping
		// height and depth.
		transform.position = Vector3.Lerp(MyPos, finishPos, Time.deltaTime);
	}

}
