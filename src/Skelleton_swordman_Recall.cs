using UnityEngine;
using System.Collections;

/// <summary>
/// Allied unit that loops Idle, Move and Attack against nearby enemies until ApplyDamage brings hp
/// to zero. State 5 means dead, and every phase returns at once when it sees it.
/// </summary>
[System.Serializable]
public class Skelleton_swordman_Recall : MonoBehaviour
{
	private CharacterController characterController;		// 캐릭터 컨트롤러
	public Transform target;						// 타겟 (공격대상)

	
		
	public int level = 0;
	public float speed = 5;					// 이동 스피드
	public int texture_level = 0;

	private float hp = 100;					// 체력
	private float hp_total = 100;				// 최대 체력
	private float damage = 1;					// 데미지
	public float watchDistance = 5;				// 공격대상 추적 가능 거리
	public float attackDistance = 0.8f;				// 공격 거리
	private float rotateSpeed = 120;				// 회전 속도
	private float idleTime = 1.6f;				// 공격후 다음 공격까지 딜레이 시간
	private int state = 0;					// 유닛의 현재 상황(공격, 대기, 이동 등)을 체크하기 위한 변수

	public ParticleEmitter particle_blow;			// 충돌 파티클
	public Transform body_center;			// 몸 중심 부위
	private bool state_loop = true;
	public GameObject texture_object;
	private bool dead_flag = false;
	private GameObject ui_hp;	

	// effect sound
	public AudioClip sound_attack;
	public AudioClip sound_death;
	public AudioClip sound_damage;


	// particle hit
	private float Particle_blow_time = 0.0f;
	private float Particle_blow_time_next = 0.1f;

	public GameObject item = null;
	public Transform item_position;


	
	public  IEnumerator  Start (){

		// Target and level stats are set only after 3 seconds. Hits taken before then count
		// against the default 100 hp, and SetLevelToData then overwrites hp.
		yield return new WaitForSeconds(3);
		
		// 사운드 이펙트 체크
		if(PlayerPrefs.GetInt("SOUNDEFFECT") != 0) audio.volume = 0;
		else audio.volume = 1;

		// 타겟 설정
		if (!target) target=CheckNearEnemy();

		// 유닛 레벨에 따른 능력치 설정
		SetLevelToData();


		// 유닛 텍스쳐 변경
		texture_object.SendMessage("ChangeTexture", texture_level);
		
		StartCoroutine(action());
		
		ui_hp = GameObject.FindWithTag("UI_ENEMY_HP");
		
		// SET the Platform(PC, IPhone) the speed of enemy
		if(Application.platform == RuntimePlatform.IPhonePlayer) speed *= 0.1f;
	}
	
	/// <summary>
	/// Returns the first "enemy" within 10 units of body_center that still has a
	/// CharacterController. If there is none it falls back to the "Armature" object, which is
	/// followed but never attacked.
	/// </summary>
	public Transform CheckNearEnemy (){
		GameObject[] go;
    	go = GameObject.FindGameObjectsWithTag("enemy"); 
    	foreach(GameObject enemy in go){
    		if((body_center.position - enemy.transform.position).magnitude > 10) continue;
    		// A unit without a CharacterController counts as dead; this class's ApplyDamage
    		// removes its own on death.
    		if((CharacterController)enemy.GetComponent(typeof(CharacterController)) != null){
    			return enemy.transform;
    		}
    	}
    	return GameObject.FindWithTag("Armature").transform;
    	
    }
    
    // 유닛에 새로운 레벨을 강제로 할당
	public void SetLevel(int _level) {
		level = _level;
		SetLevelToData();
	}
	
	public void SetwatchDistance(float watchDistance_) {
		watchDistance = watchDistance_;
	}
	
	// 체력, 공격력 등 유닛의 레벨 데이터 설정
	public virtual void SetLevelToData () {
		// Example: level 2 gives hp 100 + 200 * 0.8 = 260 and damage 10 + 60 = 70. hp_total is
		// reset to the new full value.
		hp = 100 + (level * 100) * 0.8f;
		hp_total = hp;
		damage = 10 + level * 30;
	}
	
	// 행동
	public IEnumerator  action (){
        // 유닛이 파괴되지 않는 한 계속 반복
        while (state_loop) {
        	// Each phase returns early when its preconditions fail, so one pass may do nothing but
        	// Idle.
        	yield return StartCoroutine(Idle());
			yield return StartCoroutine(Move());
			yield return StartCoroutine(Attack());
        }
    }
    
    // 대기
	public IEnumerator  Idle (){
		if(state == 5) yield break;
		// Re-targets while following the Armature or when the current target has lost its
		// CharacterController.
		if(target.gameObject.tag == "Armature" || (CharacterController)target.GetComponent(typeof(CharacterController)) == null) target = CheckNearEnemy();
		

		state = 0;
			
		// 공격(stand_attack) or 대기(stand_idle) 애니메이션을 Crossfade로 재생. 
		Vector3 offset = transform.position - target.position;
		if(offset.magnitude < attackDistance && target.gameObject.tag == "enemy") {
			// Random.Range(0, 15) gives 0..14. 11 to 14 is enraged (4 in 15), 6 to 10 is defence1,
			// and 0 to 5 is defence2.
			int random_value = Random.Range(0, 15);
			if(random_value > 10) {
				animation.CrossFade("enraged");
				yield return new WaitForSeconds(3);
				
				// 대기 후 공격 상태로	
			}
			else if(random_value > 5) {
				animation.CrossFade("defence1");
				state = 4;		
				yield return new WaitForSeconds(1f);
				
			}
			else {
				animation.CrossFade("defence2");
				state = 4;
				yield return new WaitForSeconds(1f);

			}
		}
		else {
			// Random.Range(0, 10) gives 0..9, so Idle1 plays on 6 to 9, 4 times in 10.
			if(Random.Range(0, 10) > 5) animation.CrossFade("Idle1");
			else animation.CrossFade("idle2");	
		}
					
		// 대기 시간 설정. 0.0 ~ 1.0
		while (true) {
			// Polls every 0 to 1 seconds. It leaves when the target loses its CharacterController,
			// comes within watchDistance or attackDistance, or the unit dies.
			yield return new WaitForSeconds(Random.value);
			
			
			//타겟 - 유닛 간의 거리 측정
			if((CharacterController)target.GetComponent(typeof(CharacterController)) == null) {
				break;
			}		
			offset = transform.position - target.position;
			if(offset.magnitude < attackDistance) break;

			if(offset.magnitude < watchDistance) break;
			if(state == 5) {
				break;
			}
		}
	}

	// 이동
	public IEnumerator  Move (){
		if(state == 5) yield break;
		
		Vector3 offset = transform.position - target.position;
		// Stops short of the Armature once inside attackDistance instead of pushing into it.
		if(target.gameObject.tag == "Armature" && offset.magnitude < attackDistance) yield break;
		
		state = 1;

		// 이동 애니메이션 실행
		animation.CrossFade("walk");
		
		// 	타겟의 유닛간의 각도 설정
		float angle = 180;
		float time = 0;
		Vector3 direction;
		while (true) {
			time += Time.deltaTime;
		    //타겟의 방향으로 회전하기
			angle = Mathf.Abs(RotateTowardsPosition(target.position, rotateSpeed));
			// 1 when facing the target, 0 at 90 degrees or more. For example, 45 degrees gives
			// 0.5.
			float move = Mathf.Clamp01((90 - angle) / 90);
			direction = transform.TransformDirection(Vector3.forward * move);
	
			// Apply gravity
			float verticalSpeed = 0;
		    verticalSpeed -= 10 * Time.deltaTime;    
			Vector3 forward =  transform.TransformDirection(Vector3.forward) + new Vector3(0, verticalSpeed, 0);
			// Skipped while characterController is unset; it is assigned only in Main.
			if(characterController) characterController.SimpleMove(direction * speed);

			
			
			// 타겟 - 유닛 간의 거리 측정
			offset = transform.position - target.position;
			
			
			//타겟 - 유닛 간의 거리가 attackDistance 보다 낮거나 watchDistance 보다 크면 상태 변경
			if(offset.magnitude < attackDistance) {
				// Leaves at attack range so Attack can run, or beyond watchDistance so Idle can
				// pick a target again.
				break;
			}
			else if(offset.magnitude > watchDistance) {
				break;
			}			
       		yield return null;
       		// Checked after the frame yield, so a death during that frame ends the chase.
       		if(state == 5) {
				break;
			}
		}
	}
	
	// 공격
	public IEnumerator  Attack (){
		if(state == 5) yield break;
		// Attack only a live, in-range "enemy"; the Armature and units without a controller are
		// skipped.
		if(!target.gameObject.active) yield break;
		if(target.gameObject.tag == "Armature") yield break;
		if((CharacterController)target.GetComponent(typeof(CharacterController)) == null) yield break;
		Vector3 offset = transform.position - target.position;
		if(offset.magnitude > attackDistance) yield break;
		
		
		// State is set before the animation check, so an early exit there still leaves state at 2.
		state = 2;
		if (animation.IsPlaying("attack1") || animation.IsPlaying("attack2") || animation.IsPlaying("attack3")) yield break;
		
		Vector3 relative = transform.InverseTransformPoint(target.position);
		float angle = Mathf.Atan2(relative.x, relative.z) * Mathf.Rad2Deg;
		// Turns to face the target at once, unlike the rate-limited turn in Move.
		transform.Rotate(0, angle, 0);
        
        // 공격 애니메이션을 랜덤으로 실행 (공격 애니메이션이 3가지가 있유)	
		int value_ = Random.Range(0, 15);
		// Same 0..14 roll as Idle. attack1 and attack2 are followed by a 0.8 s wait, attack3 by a
		// 2 s wait.
		if(value_ > 10) animation.PlayQueued("attack1", QueueMode.PlayNow);
		else if(value_ > 5) animation.PlayQueued("attack2", QueueMode.PlayNow);
		else animation.PlayQueued("attack3", QueueMode.PlayNow);
		
		// 사운드
		if(sound_attack) audio.PlayOneShot(sound_attack);
		
		// 공격 후 다음 공격 모션 까지의 대기 시간 설정
		if(value_ > 5) yield return new WaitForSeconds (0.8f) ;
		else yield return new WaitForSeconds (2) ;
		if(state == 5) yield break;
       
       	//타겟 - 유닛 간의 거리 측정
		offset = transform.position - target.position;
		
		//타겟 - 유닛 간의 거리가 attackDistance 보다 작을때 데미지
		if(offset.magnitude <= attackDistance) {
				
			// Damage lands only if the target is still in range after the wait, so stepping away
			// avoids the hit.
			target.SendMessage("ApplyDamage", damage);
		}
	}


	// 유닛 회전 (1)
	public float RotateTowardsPosition (Vector3 targetPos, float rotateSpeed) {
		// Compute relative point and get the angle towards it
		Vector3 relative = transform.InverseTransformPoint(targetPos);	
		// Signed yaw to the target in degrees: 0 is straight ahead and positive is to the right.
		float angle = Mathf.Atan2 (relative.x, relative.z) * Mathf.Rad2Deg;

		// Clamp it with the max rotation speed
		float maxRotation = rotateSpeed * Time.deltaTime;
		// Example: rotateSpeed 120 at 0.02 s per frame caps the turn at 2.4 degrees.
		float clampedAngle  = Mathf.Clamp (angle, -maxRotation, maxRotation);

		// Rotate
		transform.Rotate (0, clampedAngle, 0);
		// The unclamped angle is returned so the caller sees how far the turn still has to go.
		return angle;
	}
	
	// 데미지
	public IEnumerator ApplyDamage (float damage){
		
		// Hits after death are ignored, so the death sequence runs only once.
		if(state == 5) yield break;
		
		if(sound_damage) audio.PlayOneShot(sound_damage);
		
		// 피를 튀는 듯한 충돌 파티클 이펙트
			if (Time.time > Particle_blow_time + Particle_blow_time_next){
					// At most one blood particle every 0.1 s, however many hits land.
					Instantiate(particle_blow, body_center.transform.position, body_center.transform.rotation); 
					Particle_blow_time = Time.time;
				}
		
		// 데미지(총알)만큼 체력 감소
		
		hp -= damage;
		
		if(hp>0){
		
		}
		else {
			if(sound_death) audio.PlayOneShot(sound_death);
			// State 5 stops every phase, and state_loop ends the action loop.
			state = 5;
			hp = 0;
			state_loop = false;
		
			// 사망 애니메이션
			string death_name = "death" + Random.Range(1, 7);
			// Random.Range(1, 7) picks death1 to death6.
			animation.CrossFade(death_name);
			
			// 사망시 캐릭터 컨트롤러 파괴
			Destroy ((CharacterController)GetComponent(typeof(CharacterController)));
			
			// The body lies still for 8 s, sinks for 5 s through FixedUpdate, and is then
			// destroyed.
			yield return new WaitForSeconds(8);
			dead_flag = true;
			yield return new WaitForSeconds(5);
			dead_flag = false;
			Destroy(gameObject);

		}
	}
	
	public virtual void FixedUpdate() {
		// Sinks at 0.1 units per second, about 0.5 units over the 5 s.
		if(dead_flag) transform.Translate(0, -0.1f * Time.deltaTime, 0);
	}

	public virtual void Main() {
		characterController = (CharacterController)GetComponent(typeof(CharacterController));
		
	}
}
