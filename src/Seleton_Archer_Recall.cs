/*
 * Drives one archer unit through a repeating idle, move and attack cycle, run as nested coroutines
 * from Start while state_loop holds. It picks a target among "enemy"-tagged objects that still
 * have a CharacterController, falling back to the "Armature"-tagged object, and fires arrow
 * prefabs that receive its damage through SendMessage. The shared state field gates every phase: 5
 * marks death and stops each coroutine, and 4 is set during defence poses and makes ApplyDamage
 * ignore hits. On death it removes its CharacterController, sinks in FixedUpdate and then destroys
 * itself.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Seleton_Archer_Recall : MonoBehaviour {
	private CharacterController characterController;
	public Transform target;
	public int level;
	public float speed = 50;
	public int texture_level;
	public bool move_flag=true;
	private float hp = 100;
	private float hp_total = 100;
	private float damage = 1;
	public float watchDistance = 5.0f;
	public float attackDistance = 0.8f;
	public float rotateSpeed = 120;
	public float idleTime = 1.6f;
	/// <summary>
	/// 0 idle, 1 moving, 2 attacking, 4 defending, 5 dead; the other methods test these values
	/// directly.
	/// </summary>
	private int state = 0;
	public ParticleEmitter particle_blow;
	public Transform body_center;
	private bool state_loop=true;
	private Vector3 first_position;

	public GameObject texture_object;
	public GameObject arrow;
	public Transform arrow_position;
	private bool dead_flag=false;

	private GameObject ui_hp;

	public AudioClip sound_attack;
	public AudioClip sound_death;
	public AudioClip sound_damage;

	/// <summary>
	/// Time of the last blow particle spawn; together with Particle_blow_time_next it limits spawns
	/// to one every 3 seconds.
	/// </summary>
	private float Particle_blow_time=0;
	private float Particle_blow_time_next=3;


	public void Start () {	
		// A nonzero SOUNDEFFECT preference mutes this unit.
		if(PlayerPrefs.GetInt("SOUNDEFFECT")!=0)audio.volume=0;
		else audio.volume=1;
		// The target must be set before the action loop starts, because Idle reads it at once.
		if(!target)target = CheckNearEnemy();
		first_position = this.transform.position;
		SetLevelToData();	
		texture_object.SendMessage("ChangeTexture",texture_level);
		StartCoroutine (action());
		ui_hp=GameObject.FindWithTag("UI_ENEMY_HP");
		// On iPhone the move speed is cut to a tenth.
		if(Application.platform==RuntimePlatform.IPhonePlayer)speed*=0.1f;

	}

	 public IEnumerator action(){
	 	while(state_loop){		
			yield return StartCoroutine(Idle());
			yield return StartCoroutine(Move());
			yield return StartCoroutine(Attack());		
		}
	 }
	 
	 /// <summary>
	 /// Returns the first enemy within 10 units of body_center that still has a
	 /// CharacterController, in the order FindGameObjectsWithTag yields them rather than the
	 /// closest; dead units have lost their controller and are skipped.
	 /// </summary>
	 public Transform CheckNearEnemy(){
	 		GameObject[] go=null;
		 	go = GameObject.FindGameObjectsWithTag("enemy");
		 	for (int i = 0; i < go.Length; i++) {
					Vector3 offset = body_center.position-go[i].transform.position;
			 		if(offset.magnitude>10)continue;
					if(go[i].GetComponent(typeof(CharacterController))!=null)return go[i].transform;
			}
			
			
			return  GameObject.FindWithTag("Armature").transform;
	 }

	//적 캐릭리시 레벨 조정
	public void SetLevelToData(){
		
		// Example: level 2 gives hp 100+160=260 and damage 70, and hp_total keeps the full value.
		hp=100+level*100*0.8f;
		hp_total=hp;
		damage=10+level*30;
	}

	public IEnumerator Idle() {
		if(state==5)yield break;
			// Retargets when the current target is the fallback or has lost its controller.
			if(target.gameObject.tag=="Armature" || target.GetComponent(typeof(CharacterController))==null)	target = CheckNearEnemy();			
			state = 0;
		 	Vector3 offset = transform.position-target.position;
			// Near an enemy it picks a reaction from Range(0,15): 11 to 14 plays enraged for 3
			// seconds, while 6 to 10 and 0 to 5 play defence poses that set state 4.
			if(offset.magnitude<attackDistance && target.gameObject.tag=="enemy"){
				int random_value=UnityEngine.Random.Range(0, 15);
				if(random_value>10){
					animation.CrossFade("enraged");
					yield return new WaitForSeconds(3);
				}else if(random_value>5){
					animation.CrossFade("defence1");
					state = 4;
					yield return new WaitForSeconds(1);
				}else{
					animation.CrossFade("defence2");
					state = 4;
					yield return new WaitForSeconds(1.0f);
				}
			}else animation.CrossFade("idle-archer1");

			// Waits in random steps of up to one second until the target loses its controller,
			// comes within watchDistance, or the unit dies.
			while(true){	
				yield return new WaitForSeconds(UnityEngine.Random.value);
			if(target.GetComponent(typeof(CharacterController))==null){
					break;
				}
			 offset = transform.position-target.position;
			if(offset.magnitude<attackDistance)yield break; 
			if(offset.magnitude<watchDistance)yield break;
			if(state == 5){	
				break;
			}		
		}
	}

	public IEnumerator Move() {
		if(state==5 ||  !move_flag)yield break;
		Vector3 offset = transform.position-target.position;
		// Against the fallback target it does not walk once already in attack range.
		if(target.gameObject.tag=="Armature" && offset.magnitude<attackDistance)yield break; 
		state = 1;
		animation.CrossFade("walk-archer1");
		float angle = 180;
		float time = 0;
		Vector3 direction;		
		
		while(true){					
			time+=Time.deltaTime;
			angle = Mathf.Abs(RotateTowardsPosition(target.position, rotateSpeed));					
			// Walks only while roughly facing the target: an angle of 0 gives full speed, 45 gives
			// half, and 90 or more gives zero while it keeps turning.
			float move= Mathf.Clamp01((90-angle)/90);					
			direction = transform.TransformDirection(Vector3.forward * move);					
			float verticalSpeed = 0;
			verticalSpeed -= 10 * Time.deltaTime;
			Vector3 forward = transform.TransformDirection(Vector3.forward)+ new Vector3(0, verticalSpeed, 0);
			// SimpleMove applies gravity itself and ignores the y part of the velocity.
			if(characterController)characterController.SimpleMove(direction * speed);
			offset = transform.position-target.position;
			// Leaves once in attack range or once the target is beyond watchDistance.
			if(offset.magnitude<attackDistance)yield break; 
			if(offset.magnitude>watchDistance)yield break;
			yield return null;
			if(state == 5){
				break;
			}
		}	
	}


	public IEnumerator Attack(){
		if(state==5) yield break;
		if(!target.gameObject.active)yield break;
		if(target.gameObject.tag=="Armature")yield break;
		if(target.GetComponent(typeof(CharacterController))==null)yield break;
		Vector3 offset = transform.position-target.position;
		if(offset.magnitude>attackDistance) yield break;	
		state = 2;
		// Skips the shot while the attack clip is still playing.
		if(animation.IsPlaying("atack-archer1"))yield break;
		animation.PlayQueued("atack-archer1", QueueMode.PlayNow);
		if(sound_attack)audio.PlayOneShot(sound_attack);	
		
		// Delay before the arrow leaves; dying during it cancels the shot.
		yield return new WaitForSeconds(0.8f);
		if(state==5) yield break;
		
		Vector3 relative = transform.InverseTransformPoint( target.position );
	    float angle = Mathf.Atan2( relative.x, relative.z ) * Mathf.Rad2Deg;
		// Snaps fully toward the target here instead of turning at rotateSpeed.
		transform.Rotate(0,angle,0);
		
		
		GameObject arrow_object=(GameObject)Instantiate(arrow,arrow_position.transform.position,transform.rotation);
		// Aims at the target's Bip01 child, so the target must have one.
		Transform taget_bip01=target.Find("Bip01");
		Vector3 direction=(taget_bip01.transform.position- arrow_position.transform.position).normalized;
		arrow_object.rigidbody.AddForce(direction*300);	
		arrow_object.transform.LookAt(target);	
		arrow_object.SendMessage("SetDamage",damage);
	}



	/// <summary>
	/// Turns at most rotateSpeed*deltaTime degrees toward targetPos and returns the full signed
	/// angle, so the caller can judge how far off it still faces.
	/// </summary>
	public float RotateTowardsPosition (Vector3 targetPos, float rotateSpeed) {
		// Compute relative point and get the angle towards it
		Vector3 relative = transform.InverseTransformPoint( targetPos );
	    float angle = Mathf.Atan2( relative.x, relative.z ) * Mathf.Rad2Deg;
	    
	    // Clamp it with the max rotation speed
	    float maxRotation = rotateSpeed * Time.deltaTime;
	    float clampedAngle = Mathf.Clamp(angle, -maxRotation, maxRotation);
	    
	    // Rotate
	    transform.Rotate(0,clampedAngle,0);
	    return angle;
	}



	public IEnumerator ApplyDamage(float damage) {
		// Hits are ignored while dead or in a defence pose.
		if(state==5 || state==4)yield break;
		if(sound_damage)audio.PlayOneShot(sound_damage);	
		if(Time.time>Particle_blow_time+Particle_blow_time_next){
			Instantiate(particle_blow,body_center.transform.position,body_center.transform.rotation);
			Particle_blow_time=Time.time;
		}
		hp -= damage;		
		if (hp <= 0) {
			if(sound_death)audio.PlayOneShot(sound_death);	
			state = 5;
			hp = 0;		
			state_loop=false;
			// Integer Range excludes the maximum, so the clip is death1 to death6.
			string death_name="death"+UnityEngine.Random.Range(1,7);		
			animation.CrossFade(death_name);		
			// Removing the controller makes other units' target checks treat this one as gone.
			Destroy(this.GetComponent(typeof(CharacterController)));
			// Lies still for 8 seconds, then sinks for 5 through FixedUpdate before being
			// destroyed.
			yield return new WaitForSeconds(8);
			dead_flag=true;
			yield return new WaitForSeconds(5);
			dead_flag=false;
			Destroy(this.gameObject);
		}
	}

	public void FixedUpdate () {
		// Sinks at 0.1 units per second.
		if(dead_flag)transform.Translate(0,-0.1f*Time.deltaTime,0);
	}

	/// <summary>
	/// Shrinks the cached controller to a small capsule; Awake must have run first.
	/// </summary>
	public void InitCharacterController(){
		characterController.height=0.02f;
		characterController.radius=0.005f;
		float center_height=0.013f;
		Vector3 controller_center=characterController.center;
		controller_center.y=center_height;
		characterController.center=controller_center;
		
		
	}
	/// <summary>
	/// Recomputes hp and damage, which also resets current hp to full.
	/// </summary>
	public void SetLevel(int _level){
		level=_level;
		SetLevelToData();
	}



	public void SetwatchDistance(float watchDistance_){
		watchDistance=watchDistance_;
	}

	public void Awake () {
		// Cached in Awake so it exists before Start and Move use it.
		characterController=(CharacterController)this.GetComponent(typeof(CharacterController));
	}
}
