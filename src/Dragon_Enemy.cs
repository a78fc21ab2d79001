/*
 * Drives an enemy dragon that chases and strikes the object tagged Armature. SetDragon_Fly plays a
 * timed wake-up sequence and then starts action, a coroutine loop that runs Idle, Move and Attack
 * one after another, using the distances to the target to decide when each hands over. Each of
 * these checks state and stops once it is 5. Update separately cycles fire breathing and, after
 * death, lets the body fall until grounded. ApplyDamage lowers hp and, at zero, sets the flags
 * that end the loop, the fire and the fall.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Dragon_Enemy : MonoBehaviour
{
    public bool event_flag;
    public bool respawn_flag = true;

    private Transform target;
    private DragonController target_script;
    public  int  level;
    public float speed   = 50.0f;
    public int texture_level;
    private float hp     = 100.0f;
    public  float hp_total = 100.0f;
    public  float damage = 1.0f;
    public  float watchDistance  = 5.0f;
    public float attackDistance = 0.8f;
    public float rotateSpeed = 120.0f;

    public float idleTime    = 1.6f;
    private int state;

    public ParticleEmitter particle_blow;
    public Transform body_center;

    // state determination
    private bool state_loop    = true;

    private Vector3 first_position;

    public int respawn_time = 10;
    public GameObject texture_object;
    private bool dead_flag=false;

    private GameObject ui_hp;
    public  ParticleEmitter particle_fire;
    private CharacterController controller;
    private bool dragon_ground_flag;
    private bool attack_flag;
    private bool position_flag=false;

    private bool fire_flag = false;
    private float fire_time;
    private float fire_time_next = 3.0f;
    private float fire_attack_time = 1.0f;

    private bool death_flag= false;
    private bool update_flag = false;

    public AudioClip sound_dragon_fire;
    public AudioClip sound_hit_body;
    public AudioClip sound_death;
    public AudioClip sound_dragon_attack;

    private float Particle_blow_time;
    private float Particle_blow_time_next = 3.0f;

    public GameObject main_camera;
    public GameObject sub_camera;

    // Use this for initialization
    // main flow
    public virtual void Start()
    {

        // Start needs an object tagged Armature in the scene; Attack sends its damage to this
        // target's parent, not to the target itself.
        target         = GameObject.FindWithTag("Armature").transform;

        controller     = (CharacterController)GetComponent(typeof(CharacterController));
        target_script  = (DragonController)target.GetComponent(typeof(DragonController));

        // The dragon begins on the ground, so the controller gets the lower ground center.
        dragon_ground_flag = true;
        SetCharacterControllerCenter(dragon_ground_flag);


        hp = hp_total;
        ui_hp = GameObject.FindWithTag("UI_ENEMY_HP");

    }

    public virtual void Update()
    {
        // Nothing below runs until Attack has first set attack_flag, and update_flag stops Update
        // for good once the dead body has landed.
        if (update_flag || attack_flag==false) return;

        if (death_flag)
        {
            // The fall speed is -80 * deltaTime and is scaled by deltaTime again, so at 60 fps
            // each frame drops about 0.022 units.
            if (controller.isGrounded == false)
            {
                Vector3 cubeGravity = new Vector3(0, -80 * Time.deltaTime, 0);
                controller.Move(cubeGravity * Time.deltaTime);
            }
            else
            {
                // Once grounded, the controller is removed and update_flag keeps later frames from
                // touching the destroyed component.
                update_flag = true;
                Destroy((CharacterController)GetComponent(typeof(CharacterController)));

            }
            return;
        }

        // attack use fire

        if (fire_flag == false)
        {
            // Fire cycles 1 s on (fire_attack_time) and 3 s off (fire_time_next); since fire_time
            // starts at 0, the first burst begins on the first running Update after 3 s of game
            // time.
            if (Time.time > fire_time + fire_time_next)
            {
                fire_flag = true;
                fire_time = Time.time;
                if (particle_fire)
                    particle_fire.gameObject.particleEmitter.emit = true;
                if (sound_dragon_fire)
                    audio.PlayOneShot(sound_dragon_fire);
            }
        }
        else
        {
            if (fire_time + fire_attack_time < Time.time)
            {
                fire_flag = false;
                fire_time = Time.time;
                if (particle_fire)
                    particle_fire.gameObject.particleEmitter.emit = false;
            }

        }
    }

    /// <summary>
    /// Each step is awaited, so only one of Idle, Move and Attack drives the dragon at a time; the
    /// loop ends when ApplyDamage clears state_loop.
    /// </summary>
    public virtual IEnumerator action()
    {
        while (state_loop)
        {
            yield return StartCoroutine(Idle());

            yield return StartCoroutine(Move());

            yield return StartCoroutine(Attack());
        }
    }

    public virtual IEnumerator Idle()
    {
        if (state == 5) yield break;

        state = 0;  // IDLE
        if (dragon_ground_flag)
            animation.CrossFade("idle-ground");
        else
            animation.CrossFade("Idle");

        // Polls at random 0 to 1 s intervals. Within attackDistance it lingers idleTime plus up to
        // 1 s more before handing over; within watchDistance it hands over at once; farther away
        // it stays idle until attack_flag is set.
        while (true)
        {
            yield return new WaitForSeconds(UnityEngine.Random.value);

            // Idle need until dragon stop
            if( attack_flag == true ) yield break;

            Vector3 offset = transform.position - target.position;
            
            if (offset.magnitude < attackDistance)
            {
                yield return new WaitForSeconds(idleTime + UnityEngine.Random.value);
                yield break;
            }

            if (offset.magnitude < watchDistance)
                yield break;

            if (state == 5)
            {
                break;
            }
        }

    }

    public virtual IEnumerator Move()
    {
        if (state == 5) yield break;

        state = 1;  // MOVE

        if( dragon_ground_flag == true )
            animation.CrossFade("walk-1");
        else
            animation.CrossFade("fly_forward");

        // Each frame turns toward the target and steps; the loop ends when the target is within
        // attackDistance or beyond watchDistance, so Attack then finds a close target or skips.
        float angle = 180F;
        float time = 0;


        Vector3 direction = new Vector3();

        while (true)
        {
            Vector3 offset = transform.position - target.position;

            if (offset.magnitude < attackDistance)
                yield break;

            if (watchDistance < offset.magnitude)
                yield break;

            
            time += Time.deltaTime;

            angle = Mathf.Abs(RotateTowardsPosition(target.position , rotateSpeed));
            // Forward speed falls with heading error: 0° gives 1, 45° gives 0.5, and 90° or more
            // gives 0, so the dragon turns in place.
            float move = Mathf.Clamp01 ((90 - angle)/90);
            // When flying, the dragon climbs or sinks at 100 * deltaTime toward the target's
            // height and stops adjusting within 0.01 units.
            float verticalSpeed = 0;

            // if dragon is non-ground
            if (dragon_ground_flag==false)
            {
                

                // get at the same height
                if (Mathf.Abs(transform.position.y - target.position.y) >= 0.01f)
                {
                    // dragon's target and dragon's height is different

                    if (transform.position.y < target.position.y)
                        // if dragon is under the target
                        verticalSpeed += 100 * Time.deltaTime;
                    else if (transform.position.y > target.position.y)
                        // if dragon is above the target
                        verticalSpeed -= 100 * Time.deltaTime;
                    else
                        // else
                        verticalSpeed = 0;
                }

            }
            else
            {
                // On the ground a constant downward push keeps the controller pressed to the
                // floor; like the forward part it is then multiplied by deltaTime and speed.
                verticalSpeed -= 100 * Time.deltaTime;
            }

            // At speed 50 and 60 fps the forward step is at most about 0.83 units per frame, less
            // while the dragon still turns toward the target.
            Vector3 forward = transform.TransformDirection(Vector3.forward) * move + new Vector3(0, verticalSpeed, 0);
            // apply gravity
            // this is method for using OnControllerColliderHit
            controller.Move(forward * Time.deltaTime * speed);


            // One step per frame; the death check comes after the yield, so a kill during the
            // frame ends the chase.
            yield return null;


            if (state == 5) {
                break;
            }

        }
    }

    public virtual IEnumerator Attack()
    {
        if (state == 5) yield break;

        // Set before the range check, so the first Attack call turns on fire breathing in Update
        // even when the target is out of reach.
        attack_flag = true;

        Vector3 offset = transform.position - target.position;

        if (offset.magnitude > attackDistance)
            yield break;

        state = 2; // attack

        if (dragon_ground_flag == true)
        {
            // An attack clip that is still playing means a swing is in progress, so this call
            // leaves it alone.
            if (animation.IsPlaying("attack-ground-1") == true || 
                animation.IsPlaying("attack-ground-2") == true)
                yield break;
        }
        else
        {
            if (animation.IsPlaying("attack-2") == true ||
                animation.IsPlaying("attack-3") == true ||
                animation.IsPlaying("attack-5") == true)
                yield break;
        }


        // Unlike the clamped turn in Move, the dragon snaps fully to face the target here.
        Vector3 relative = transform.InverseTransformPoint(target.position);
        float angle = Mathf.Atan2 (relative.x, relative.z) * Mathf.Rad2Deg;

        transform.Rotate(0, angle, 0);

        if (dragon_ground_flag == true)
        {
            if (Random.value > 0.5f)
                animation.PlayQueued("attack-ground-1",QueueMode.PlayNow);
            else
                animation.PlayQueued("attack-ground-2",QueueMode.PlayNow);
        }
        else
        {
            // The int Range gives 0 to 14: 11 to 14 pick attack-2 (4 of 15), 6 to 10 pick attack-3
            // (5 of 15), and 0 to 5 pick attack-5 (6 of 15).
            int value_  = UnityEngine.Random.Range(0,15);
            
            if( value_ > 10 )
                animation.PlayQueued("attack-2",QueueMode.PlayNow);
            else if ( value_ > 5 )
                animation.PlayQueued("attack-3",QueueMode.PlayNow);
            else
                animation.PlayQueued("attack-5",QueueMode.PlayNow);


        }

        if(sound_dragon_attack) audio.PlayOneShot(sound_dragon_attack);

        // Damage lands 0.8 s after the clip starts, and only if the dragon still lives and the
        // target is still in range, so stepping away avoids it.
        yield return new WaitForSeconds( 0.8f);
        if (state == 5) yield break;


        // cal offset after 0.8 second ;; 
        offset = transform.position - target.position;
        if (offset.magnitude <= attackDistance)
        {
            // The hit goes to the target's parent, which has to handle ApplyDamage.
            target.parent.SendMessage("ApplyDamage", damage);
        }



        // Waits out the swing, ending when the target leaves range, every attack clip has stopped,
        // or the dragon has died.
        while (true)
        {

            // cal offset after 0.8 second ;; 
            offset = transform.position - target.position;

            if (offset.magnitude > attackDistance)
            {
                break;
            }


            yield return null;

            // Idle need until dragon stop
            if (dragon_ground_flag)
            {
                if (animation.IsPlaying("attack-ground-1") == false &&
                    animation.IsPlaying("attack-ground-2") == false)
                    break;
            }
            else
            {
                if (animation.IsPlaying("attack-2") == false &&
                    animation.IsPlaying("attack-3") == false &&
                    animation.IsPlaying("attack-5") == false)
                    break;
            }

            if (state == 5) {
                break;
            }

        }
    }

    /// <summary>
    /// Returns the full signed yaw to the target, positive to the right, but turns by at most
    /// rotateSpeed * deltaTime; at 120 and 60 fps that is 2° per frame, so a target 30° off takes
    /// 15 frames to face.
    /// </summary>
    public virtual float RotateTowardsPosition(Vector3 targetPos , float rotateSpeed)
    {
        Vector3 relative = transform.InverseTransformPoint(targetPos);
        float angle = Mathf.Atan2(relative.x, relative.z) * Mathf.Rad2Deg;
        float maxRotation = rotateSpeed * Time.deltaTime;
        float clampedAngle = Mathf.Clamp(angle, -maxRotation, maxRotation);

        transform.Rotate(0, clampedAngle, 0);
        return angle;
    }

    public virtual void ApplyDamage(float damage)
    {
        // Hits after death are ignored.
        if (state == 5 || state ==4)
            return;

        if (sound_hit_body) audio.PlayOneShot(sound_hit_body);

        // Blow particles spawn at most once every 3 s, but every hit still costs hp.
        if (Time.time > Particle_blow_time + Particle_blow_time_next)
        {
            Instantiate(particle_blow, body_center.transform.position, body_center.transform.rotation);
            Particle_blow_time = Time.time;
        }

        hp       -= damage;
        if( hp <= 0)
        {
            if (sound_death) audio.PlayOneShot(sound_death);
            // State 5 makes Idle, Move and Attack stop at their next check, state_loop ends
            // action, and death_flag switches Update to the fall.
            state           = 5;
            hp              = 0;
            state_loop      = false;
            death_flag      = true;
            if (particle_fire)
                particle_fire.gameObject.particleEmitter.emit = false;
            string tmp = null;
            // Random.Range with ints excludes its maximum, so this is always death-ground-1.
            tmp = "death-ground-" + Random.Range(1, 2);

            dragon_ground_flag = true;

            animation.CrossFade(tmp);

            if( event_flag == true )
                GameObject.FindWithTag("Player").gameObject.SendMessage("SetEvent",1);
        }
    }

    /// <summary>
    /// Flying uses a higher, farther-forward controller center (y 1.3) than ground mode (y 0.53).
    /// </summary>
    public virtual void SetCharacterControllerCenter(bool flag)
    {
        // change character controller height
        // read document
        if (flag == false)
            controller.center  = new Vector3(0, 1.3f, 0.3f);
        else
            controller.center  = new Vector3(0, 0.53f, 0.232918f);
    }

    /// <summary>
    /// Plays a timed wake-up and flight sequence of 12 s in all, then starts SetEvent and action so
    /// that they run side by side.
    /// </summary>
    public virtual IEnumerator SetDragon_Fly()
    {

        animation.CrossFade("sleep");
        yield return new WaitForSeconds(1);
        animation.CrossFade("wake up");
        yield return new WaitForSeconds(2);
        animation.CrossFade("fly start");
        yield return new WaitForSeconds(3);
        animation.CrossFade("Idle");
        yield return new WaitForSeconds(3);
        animation.CrossFade("fly end");
        yield return new WaitForSeconds(3);
        animation.CrossFade("idle-ground");

        StartCoroutine(SetEvent());
        StartCoroutine(action());
    }

    public virtual IEnumerator SetEvent()
    {
        // Needs an object tagged FadeInOut; the swap from sub_camera to main_camera happens during
        // the 2 s after fadeOut, before fadeIn.
        GameObject fadeInOut = GameObject.FindWithTag("FadeInOut");
        fadeInOut.SendMessage("fadeOut");
        yield return new WaitForSeconds(2);

        
        sub_camera.GetComponent<Camera>().enabled = false;
        main_camera.GetComponent<Camera>().enabled = true;

        FatHeroController.key_flag = false;

        fadeInOut.SendMessage("fadeIn");


    }

}
