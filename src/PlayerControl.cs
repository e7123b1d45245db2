/*
 * Drives a physics character that flies on touch input, slides on surfaces and falls into a
 * ragdoll on crashes. Update turns touch input into a States value, spends energy while thrusting
 * and regenerates it after a delay, then passes the state to Animator parameters. FixedUpdate
 * raycasts from the head along the current surface normal to choose sliding or flying, tilts the
 * body on Ramp and Boost surfaces, and writes the global Physics.gravity. The static fields drag,
 * Rend, curSpeed, energy and CheckPointPos are shared with the sound, camera and stone code. When
 * the mesh goes off screen, the character returns to CheckPointPos unless the level is finished.
 */
using UnityEngine;

public class PlayerControl : MonoBehaviour 
{
	/// <summary>
	/// Set while touching something at a speed above 1 and cleared on collision exit; SoundManager
	/// uses it to play the drag sound.
	/// </summary>
	public static bool drag = false;
	/// <summary>
	/// Mesh visibility, refreshed every frame; StoneDrop resets its stones while this is false.
	/// </summary>
	public static bool Rend = true;
	public static float curSpeed;
	/// <summary>
	/// Drained at 10 per second while thrusting and clamped to 0..MaxEnergy at the end of every
	/// Update.
	/// </summary>
	public static float energy;
	public static Vector3 CheckPointPos;
	public enum States{idle, flyIdle,  fly, sliding, ragdolled}
	/// <summary>
	/// Full-path hashes that are compared with CurStateInfo.fullPathHash; slidingState matches the
	/// state named MoveIdle.
	/// </summary>
	public static int idleState = Animator.StringToHash("Base Layer.idle");
	public static int flyStartState = Animator.StringToHash("Base Layer.flyStart");
	public static int flyState = Animator.StringToHash("Base Layer.fly");
	public static int slidingState = Animator.StringToHash("Base Layer.MoveIdle");
	Animator anim;
	public static AnimatorStateInfo CurStateInfo;
	CapsuleCollider MyCol;
	GameObject root;
	GameObject Head;
	/// <summary>
	/// Raycast origin, sampled in Update so FixedUpdate uses the head position from the latest
	/// frame.
	/// </summary>
	Vector3 HeadPos;
	Rigidbody[] bones;
	Collider[] bonesCollider;
	GameObject fireFX;
	RaycastHit hitFloor;
	Rigidbody rigidBody;
	/// <summary>
	/// Base gravity copied from Gravity in Start; FixedUpdate then rewrites Gravity as this value,
	/// this plus 20 on a surface, or this plus 40 on Boost.
	/// </summary>
	float SetGravity;
	Quaternion InitRotation;
	SkinnedMeshRenderer playerMesh;
	AudioClip kickClip;
	float timer;
	public GameObject collisionEffect;
	public float Force = 15;
	public float Speed = 25;
	public float Gravity = 20;
	public float MaxEnergy = 10f;
	public float RegenerationSpeed = 2f;
	public float DelayReg = 0.5f;
	public float maxHeigh = 28f;
	float surfaceSearchDist = 2f;
	float boost = 60;
	Vector3 CurNormal = Vector3.up;
	public States state;
	public GameObject SmokeFX;
	/// <summary>
	/// Setting true only acts when state is already ragdolled, so callers must assign the state
	/// first. It then hands the body to the bone rigidbodies, stops camera follow, takes a life and
	/// stops the jet sound. Setting false restores animator-driven physics in any state.
	/// </summary>
	public bool ragdolled 
	{
		get
		{
			if(state == States.ragdolled) return true;
			else return false;
		}
		set
		{
			if(value)
			{
				if(state == States.ragdolled)
				{
					anim.enabled = false;
					MyCol.enabled = false;
					fireFX.SetActive(false);
					foreach(Rigidbody r in bones)
					{
						r.isKinematic = false;
					}
					foreach(Collider c in bonesCollider)
					{
						c.enabled = true;
					}
					// Freezes the main body while the bones fall; Update skips input while it is
					// kinematic.
					rigidBody.isKinematic = true;
					PlayerCamera.follow = false;
					GameController.lives--;
					SoundManager.instance.jetState = SoundManager.JetStates.stop;
				}
			}
			else
			{
				anim.enabled = true;
				MyCol.enabled = true;
				rigidBody.isKinematic = false;
				foreach(Rigidbody r in bones)
				{
					r.isKinematic = true;
				}
				foreach(Collider c in bonesCollider)
				{
					c.enabled = false;
				}
			}
		}
	}

	void Awake()
	{
		kickClip = Resources.Load("Sounds/kick") as AudioClip;
		rigidBody = GetComponent<Rigidbody>();
	}

	void Start ()
	{
		energy = MaxEnergy;
		anim = GetComponent<Animator>();
		MyCol = GetComponent<CapsuleCollider>();
		fireFX = GameObject.Find ("Fire");
		fireFX.SetActive(false);
		SetGravity = Gravity;
		Head = GameObject.Find("Head");
		root = GameObject.Find("Root");
		bones = root.GetComponentsInChildren<Rigidbody>();
		bonesCollider = root.GetComponentsInChildren<Collider>();
		InitRotation = transform.rotation;
		HeadPos = Head.transform.position;
		playerMesh = GetComponentInChildren<SkinnedMeshRenderer> ();
		CheckPointPos = transform.position;
		// Runs after the component lookups because the setter uses anim, MyCol, rigidBody, bones
		// and bonesCollider.
		ragdolled = false;
		CurStateInfo = anim.GetCurrentAnimatorStateInfo(0);
	}

	void Update () 
	{
		Rend = playerMesh.GetComponent<Renderer>().isVisible;
		CurStateInfo = anim.GetCurrentAnimatorStateInfo(0);
		// Input counts only when the game is not paused, no UI element is selected, the body is
		// not ragdolled and the camera is following.
		if(!GameController.Pause && GameController.eventSystem.currentSelectedGameObject == null && !rigidBody.isKinematic && PlayerCamera.CameraState == PlayerCamera.CamStates.follow && PlayerCamera.follow)
		{
			if(GameController.touchStationary || GameController.touchMoved)
			{
				timer = 0f;
				// A touch during the idle or flyStart animation only glides.
				if(CurStateInfo.fullPathHash != idleState && CurStateInfo.fullPathHash != flyStartState)
				{
					if(energy > 0)
					{
						// Speed is reset only while vertical speed is below Force, so a faster
						// climb is kept. X keeps its value if above Speed, otherwise it becomes
						// Speed, and Z is zeroed. Example with Speed 25 and Force 15: (30, 5)
						// gives (30, 15, 0), and (10, 5) gives (25, 15, 0).
						if(rigidBody.velocity.y < Force)
						{
							state = States.fly;
							if(rigidBody.velocity.x > Speed)
							{
								rigidBody.velocity = new Vector3(rigidBody.velocity.x, Force, 0f);
							}
							else
							{
								rigidBody.velocity = new Vector3(Speed, Force, 0f); 
							}
						}
						state = States.fly;
						energy -= (Time.deltaTime * 10);
					}
					else
					{
						state = States.flyIdle;
					}
				}
				else
				{
					state = States.flyIdle;
				}
			}
			else if(state != States.idle && state != States.sliding && PlayerCamera.follow)
			{
				state = States.flyIdle;
			}
		}

		// IdleBlend eases toward 1 while sliding and toward 0 in the other states.
		if(state == States.idle)
		{
			if(CurStateInfo.fullPathHash == idleState)
			{
				anim.SetBool("reset", false);
			}
			anim.SetBool("fly", false);
			anim.SetFloat("IdleBlend", Mathf.Lerp(anim.GetFloat("IdleBlend"), 0f, 6 * Time.deltaTime));
		}
		else if(state == States.fly)
		{
			if(CurStateInfo.fullPathHash != flyState)
			{
				anim.SetBool("fly", true);
			}
			anim.SetBool("reset", false);
			anim.SetBool("drop", false);
			anim.SetBool("flying", true);
			anim.SetFloat("IdleBlend", Mathf.Lerp(anim.GetFloat("IdleBlend"), 0f, 6 * Time.deltaTime));
		}
		else if(state == States.flyIdle)
		{
			if(CurStateInfo.fullPathHash != flyState)
			{
				anim.SetBool("fly", true);
			}
			anim.SetBool("reset", false);
			anim.SetBool("flying", false);
			anim.SetFloat("IdleBlend", Mathf.Lerp(anim.GetFloat("IdleBlend"), 0f, 6 * Time.deltaTime));
		}
		else if(state == States.sliding)
		{
			anim.SetBool("drop", false);
			if(anim.GetBool("flying"))
			{
				anim.SetBool("flying", false);
			}
			anim.SetFloat("IdleBlend", Mathf.Lerp(anim.GetFloat("IdleBlend"), 1f, 6f * Time.deltaTime));
		}

		// Regeneration waits DelayReg seconds after thrust stops, then adds RegenerationSpeed per
		// second. With the defaults, empty to full takes 0.5 + 10/2 = 5.5 seconds.
		if(state != States.fly && state != States.ragdolled)
		{
			if(energy != MaxEnergy)
			{
				if(timer < DelayReg)
				{
					timer += Time.deltaTime;
				}
				else
				{
					energy += (Time.deltaTime * RegenerationSpeed);
				}
			}
			else
			{
				timer = 0f;
			}
		}

		// Off-screen handling is skipped during portal travel and on the win camera.
		if(!Rend && !PlayerCamera.portal && PlayerCamera.CameraState != PlayerCamera.CamStates.Win)
		{
			if(GameController.finish)
			{
				gameObject.SetActive(false);
				if(SoundManager.instance.jetState != SoundManager.JetStates.off)
				{
					SoundManager.instance.jetState = SoundManager.JetStates.stop;
				}
			}
			else
			{
				ToCheckpoint();
			}
		}

		curSpeed = rigidBody.velocity.magnitude;
		energy = Mathf.Clamp(energy, 0f, MaxEnergy);
		HeadPos = Head.transform.position;
	}

	void FixedUpdate()
	{
		// Surface detection is skipped while ragdolled, idle or in the flyStart animation.
		if(state != States.ragdolled && state != States.idle && CurStateInfo.fullPathHash != flyStartState)
		{
			// The ray points against CurNormal, so on a slope it searches perpendicular to the
			// surface being followed, up to 2 units away.
			if(Physics.Raycast(HeadPos, -CurNormal, out hitFloor, surfaceSearchDist))
			{
				// Hits on the character's own Player-tagged colliders are ignored.
				if(hitFloor.collider.tag != "Player" && CurStateInfo.fullPathHash != idleState)
				{
					Gravity = SetGravity + 20; 
					// Eases the normal toward the hit normal to smooth the tilt between steps.
					CurNormal = Vector3.Lerp(CurNormal, hitFloor.normal, 4 * Time.fixedDeltaTime);
					if(hitFloor.collider.tag == "Ramp")
					{
						Quaternion normalRotation = Quaternion.FromToRotation(Vector3.up, CurNormal); 
						transform.rotation = normalRotation * InitRotation; 
					}
					else if(hitFloor.collider.tag == "Boost")
					{
						// Boost adds heavier gravity and a push of 60 along local forward.
						Gravity = SetGravity + 40; 
						Quaternion normalRotation = Quaternion.FromToRotation(Vector3.up, CurNormal); 
						transform.rotation = normalRotation * InitRotation; 
						rigidBody.AddRelativeForce(Vector3.forward * boost);
					}
					else if(transform.rotation != InitRotation)
					{
						transform.rotation = Quaternion.Slerp(transform.rotation, InitRotation, 4 * Time.fixedDeltaTime);
					}
					if(state != States.sliding)
					{
						state = States.sliding;
					}
				}
			}
			else 
			{
				Gravity = SetGravity;
				state = States.flyIdle;
				if(transform.rotation != InitRotation)
				{
					transform.rotation = Quaternion.Slerp(transform.rotation, InitRotation, 4*Time.deltaTime);
				}
			}
		}
		else
		{
			Gravity = SetGravity;
		}

		// Above maxHeigh, vertical speed loses 1 per physics step, giving a soft ceiling.
		if(this.transform.position.y > maxHeigh)
		{
			rigidBody.velocity = new Vector3(rigidBody.velocity.x, rigidBody.velocity.y - 1f, 0f);
		}
		// Physics.gravity is global, so it also affects stones, bones and every other rigidbody.
		Physics.gravity = Vector3.down*Gravity;
	}

	void jump()
	{
		// Capsule axis 2 is Z; ToCheckpoint restores axis 1 (Y).
		MyCol.direction = 2;
		fireFX.SetActive(true);
		rigidBody.velocity = new Vector3(Speed, Force * 1.3f, 0f);
		Instantiate(SmokeFX, transform.position, Quaternion.identity);
		SoundManager.instance.jetState = SoundManager.JetStates.start;
	}

	/// <summary>
	/// Puts the character back idle at the last checkpoint with zero velocity, the starting
	/// rotation, non-ragdoll physics and full energy.
	/// </summary>
	public void ToCheckpoint()
	{
		state = States.idle;
		anim.SetBool("reset", true);
		anim.SetBool("fly", false);
		anim.Play(idleState, 0);
		ragdolled = false;
		rigidBody.velocity = Vector3.zero;
		fireFX.SetActive(false);
		MyCol.direction = 1;
		transform.position = CheckPointPos;
		transform.rotation = InitRotation;
		if(energy != MaxEnergy)
		{
			energy = MaxEnergy;
		}
	}

	void OnTriggerEnter (Collider col)
	{
		if(col.tag == "Checkpoint")
		{
			// The latest checkpoint touched replaces the earlier one.
			CheckPointPos = col.transform.position;
		}
	}

	void OnCollisionEnter (Collision other)
	{
		if(!ragdolled && CurStateInfo.fullPathHash != flyStartState)
		{	
			// Crashes on stalling (forward speed below 2) or on hitting a Stone rigidbody; both
			// are ignored while idle or in flyStart.
			if(rigidBody.velocity.x < 2 && state != States.idle && CurStateInfo.fullPathHash != idleState)
			{
				if(collisionEffect != null)
				{
					Instantiate (collisionEffect, other.contacts[0].point, Quaternion.identity);
				}
				anim.SetBool("reset", true);
				SoundManager.instance.PlaySingle(kickClip);
				PlayerCamera.CameraState = PlayerCamera.CamStates.shake;
				// State comes first so the ragdolled setter acts.
				state = States.ragdolled;
				ragdolled = true;
			}
			else if(other.rigidbody && other.rigidbody.tag == "Stone")
			{
				if(collisionEffect != null)
				{
					Instantiate (collisionEffect, other.contacts[0].point, Quaternion.identity);
				}
				anim.SetBool("reset", true);
				SoundManager.instance.PlaySingle(kickClip);
				state = States.ragdolled;
				ragdolled = true;
				PlayerCamera.CameraState = PlayerCamera.CamStates.shake;
			}
		}
	}

	void OnCollisionStay (Collision col)
	{
		// Above speed 1 the contact counts as drag; once nearly stopped in the sliding animation,
		// the character collapses.
		if(curSpeed > 1f)
		{

			if(state != States.idle)
			{
				drag = true;
			}

		}
		else if(CurStateInfo.fullPathHash == slidingState && state != States.idle)
		{
			state = States.ragdolled;
			ragdolled = true;
		}
	}

	void OnCollisionExit ()
	{
		drag = false;
	}
}
