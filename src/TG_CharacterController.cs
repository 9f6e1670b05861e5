/*
 * Runs a character in an auto-running game in which one instance is the touch-driven leader and
 * the others trail a character ahead of them at a fixed offset. While the character is alive,
 * Update handles jump input or replays the leader's jumps, then checks for ground and applies
 * forward motion. Update always goes on to check for falling out of the world and for the death
 * timer. The leader records the x of each jump in jumpPosX, and a follower takes that list from
 * the front, replaying each jump when it reaches the same x. Hits, falls and deaths go through the
 * player manager, camera, sound and statistics singletons to hand on leadership and end the run
 * when no players remain.
 */
using UnityEngine;
using System.Collections.Generic;

public class TG_CharacterController : MonoBehaviour {
	public TG_Theme theme;
	public float hSpeed;
	public float hSpeedMax;
	public float hAccelerateSpeed;
	public float vSpeed;
	public bool grounded;
	public float groundDetectRadius;
	public LayerMask groundMask;
	private bool lookRight=true;
	public Rigidbody rigidBody;
	public Animator animator;
	public GameObject groundDetector;
	public bool isMoving=true;
	/// <summary>
	/// Number of jumps allowed before landing; with 2, a second jump in the air plays the
	/// double-jump animation.
	/// </summary>
	public int jumpMaxNum=2;
	/// <summary>
	/// Jumps made since the last landing; CheckGrounded resets it only while touching ground and
	/// not rising.
	/// </summary>
	private int jumpCounter;
	public bool dead;
	private float deadCounter;
	private float deadAfterXSec=5f;
	/// <summary>
	/// Queue of x positions where this character jumped, oldest first; a follower whose
	/// whoToFollowController points here reads and removes entries.
	/// </summary>
	public List<float> jumpPosX;
	[HideInInspector]
	public bool leader;
	public bool invincible;
	public float invincibleTime=2f;
	public float invincibleTimeCounter=0f;
	public GameObject whoToFollow;
	public TG_CharacterController whoToFollowController;
	[HideInInspector]
	public TG_Costume costume;
	public GameObject triggerCollider;
	public GameObject particleTrailIndividual,particleTrailBike;
	public TG_SpriteFlickers spriteFlickers;
	/// <summary>
	/// Stays false until the follower first catches up and snaps behind its target; CheckLeaderJump
	/// replays no jumps before that.
	/// </summary>
	private bool alreadyFollow=false;
	public AudioSource audioSource;
	void Start () {
	}
	/// <summary>
	/// Init this instance.
	/// </summary>
	public void Init(){
		// Init must run before Update, because it creates this list and fills the component
		// references that Update and Jump use; Start does nothing.
		jumpPosX=new List<float>();
		rigidBody=GetComponent<Rigidbody>();
		animator=GetComponentInChildren<Animator>();
		spriteFlickers=GetComponent<TG_SpriteFlickers>();
		audioSource=GetComponent<AudioSource>();
		MakeParticleOn(true,false,false,false);
	}
	// Update is called once per frame
	void Update () {
		// A dead character skips input and movement but still runs the fall and death-timer checks
		// below.
		if(!dead){
			if(leader){
				JumpMobile();
			}
			else{
				CheckLeaderJump();
			}
			CheckGrounded();
			AlwaysMove();

			animator.SetFloat("vSpeed", rigidBody.velocity.y);
		}
		CheckFallAndDie();
		CheckDying();
	}
	void CheckDying(){
		if(dead){
			deadCounter+=Time.deltaTime;
			// With deadAfterXSec at 5 and 60 frames per second, this fires about 300 frames after
			// SetDead(true).
			if(deadCounter>=deadAfterXSec){
				Vector3 targetSpeed=rigidBody.velocity;
				targetSpeed.x=0;
				rigidBody.velocity=targetSpeed;
				// GotHit already removed this object from allPlayers, so an empty list here means
				// the last player died.
				if(TG_PlayerManager.instance.allPlayers.Count<=0){
					TG_StaticVars.instance.challengesScreen.FadeIn();
				}
				Destroy(this.gameObject);
			}
		}
		if(invincible){
			invincibleTimeCounter+=Time.deltaTime;
			if(invincibleTimeCounter>=invincibleTime){
				// Resetting the counter gives the next MakeInvincible a full invincibleTime
				// window.
				invincibleTimeCounter=0f;
				invincible=false;
				spriteFlickers.StopFlicker();
			}
		}
	}
	/// <summary>
	/// Does not reset the counter, so calling it again while already invincible does not lengthen
	/// the window.
	/// </summary>
	public void MakeInvincible(){
		invincible=true;
		spriteFlickers.StartFlicker();
	}
	void FixedUpdate(){
		if(!dead){
		}
	}
	/// <summary>
	/// Checks the fall and die.
	/// </summary>
	void CheckFallAndDie(){
		Vector3 pos=transform.position;
		// The limit is 10 units, scaled by the game scale, below the lowest world y; with a
		// minimum of -5 and a scale of 1, the character falls out below -15.
		if(pos.y<TG_StaticVars.instance.worldMinYAccordingToPlayer-10f*TG_GameManager.instance.scale){
			Vector3 targetSpeed=rigidBody.velocity;
			targetSpeed.x=0;
			rigidBody.velocity=targetSpeed;
			if(!dead){
				// A leader that falls out is removed, leadership moves to another player, the new
				// main player takes this speed, and the camera starts moving over from this x.
				if(leader){
					TG_SoundManager.instance.playDieSound();
					TG_PlayerManager.instance.allPlayers.Remove(this.gameObject);
					TG_PlayerManager.instance.ChangeRole();
					TG_PlayerManager.instance.mainPlayer.GetComponent<TG_CharacterController>().hSpeed=this.hSpeed;
					Camera.main.GetComponent<TG_CameraFollowTarget>().leaderLastPosX=transform.position.x;
					Camera.main.GetComponent<TG_CameraFollowTarget>().changingTarget=true;
					Destroy(this.gameObject);
					Debug.Log("leader");
					// Destroy takes effect at the end of the frame, so this check still runs after
					// it.
					if(TG_PlayerManager.instance.allPlayers.Count<=0){
						TG_PlayerManager.instance.PutPowerUpOff();
						TG_StaticVars.instance.challengesScreen.FadeIn();
					}
				}
				else{
					// A follower that falls is not killed: it is placed 1.5 units behind its
					// target at the same height, takes its speed and becomes invincible.
					float distance=1.5f;
					pos=transform.position;
					alreadyFollow=true;
					pos.x=whoToFollowController.transform.position.x-distance;
					pos.y=whoToFollowController.transform.position.y;
					transform.position=pos;
					hSpeed=whoToFollowController.hSpeed;
					MakeInvincible();
					Debug.Log(" not leader");
				}
			}
			else{
				// A leader already killed by GotHit is destroyed here once it falls out, without
				// waiting for the death timer.
				if(leader){
					TG_SoundManager.instance.playDieSound();
					if(TG_PlayerManager.instance.allPlayers.Count<=0){
						TG_PlayerManager.instance.PutPowerUpOff();
						TG_StaticVars.instance.challengesScreen.FadeIn();
					}
					Destroy(this.gameObject);
					Debug.Log("leader 2");
				}
			}
		}
	}
	/// <summary>
	/// Checks the leader jump. 
	/// </summary>
	void CheckLeaderJump(){
		if(!leader&&whoToFollow!=null&&whoToFollowController.jumpPosX.Count>0){
			float leaderJumpPosX = whoToFollowController.jumpPosX[0];
			if(whoToFollowController.jumpPosX.Count>0){
				// Once the follower has caught up and reaches the oldest recorded jump x, it snaps
				// to that x so its path matches, jumps and removes the entry, at most one jump per
				// frame.
				if(transform.position.x>=leaderJumpPosX&&alreadyFollow){
					Debug.Log("the same jump");
					Vector3 pos=transform.position;
					pos.x=(leaderJumpPosX);
					transform.position=pos;
					Jump();
					whoToFollowController.jumpPosX.RemoveAt(0);
				}
			}
		}
	}
	/// <summary>
	/// jumb this instance. 
	/// </summary>
	private void Jump () {
		// Jumping code is separate from the physics update because
		// we want to register jumps happening from key presses
		Vector3 target=rigidBody.velocity;
		// A nonzero counter means this jump starts in the air, so it is a double jump; only the
		// leader plays sounds.
		if(jumpCounter>0){
			animator.SetTrigger("doubleJump");
			if(leader){
				TG_SoundManager.instance.playJumpDoubleSound();
			}
		}
		else if(leader){
			TG_SoundManager.instance.playJumpSound();
		}
		animator.SetBool("ground", false);
		target.y = vSpeed;
		rigidBody.velocity = target;
		// Any jump marks the game as started, which turns on the leader's acceleration in
		// AlwaysMove.
		TG_StaticVars.instance.gameStarted=true;
		grounded = false;

		// Every character records its own jumps, so a chain of followers can each replay the jumps
		// of the one ahead.
		jumpPosX.Add(transform.position.x);
		jumpCounter++;
		TG_Statistic.instance.jumpTimes++;
		TG_Statistic.instance.jumpTimesCurrent++;
	}
	/// <summary>
	/// Jumps the mobile.
	/// </summary>
	public void JumpMobile(){
		// handle screen touches
        for (int i = 0; i < Input.touchCount; i++)
        {
            if (Input.GetTouch (i).phase == TouchPhase.Began)
            {
				// With jumpMaxNum 2, jumps are allowed while the counter is 0 or 1, and a third is
				// blocked until landing.
				if(grounded||jumpCounter<jumpMaxNum){
					// A touch over UI returns from the whole method, so later touches in the same
					// frame are ignored.
					if(UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(i).fingerId)){
						return;
					}
					// Jumping works only after the menu bar has fully shown, and the first jump
					// starts hiding it.
					if(TG_StaticVars.instance.mainMenuBar.showComplete){
						if(!TG_StaticVars.instance.mainMenuBar.hiding){
							TG_StaticVars.instance.mainMenuBar.Hide();
						}
						Jump();
						TG_StaticVars.instance.gameStarted=true;
					}
                }
            }
        }
	}
	/// <summary>
	/// Jumps or attack.
	/// </summary>
	public void JumpOrAttack(){
        for (int i = 0; i < Input.touchCount; i++)
        {
            if (Input.GetTouch (i).phase == TouchPhase.Began)
            {
				if(UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(i).fingerId)){
					return;
				}
				if(TG_StaticVars.instance.mainMenuBar.showComplete){
					if(!TG_StaticVars.instance.mainMenuBar.hiding){
						TG_StaticVars.instance.mainMenuBar.Hide();
					}
					//touch pos
					if(Input.GetTouch(i).position.x<=Screen.width*0.5f){
						if(grounded||jumpCounter<jumpMaxNum){
							Jump();
						}
					}
					else{
						Attack();
					}
					TG_StaticVars.instance.gameStarted=true;
				}
            }
        }
	}
	/// <summary>
	/// Applies the same jump limit as touch input, without the UI or menu checks.
	/// </summary>
	public void JumpUI(){
		if(grounded||jumpCounter<jumpMaxNum){
			Jump();
		}
	}

	/// <summary>
	/// Controlls the platformer.
	/// </summary>
	void ControlPlatformer () {
		// Get Horizontal axis
		float hor = Input.GetAxisRaw("Horizontal");
		// Handle horizontal motion
		Vector3 target = rigidBody.velocity;

		if (hor != 0) {
			target.x = hSpeed * hor *Time.deltaTime;
			rigidBody.velocity = target;

			if (hor > 0 && !lookRight) {
				Flip();
				lookRight = true;
			} else if (hor < 0 && lookRight) {
				Flip();
				lookRight = false;
			}
		}
		else{
			target.x=0;
			rigidBody.velocity=target;
		}
		// This jump sets velocity directly instead of calling Jump, so it records no jump position
		// for followers to replay.
		if(grounded||jumpCounter<jumpMaxNum){
			// Check for Jump
			bool jump = Input.GetButtonDown("Jump");
			if (jump) {
				animator.SetBool("ground", false);
				target.y = vSpeed;
				rigidBody.velocity = target;
				jumpCounter++;
			}
		}
	}
	public void Attack () {
		animator.SetTrigger("attack");
	}
	/// <summary>
	/// Checks the grounded.
	/// </summary>
	void CheckGrounded(){
		//https://docs.unity3d.com/ScriptReference/LayerMask.html
		//https://docs.unity3d.com/ScriptReference/Physics.OverlapSphere.html
		Collider[] colliders =Physics.OverlapSphere (groundDetector.transform.position, groundDetectRadius, groundMask);
		if(colliders!=null&&colliders.Length>0){
			grounded=true;
		}
		else{
			grounded=false;
		}
		if(colliders!=null&&colliders.Length>0){
			// Only clearing the counter while not rising stops the ground overlap just after
			// takeoff from restoring jumps.
			if(rigidBody.velocity.y <= 0){
				jumpCounter=0;
			}
		}
		if(animator!=null){
			animator.SetBool("ground", grounded);
		}
		// isMoving is cleared by TG_CheckFrontBlocked when the front hits ground, and it comes
		// back on the next ground contact.
		if(!isMoving){
			if(grounded){
				isMoving=true;
			}
		}
	}
	private void OnDrawGizmosSelected()
	{
		if (groundDetector == null){
			groundDetector = GameObject.FindGameObjectWithTag("GroundDetector");
		}
		Gizmos.color = Color.red;
		Gizmos.DrawSphere (groundDetector.transform.position, groundDetectRadius);
	}
	/// <summary>
	/// Always the move.
	/// </summary>
	void AlwaysMove () {
		// The leader's x velocity is set to hSpeed each frame; with hSpeed 8, acceleration 0.5 and
		// a maximum of 12, the cap is reached after 8 seconds of play.
		if(leader){
			//follow player speed
			if(isMoving){
				Vector3 targetSpeed=rigidBody.velocity;
				targetSpeed.x=hSpeed;
				rigidBody.velocity=targetSpeed;
			}
			if(TG_StaticVars.instance.gameStarted){
				//speed increase
				hSpeed+=hAccelerateSpeed*Time.deltaTime;
				if(hSpeed>hSpeedMax){
					hSpeed=hSpeedMax;
				}
			}
			animator.SetFloat("hSpeed",Mathf.Abs(hSpeed));
			// A speed of 12 gives a run animation multiplier of 1.2.
			animator.SetFloat("runAnimSpeedMult",Mathf.Abs(hSpeed)/10f);
		}
		else{
			float distance=1.5f;
			Vector3 pos=transform.position;
			//speed always the same as the whoToFollowController's speed and follow whoToFollowController position
			if(whoToFollowController.transform.position.x-pos.x<distance&&!alreadyFollow){
				hSpeed=0;
			}
			else{
				// On the first catch-up, the target's recorded jumps at x values behind this
				// follower are dropped so they are not replayed; the loop stops when the list is
				// empty.
				if(!alreadyFollow&&whoToFollowController.jumpPosX.Count>0){
					float leaderJumpPosX = whoToFollowController.jumpPosX[0];
					while(leaderJumpPosX<transform.position.x){
						Debug.Log("removing");
						whoToFollowController.jumpPosX.RemoveAt(0);
						if(whoToFollowController.jumpPosX.Count>0){
							leaderJumpPosX = whoToFollowController.jumpPosX[0];
							Debug.Log("jumpX = "+leaderJumpPosX);
							Debug.Log("transform.position.x = "+transform.position.x);
						}
						else{
							Debug.Log("break");
							break;
						}
					}
				}
				alreadyFollow=true;
				// From then on, x is pinned every frame to 1.5 units behind the target while
				// physics moves y, and the target's speed is copied.
				pos.x=whoToFollowController.transform.position.x-distance;
        		transform.position=pos;
				hSpeed=whoToFollowController.hSpeed;
				animator.SetFloat("hSpeed",Mathf.Abs(whoToFollowController.hSpeed));
				animator.SetFloat("runAnimSpeedMult",Mathf.Abs(whoToFollowController.hSpeed)/10f);
			}
			animator.SetBool("bike",whoToFollowController.animator.GetBool("bike"));
		}
		// The trail follows the bike state; the plane and car flags are ignored by MakeParticleOn.
		if(animator.GetBool("bike")){
			MakeParticleOn(false,true,false,false);
		}
		else{
			MakeParticleOn(true,false,false,false);
		}
	}
	/// <summary>
	/// Makes the particle on.
	/// </summary>
	/// <param name="individual">If set to <c>true</c> individual.</param>
	/// <param name="bike">If set to <c>true</c> bike.</param>
	/// <param name="plane">If set to <c>true</c> plane.</param>
	/// <param name="car">If set to <c>true</c> car.</param>
	public void MakeParticleOn(bool individual,bool bike=false,bool plane=false,bool car=false){
		//individual
		if(individual){
			// The activeInHierarchy checks skip SetActive when the trail is already in the wanted
			// state, and missing trails are skipped.
			if(particleTrailIndividual!=null){
				if(!particleTrailIndividual.activeInHierarchy){
					particleTrailIndividual.SetActive(true);
				}
			}
		}
		else{
			if(particleTrailIndividual!=null){
				if(particleTrailIndividual.activeInHierarchy){
					particleTrailIndividual.SetActive(false);
				}
			}
		}
		if(bike){
			if(particleTrailBike!=null){
				if(!particleTrailBike.activeInHierarchy){
					particleTrailBike.SetActive(true);
				}
			}
		}
		else{
			if(particleTrailBike!=null){
				if(particleTrailBike.activeInHierarchy){
					particleTrailBike.SetActive(false);
				}
			}
		}
	}
	/// <summary>
	/// Flip this instance.
	/// </summary>
	void Flip () {
		// Rotate the character around to face opposite direction
		Vector3 scale = transform.localScale;
		scale.x *= -1;
		transform.localScale = scale;
	}
	/// <summary>
	/// Raises the collision enter event.
	/// </summary>
	/// <param name="collision">Collision.</param>
	void OnCollisionEnter (Collision collision){
		// Each contact is handled, but clearing canHit means an enemy or obstacle touched at
		// several points is hit only once.
		foreach (ContactPoint contact in collision.contacts) {
			if (contact.otherCollider.tag == "Enemy") {
				// Enemy contact does something only while the power-up is on.
				if(TG_PlayerManager.instance.powerUpOn){
					TG_EnemyController enemy= contact.otherCollider.gameObject.GetComponentInParent<TG_EnemyController>();
					if(enemy!=null){
						if(enemy.canHit){
							enemy.GotHit();
							enemy.canHit=false;
							TG_SoundManager.instance.playPunchSound();
						}
					}
				}
			}
			else if(contact.otherCollider.tag=="Obstacle"){
				TG_ObstacleController obs=contact.otherCollider.gameObject.GetComponentInParent<TG_ObstacleController>();
				// Without the power-up, a leader that is not invincible dies through GotHit, and a
				// follower only becomes invincible.
				if(obs.canHit){
					obs.GotHit();
					if(!TG_PlayerManager.instance.powerUpOn){
						if(leader&&!invincible){
							GotHit();
						}
						else if(!leader){
							MakeInvincible();
						}
					}
					obs.canHit=false;
					TG_SoundManager.instance.playHitObstacleSound();
				}
			}
		}
	}
	/// <summary>
	/// Sets the dead.
	/// </summary>
	/// <param name="isDead">If set to <c>true</c> is dead.</param>
	private void SetDead(bool isDead){
		dead=isDead;
		animator.SetBool("dead",isDead);
		// The trigger collider is switched off even when isDead is false, and nothing here
		// switches it back on.
		if(triggerCollider!=null){
			triggerCollider.SetActive(false);
		}
	}
	/// <summary>
	/// Gots the hit.
	/// </summary>
	public void GotHit(){
		if(leader){
			TG_SoundManager.instance.playDieSound();
		}
		// This replaces all constraints, leaving only X and Y rotation frozen, so the body can
		// spin about z and move freely.
		rigidBody.constraints=(RigidbodyConstraints.FreezeRotationX|RigidbodyConstraints.FreezeRotationY);
		Vector3 speed=new Vector3();
		// The int overloads give x from 5 to 9, y from 20 to 29 and z from -10 to 9; a z of -1, 0
		// or 1 becomes 8 or -8, so the body always flies off sideways.
		speed.x=Random.Range(5,10);
		speed.y=Random.Range(20,30);
		speed.z=Random.Range(-10,10);
		if(speed.z>=-1f&&speed.z<=1f){
			if(Random.Range(0,2)==0){
				speed.z=8;
			}
			else{
				speed.z=-8;
			}
		}
		rigidBody.velocity=speed;
		Vector3 torque=new Vector3();
		torque.x=Random.Range(-1000f,1000f);
		torque.y=Random.Range(-1000f,1000f);
		torque.z=Random.Range(-1000f,1000f);
		rigidBody.AddTorque(torque, ForceMode.Impulse);
		SetDead(true);
		// The character is removed before ChangeRole, so the new leader comes from the players
		// still alive.
		TG_PlayerManager.instance.allPlayers.Remove(this.gameObject);
		TG_PlayerManager.instance.ChangeRole();
		if(leader){
			TG_PlayerManager.instance.mainPlayer.GetComponent<TG_CharacterController>().hSpeed=this.hSpeed;
			Camera.main.GetComponent<TG_CameraFollowTarget>().leaderLastPosX=transform.position.x;
			Camera.main.GetComponent<TG_CameraFollowTarget>().changingTarget=true;
		}
	}
}
