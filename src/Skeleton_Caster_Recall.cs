/*
 * Drives a spell-casting enemy that picks a target, then repeats idle, move and attack coroutines
 * until it dies. Start records the spawn position, scales stats from level, asks texture_object to
 * swap its skin and launches the action loop. The coroutines and ApplyDamage share the state
 * field: 5 marks death and makes every phase quit, and 4 marks a defensive pose during which hits
 * are ignored. Attacks spawn a magic projectile, push it toward the target's Bip01 child and hand
 * it the damage value through SendMessage.
 */
using System;
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Skeleton_Caster_Recall : MonoBehaviour
{
    private CharacterController characterController;

    public bool respawn_flag = true;
    public Transform target;

    public int level = 0;
    public float speed = 50;

    public int texture_level = 0;
    private float hp = 100;
    private float hp_total = 100;
    private float damage = 1;

    public float watchDistance = 5.0f;
    public float attackDistance = 0.8f;
    public float rotateSpeed = 120.0f;
    public float idleTime = 1.6f;

    /// <summary>
    /// 0 idle, 1 moving, 2 attacking, 4 defending, 5 dead; a value stays set until a later phase
    /// overwrites it.
    /// </summary>
    private int state = 0;

    public ParticleEmitter particle_blow;

    public Transform body_center;

    private bool state_loop = true;

    private Vector3 first_position;

    public int respawn_time = 20;

    public GameObject texture_object;

    public GameObject magic;
    public Transform magic_position;

    private bool dead_flag;

    GameObject ui_hp;
    public AudioClip sound_death;
    public AudioClip sound_damage;
    public AudioClip sound_attack;

    float Particle_blow_time;
    float Particle_blow_time_next = 3.0f;

    /// <summary>
    /// Caches the controller; Move skips SimpleMove and InitCharacterController needs it while it
    /// is unset.
    /// </summary>
    public virtual void Main() {        characterController = (CharacterController)GetComponent(typeof(CharacterController));    }

    public virtual void Start()
    {
        // A nonzero SOUNDEFFECT preference mutes this unit.
        if(PlayerPrefs.GetInt("SOUNDEFFECT")!=0) audio.volume = 0;
        else audio.volume=1.0f;

        // Only searches when no target was assigned beforehand.
        if(!target) target = CheckNearEnemy();

        first_position = transform.position;
        
        SetLevelToData();
        
        texture_object.SendMessage("ChangeTexture",texture_level);
        
        StartCoroutine(action());
        
        ui_hp = GameObject.FindWithTag("UI_ENEMY_HP");
                
        // Walking speed drops to a tenth on iPhone builds.
        if(Application.platform == RuntimePlatform.IPhonePlayer) speed *= 0.1f;
    }

    /// <summary>
    /// Returns the first enemy-tagged object, in search order rather than by nearness, that is
    /// within 10 units of body_center and still has a CharacterController; if none qualifies it
    /// falls back to the Armature-tagged object.
    /// </summary>
    public virtual Transform CheckNearEnemy()
    {
        GameObject[] enemys = null;        
        enemys = GameObject.FindGameObjectsWithTag("enemy");
        
		foreach(var enemy in enemys) 
        {
            Vector3 relative = body_center.position - enemy.transform.position;
            
            if(relative.magnitude>10) continue;
            // Dead units have their controller destroyed in ApplyDamage, so this skips corpses.
            if((CharacterController)enemy.GetComponent(typeof(CharacterController))==null) continue;
            return enemy.transform;
        }    
        
        return GameObject.FindWithTag("Armature").transform;
	}



    public virtual IEnumerator action()
    {    
        // Cleared on death, ending the loop once the current phase returns.
        while(state_loop)
        {
            yield return StartCoroutine(Idle());              
            yield return StartCoroutine(Move());  
            yield return StartCoroutine(Attack());                        

        }
     
    }
 
    public virtual void SetLevelToData()
    {        
        // Level 2 gives hp 100+2*100*0.8 = 260 and damage 10+2*30 = 70; hp is refilled on every
        // call.
        hp = 100 + level*100*0.8f;
        hp_total = hp;
        damage = 10 + level*30;
    }

    public virtual IEnumerator Idle()
    {
        if(state==5) yield break;
        // Re-targets when parked on the Armature fallback or when the target has died.
        if(target.gameObject.tag=="Armature" || (CharacterController)target.GetComponent(typeof(CharacterController))==null) target = CheckNearEnemy();
     
        state = 0;
        Vector3 offset = transform.position - target.position;
     
        if(offset.magnitude < attackDistance && target.gameObject.tag=="enemy")
        {
            // Range(0,15) yields 0 to 14: 11–14 enrage for 3 s, 6–10 and 0–5 raise a guard for 1
            // s, setting state 4 so ApplyDamage ignores hits.
            int random_value = UnityEngine.Random.Range(0,15);
            if(random_value>5+5)
            {
               animation.CrossFade("enraged");        
               yield return new WaitForSeconds(3); 
            }
            else if(random_value>5)
            {
               animation.CrossFade("defence1");  
               state = 4;      
               yield return new WaitForSeconds(1); 
            }
            else 
            {
               animation.CrossFade("defence2");        
               state = 4;
               yield return new WaitForSeconds(1f); 
            }            
        }   
        else
        {   
            // Values 6 to 9 out of 0 to 9 pick Idle1, the rest idle2.
            if(UnityEngine.Random.Range(0,10)>5) animation.CrossFade("Idle1");
            else animation.CrossFade("idle2");
        }
        
        for(;;)
        {              
            // Polls at random intervals of up to one second until the target dies or comes within
            // watchDistance.
            yield return new WaitForSeconds(UnityEngine.Random.value);
                  
            if((CharacterController)target.GetComponent(typeof(CharacterController))==null)
            {
                break;
            }
            
            offset = transform.position - target.position;
            if(offset.magnitude < attackDistance) yield break;
            if(offset.magnitude<watchDistance) yield break;
            if(state==5) break;
        }
    }
    public virtual IEnumerator Move()
    {
        if(state==5) yield break;
        Vector3 offset = transform.position - target.position;
        
        
        // Stays put when already beside the Armature fallback, since Attack refuses that target.
        if(target.gameObject.tag=="Armature" &&  offset.magnitude < attackDistance ) yield break;


        state = 1;
        
        animation.CrossFade("walk3-axes");

       
        float angle = 180.0f;
        
        float time=0;
        Vector3 direction = new Vector3();
        for(;;) 
        {
            
        
            time += Time.deltaTime;             
            angle = Mathf.Abs( RotateTowardsPosition(target.position , rotateSpeed) );       
            
            // Walks only when facing roughly toward the target: 0° gives full speed, 45° half, and
            // 90° or more none, so it turns in place first.
            float move = Mathf.Clamp01( (90 - angle) / 90);
    

            direction = transform.TransformDirection(Vector3.forward * move);
    
            float verticalSpeed  = 0.0f;
            verticalSpeed -= 10.0f*Time.deltaTime;
            Vector3 forward  = transform.TransformDirection(Vector3.forward) + new Vector3(0, verticalSpeed, 0);
  
            // The velocity is speed units per second, scaled by the facing factor.
            if(characterController) characterController.SimpleMove(direction * speed );  
            
            offset = transform.position - target.position;
            // Leaving watchDistance also ends the approach, handing control back through Attack to
            // Idle.
            if(offset.magnitude < attackDistance || offset.magnitude> watchDistance) yield break;

            yield return null; 
            if(state==5) break;
        }       
    }
    public virtual IEnumerator Attack()
    {
        if(state==5) yield break;
        // Each guard ends the attack without a cast: inactive, fallback, dead or out-of-range
        // targets.
        if(target.gameObject.active == false) yield break;
        if(target.gameObject.tag=="Armature") yield break;
        if((CharacterController)target.GetComponent(typeof(CharacterController))==null ) yield break;
        
        Vector3 offset = transform.position - target.position;

        if(offset.magnitude > attackDistance) yield break;

        
        state = 2;
        

        // Avoids restarting the cast while the previous one is still playing.
        if(animation.IsPlaying("spellcast-3") ) yield break;
        
        animation.PlayQueued("spellcast-3" , QueueMode.PlayNow);
        
        if(sound_attack) audio.PlayOneShot(sound_attack);
        
        Vector3 relative = transform.InverseTransformPoint(target.position);
        // Converts radians to degrees; unlike RotateTowardsPosition this turn is unclamped,
        // snapping to face the target.
        float angle = Mathf.Atan2(relative.x, relative.z) * 57.29578f;
        transform.Rotate(0, angle, 0);

        Transform taget_bip01 = target.Find("Bip01");
        
        // The aim is fixed before the 0.8 s wind-up, so the projectile heads where Bip01 was when
        // casting began.
        Vector3 direction = (taget_bip01.transform.position - magic_position.transform.position).normalized;  //dir.

        yield return new WaitForSeconds(0.8f);
        if(state==5) yield break;
        
        GameObject magic_object = (GameObject)Instantiate(magic, magic_position.transform.position, transform.rotation);
        
        // A single ForceMode.Force push of 300 along the aim.
        magic_object.rigidbody.AddForce(direction * 300 , ForceMode.Force);
        magic_object.SendMessage("SetDamage",damage);

    }





    /// <summary>
    /// Turns by at most rotateSpeed*deltaTime and returns the full signed angle: with 120 and 0.02
    /// s, a target 30° right turns 2.4° and returns 30.
    /// </summary>
    public virtual float RotateTowardsPosition(Vector3  targetPos, float  rotateSpeed)
    {
        Vector3 relative = transform.InverseTransformPoint(targetPos);
        float angle = Mathf.Atan2(relative.x, relative.z) * 57.29578f;
        
        float maxRotation = rotateSpeed * Time.deltaTime;
        
        float clampedAngle = Mathf.Clamp(angle, -maxRotation, maxRotation);  
        
       
   
        transform.Rotate(0, clampedAngle, 0);
        
        return angle;
    }


    public virtual IEnumerator ApplyDamage(float damage)
    {
        // Hits are ignored once dead or while guarding.
        if(state == 5 || state == 4) yield break;
   
        if(sound_damage) audio.PlayOneShot(sound_damage);
        
        
        // The hit particle spawns at most once per 3 s; the timer starts at 0, so hits in the
        // first 3 s of play spawn none.
        if(Time.time > Particle_blow_time + Particle_blow_time_next )
        {
            Instantiate(particle_blow,body_center.transform.position,body_center.transform.rotation);  
            Particle_blow_time = Time.time;  
        }

        hp -= damage;   

        if(hp<=0)
        {
        	if(sound_death)
			{
	        	audio.Stop();
				audio.PlayOneShot(sound_death);
			}
            
            state = 5;
            hp = 0;
            state_loop = false;
            
            // Range(1,7) picks death1 through death6.
            string death_name = "death" + UnityEngine.Random.Range(1,7);
            animation.CrossFade(death_name);

            // Removing the controller marks this unit dead for CheckNearEnemy, Idle and Attack of
            // other units.
            Destroy((CharacterController)GetComponent(typeof(CharacterController)));
            
            yield return new WaitForSeconds(2);
            
            dead_flag = true;
            
            // The corpse sinks from 2 s after death for respawn_time seconds, about 2 units at the
            // default 20, before being destroyed.
            yield return new WaitForSeconds(respawn_time);
            dead_flag = false;
            
        
            Destroy(gameObject);
        }
    }   
    
    public virtual void FixedUpdate()
    {
        // Inside FixedUpdate deltaTime is the fixed step, so the corpse sinks 0.1 units per
        // second.
        if(dead_flag) transform.Translate( 0 , -0.1f * Time.deltaTime , 0 );
    }
    
    
            
    /// <summary>
    /// Shrinks the cached controller's capsule; only the centre's y component is changed.
    /// </summary>
    public virtual void InitCharacterController()
    {
        characterController.height = 0.02f;  
        characterController.radius = 0.005f;
        
        Vector3 center = characterController.center;
        center.y = 0.013f;
        characterController.center = center;
        
    }

    /// <summary>
    /// Recomputes stats, which also restores hp to full.
    /// </summary>
    public virtual void SetLevel(int _level)
    {
        level = _level;
        SetLevelToData();

    }

    public virtual void SetwatchDistance(float watchDistance_)
    {
        watchDistance = watchDistance_;
    }



}
