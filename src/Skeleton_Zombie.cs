/*
 * Drives an enemy through a repeating idle, approach and attack cycle against a target found by
 * tag, and handles its damage, death and removal. Start scales hp and damage from level, then
 * either runs the cycle or removes the CharacterController until SetAction stands the enemy up.
 * Idle, Move and Attack share the state field, and each returns early once ApplyDamage sets state
 * to 5. After death, dead_flag makes FixedUpdate sink the body before the object is destroyed.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Skeleton_Zombie : MonoBehaviour{			
	public bool								event_flag;
	public bool								start_action_flag = true;
	
	CharacterController 					characterController;
	public Transform 						target;
	public int 								level;
	public float 							speed = 5;
	public int 								texture_level;
	float 									hp = 100;
	float 									hp_total = 100;
	float 									damage = 1;
	public float 							watchDistance = 5;
	public float 							attackDistance = 0.8f;
	float 									rotateSpeed = 120;
	float 									idleTime = 1.6f;
	int 									state = 0;
	public ParticleEmitter 					particle_blow;
	public Transform 						body_center;
	bool 									state_loop = true;
	Vector3 								first_position;
	public GameObject 						texture_object;
	bool 									dead_flag;
	GameObject								ui_hp;
	public AudioClip						sound_death;
	public AudioClip						sound_damage;
	float 									Particle_blow_time;
	float 									Particle_blow_time_next = .1f;
	public GameObject						item;	
	public Transform						item_position;	
	
	public virtual void	 									Start(){		
		// A nonzero SOUNDEFFECT preference mutes this enemy, while zero or unset plays at full
		// volume.
		if(PlayerPrefs.GetInt("SOUNDEFFECT") != 0)  	audio.volume = 0;	else  							audio.volume = 1;
		
		if ( ! target) 										target = GameObject.FindWithTag ("Armature").transform;
		first_position=this.transform.position;
		SetLevelToData();
		
		texture_object.SendMessage("ChangeTexture",texture_level);
		// Without start_action_flag the controller is removed, so the enemy stays put until
		// SetAction adds a new one and starts the cycle.
		if(start_action_flag)									StartCoroutine(action()) ;
		else 													Destroy(GetComponent(typeof(CharacterController)));
		
		ui_hp = GameObject.FindWithTag ("UI_ENEMY_HP");
		// On iPhone, speed is cut to a tenth.
		if(Application.platform == RuntimePlatform.IPhonePlayer)   	speed *= 0.1f;
	}
	
	/// <summary>
	/// Each phase runs to completion before the next starts. The loop ends after death clears
	/// state_loop, at the next check.
	/// </summary>
	public virtual IEnumerator 								action(){			
		while (state_loop){
			yield return StartCoroutine(Idle());
			yield return StartCoroutine(Move());
			yield return StartCoroutine(Attack());
		}
	}

	public virtual void 									SetLevelToData(){
		// Level 2 gives hp 100 + 2*100*0.8 = 260 and damage 10 + 60 = 70, while level 0 gives 100
		// and 10. hp_total keeps the full value.
		hp = 100 + level * 100 * 0.8f;
		hp_total = hp;
		damage = 10+level*30;
	}
	
	public virtual IEnumerator								Idle(){
		if(state == 5) yield break;
		state = 0;
		
		Vector3 offset = transform.position - target.position;
		// Within attack range, a roll of 11 to 14 plays enraged for 3 seconds. Lower rolls play
		// one of two defence poses for 1 second and set state 4.
		if(offset.magnitude < attackDistance){
			int random_value = Random.Range(0,15);
			
			if(random_value > 10){
				animation.CrossFade("enraged");		
				yield return new WaitForSeconds(3);			
			}else if(random_value > 5){
				animation.CrossFade("defence1");	
				state = 4;				
				yield return new WaitForSeconds(1);			
			}else {
				animation.CrossFade("defence2");
				state = 4;
				yield return new WaitForSeconds(1.0f);	
			}	
		}else{
			if(Random.Range(0,10) > 5)  	animation.CrossFade("Idle1");
			else 							animation.CrossFade("idle2");
		}

		// Polls at random intervals under a second until the target is within attackDistance or
		// watchDistance, or the enemy dies.
		while (true) {
			yield return new WaitForSeconds(Random.value);
			
			offset = transform.position - target.position;
			if(offset.magnitude < attackDistance)  break;
			if(offset.magnitude < watchDistance )  break;
			if(state == 5 )  					   
				break;
		}
	}
			
	public virtual IEnumerator								Move(){
		if(state == 5) yield break;
		state = 1;
		
		animation.CrossFade("walk");
		var angle = 180.0f;
		var time = 0.0f;
		var direction = Vector3.zero;

		while (true){ 			
			time += Time.deltaTime;
			angle = Mathf.Abs(RotateTowardsPosition(target.position, rotateSpeed));
		
			// Forward speed falls with facing error: 0 degrees moves at full speed, 45 at half,
			// and 90 or more not at all, so the enemy turns in place first.
			float move = Mathf.Clamp01((90 - angle)/90);
			direction = transform.TransformDirection(Vector3.forward*move);
			
			float verticalSpeed = 0.0f;
			verticalSpeed -= 10 * Time.deltaTime;
			Vector3 forward = transform.TransformDirection(Vector3.forward) + new Vector3(0, verticalSpeed, 0);
			// SimpleMove is skipped while no controller is assigned.
			if(characterController) characterController.SimpleMove(direction * speed);
			
			Vector3 offset = transform.position - target.position;
			if(offset.magnitude < attackDistance)  break;
			// Leaving watchDistance ends the move, and Attack then exits because the target is out
			// of range.
			if(offset.magnitude > watchDistance)  break;	 
						
			yield return null;			
			
			if(state == 5 )  				
				break;
		}
	}
	
	public virtual IEnumerator								Attack(){
		if(state == 5) yield break;

		Vector3 offset = transform.position - target.position;
		if(offset.magnitude > attackDistance) yield break;
		state = 2;
		// No new attack starts while a spellcast animation is still playing.
		if(animation.IsPlaying("spellcast-3")||animation.IsPlaying("spellcast-4")) yield break;

		Vector3 relative = transform.InverseTransformPoint(target.position);
		// Turns fully to face the target at once, unlike the rate-limited turn in Move.
		var angle = Mathf.Atan2(relative.x, relative.z) * Mathf.Rad2Deg;
		transform.Rotate(0, angle, 0);

		if(Random.value > 0.5f)  	animation.PlayQueued("spellcast-3",QueueMode.PlayNow);
		else 						animation.PlayQueued("spellcast-4",QueueMode.PlayNow);
		yield return new WaitForSeconds(0.8f);
		if(state == 5) yield break;
		
		// Damage lands only if the target is still in range after the 0.8 second wind-up, and it
		// is sent to the target's parent.
		offset = transform.position - target.position;
		if(offset.magnitude <= attackDistance) 		target.parent.SendMessage("ApplyDamage", damage); 
	}	
	
	/// <summary>
	/// Turns at most rotateSpeed degrees per second but returns the full signed angle. At 120
	/// degrees per second and a 0.02 second frame, it turns at most 2.4 degrees.
	/// </summary>
	public virtual float 									RotateTowardsPosition(Vector3 targetPos, float rotateSpeed){
		var relative = transform.InverseTransformPoint(targetPos);
		var angle = Mathf.Atan2(relative.x, relative.z) * Mathf.Rad2Deg;
		var maxRotation = rotateSpeed * Time.deltaTime;
		var clampedAngle = Mathf.Clamp(angle, -maxRotation, maxRotation);
		transform.Rotate(0, clampedAngle, 0);				
		return angle;
	}	
	
	/// <summary>
	/// Hits arriving after state 5 are ignored.
	/// </summary>
	public virtual IEnumerator 								ApplyDamage(float damage){
		if(state == 5) yield break;
		if(sound_damage)    audio.PlayOneShot(sound_damage);
		
		// Spawns a hit effect at most once per 0.1 seconds, however fast hits arrive.
		if(Time.time > Particle_blow_time + Particle_blow_time_next){
			Instantiate(particle_blow, body_center.transform.position, body_center.transform.rotation);
			Particle_blow_time = Time.time;
		}
		
		hp-=damage;
		if(Application.platform == RuntimePlatform.IPhonePlayer) 	iPhoneUtils.Vibrate();
		if(hp <= 0){
			if(sound_death)    audio.PlayOneShot(sound_death);
			state = 5;
			if(event_flag) GameObject.Find("FatHero").gameObject.SendMessage("SetEvent",1);
			hp = 0;
			state_loop = false;
			
			// Integer Random.Range excludes its maximum, so this picks death1 through death6.
			string death_name = "death" + Random.Range(1,7);
			animation.CrossFade(death_name);		
			Destroy(GetComponent(typeof(CharacterController)));		
			if(item){
				GameObject item_object = (GameObject)Instantiate(item,item_position.transform.position,item_position.transform.rotation);
				// Items that use gravity get an upward push.
				if(((Rigidbody)item_object.GetComponent(typeof(Rigidbody))).useGravity)	item_object.rigidbody.AddForce(Vector3.up * 300);
			}

			// The body lies for 8 seconds, then sinks for 5 via FixedUpdate before removal.
			yield return new WaitForSeconds(8);
			dead_flag = true;
			yield return new WaitForSeconds(5);
			dead_flag =false;
			Destroy(this.gameObject);	
		}
	}
	
	public virtual void 									FixedUpdate(){
		// Sinks 0.1 units per second.
		if(dead_flag)	transform.Translate(0,-0.1f * Time.deltaTime , 0);
	}
	
	/// <summary>
	/// Recomputes hp from level, which discards any damage taken so far.
	/// </summary>
	public virtual void 									SetLevel(int _level){ 
		level = _level; 
		SetLevelToData();
	}
	
	public virtual void 									SetwatchDistance(float watchDistance_){ 
		watchDistance = watchDistance_; 
	}
	
	/// <summary>
	/// Assigns the field Move checks before moving.
	/// </summary>
	public virtual void 									InitCharacterController(){		
		characterController = (CharacterController)gameObject.AddComponent(typeof(CharacterController));	
		characterController.height = 0.02f;	
		characterController.radius = 0.005f;		
		characterController.center =	new Vector3 (0,0.01f,0);		
	}
	
	/// <summary>
	/// Only acts for enemies that did not start active: plays stand up, waits a second, then adds a
	/// controller and starts the cycle.
	/// </summary>
	public virtual IEnumerator								SetAction(){
		if(start_action_flag) yield break;
		
		animation.CrossFade("stand up");
		yield return new WaitForSeconds(1);
		InitCharacterController();
		StartCoroutine(action());
	}
	
	public virtual void 									Main(){
		// Caches an existing controller for Move.
		characterController = (CharacterController)GetComponent(typeof(CharacterController)) ;
	}
}
