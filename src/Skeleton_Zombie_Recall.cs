/*
 * A summoned skeleton fights beside its allies by running idle, move and attack coroutines in a
 * loop. Its target is an "enemy"-tagged object with a CharacterController, or the
 * "Armature"-tagged object when no such enemy is close. Start picks the target, sets hp and damage
 * from level, and starts the loop. The coroutines share the state field; ApplyDamage sets it to 5
 * at death, and each coroutine checks it to stop. Move only walks once Main has cached the
 * CharacterController.
 */
using UnityEngine;
using System.Collections;

public class Skeleton_Zombie_Recall : MonoBehaviour
{
	private CharacterController characterController;
	public Transform target;
	public int level = 0;
	public float speed = 5.0f;
	public int texture_level = 0;

	private float hp = 100;
	private float hp_total = 100;
	private float damage = 1;
	public float watchDistance = 5;
	public float attackDistance = 0.8f;
	private float rotateSpeed = 120.0f;
	private float idleTime = 1.6f;
	private int state = 0;
	public ParticleEmitter particle_blow;
	public Transform body_center;
	private bool state_loop = true;
	private Vector3 first_position;
	public GameObject texture_object;
	private bool dead_flag = false;
	private GameObject ui_hp;
	public AudioClip sound_attack;
	public AudioClip sound_death;
	public AudioClip sound_damage;
	private float Particle_blow_time=0;
	private float Particle_blow_time_next=0.1f;
	public GameObject item;
	public Transform item_position;
	// --------------------------------
	// state
	/*
	 * 0 idle
	 * 1 walk
	 * 2 attack
	 * 3 damage
	 * 4 defence
	 * 5 destroy 
	*/
	void Start()
	{
		// A nonzero SOUNDEFFECT preference mutes this skeleton. A zero or missing key gives full
		// volume.
		if(PlayerPrefs.GetInt("SOUNDEFFECT")!=0){
			audio.volume=0;
		}else{
			audio.volume=1;
		}
		if (!target)
			target = CheckNearEnemy();

		first_position = transform.position;
		SetLevelToData();
		texture_object.SendMessage("ChangeTexture",texture_level);
		StartCoroutine(action());
		ui_hp=GameObject.FindWithTag("UI_ENEMY_HP");
		// Applied after the stats are set, so on iPhone a speed of 5.0 becomes 0.5.
		if(Application.platform == RuntimePlatform.IPhonePlayer)
				speed*=0.1f;
	}
	
	/// <summary>
	/// Returns the first tagged enemy within 10 units of body_center that still has a
	/// CharacterController, in the order FindGameObjectsWithTag gives. This is not necessarily the
	/// closest one.
	/// </summary>
	public Transform CheckNearEnemy()
	{
		GameObject[] enemys=null;

		enemys=GameObject.FindGameObjectsWithTag ("enemy");
		
		foreach (GameObject enemy in enemys) {
			Vector3 offset = body_center.position - enemy.transform.position;
			if(offset.magnitude<=10){
				if(enemy.GetComponent(typeof(CharacterController)))
					return enemy.transform;
			}
		}
		
		return GameObject.FindWithTag("Armature").transform;
	}


	IEnumerator action()
	{
		// state_loop turns false only at death, and the current round still finishes.
		while (state_loop) {
			yield return StartCoroutine(Idle());
			yield return StartCoroutine(Move());
			yield return StartCoroutine(Attack());
		}
	}

	public void SetLevelToData()
	{
		// Level 0 gives 100 hp and 10 damage. Level 2 gives 100+2*100*0.8 = 260 hp and 10+60 = 70
		// damage.
		hp =  100+level*100*0.8f;
		hp_total = hp;
		damage =  10+level*30;
	}
	


	IEnumerator Idle()
	{
		if(state==5)
			yield break;
		
		// Retargets while following the Armature fallback or when the target has lost its
		// CharacterController, as a dead skeleton does in ApplyDamage.
		if(target.gameObject.tag=="Armature" || !target.GetComponent(typeof(CharacterController)))
			target=CheckNearEnemy();

			state = 0;
			Vector3 offset = transform.position - target.position;


			if (offset.magnitude < attackDistance && target.gameObject.tag=="enemy" ) {
				
							// The integer Range excludes 15, so the values are 0-14. Values 11-14
							// play "enraged" for 3 s, 6-10 play "defence1", and 0-5 play
							// "defence2".
							int random_value = Random.Range(0, 15);
							if(random_value>10){
								animation.CrossFade("enraged");
								yield return new WaitForSeconds(3);
							}else if(random_value>5) {
								animation.CrossFade("defence1");
								state = 4;
								yield return new WaitForSeconds(1);
							}
							else {
								animation.CrossFade("defence2");
								state = 4;
								yield return new WaitForSeconds(1.0f);
							}
							

			}
			else {
								if (Random.Range(0, 10)>5)
									animation.CrossFade("Idle1"); 
								else
									animation.CrossFade("idle2");
			}

			// Polls at random intervals under one second. It exits when the target comes within
			// watchDistance, loses its CharacterController, or this skeleton dies; otherwise it
			// keeps waiting.
			while (true) {
								
								yield return new WaitForSeconds(Random.value);
			
				if(!target.GetComponent(typeof(CharacterController))){
					break;
				}
								offset = transform.position - target.position;
								if (offset.magnitude < attackDistance)
									yield break;
								if (offset.magnitude < watchDistance) 
									yield break;
								if (state == 5) {
									break;
								}
			}

	}

	IEnumerator Move()
	{
		if (state == 5)
			yield break;

		Vector3 offset = transform.position - target.position;

		// Already beside the Armature fallback, so there is nowhere to walk.
		if (target.gameObject.tag=="Armature" && (offset.magnitude < attackDistance))
			yield break;
		state = 1;
		animation.CrossFade("walk");
		
		float angle = 180.0f;
		float time = 0;
		Vector3 direction;
		
		while (true) {
			time +=Time.deltaTime;
			angle = Mathf.Abs(RotateTowardsPosition(target.position, rotateSpeed));
			
			// Forward speed scales with how well it faces the target: 0° gives full speed, 45°
			// half speed, and 90° or more none, so it turns in place first.
			float move = Mathf.Clamp01((90.0f - angle) / 90.0f);
			direction = transform.TransformDirection(Vector3.forward * move);
			float verticalSpeed =0;
			verticalSpeed-=10*Time.deltaTime;
			Vector3 forward = transform.TransformDirection(Vector3.forward) + new Vector3(0, verticalSpeed, 0);
			
			if(characterController)
				characterController.SimpleMove(direction * speed);
			
			offset = transform.position - target.position;
			// Walking ends in attack range, or when the target moves beyond watchDistance and the
			// loop returns to Idle.
			if (offset.magnitude < attackDistance || offset.magnitude > watchDistance)
				break;
			
			
			yield return null;
			if (state == 5) {
				break;
			}
		}

	}

	IEnumerator Attack()
	{
		if (state == 5)
			yield break;

		if(!target.gameObject.active)
			yield break;
		
		if (target.gameObject.tag=="Armature")
			yield break;
		
		if(!target.GetComponent(typeof(CharacterController)))
			yield break;
		
		Vector3 offset = transform.position - target.position;
		
		if (offset.magnitude > attackDistance)
			yield break;
		
		state = 2;
		
		// A spellcast still playing skips this attack, and the next loop round tries again.
		if (animation.IsPlaying("spellcast-3") || animation.IsPlaying("spellcast-4"))
			yield break;
		
		// rotate transform to target
		Vector3 relative = transform.InverseTransformPoint(target.position);
		// Atan2 of local x and z gives the signed yaw to the target, and rotating by the full
		// angle snaps to face it.
		float angle = Mathf.Atan2(relative.x, relative.z) * Mathf.Rad2Deg;
		transform.Rotate(0, angle, 0);
		
		// random attack  
		if(Random.value>0.5f)
			animation.PlayQueued("spellcast-3", QueueMode.PlayNow);
		else
			animation.PlayQueued("spellcast-4", QueueMode.PlayNow);
		
		if(sound_attack)
			audio.PlayOneShot(sound_attack);
		// The hit lands after the swing only if this skeleton is alive and the target is still
		// within attackDistance.
		yield return new WaitForSeconds(0.8f);
		if (state == 5) yield break;
		
		offset = transform.position - target.position;
		if (offset.magnitude <= attackDistance)
			target.SendMessage("ApplyDamage", damage);

	}
	
	public float RotateTowardsPosition(Vector3 targetPos, float rotateSpeed)
	{
		
		Vector3 relative = transform.InverseTransformPoint(targetPos);
		float angle = Mathf.Atan2(relative.x, relative.z) * Mathf.Rad2Deg;
		// At 120°/s and a 0.02 s frame the turn is capped at 2.4°. The unclamped angle is returned
		// so Move can slow down while misaligned.
		float maxRotation = rotateSpeed * Time.deltaTime;
		float clampedAngle = Mathf.Clamp(angle, -maxRotation, maxRotation);
		transform.Rotate(0, clampedAngle, 0);
		return angle;
	}

	public IEnumerator ApplyDamage(float damage) {
		if (state == 5)
			yield break;

		if(sound_damage)
			audio.PlayOneShot(sound_damage);
		// particle blow hit
		if (Time.time > Particle_blow_time + Particle_blow_time_next) {
						Instantiate (particle_blow, body_center.transform.position, body_center.transform.rotation);
						Particle_blow_time = Time.time;
				}
		
		hp -= damage;

		if(Application.platform == RuntimePlatform.IPhonePlayer)
		  iPhoneUtils.Vibrate();
		
		if (hp <= 0) {
			//death
				
				state = 5;
				hp = 0;
				state_loop = false;
				// Range(1, 7) picks "death1" to "death6".
				string death_name = "death" + Random.Range(1, 7);
				animation.CrossFade(death_name);
				
				if(sound_death)
					audio.PlayOneShot(sound_death);
				// Removing the controller makes other code stop treating this object as a live
				// target.
				Destroy(GetComponent(typeof(CharacterController)));
				// The death animation plays for 8 s. Then the body sinks through FixedUpdate for 5
				// s at 0.1 units/s, about 0.5 units, before the object is destroyed.
				yield return new WaitForSeconds(8);
				
				dead_flag=true;
				yield return new WaitForSeconds(5);

			dead_flag=false;
			Destroy(gameObject);
		}
	}

	void FixedUpdate()
	{
		if(dead_flag)
			transform.Translate(0,-0.1f*Time.deltaTime,0);

	}
	
	/// <summary>
	/// Recomputes hp from the new level, which also refills it to the new total.
	/// </summary>
	public void SetLevel(int _level)
	{
		level = _level;
		SetLevelToData();
	}

	public void SetwatchDistance(float watchDistance_){
		watchDistance = watchDistance_;
	}

	public void Main()
	{
		characterController = (CharacterController)GetComponent(typeof(CharacterController));
	}

}
