/*
 * Controls a player character that moves with a CharacterController, turns a camera with one
 * joystick and moves with another. Each Update reads touch buttons on iPhone, or mouse and
 * keyboard elsewhere, into action flags. It then moves the character relative to the camera, but
 * only while no action flag is set, and rotates the camera pivot. Start restores or resets saved
 * equipment, item count and HP from PlayerPrefs, then shows or hides the on-screen buttons to
 * match. Other objects call in through ApplyDamage, SetEvent and the flag accessors, which share
 * the same flags that Update writes.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof (CharacterController))]
public class FatHeroController : MonoBehaviour
{

	public bool test;
	/// <summary>
	/// Stage number. It selects branches in Start, InitMasterData, ExeEvent and SetPlayerDeath;
	/// stage 1 resets all saved progress and stage -3 has its own fixed loadout.
	/// </summary>
	public int game_number;
	/// <summary>
	/// Running total of the counts passed to SetEvent. ExeEvent reacts only when the total equals
	/// an exact value, so each threshold fires on the call that lands on it.
	/// </summary>
	int event_count;

	public Joystick moveJoystick;
	public Joystick rotateJoystick;
	public Transform cameraPivot;
	public Transform cameraTransform;
	
	public float speed = 5.0f;
	public float jumpSpeed = 8.0f;
	public float inAirMultiplier = 0.25f;
	/// <summary>
	/// Degrees per second at full stick deflection: x turns the camera around the vertical axis, y
	/// tilts it.
	/// </summary>
	public Vector2 rotationSpeed = new Vector2 (50, 25);
	
	Transform thisTransform;
	CharacterController character;
	/// <summary>
	/// Jump and fall velocity. SetJump sets it, airborne frames add gravity to y, and every
	/// grounded frame after the Move clears it.
	/// </summary>
	Vector3 velocity;
	/// <summary>
	/// Jump request from input. It stays true until the SetJump coroutine clears it 0.3 s later;
	/// jumpFlag makes sure only one coroutine starts per request.
	/// </summary>
	bool canJump;
	bool jumpFlag;
	bool attackFlag;
	bool attack2Flag;
	bool deathFlag;
	/// <summary>
	/// Speed multiplier. Update rewrites it every frame to 1.0 or 0.5 from how far the stick is
	/// pushed.
	/// </summary>
	public float move_mode = 0.5f;
	public ParticleEmitter particle_blow;
	public Transform body_center;
	public float hp_total = 1000;
	public float hp;
	bool guardFlag;
	bool guard_impacktFlag;
	bool drinkFlag;
	public ParticleEmitter particle_drink;

	/// <summary>
	/// While true, Update returns at once, so there is no input, movement or camera turn. Because
	/// it is static, every instance shares it and other classes can read it.
	/// </summary>
	public static bool key_flag;

	bool stompFlag;
	public ParticleEmitter particle_stomp;
	public ParticleEmitter particle_stomp2;
	public ParticleEmitter particle_spark;
	public Transform particle_spark_point;

	bool crouchFlag;

	/// <summary>
	/// Time of the last hit-burst particle; ApplyDamage spawns the next one only after
	/// Particle_blow_time_next (0.1 s) has passed.
	/// </summary>
	float Particle_blow_time;
	float Particle_blow_time_next = 0.1f;
	
	/// <summary>
	/// Mirrors the saved ITEM_EYE_COUNT. It takes 3 to show the attack2 button, 2 to show the stomp
	/// button and 1 to start a stomp.
	/// </summary>
	int item_eye_count;
	
	Vector3 cameraVelocity;
	/// <summary>
	/// Reach used by SearchNearEnemyAttack, set from the saved sword id in Setattack_range.
	/// </summary>
	float attack_range = 2.0f;
	
	public GameObject particle_sword_effect;
	public GameObject particle_red_rune;
	public Transform red_rune_point;
	
	int create_recall_number;
	

	/// <summary>
	/// Touch trackers in order, plus a lookup from fingerId. BeginTracking and EndTracking keep the
	/// two in step; ending a tracker stores null under its finger so that a later touch with that
	/// id starts a new tracker.
	/// </summary>
	public ArrayList trackers = new ArrayList ();
	public Hashtable trackerLookup = new Hashtable ();
	
	public GUITexture button_attack;
	/// <summary>
	/// Finger ids remembered for each button, so a button is released only when the same finger
	/// that pressed it lifts.
	/// </summary>
	int button_attack_fingerID;
	public GUITexture button_jump;
	int button_jump_fingerID;
	public GUITexture button_guard;
	int button_guard_fingerID;
	public GUITexture button_attack2;
	int button_attack2_fingerID;
	public GUITexture button_stomp;
	int button_stomp_fingerID;
	

	public GUITexture gui_image_master_hp;
	public GUIText gui_text_item_eye;
	
	/// <summary>
	/// Equipment switches. They gate which buttons accept input and which ones Setbutton_* shows.
	/// </summary>
	bool shield_on;
	bool sword_on;
	
	bool jump_on;
	
	public AudioClip sound_guard;
	public AudioClip sound_damage;
	/// <summary>
	/// Earliest Time.time at which the damage sound may play again.
	/// </summary>
	float sound_damage_time;
	public AudioClip sound_dead;
	
	
	public void Start ()
	{
		// Saves the current stage number to PlayerPrefs.
		PlayerPrefs.SetInt("PLAY_STAGE", game_number);
		
		// Runs first because it may reset or set the saved keys read below, and may enable the
		// shield and sword.
		InitMasterData();
		
		// Read after InitMasterData, so stage 1 sees 0 and stage -3 sees 100.
		item_eye_count = PlayerPrefs.GetInt("ITEM_EYE_COUNT");
		SetMaster_Eye(item_eye_count);

		key_flag = false;
		// These stages begin with all player input and movement frozen until key_flag is cleared.
		if(game_number == 6 || game_number == 8 || game_number == 12 || game_number == -3)
			key_flag = true;

		thisTransform = GetComponent (typeof (Transform)) as Transform;
		character = GetComponent (typeof (CharacterController)) as CharacterController;

		event_count = 0;



		// Runs after InitMasterData. If Load_Sword already set sword_on, only the sword effect's
		// visibility is updated here.
		SetSword();
		Setattack_range();
		
		SetMaster_HP();

		Setbutton_guard();
		Setbutton_attack();

		Setbutton_attack2();
		Setbutton_stomp();

		Setbutton_jump();

		StartCoroutine( System_GC_Loop());

	}
	
	/// <summary>
	/// Forces a garbage collection at once and then every 30 seconds. OnEndGame does not stop it,
	/// because disabling a behaviour does not stop its coroutines.
	/// </summary>
	public IEnumerator System_GC_Loop()
	{
		while( true)
		{
			System.GC.Collect();
			yield return new WaitForSeconds(30.0f);
		}
	}
	
	/// <summary>
	/// Uses the controller velocity from the last Move with y removed. When there is no horizontal
	/// motion it returns early, so the character keeps its last facing while standing still or
	/// acting.
	/// </summary>
	public void FaceMovementDirection()
	{
		Vector3 horizontalVelocity = character.velocity;
		horizontalVelocity.y = 0;

		if (horizontalVelocity.magnitude <= 0 || horizontalVelocity.normalized == Vector3.zero)
			return;

		thisTransform.forward = horizontalVelocity.normalized;

	}

	/// <summary>
	/// Disables both joysticks and this component, which stops Update.
	/// </summary>
	public void OnEndGame () {
		moveJoystick.Disable();
		rotateJoystick.Disable();
		enabled = false;
	}
	
	public void Update()
	{

		if (key_flag == true)
			return;
		
		// Maps stick x and y onto camera-space x and z, so pushing the stick up moves away from
		// the camera.
		var forward = cameraTransform.TransformDirection (new Vector3 (moveJoystick.position.x, 0, moveJoystick.position.y));
		
		
		//-순간으로 이동하는경우
		move_mode = 1.0f;
		// A stick length under 0.5 gives half speed. For example, (0.3, 0.2) has length about
		// 0.36, so move_mode is 0.5; (0.8, 0) gives 1.0.
		if (forward.magnitude < 0.5f)
			move_mode = 0.5f;
		
		forward.y = 0;
		// Normalizing before scaling by the larger stick axis keeps diagonals from being faster.
		// For example, stick (0.4, -0.7) with speed 5 and mode 1.0 gives 5 × 0.7 = 3.5 units per
		// second.
		forward.Normalize();
		
		var sub_pos = new Vector2(Mathf.Abs(moveJoystick.position.x), Mathf.Abs(moveJoystick.position.y));
		
		forward *= speed * move_mode * (sub_pos.x <= sub_pos.y ? sub_pos.y : sub_pos.x);
		
		
		// New input is read only when grounded and alive; airborne frames just add gravity.
		if (character.isGrounded && !deathFlag) {
			
			if (Application.platform == RuntimePlatform.IPhonePlayer) {
				// Every tracker is cleaned first. Any tracker still not dirty after the touch pass
				// is treated as a lifted finger below.
				foreach (TouchTracker tracker in trackers) {
					tracker.Clean ();
				}
				
				foreach (Touch touch in Input.touches) {
					TouchTracker tracker = trackerLookup[touch.fingerId] as TouchTracker;
					
					if (tracker != null) {
						//Continue an existing tracker - update it
						tracker.Update (touch);
					} else {
						//Start a new tracker
						tracker = BeginTracking (touch);
						
						// A new touch maps to a button only when no action or jump is in progress,
						// so only one action runs at a time. The else-if chain sets the priority:
						// attack, jump, guard, attack2, then stomp, and stomp also needs at least
						// one eye item.
						if(!GetKeyPress())
						{
							if (sword_on && button_attack.HitTest (touch.position)) {
								attackFlag = true;
								button_attack_fingerID = touch.fingerId;
							} else if (jump_on && button_jump.HitTest (touch.position)) {
								canJump = true;
								button_jump_fingerID = touch.fingerId;
							} else if (shield_on && button_guard.HitTest (touch.position)) {
								guardFlag = true;
								button_guard_fingerID = touch.fingerId;
							} else if (sword_on && button_attack2.HitTest (touch.position)) {
								attack2Flag = true;
								button_attack2_fingerID = touch.fingerId;
							} else if (sword_on && button_stomp.HitTest (touch.position) && item_eye_count >= 1) {
								SetStomp (true);
								button_stomp_fingerID = touch.fingerId;
							}
						}
						
					}
				}
				
				// Finished trackers are copied to a separate list first, because EndTracking
				// removes them from trackers, and an ArrayList cannot change while foreach walks
				// it.
				ArrayList trackers_array = new ArrayList ();
				
				foreach (TouchTracker tracker in trackers) {
					if (tracker.isDirty == false) {
						trackers_array.Add(tracker);
					}
				}
				
				foreach (TouchTracker tracker in trackers_array) {
					
					EndTracking (tracker);
					
					// Releases each held action if its own finger was the one lifted. Jump is not
					// released here; SetJump clears it.
					if(attackFlag && button_attack_fingerID == tracker.fingerId)
						attackFlag = false;
					if(guardFlag && button_guard_fingerID == tracker.fingerId)
						guardFlag = false;
					if(attack2Flag && button_attack2_fingerID == tracker.fingerId)
						attack2Flag = false;
					if(stompFlag && button_stomp_fingerID == tracker.fingerId )
						SetStomp(false);
						
				}
				
				
				
			} else {
				
				// The else chain binds to the inner if, so each frame handles only the first
				// matching press or release of Fire1 or Fire2.
				if (sword_on)
					if (Input.GetButtonDown ("Fire1"))//마우스 좌클릭
						attackFlag = true;
					else if (Input.GetButtonUp ("Fire1"))//마우스 좌클릭
						attackFlag = false;
					else if (Input.GetButtonDown ("Fire2"))//마우스 우클릭
						attack2Flag = true;
					else if (Input.GetButtonUp ("Fire2"))//마우스 우클릭
						attack2Flag = false;
					
					
				// Every press sets crouch and spawns a rune effect at red_rune_point.
				if (Input.GetButtonDown ("Fire3"))
				{
					crouchFlag = true;
					Instantiate (particle_red_rune, red_rune_point.transform.position, transform.rotation);
				}
				else if (Input.GetButtonUp ("Fire3"))
					crouchFlag = false;
				
				if (Input.GetButtonDown ("Jump"))//space
					canJump = true;
				
				if (shield_on)
					if (Input.GetKeyDown(KeyCode.Alpha1))
						guardFlag = true;
					else if (Input.GetKeyUp(KeyCode.Alpha1))
						guardFlag = false;
				
				// Has the same effect as SetDrinkFlag: the flag and the drink particle emitter
				// switch together.
				if (Input.GetKeyDown(KeyCode.Alpha2))
				{
					drinkFlag = true;
					particle_drink.gameObject.particleEmitter.emit = true;
				}
				else if (Input.GetKeyUp(KeyCode.Alpha2))
				{
					drinkFlag = false;
					particle_drink.gameObject.particleEmitter.emit = false;
				}
				
				// A stomp starts only with at least one eye item, but releasing the key always
				// stops it.
				if (sword_on)
					if (Input.GetKeyDown(KeyCode.Alpha3))
					{
						if (item_eye_count >= 1)
							SetStomp(true);
					}
					else if (Input.GetKeyUp(KeyCode.Alpha3))
						SetStomp(false);
					
					
			}
			
			
			
			
			// jumpFlag stays true while canJump is true, so one coroutine starts per press. When
			// SetJump clears canJump, the next grounded frame resets jumpFlag.
			if (canJump) {
				
				if (jumpFlag == false)
				{
					jumpFlag = true;
					StartCoroutine(SetJump());
				}

				
			} else {
				jumpFlag = false;
			}
		} else {
		
			velocity.y += Physics.gravity.y * Time.deltaTime;//중력
		}
			
		
		// On death the stick input is dropped, but the stored velocity and gravity still move the
		// body.
		if (deathFlag)
			forward = Vector3.zero;
		
		forward += velocity;
		// A full gravity vector is added on top of the accumulated velocity, so the character gets
		// a constant downward push every frame, even when grounded.
		forward += Physics.gravity;

		// Turns per-second values into this frame's displacement.
		forward *= Time.deltaTime;

		
		//공격하는동안 멈추기
		if(!attackFlag && !attack2Flag && !guardFlag && !drinkFlag && !stompFlag && !crouchFlag)
			character.Move (forward);
			
		
		// Clears the jump or fall velocity once the Move above leaves the character on the ground.
		if (character.isGrounded)
			velocity = Vector3.zero;

		FaceMovementDirection();

		//Camera rotation
		var rotation = rotateJoystick.position;
		rotation.x *= rotationSpeed.x;
		rotation.y *= rotationSpeed.y;
		rotation *= Time.deltaTime;
		
		// Yaw turns around the world's up axis, so it stays level whatever the pivot's tilt. Pitch
		// turns around the pivot's own x axis. For example, a full right stick turns 50 degrees
		// per second.
		cameraPivot.Rotate (0, rotation.x, 0, Space.World);
		cameraPivot.Rotate (rotation.y, 0, 0);
	}
	
	/// <summary>
	/// True while any action or jump request is active; this blocks new touch buttons.
	/// </summary>
	public bool GetKeyPress ()
	{
		return attackFlag || attack2Flag || crouchFlag || canJump  || guardFlag || drinkFlag || stompFlag;
	}
	
	
	/// <summary>
	/// After 0.3 s, takes the controller's current velocity, replaces y with jumpSpeed and clears
	/// the request. Update's next Move applies this velocity.
	/// </summary>
	public IEnumerator SetJump ()
	{
		yield return new WaitForSeconds (0.3f);
		
		velocity = character.velocity;
		velocity.y = jumpSpeed;
		canJump = false;
		
	}
	
	public void ApplyDamage (float damage)
	{
		// Nothing happens after death, and stomp, crouch, drink and attack2 make the character
		// ignore hits entirely.
		if (deathFlag)
			return;
		
		if (stompFlag || crouchFlag || drinkFlag || attack2Flag)
			return;
		
		if (guardFlag)
		{
			guard_impacktFlag = true;
			Instantiate (particle_spark, particle_spark_point.transform.position, body_center.transform.rotation);
			
			if (sound_guard)
				audio.PlayOneShot (sound_guard);
		}
		else if (sound_damage)
			PlaySoundMasterDamage();
		
		// The hit burst is skipped while guarding and appears at most once every 0.1 s.
		if (!guardFlag && Time.time > Particle_blow_time + Particle_blow_time_next) {
			
			Instantiate (particle_blow, body_center.transform.position, body_center.transform.rotation);
			Particle_blow_time = Time.time;
			
		}
		
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			iPhoneUtils.Vibrate();
		}
		
		if (guardFlag) {
			// A guarded hit deals 30%. For example, 100 damage becomes 30.
			damage = damage * 0.3f;
		}
		
		hp -= damage;
		// HP is clamped at zero. Reaching exactly zero runs death once, since deathFlag then
		// blocks further calls.
		if (hp < 0)
			hp = 0;
			
		SetMaster_HP();
		
		if (hp == 0) {
		
			if (sound_dead)
				audio.PlayOneShot (sound_dead);
		
			deathFlag = true;
			
			// Clears every action flag so that nothing keeps running after death.
			SetActionAllFalse();
			StartCoroutine( SetPlayerDeath() );
			
		
		}
		
		
	}
	
	public void PlaySoundMasterDamage ()
	{
		
		// Plays the damage sound at most once per second.
		if (sound_damage && Time.time >= sound_damage_time )
		{
			audio.PlayOneShot (sound_damage);
			sound_damage_time = Time.time + 1.0f ;
		}
		
	}
	
	public void OnCollisionEnter (Collision collision)
	{
	}
	
	public void OnTriggerEnter(Collider other)
	{
	}

	public void OnTriggerStay(Collider other)
	{
	}
	
	public void OnTriggerExit(Collider other)
	{
	}

	/// <summary>
	/// Hits every object tagged "enemy" that is within attack_range of body_center and sits 0 to
	/// 150 degrees from this transform's forward. Atan2(x, z) is 0 straight ahead and positive to
	/// the local right. So an enemy at local (1, 0, 1) is at 45 degrees and is hit, while one at
	/// (-1, 0, 1) is at -45 degrees and is skipped. Each hit sends ApplyDamage 50.
	/// </summary>
	public void SearchNearEnemyAttack ()
	{ //간단하게 가까운 적찾아서 데미지 주기
		
		
		
		GameObject[] monsters = null;
		
		monsters = GameObject.FindGameObjectsWithTag ("enemy");
		
		
		foreach (GameObject obj in monsters) {
			
			var offset = body_center.position - obj.transform.position;
		
			var target_enemy_local_pos = transform.InverseTransformPoint (obj.transform.position);
			//target_enemy_local_pos 실제로 보는위치
			var target_enemy_angle = Mathf.Atan2 (target_enemy_local_pos.x , target_enemy_local_pos.z) * Mathf.Rad2Deg;
			//타겟 앵글(실제 보는 위치와 앞을 기준으로 몇도회전해야하는지 확인)
			
			if (offset.magnitude <= attack_range && target_enemy_angle <= 150.0f && 0 <= target_enemy_angle) {
			
				obj.gameObject.SendMessage ("ApplyDamage", 50);
				
			}
		}
	}
	
	/// <summary>
	/// Sends ApplyDamage 100 to every tagged enemy within range of body_center, in any direction.
	/// </summary>
	public void SearchNearEnemyAttack_Range(float range)
	{
		//간단하게 가까운 적찾아서 거리에 따른 데미지 주기
		
		GameObject[] monsters = null;
		
		monsters = GameObject.FindGameObjectsWithTag ("enemy");
		
		
		Vector3 offset;
		
		foreach (GameObject obj in monsters) {
			
			offset = body_center.position - obj.transform.position;
		
			if (offset.magnitude <= range)
			{
				obj.gameObject.SendMessage ("ApplyDamage", 100);
			}

		}		
	}
	
	
	/// <summary>
	/// Update overwrites move_mode every frame from the stick, so the value set here lasts only
	/// until the next Update runs.
	/// </summary>
	public void AutoMoveMode ()
	{

		
		if (CheckNearEnemy ())
			move_mode = 1.0f;
		else
			move_mode = 0.5f;
		
	}
	
	
	/// <summary>
	/// Returns true at the first enemy within 10 units of body_center, and false when there are
	/// none.
	/// </summary>
	public bool CheckNearEnemy ()
	{
		GameObject[] monsters = null;
		
		monsters = GameObject.FindGameObjectsWithTag ("enemy");
		
		
		foreach (GameObject obj in monsters) {
			
			var offset = body_center.position - obj.transform.position;
		
			
			if (offset.magnitude <= 10.0f) {
				return true;
			}
			
		}
		
		return false;
		
		
		
	}
	
	public bool GetMove ()
	{
		
		// Returns false only when the stick is exactly centred.
		if (moveJoystick.position.x == 0 && moveJoystick.position.y == 0)
			return false;
		return true;
		
	}
	
	
	/// <summary>
	/// Returns jumpFlag, the latch for a started jump, not the pending canJump request.
	/// </summary>
	public bool GetcanJump ()
	{
		return jumpFlag;
	}
	
	public bool GetattackFlag ()
	{
		return attackFlag;
	}
	
	public bool Getattack2Flag ()
	{
		return attack2Flag;
	}
	
	public bool GetdeathFlag ()
	{
		return deathFlag;
	}
	
	public float Getmove_mode ()
	{
		return move_mode ;
	}
	

	

	
	public bool GetguardFlag ()
	{
		return guardFlag;
	}
	
	/// <summary>
	/// ApplyDamage sets this when a hit is guarded, and nothing here clears it, so callers read it
	/// and reset it with Setguard_impacktFlag.
	/// </summary>
	public bool Getguard_impacktFlag ()
	{
		return guard_impacktFlag;
	}
	
	public void Setguard_impacktFlag (bool flag)
	{
		guard_impacktFlag = flag;
	}
	
	public void SetDrinkFlag(bool flag)
	{

		drinkFlag = flag;
		particle_drink.gameObject.particleEmitter.emit = flag;
		
	}
	
	public bool GetdrinkFlag()
	{
		return drinkFlag;
	}
	
	
	public bool GetstompFlag ()
	{
		return stompFlag;
	}
	
	/// <summary>
	/// Sets only the flag. Unlike SetStomp, it does not touch the stomp particles.
	/// </summary>
	public void SetstompFlag (bool flag)
	{
		stompFlag = flag;
	}
	
	
	public bool GetcrouchFlag ()
	{
		return crouchFlag;
	}
	

	/// <summary>
	/// Turns at most rotateSpeed × deltaTime degrees toward the target and returns the full signed
	/// angle before the turn. For example, a target 90 degrees right with speed 180 and deltaTime
	/// 0.02 turns 3.6 degrees and returns 90.
	/// </summary>
	public float RotateTowardsPosition(Vector3 targetPos, float rotateSpeed) {
		
		var target_local_pos = transform.InverseTransformPoint (targetPos);
		var target_angle = Mathf.Atan2 (target_local_pos.x, target_local_pos.z) * Mathf.Rad2Deg;
		//타겟 앵글(실제 보는 위치와 앞을 기준으로 몇도회전해야하는지 확인)
		
		
		
		var maxRotation = rotateSpeed * Time.deltaTime;
		var clampedAngle = Mathf.Clamp (target_angle, -maxRotation, maxRotation);//보는 방향의 앵글을 계산
		
		

		
		
		transform.Rotate (0, clampedAngle, 0);
		
		
		
		return target_angle;
	}
	
	
	

	
	
	
	
	/// <summary>
	/// Each call adds to the total and starts a new ExeEvent. Totals that skip a value never fire
	/// that step: calls of 1 and then 2 reach 3 without ever matching 2.
	/// </summary>
	public void SetEvent (int count)
	{
		event_count += count;

		StartCoroutine(ExeEvent());
	}
	
	public IEnumerator ExeEvent()
	{
		
		// 각 스테이지 철문열기 설정
		
		if(game_number == 1)// 3gametown1
		{
			// Gate pairs are found by tag and opened with equal and opposite angles: positive for
			// the left gate, negative for the right.
			if(event_count == 2)
			{
				var target_1 = GameObject.FindWithTag ("Event_Gate_Left");
				target_1.gameObject.SendMessage("SetOpenDoor", 120.0f);
				var target_2 = GameObject.FindWithTag ("Event_Gate_Right");
				target_2.gameObject.SendMessage("SetOpenDoor", -120.0f);				
			}
			if(event_count == 3)
			{
				var target_3 = GameObject.FindWithTag ("Event_Gate_Left2");
				target_3.gameObject.SendMessage("SetOpenDoor", 120.0f);
				var target_4 = GameObject.FindWithTag ("Event_Gate_Right2");
				target_4.gameObject.SendMessage("SetOpenDoor", -120.0f);
				var bgm = GameObject.FindWithTag ("BGM");
				bgm.gameObject.SendMessage("SetAudioLoop", false);
				bgm.gameObject.SendMessage("SetAudioClip", 3);			
			}
		}
		else if(game_number == 2)// 4gametown2
		{
		}
		else if(game_number == 3)// 5gametown3
		{
			if(event_count == 2)
			{
				GameObject[] deathtraps = null;
				// Destroys every spike trap with this tag.
				deathtraps = GameObject.FindGameObjectsWithTag ("Deathtrap_05_Spikes");
				
				foreach (GameObject obj in deathtraps) {
					Destroy(obj);					
				}				
			}
		}
		else if(game_number == 4)// 토끼
		{
			
			if(event_count == 2)
			{
				var target_9 = GameObject.FindWithTag ("Event_Gate_Left");
				target_9.gameObject.SendMessage("SetOpenDoor", 120.0f);
				var target_10 = GameObject.FindWithTag ("Event_Gate_Right");
				target_10.gameObject.SendMessage("SetOpenDoor", -120.0f);
				var bgm = GameObject.FindWithTag ("BGM");
				bgm.gameObject.SendMessage("SetAudioClip", 1);
			}
			if(event_count == 3)
			{
				var target_11 = GameObject.FindWithTag ("Event_Gate_Left2");
				target_11.gameObject.SendMessage("SetOpenDoor", 120.0f);
				var target_12 = GameObject.FindWithTag ("Event_Gate_Right2");
				target_12.gameObject.SendMessage("SetOpenDoor", -120.0f);
				var bgm = GameObject.FindWithTag ("BGM");
				bgm.gameObject.SendMessage("SetAudioLoop", false);
				bgm.gameObject.SendMessage("SetAudioClip", 2);				
			}
		}
		else if(game_number == 5)// 9gametown4 - 십자고개
		{
			if(event_count == 2)
			{
				var target_13 = GameObject.FindWithTag ("Event_Gate_Left");
				// This stage turns the gates directly by ±90 degrees instead of sending
				// SetOpenDoor.
				target_13.gameObject.transform.Rotate(new Vector3(0,90,0));
				var target_14 = GameObject.FindWithTag ("Event_Gate_Right");
				target_14.gameObject.transform.Rotate(new Vector3(0,-90,0));
			}
		}
		else if(game_number == 6)// 10gametown5 - 마녀생가
		{
			if(event_count == 2)
			{
				var target_15 = GameObject.FindWithTag ("Event_Gate_Left");
				target_15.gameObject.SendMessage("SetOpenDoor", 90.0f);
				var target_16 = GameObject.FindWithTag ("Event_Gate_Right");
				target_16.gameObject.SendMessage("SetOpenDoor", -90.0f);
			}
		}
		else if(game_number == 7)// 11)gametown6
		{
			if(event_count == 2)
			{
				var target_17 = GameObject.FindWithTag ("Event_Gate_Left");
				target_17.gameObject.SendMessage("SetOpenDoor", 90.0f);
				var target_18 = GameObject.FindWithTag ("Event_Gate_Right");
				target_18.gameObject.SendMessage("SetOpenDoor", -90.0f);
			}
		}
		else if(game_number == 8)// 12)gametown7
		{
			if(event_count == 1)
			{
				var target_19 = GameObject.FindWithTag ("Event_Gate_Left");
				target_19.gameObject.SendMessage("SetOpenDoor", 90.0f);
				var target_20 = GameObject.FindWithTag ("Event_Gate_Right");
				target_20.gameObject.SendMessage("SetOpenDoor", -90.0f);
			}
		}
		else if(game_number == 12)// 16)gametown11
		{
			if(event_count == 1)
			{
				// The fader is found before the waits. After 3 s it fades out, and 2 s later the
				// ending level loads.
				var fadeInOut_ = GameObject.FindWithTag ("FadeInOut");

				yield return new WaitForSeconds(3);
				fadeInOut_.SendMessage("fadeOut");
				
				yield return new WaitForSeconds(2);
				Application.LoadLevel("Butcher Of Hell_Ending");				
			}
		}
		
		
		

	}
	
	//아이템 갯수 설정
	public void Setitem_eye_count ()
	{
		// Adds one eye item, updates the display, saves the count, and rechecks the attack2 and
		// stomp buttons, whose thresholds are 3 and 2.
		item_eye_count++;
		
		SetMaster_Eye(item_eye_count);
		
		PlayerPrefs.SetInt("ITEM_EYE_COUNT", item_eye_count);
		
		Setbutton_attack2 ();
		Setbutton_stomp ();
	}
	
	
	//장비 설정
	public void SetSword ()
	{
		// Shows the default sword and sets sword_on only when the saved PLAYER_SWORD is non-zero;
		// sword id 0 leaves it hidden and switched off.
		if (!sword_on) {
			GameObject hand_sword = GameObject.Find ("FatBastard_Sword");
			
			if (PlayerPrefs.GetInt ("PLAYER_SWORD") != 0) {
				hand_sword.renderer.enabled = true;
				
				sword_on = true;
				
				Setbutton_attack();
			} else {
				
				hand_sword.renderer.enabled = false;
				
			}
			
		}
		
		particle_sword_effect.gameObject.renderer.enabled = sword_on;
	}
	
	//장비 획득시 설정
	public void Load_Shield (int shield)
	{
		// Saves only the shield-on switch, not the shield id.
		PlayerPrefs.SetInt("PLAYER_SHIELD_ON", 1);
		GameObject.FindGameObjectWithTag ("Hand_Shield").SendMessage ("SetShield", shield);
		shield_on = true;
		
		Setbutton_guard();
	}
	
	public void Load_Sword (int sword)
	{
		PlayerPrefs.SetInt("PLAYER_SWORD_ON", 1);
		
		GameObject hand_sword = GameObject.Find ("FatBastard_Sword");
		hand_sword.renderer.enabled = false;
		
		GameObject.FindGameObjectWithTag ("Hand_Sword").SendMessage ("SetSword", sword);
		
		// The reach comes from the saved PLAYER_SWORD value, not from the sword argument.
		Setattack_range();
		sword_on = true;
		
		Setbutton_attack();		
	}
	
	
	public int Get_create_recall_number ()
	{
		return create_recall_number;
	}
	
	public void Setattack_range ()
	{
		// Ids not listed here, such as 3, 6 or 9, leave attack_range at its previous value, which
		// starts at 2.0.
		int sword = PlayerPrefs.GetInt ("PLAYER_SWORD");
		if (sword == 0) {//나무목검
			attack_range =2.0f;
		} else if (sword == 1) {//나무장검
			attack_range =2.1f;
		} else if (sword == 2) {//보라색나무목검
			attack_range =2.1f;
		} else if (sword == 4) {//대검
			attack_range =2.3f;
		} else if (sword == 5) {//나무검
			attack_range =2.2f;
		} else if (sword == 7) {//나무장검
			attack_range =2.1f;
		} else if (sword == 8) {//붉은 검
			attack_range =2.2f;
		} else if (sword == 10) {//잉크검
			attack_range =2.3f;
		} else if (sword == 11) {//꿈의검
			attack_range =2.3f;
		} else if (sword == 12) {//얼음 단검
			attack_range =2.2f;
		} else if (sword == 13) {//폭죽 장검
			attack_range =2.2f;
		} else if (sword == 14) {//저승사자의 검
			attack_range =2.5f;
		} else if (sword == 15) {//행운을 가져다주는 검
			attack_range =2.5f;
		} else if (sword == 16) {//나비의꿈 검
			attack_range =2.3f;
		} else if (sword == 17) {//나무사자검
			attack_range =2.4f;
		} else if (sword == 19) {//의기소침한검
			attack_range =1.8f;
		} else if (sword == 20) {//헬프사이드
			attack_range =3.0f;
		} else if (sword == 22) {//사각사각검
			attack_range =1.7f;
		} else if (sword == 23) {//질투의 검
			attack_range =1.9f;
		} else if (sword == 25) {//수호의 검
			attack_range =1.9f;
		}
	}
	
	
	public IEnumerator SetPlayerDeath ()
	{
		GameObject[] monster_recalls = null;
			
		// Sends huge damage to every object tagged Monster_Recall when the player dies.
		monster_recalls = GameObject.FindGameObjectsWithTag ("Monster_Recall");
		
		foreach (GameObject obj in monster_recalls) {
			
			obj.SendMessage ("ApplyDamage", 1000000);
					
		}
		
		
		GameObject fadeInOut = GameObject.FindWithTag ("FadeInOut");

		// Stage -3 waits 5 s, fades out, waits 2 s and loads its intro level. Other stages fade
		// out at once and load the game-over level after 5 s.
		if(game_number ==-3)
		{
			yield return new WaitForSeconds(5);
		
			fadeInOut.SendMessage("fadeOut");
			yield return new WaitForSeconds(2);
		
			Application.LoadLevel("Butcher Of Hell_Intro_1");		
			
		}
		else
		{
			fadeInOut.SendMessage("fadeOut");
			
			yield return new WaitForSeconds(5);
			
			Application.LoadLevel("Butcher Of Hell_GameOver");
		}

			
		
	}
	
	/// <summary>
	/// Adds the tracker to the list and maps its finger id to it. A repeated finger id replaces the
	/// old lookup entry.
	/// </summary>
	public TouchTracker BeginTracking (Touch touch) {
		TouchTracker tracker = new TouchTracker (touch);
		trackers.Add (tracker);
		trackerLookup[touch.fingerId] = tracker;
		return tracker;
	}
	
	/// <summary>
	/// Ends the tracker, removes it from the list and nulls its lookup entry.
	/// </summary>
	public void EndTracking (TouchTracker tracker) {
		tracker.End ();
		trackers.Remove (tracker);
		trackerLookup[tracker.fingerId] = null;
	}
	
	
	public void SetActionAllFalse ()
	{
		// Clears every action flag; jumpFlag and guard_impacktFlag keep their values.
		attackFlag = false;
		canJump = false;
		guardFlag = false;
		attack2Flag = false;
		stompFlag = false;
		
		crouchFlag = false;
		
		drinkFlag = false;
	}

	public void SetMaster_HP (float _hp)
	{
		
		// Caps HP at hp_total and applies no lower bound. For example, 1200 with a total of 1000
		// becomes 1000.
		if(_hp >= hp_total)
			_hp = hp_total;
		
		hp = _hp;
		SetMaster_HP();
	}
	
	public void SetMaster_HP ()
	{
		
		if (gui_image_master_hp) {
			
			// The bar width is a share of 97 pixels. For example, 500 of 1000 HP gives 48.5.
			var hp_width = hp / hp_total * 97.0f;
			
			var temp = gui_image_master_hp.pixelInset;
			temp.width = hp_width;
			gui_image_master_hp.pixelInset = temp;
			
		}
	}
	
	public void SetMaster_Eye (int count)
	{
		if (gui_text_item_eye) {
			gui_text_item_eye.text = "" + count;
		}
	}
	
	public void InitMasterData()
	{
		// Stage 1 starts a new game: every saved switch and the eye count are reset, and HP is
		// full. jump_on keeps its default of false.
		if(game_number == 1)
		{
			PlayerPrefs.SetInt("ITEM_EYE_COUNT", 0);
			PlayerPrefs.SetInt("PLAYER_SHIELD_ON", 0);
			PlayerPrefs.SetInt("PLAYER_SWORD_ON", 0);
			PlayerPrefs.SetInt("PLAYER_SWORD", 0);
			PlayerPrefs.SetInt("PLAYER_JUMP_ON", 0);
			
			hp = hp_total;
		}
		else if(game_number ==-3)//결말
		{
			// Stage -3 uses a fixed loadout. Load_Shield sets PLAYER_SHIELD_ON back to 1 right
			// after it was zeroed, and the sword turns on later in Start's SetSword because
			// PLAYER_SWORD is 1.
			PlayerPrefs.SetInt("PLAYER_SWORD", 1);
			PlayerPrefs.SetInt("ITEM_EYE_COUNT", 100);
			PlayerPrefs.SetInt("PLAYER_SHIELD_ON", 0);
			PlayerPrefs.SetInt("PLAYER_SWORD_ON", 0);
			Load_Shield(0);			
			
			hp = hp_total;
			
			jump_on = true;
			
		}
		else
		{
			// Any other stage restores the shield, sword and HP from the saved keys; stage 2 also
			// turns jump off first.
			if (PlayerPrefs.GetInt ("PLAYER_SHIELD_ON") != 0)
				Load_Shield (PlayerPrefs.GetInt ("PLAYER_SHIELD"));
		
			if (PlayerPrefs.GetInt ("PLAYER_SWORD_ON") != 0)
				Load_Sword (PlayerPrefs.GetInt ("PLAYER_SWORD"));
					
			
			LoadMasterHP();

			if(game_number==2)
				PlayerPrefs.SetInt("PLAYER_JUMP_ON", 0);
			
			
			if(PlayerPrefs.GetInt("PLAYER_JUMP_ON", 0) != 0)
				jump_on = true;
			else
				jump_on = false;
		}
			

	}

	public void SaveMasterHP()
	{
		// HP is saved as a whole number, so 99.7 is stored as 99.
		PlayerPrefs.SetInt("MASTER_HP", (int)hp);
	}
	public void LoadMasterHP()
	{
		// A missing key reads as 0. The HP bar is refreshed later in Start.
		hp = PlayerPrefs.GetInt("MASTER_HP");
	}

	/// <summary>
	/// Spends need_count items and returns true when enough are held. Otherwise it changes nothing
	/// and returns false; a need of 0 always succeeds.
	/// </summary>
	public bool Check_item_eye_count(int need_count)
	{
		if(item_eye_count >= need_count)
		{
			item_eye_count -= need_count;
			SetMaster_Eye(item_eye_count);
			PlayerPrefs.SetInt("ITEM_EYE_COUNT", item_eye_count);
			
			Setbutton_attack2 ();
			Setbutton_stomp ();
			
			return true;
		}
		
		return false;
	}
	
	
	
	/// <summary>
	/// Switches the stomp flag and both stomp emitters together.
	/// </summary>
	public void SetStomp(bool flag)
	{
		stompFlag = flag;
		particle_stomp.gameObject.particleEmitter.emit = flag;
		particle_stomp2.gameObject.particleEmitter.emit = flag;		
	}
	
	
	// button
	public void Setbutton_guard ()
	{
		button_guard.guiTexture.enabled=shield_on;
	}
	
	public void Setbutton_attack ()
	{
		button_attack.guiTexture.enabled=sword_on;
	}
	
	public void Setbutton_attack2 ()
	{
		// The attack2 button is shown only with a sword and at least 3 eye items.
		if (sword_on == true && item_eye_count >= 3)
			button_attack2.guiTexture.enabled=true;
		else
			button_attack2.guiTexture.enabled=false;
	}
	
	public void Setbutton_stomp ()
	{
		// The stomp button is shown only with a sword and at least 2 eye items.
		if (sword_on == true && item_eye_count >= 2)
			button_stomp.guiTexture.enabled=true;
		else
			button_stomp.guiTexture.enabled=false;
	}
	
	public void SetJump_ON()
	{
		// Saves the jump unlock so that later stages' InitMasterData restores it.
		PlayerPrefs.SetInt("PLAYER_JUMP_ON", 1);
		jump_on = true;
		Setbutton_jump ();
	}
	public void Setbutton_jump ()
	{
		button_jump.guiTexture.enabled=jump_on;
	}
	
	
}
