/*
 * Drives a level-scaled melee enemy that idles, chases and bites a tagged target, then dies,
 * sinks, drops an item and may respawn. Start finds the target, derives hp and damage from level,
 * and launches the action coroutine, which chains Idle, Move and Attack while state_loop holds.
 * ApplyDamage, received by message, shares state and state_loop with that loop. Setting DIE makes
 * each phase return early, and clearing state_loop ends the cycle.
 */
using System.Collections;
using UnityEngine;

public class Monster_ZombieDog : MonoBehaviour{
	public bool event_flag;
	private CharacterController characterController;

	public bool respawn_flag = true;

	private	Transform target;	// The attack target

	public int level = 0;

	public float speed = 50f;

	public int texture_level =0;

	private float hp = 100f;
	private float hp_total = 100f;

	private float damage = 1f;

	//	 Battle
	public float watchDistance = 5f;		// If the target is closer to our character, and if our character is attacking, enemies begin to attack back
    public float attackDistance = 0.8f;	// If the target is close to our character, and if our character is attacking, enemies begin to attack back
	public float rotateSpeed = 120f;			// How fast the enemy turns to face the target

	public float idleTime = 1.6f;

	/// <summary>
	/// DIE is checked after waits so the phases stop soon after ApplyDamage kills the enemy.
	/// </summary>
	private int state;
	private const int FORWARD = 0;
	private const int RUN = 1;
	private const int ATTACK = 2;
	private const int DAMAGE = 3;
	private const int FADE = 4;
	private const int DIE = 5;

	public ParticleEmitter particle_blow;
	public Transform body_center;

	private bool state_loop = true;

	private Vector3 first_position;
	public int respawn_time = 20;

	public GameObject texture_object;

	private bool dead_flag;
	private GameObject ui_hp;

	public AudioClip sound_attack;
	public AudioClip sound_death;
	public AudioClip sound_damage;


	/// <summary>
	/// Time of the last blow effect; with the next field it limits the effect to one per 3 seconds.
	/// </summary>
	private float Particle_blow_time = 0;
	private float Particle_blow_time_next = 3f;

	public GameObject item;
	public Transform item_position;

	public void Start () {
		// A nonzero SOUNDEFFECT preference mutes this enemy's audio source.
		if(PlayerPrefs.GetInt("SOUNDEFFECT") != 0)
			audio.volume = 0;
		else
			audio.volume = 1;		
		
		if(!target)
			target = GameObject.FindWithTag("Armature").transform;
		
		first_position = transform.position;
		
		SetLevelToData();
		texture_object.SendMessage("ChangeTexture",texture_level);
		StartCoroutine (action());
		ui_hp = GameObject.FindWithTag("UI_ENEMY_HP");

		// On iPhone the chase speed is cut to a tenth, e.g. 50 becomes 5.
		if(Application.platform == RuntimePlatform.IPhonePlayer)
			speed *= 0.1f;
	}
	
	public IEnumerator action () {
		// Once state_loop is cleared the loop finishes its current pass and ends; respawn starts a
		// fresh action coroutine.
		while(state_loop){
			yield return StartCoroutine(Idle());
			yield return StartCoroutine(Move());
			yield return StartCoroutine(Attack());
		}
	}    

	public void SetLevelToData(){
		// Level 2 gives hp 100 + 2*50*0.8 = 180 and damage 10 + 60 = 70; hp_total keeps the full
		// value.
		hp = 100 + level * 50 * 0.8f;
		hp_total = hp;
		
		damage = 10 + (level * 30);
	}

	//Stay
	public IEnumerator Idle () {
		if (state == DIE)
			yield break;

		Vector3 offset = transform.position - target.position;
		// Within biting range it skips idling; otherwise it growls and polls at random intervals
		// under a second, leaving once the target is within watchDistance and lingering idleTime
		// plus up to a second if it is within attackDistance.
		if (offset.magnitude >= attackDistance) { 
			state = FORWARD;
			animation.CrossFade("growl");
			while (true) {
				yield return new WaitForSeconds (Random.value);
				offset = transform.position - target.position;
    			if (offset.magnitude < attackDistance) { 
    				yield return new WaitForSeconds (idleTime + Random.value);
    				break;
    			}else if (offset.magnitude < watchDistance) {
						break;
				}
				if (state == DIE) {
					break;
				}
			}
		}
	}
	
	//Walking
	public IEnumerator Move () {
		if (state == DIE)
			yield break;
		
		state = RUN;
		animation.CrossFade("run");
		
		float angle = 180.00f;
		Vector3 direction;
		float time = 0;
		while(true){
			time += Time.deltaTime;
			// Calc Angle of Forward & Target
			angle = Mathf.Abs(RotateTowardsPosition(target.position, rotateSpeed));
			// Facing error scales forward speed: 0 degrees gives full speed, 45 gives 0.5, and 90
			// or more gives 0, so the dog turns in place first.
			float move = Mathf.Clamp01( (90 - angle) / 90) ;	// move -> 0~1
			 

			direction = transform.TransformDirection(Vector3.forward * move);

            // MY CODE START!!
            float verticalSpeed = 0;


            verticalSpeed -= 10 * Time.deltaTime;

            Vector3 moveDirection = transform.TransformDirection(Vector3.forward) + new Vector3(0, verticalSpeed, 0);
            // characterController is assigned in Main and on respawn; while it is unset or removed
            // the dog turns but does not move.
            if (characterController)
            {
				  characterController.SimpleMove(direction * speed);
            }

            // MY CODE END!!
				
			// Distance Analyzing
			Vector3 offset = transform.position - target.position;
			// Chasing continues frame by frame only while the target is between attackDistance and
			// watchDistance; leaving that band either way returns to the cycle.
			if ((offset.magnitude >= attackDistance) && (offset.magnitude <= watchDistance)) { 
					yield return null;
			} else {
				break;
			}

			if (state == DIE) {
				break;
			}
		}
	}
	
	public IEnumerator Attack () {
		if (state == DIE)
			yield break;
					
		// Too far
		Vector3 offset = transform.position - target.position;
		if (offset.magnitude > attackDistance) 
			yield break;
		
		state = ATTACK;
		
		// Check if is attacking
		if (animation.IsPlaying("attack-01") || animation.IsPlaying("attack-02")){
			yield break;
		}

		// Check if the enemy is heading in the correct direction
		Vector3 relative = transform.InverseTransformPoint(target.position);
		float angle = Mathf.Atan2(relative.x, relative.z) * Mathf.Rad2Deg;
				
		// Unlike Move, this turns the full angle at once so the bite faces the target.
		transform.Rotate(0, angle, 0);

		if (Random.value > 0.5f){
			animation.PlayQueued ("attack-01", QueueMode.PlayNow);
			// The waits let each animation play before range is rechecked, so a target that
			// stepped away meanwhile takes no damage.
			yield return new WaitForSeconds (2);	
		}else{
			animation.PlayQueued ("attack-02", QueueMode.PlayNow);
			yield return new WaitForSeconds (1);	
		}
		if (state == DIE)
			yield break;
        
        if(sound_attack)
        	audio.PlayOneShot(sound_attack);
			
		offset = transform.position - target.position;
		if (offset.magnitude <= attackDistance) {
			// Apply damage to target
			target.parent.SendMessage ("ApplyDamage", damage);
		}

	}

	//Find Target , Rotation
	public float RotateTowardsPosition (Vector3 targetPos, float rotateSpeed) {                           
		Vector3 relative = transform.InverseTransformPoint(targetPos);
		float angle = Mathf.Atan2(relative.x, relative.z) * Mathf.Rad2Deg;				
				
		// Turning is capped at rotateSpeed degrees per second; the unclamped angle is returned so
		// Move can judge the remaining heading error.
		float maxRotation = rotateSpeed * Time.deltaTime;
		float clampedAngle = Mathf.Clamp(angle, -maxRotation, maxRotation);
		transform.Rotate(0, clampedAngle, 0);
		return angle;
	}

	public IEnumerator ApplyDamage(float damage){
	
		// Hits during death or fade are ignored, so the death sequence runs once.
		if (state == DIE || state == FADE)
			yield break;
		
		if(sound_damage)
        	audio.PlayOneShot(sound_damage);
		if(Time.time > Particle_blow_time + Particle_blow_time_next){
			Instantiate(particle_blow, body_center.transform.position, body_center.transform.rotation);        
			Particle_blow_time = Time.time;
		}	

		hp -= damage;

		if(hp <= 0) {
			if (sound_death)
				audio.PlayOneShot(sound_death);

			state = DIE;
			
			if(event_flag)
			target.parent.gameObject.SendMessage("SetEvent", 1);
			
			
			hp = 0;
			state_loop = false;
			// Removing the controller stops Move's SimpleMove calls.
			Destroy(characterController);
			// Random.Range with int bounds excludes the upper bound, so this picks death-01 or
			// death-02.
			string death_name = "death-0" + Random.Range (1, 3);
			animation.CrossFade (death_name);
			
			yield return new WaitForSeconds (2);	
			// Starts the sinking in FixedUpdate; the body keeps sinking until the respawn wait
			// ends.
			dead_flag = true;
			
			//SKILL DROP
			
			Instantiate(item, item_position.transform.position, item_position.transform.rotation);
			
			yield return new WaitForSeconds (respawn_time);			
			
			dead_flag = false;
			
			
			if(respawn_flag){
			
				
				// A fresh controller replaces the destroyed one before the enemy returns to its
				// starting position.
				InitCharacterController();
			
			
				transform.position = first_position;
				state_loop = true;
				state = FORWARD;
				
				// Restores full hp for the current level before the loop restarts.
				SetLevelToData();
				StartCoroutine(action());
			}			
		}

	}
	
	public void FixedUpdate(){
		if(dead_flag){
			// Sinks 0.3 units per second along the local y axis.
			transform.Translate(0, -0.3f * Time.deltaTime, 0);
		}
	}
	
	public void InitCharacterController(){
		characterController = (CharacterController)gameObject.AddComponent(typeof(CharacterController));
		characterController.height = 0.02f;
		characterController.radius = 0.005f;
		Vector3 center = characterController.center;
		center.y = 0.013f;
		characterController.center = center;

	}
	
	public void SetLevel(int _level){
		level = _level;
		SetLevelToData();
	}
	public void SetwatchDistance(float watchDistance_)
	{
        watchDistance = watchDistance_;
	}

	public void Main()
	{
		characterController = (CharacterController)GetComponent(typeof(CharacterController));
	}
}
