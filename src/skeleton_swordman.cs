/*
 * Drives a skeleton enemy. action loops the Idle, Move and Attack coroutines while the enemy
 * lives, and state 5 marks death. Idle waits until the target is within watch range. Move turns
 * and walks toward it until it is in attack range or leaves watch range. Attack plays a random
 * swing and sends ApplyDamage to the target's parent if the target is still in reach. The level
 * sets health and damage, and ApplyDamage handles hits, death, item drops and sinking removal.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class skeleton_swordman : MonoBehaviour {

	public bool
	event_flag;

	public bool
	start_action_flag = true;

	/// <summary>
	/// Only assigned by InitCharacterController or Main; while it is unset, Move turns the enemy
	/// but does not walk it.
	/// </summary>
	CharacterController characterController;

	public Transform target;
	public int level;
	public float speed = 5;
	public int texture_level;
	private float hp = 100;
	private float hp_total  = 100;
	private float damage = 1;
	public float watchDistance = 5;
	public float attackDistance = 0.8f;
	private float rotateSpeed = 120;
	private float idleTime = 1.6f;
	private int state = 0;
	public ParticleEmitter particle_blow;
	public Transform body_center;
	private bool state_loop = true;
	public GameObject texture_object;

	private bool dead_flag = false;

	private GameObject ui_hp;

	public AudioClip sound_attack;
	public AudioClip sound_death;
	public AudioClip sound_damage;

	private float Particle_blow_time;
	private float Particle_blow_time_next = 0.1f;

	//item
	public GameObject item;
	public Transform item_position;

	public virtual void  Start (){
		// A nonzero SOUNDEFFECT preference mutes this enemy.
		if(PlayerPrefs.GetInt("SOUNDEFFECT") != 0)
			audio.volume = 0;
		else
			audio.volume = 1;
		
		if(!target)
			target =  GameObject.FindWithTag("Armature").transform;
		
		SetLevelToData();
		
		texture_object.SendMessage("ChangeTexture",texture_level);
		
		// Without start_action_flag the enemy starts with no controller and stays still until
		// SetAction is called.
		if(start_action_flag)
			StartCoroutine(action());
		else
			Destroy(GetComponent(typeof(CharacterController)));
		
		ui_hp = GameObject.FindWithTag("UI_ENEMY_HP");
		
		if(Application.platform == RuntimePlatform.IPhonePlayer)
			speed *= 0.1f;
	}

	public IEnumerator action (){
		// Clearing state_loop at death ends this loop after the current cycle.
		while(state_loop){
			yield return StartCoroutine(Idle());
			
			yield return StartCoroutine(Move());
			yield return StartCoroutine(Attack());
		}
	}

	public virtual void  SetLevelToData (){
		// Example: level 2 gives hp 100 + 200 * 0.8 = 260 and damage 10 + 60 = 70.
		hp = 100 + (level*100)*0.8f;
		hp_total = hp;
		
		damage = 10 + level*30;
	}

	public IEnumerator Idle (){	
		if(state == 5)
			yield break;

		state = 0;
		Vector3 offset = transform.position - target.position;
		
		if(offset.magnitude < attackDistance){
			// Values run 0 to 14: values 11 to 14 enrage for three seconds, while 6 to 10 and 0 to
			// 5 each pick a defence pose for one second.
			int random_value = Random.Range(0,15); 
			if( random_value > 10){
					animation.CrossFade("enraged");
					yield return new WaitForSeconds(3f); 
			}else if( random_value > 5){
					animation.CrossFade("defence1");
					state = 4;
					yield return new WaitForSeconds(1f);
			}else{
					animation.CrossFade("defence2");
					state = 4;
					yield return new WaitForSeconds(1f); 
			}
		}else
			if(Random.Range(0,10) > 5)
				animation.CrossFade("Idle1");
			else
				animation.CrossFade("idle2");
		
		// Polls at random intervals under a second until the target is within watch distance, a
		// check that also covers attack distance.
		while (true){
			yield return new WaitForSeconds(Random.value);
			offset = transform.position - target.position;
			if(offset.magnitude < attackDistance)
				yield break;
				
			if(offset.magnitude < watchDistance)
				yield break;

			if(state == 5)
				break;
		}
	}

	public IEnumerator Move (){
		if(state == 5)
			yield break;

		
		state = 1;
		
		animation.CrossFade("walk");
		
		float angle = 180;
		float time = 0;
		Vector3 direction;
		
		while (true){
			time += Time.deltaTime;
			
			angle = Mathf.Abs( RotateTowardsPosition(target.position, rotateSpeed) );
			
			// Walk speed falls as the remaining turn angle grows: 0 degrees gives full speed, 45
			// gives half, and 90 or more gives none, so the enemy turns in place first.
			float move = Mathf.Clamp01( (90 - angle) / 90 );
			direction = transform.TransformDirection(Vector3.forward * move);
			
			float verticalSpeed = 0;
			verticalSpeed -= 10 * Time.deltaTime;
			
			Vector3 forward = transform.TransformDirection(Vector3.forward) + new Vector3(0, verticalSpeed, 0);
			
			if(characterController)
				characterController.SimpleMove(direction * speed);

			Vector3 offset = transform.position - target.position;
			
			if(offset.magnitude < attackDistance)
				yield break;
			
			if( !(offset.magnitude <= watchDistance) )
				yield break;
			
			yield return null;
			
			if(state == 5)
				break;
		}
	}

	public IEnumerator Attack (){
		if(state == 5)
			yield break;
		
		
		Vector3 offset = transform.position - target.position;
		
		if(offset.magnitude > attackDistance)
			yield break;
		
		state = 2;
		
		// If a swing is already playing, this attack ends without starting a new one.
		if(animation.IsPlaying("attack1") || animation.IsPlaying("attack2") || animation.IsPlaying("attack3") )
			yield break;
		
		Vector3 relative = transform.InverseTransformPoint(target.position);
		float angle = Mathf.Atan2(relative.x, relative.z) * Mathf.Rad2Deg;
		
		// Snaps fully to face the target before swinging.
		transform.Rotate(0, angle, 0);
		
		int value_ = Random.Range(0,15);
		
		if( value_ > 10)
			animation.PlayQueued("attack1",QueueMode.PlayNow);
		else if( value_ > 5)
			animation.PlayQueued("attack2",QueueMode.PlayNow);
		else
			animation.PlayQueued("attack3",QueueMode.PlayNow);
			
		if(sound_attack)
			audio.PlayOneShot(sound_attack);
		
		// attack1 and attack2 land after 0.8 seconds and attack3 after 2; damage applies only if
		// the target is still in reach at that point.
		if( value_ > 5)
			yield return new WaitForSeconds(0.8f);
		else
			yield return new WaitForSeconds(2f); 
		if(state == 5) yield break;
		
		offset = transform.position - target.position;
		
		if(offset.magnitude <= attackDistance)
			target.parent.SendMessage("ApplyDamage",damage);
	}
	
	public virtual float  RotateTowardsPosition ( Vector3 targetPos  ,float rotateSpeed  ){
		// Returns the full signed bearing to the target but turns at most rotateSpeed times
		// deltaTime degrees; at 120 and 0.02 seconds per frame, that is 2.4 degrees.
		Vector3 relative = transform.InverseTransformPoint( targetPos );
		float angle = Mathf.Atan2( relative.x, relative.z ) * Mathf.Rad2Deg;
		
		float maxRotation = rotateSpeed * Time.deltaTime;
		
		float clampedAngle = Mathf.Clamp( angle, -maxRotation, maxRotation );
		
		transform.Rotate(0, clampedAngle, 0);
		
		return angle;
	}
	
	public IEnumerator ApplyDamage ( float damage  ){
		if(state == 5)
			yield break;
		
		if(sound_damage)
			audio.PlayOneShot(sound_damage);
			
		// Limits blow particles to one every 0.1 seconds during rapid hits.
		if( Time.time > Particle_blow_time + Particle_blow_time_next) {
			Instantiate(particle_blow,body_center.transform.position,body_center.transform.rotation);
			Particle_blow_time = Time.time;
		}
		
		hp -= damage;
		
		if(Application.platform == RuntimePlatform.IPhonePlayer)
			iPhoneUtils.Vibrate();
		if( hp <= 0){
			if(sound_death)
				audio.PlayOneShot(sound_death);
			
			// State 5 makes Idle, Move, Attack and any later ApplyDamage calls exit early.
			state = 5;
			
			if(event_flag)
				GameObject.Find("FatHero").gameObject.SendMessage("SetEvent",1);
			
			hp=0;
			state_loop = false;

			// Random.Range with integers excludes the upper bound, so one of death1 to death6
			// plays.
			string death_name = "death" + Random.Range(1,7);		
			
			animation.CrossFade(death_name);
			
			Destroy(GetComponent(typeof(CharacterController)));
			
			//item create
			if(item){
				GameObject item_object = (GameObject)Instantiate(item,item_position.transform.position,item_position.transform.rotation);
				
				if(((Rigidbody)item_object.GetComponent(typeof(Rigidbody))).useGravity)
					item_object.rigidbody.AddForce(Vector3.up * 300);
			}
					
			// The corpse lies still for eight seconds, then FixedUpdate sinks it at 0.1 units per
			// second for five seconds, about 0.5 units, before it is destroyed.
			yield return new WaitForSeconds(8f);
			
			dead_flag = true;
			
			yield return new WaitForSeconds(5f);
			
			dead_flag = false;
			
			Destroy(gameObject);
		}
	}

	public void  FixedUpdate (){
		if(dead_flag)
			transform.Translate(0,-0.1f * Time.deltaTime,0);
	}

	public virtual void  SetLevel ( int _level  ){
		 level = _level;
		 SetLevelToData();
	}

	public virtual void  SetwatchDistance ( float watchDistance_  ){
		watchDistance = watchDistance_;
	}

	public virtual void  InitCharacterController (){
		// Adds a controller sized by the values below and keeps it for Move.
		characterController = (CharacterController) this .gameObject.AddComponent(typeof(CharacterController));
		
		characterController.height = 0.02f;
		characterController.radius = 0.005f;
		Vector3 center = characterController.center;
		center.y = 0.01f;
		characterController.center = center;
	}

	public IEnumerator SetAction (){

		// Only enemies that started inactive stand up; active ones ignore this call.
		if(start_action_flag)
			yield break;
		
		animation.CrossFade("stand up");
		
		yield return new WaitForSeconds(1f); 
		
		InitCharacterController();
		
		StartCoroutine(action());
	}

	/// <summary>
	/// Caches an existing CharacterController so that Move can walk the enemy.
	/// </summary>
	public virtual void  Main (){
		characterController = (CharacterController)GetComponent(typeof(CharacterController));
	}
}
