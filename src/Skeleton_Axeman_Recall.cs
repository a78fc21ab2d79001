/*
 * Drives a combat unit that attacks objects tagged "enemy" and otherwise stays near an object
 * tagged "Armature". Start picks a target and launches a coroutine that repeats Idle, Move and
 * Attack in order until the unit dies. The integer state is shared by all three phases and by
 * ApplyDamage: 5 means dead, and every phase checks for it and exits early. ApplyDamage is reached
 * through SendMessage and lowers hp; at zero it plays a death animation, sinks the body and
 * destroys the object.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]public class Skeleton_Axeman_Recall : MonoBehaviour{
 	//攻撃を仕掛けるプレイヤーのオブジェクト
 	//エネミーの種類 レベル　HP　Damage
 	private CharacterController characterController;
	public Transform target;
	public int level;
	public float speed = 5f	;
	public int texture_level;

	private float hp = 100;

	private float hp_total = 100;
	
	private float damage = 1;
	//プレイヤー発見の範囲距離
	public float watchDistance = 5f;
	//プレイヤー攻撃の範囲距離
	public float attackDistance = 0.8f;
	//向き直したときの角度
	private float rotateSpeed = 120;
	private float idleTime = 1.6f;

	private int state;
	
	public ParticleEmitter particle_blow;
	public Transform body_center;
	
	private bool state_loop = true;
	private Vector3 first_position;
	
	public GameObject texture_object;

	void Start(){

	
		// A nonzero SOUNDEFFECT preference mutes this unit, and zero plays it at full volume.
		if (PlayerPrefs.GetInt("SOUNDEFFECT") != 0)
			audio.volume = 0;
		else
			audio.volume = 1;
		
		// If no target was assigned in the scene or by a spawner, one is found here.
		if(!target)
			target = CheckNearEnemy();
		
		first_position = transform.position;
		
		SetLevelToData();
		
		texture_object.SendMessage("ChangeTexture",texture_level);
		
		StartCoroutine(action());
 

		
		ui_hp = GameObject.FindWithTag("UI_ENEMY_HP");

		if(Application.platform == RuntimePlatform.IPhonePlayer) 
			speed *= 0.1f;

	}
	
	
	/// <summary>
	/// Distances are measured from body_center. The first "enemy" in array order that is within 10
	/// units and has a CharacterController is returned, not necessarily the nearest one. If none
	/// qualifies, the unit falls back to the "Armature" object.
	/// </summary>
	public Transform CheckNearEnemy(){
		
		GameObject[] monsters = null;
		monsters = GameObject.FindGameObjectsWithTag("enemy");
		foreach(GameObject monster in monsters){
			Vector3 dist = (body_center.position - monster.transform.position );
			if(dist.magnitude <= 10.0f ){
 
				if(monster.GetComponent(typeof(CharacterController))){
 					return monster.transform;
				}
			}
		}
		return GameObject.FindWithTag("Armature").transform;
	}

	/// <summary>
	/// Each phase is awaited in turn, so only one phase runs at a time. Setting state_loop to false
	/// ends the loop after the current pass.
	/// </summary>
	IEnumerator action(){
 
		while(state_loop){
 			yield return StartCoroutine(Idle ());
 			yield return StartCoroutine(Move ());
 			yield return StartCoroutine(Attack ());
		}
		
	}

	void SetLevelToData(){
		
		// For level 2, hp = 100 + 200 * 0.8 = 260 and damage = 10 + 60 = 70. hp_total is reset
		// along with hp.
		hp = 100 + (level*100) * 0.8f;
		hp_total = hp;
		damage = (10 + level*30);
		
	}
	
 
 
	IEnumerator Idle(){
 
 		if(state == 5)
			yield break;

		// The unit searches again while it is following the Armature or after its target has lost
		// its controller.
		if(target.gameObject.tag == "Armature"  || target.GetComponent(typeof(CharacterController)) == null)
			target = CheckNearEnemy();

 		state = 0;
 
		var offset = transform.position - target.position;
 		if(offset.magnitude < attackDistance  && target.gameObject.tag == "enemy"){

			// Range(0,15) returns 0 to 14. Values 11 to 14 (4 in 15) play enraged, 6 to 10 (5 in
			// 15) play defence1, and 0 to 5 (6 in 15) play defence2.
			int random_value = Random.Range(0,15);
			
			if(random_value > 10){
 				animation.CrossFade("enraged");
 				yield return new WaitForSeconds(3);
			}
			else if(random_value > 5){
 				
 				animation.CrossFade("defence1");
 				state = 4;
 				yield return new WaitForSeconds(1);
			}
			else{
 				animation.CrossFade("defence2");
 				state = 4;
				yield return new WaitForSeconds(1.0f);
			}
			
		}
 		else
 		if(Random.Range(0,10) > 5){

			
	 		animation.CrossFade("Idle1");
		}
		else{
			

			animation.CrossFade("idle2");
		}
		
		// The loop polls at random intervals of 0 to 1 second. The watchDistance test also covers
		// attackDistance whenever watchDistance is the larger of the two.
		while(true){

			yield return new WaitForSeconds(Random.value);

 			if (target.GetComponent(typeof(CharacterController)) == null) {

				break;
			}
			
			offset = transform.position - target.position;
			if(offset.magnitude < attackDistance)
				break;
			
			if(offset.magnitude < watchDistance)
				break;
			
			if(state == 5)
				break;


  		}
		
	 
	}
 
  
	public GameObject item;
	public Transform item_position;

	IEnumerator Move(){

		if(state == 5)
			yield break;
 
 
		var offset = transform.position - target.position;
		// When already beside the Armature, the unit skips walking.
		if(target.gameObject.tag == "Armature" && offset.magnitude < attackDistance)
			yield break;
 		
 		state = 1;
					

		animation.CrossFade("walk4-axes");

		float angle = 180;
		
		float time = 0;

		Vector3 direction;

		while(true){
			
			time += Time.deltaTime;
			angle = Mathf.Abs(RotateTowardsPosition(target.position, rotateSpeed));
			

			// The unit slows as it turns away from the target: a 45 degree offset gives 0.5 of
			// full speed, and 90 degrees or more gives 0, so it only turns on the spot.
			float move = Mathf.Clamp01((90 - angle) / 90);
				
			direction = transform.TransformDirection(Vector3.forward * move);        
			
			float verticalSpeed = 0;
 			verticalSpeed -= 10 * Time.deltaTime;

			var forward = (transform.TransformDirection(Vector3.forward)+new Vector3(0, verticalSpeed, 0));
 			// The unit moves only after characterController has been assigned, which happens in
 			// Main.
 			if (characterController)
				characterController.SimpleMove(direction * speed);
 			
			offset = transform.position - target.position;
			
			if(offset.magnitude < attackDistance)
				break;
			if(offset.magnitude > watchDistance)
				break;
			yield return null;
			
			if(state == 5)
				break;
		}
	
	}
  
	IEnumerator Attack(){
 
		if(state == 5)
			yield break;

		if(!target.gameObject.active)
			yield break;
		
		if(target.gameObject.tag == "Armature")
			yield break;
		
		if(target.GetComponent(typeof(CharacterController)) == null)
			yield break;
		
		var offset = transform.position - target.position;
		if(offset.magnitude > attackDistance)
			yield break;
		
		state = 2;

		if(animation.IsPlaying("axes_atack1") || animation.IsPlaying("axes_atack2"))
			yield break;
		

		// transform direction
		Vector3 relative = transform.InverseTransformPoint(target.position);
		// Unlike in Move, the unit snaps to face the target here in a single rotation.
		float angle = Mathf.Atan2(relative.x, relative.z) * Mathf.Rad2Deg;
		transform.Rotate(0, angle, 0);
			
		
		int value_ = Random.Range(0,15);
		 
		if(Random.value > 0.5f)
 			animation.PlayQueued("axes_atack1",QueueMode.PlayNow);
		else
 			animation.PlayQueued("axes_atack2",QueueMode.PlayNow);
			
		if(sound_attack)
 			audio.PlayOneShot(sound_attack);
		 
		yield return new WaitForSeconds(0.8f);
		// Distance is checked again after the swing delay, so a target that has stepped out of
		// range takes no damage.
		if(state == 5) yield break;
		
		offset = transform.position - target.position;
		if(offset.magnitude <= attackDistance){
			target.SendMessage("ApplyDamage",damage);
		}
		
	}

   	/// <summary>
   	/// The turn per call is capped at rotateSpeed * deltaTime, for example 120 * 0.02 = 2.4
   	/// degrees. The full, unclamped angle is returned.
   	/// </summary>
   	float RotateTowardsPosition (Vector3 targetPos , float rotateSpeed) {
 
		Vector3 relative = transform.InverseTransformPoint(targetPos);
   		float angle = Mathf.Atan2 (relative.x, relative.z) * Mathf.Rad2Deg;
	    float maxRotation = rotateSpeed * Time.deltaTime;
	    float clampedAngle = Mathf.Clamp(angle, -maxRotation, maxRotation);
	    transform.Rotate(0, clampedAngle, 0);
	    return angle;
	    
		}
		
		public AudioClip sound_attack;
		public AudioClip sound_death;
		public AudioClip sound_damage;
		
		float Particle_blow_time = 0;
		float Particle_blow_time_next = 0.1f;

 	
		IEnumerator ApplyDamage(float damage){
 
 
			if(state == 5)
				yield break;
			
			if(sound_damage)
				audio.PlayOneShot(sound_damage);
			// The hit effect spawns at most once every 0.1 seconds.
			if(Time.time> (Particle_blow_time + Particle_blow_time_next)){
				Instantiate(particle_blow,body_center.transform.position,body_center.transform.rotation);
				Particle_blow_time = Time.time;
			}
			 
			hp -= damage;//열마나 떨어지는지 세팅
			
			if(Application.platform == RuntimePlatform.IPhonePlayer) 
				iPhoneUtils.Vibrate();
			
			if(hp <= 0){	//죽이기
				if(sound_death)
 					audio.PlayOneShot(sound_death);
				state = 5;
	 	
				hp = 0;
				state_loop = false;
 
				// Range(1,7) returns 1 to 6, so the clip is one of death1 to death6.
				var death_name = "death" + Random.Range(1,7);
				animation.CrossFade(death_name);
	
			Destroy((CharacterController)GetComponent(typeof(CharacterController)));
	
			// After 8 seconds the body sinks for 5 seconds at 0.1 units per second, about 0.5
			// units, and is then destroyed.
			yield return new WaitForSeconds(8);
			
			dead_flag = true;
			yield return new WaitForSeconds(5);
			dead_flag = false;
			
			Destroy(gameObject);
			}
	

			
		}
		
		private bool dead_flag = false;
		
		void FixedUpdate(){
			if(dead_flag)
			transform.Translate(0,-0.1f*Time.deltaTime,0);
			 
			
		}
		
		public void SetLevel(int _level){
			
			level = _level;
			SetLevelToData();
			
		}
		
		public void SetwatchDistance(float watchDistance_){
			watchDistance = watchDistance_;
		}

	void Main() {
 
		characterController = (CharacterController)GetComponent(typeof(CharacterController));
		    
	}
	
	private GameObject ui_hp;
}
