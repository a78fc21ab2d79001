/*
 * Drives a melee enemy that repeats idle, approach and attack phases against a target and dies
 * once damage brings its hit points to zero. Start sets volume, target, level-based stats and
 * texture, then either starts the action loop or removes the CharacterController so the enemy
 * waits for SetAction. The action coroutine yields to each phase coroutine in turn, and they share
 * the state field: the value 5, set in ApplyDamage, makes every phase return early. After death,
 * FixedUpdate sinks the body while dead_flag is set, and then the object is destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class Skeleton_Axeman : MonoBehaviour
{
    public bool event_flag;
    public bool start_action_flag = true;
    CharacterController characterController;
    public Transform target;
    public int level = 0;
    public float speed = 5f;
    public int texture_level = 0;
    float hp = 100f;
    float hp_total = 100f;
    float damage = 1f;
    public float watchDistance = 5f;
    public float attackDistance = 0.8f;
    float rotateSpeed = 120f;
    float idleTime = 1.6f;
    /// <summary>
    /// Values used: 0 idle, 1 moving, 2 attacking, 4 defending, 5 dead.
    /// </summary>
    int state;
    public ParticleEmitter particle_blow;
    public Transform body_center;
    bool state_loop = true;
    Vector3 first_position;
    public GameObject texture_object;
    bool dead_flag;
    GameObject ui_hp;
    public AudioClip sound_attack, sound_death, sound_damage;
    /// <summary>
    /// Time of the last hit particle spawn and the minimum gap before another, so hits closer
    /// together than 0.1 s share one burst.
    /// </summary>
    float Particle_blow_time = 0,
        Particle_blow_time_next = 0.1f;
    public GameObject item;
    public Transform item_position;

    void Start()
    {
        // A nonzero stored setting mutes this enemy; zero or a missing key gives full volume.
        if (PlayerPrefs.GetInt("SOUNDEFFECT") != 0)
            audio.volume = 0;
        else
            audio.volume = 1f;
        // Falls back to the object tagged Armature; Attack later sends damage to that object's
        // parent.
        if (!target)
            target = GameObject.FindWithTag("Armature").transform;
        first_position = transform.position;
        SetLevelToData();
        texture_object.SendMessage("ChangeTexture", texture_level);
        // With the action loop off, the controller is removed; SetAction later adds a small new
        // one and starts the loop.
        if (start_action_flag) {
            StartCoroutine(action());
        } else {
            Destroy(GetComponent(typeof(CharacterController)) as CharacterController);
        }
        ui_hp = GameObject.FindWithTag("UI_ENEMY_HP");
        // Android enemies move at 80% speed, for example 5 becomes 4.
        if (Application.platform == RuntimePlatform.Android) speed *= 0.8f;
    }
    IEnumerator action()
    {
        // Phases run strictly in order; after death clears state_loop, the loop ends once the
        // current phase returns.
        while (state_loop) {
            yield return StartCoroutine(Idle());
            yield return StartCoroutine(Move());
            yield return StartCoroutine(Attack());
        }
    }
    public void SetLevelToData()
    {
        // Example: level 2 gives hp 100 + 200 * 0.8 = 260 and damage 10 + 60 = 70; hp_total keeps
        // the full value.
        hp = 100 + (level*100)*0.8f;
        hp_total = hp;
        damage = 10 + level*30;
    }
    IEnumerator Idle()
    {
        if (state == 5) yield break;
        state = 0;
        Vector3 offset = transform.position - target.position;
        // Close up, an int from 0 to 14 chooses: 11 to 14 enraged for 3 s, 6 to 10 defence1, 0 to
        // 5 defence2, each defence lasting 1 s with state 4.
        if (offset.magnitude < attackDistance) {
            int random_value = UnityEngine.Random.Range(0, 15);
            if (random_value > 10) {
                animation.CrossFade("enraged");
                yield return new WaitForSeconds(3);
            } else if (random_value > 5) {
                animation.CrossFade("defence1");
                state = 4;
                yield return new WaitForSeconds(1);
            } else {
                animation.CrossFade("defence2");
                state = 4;
                yield return new WaitForSeconds(1);
            }
        } else {
            // Range gives 0 to 9, so 6 to 9 picks Idle1 and 0 to 5 picks idle2.
            if (UnityEngine.Random.Range(0, 10) > 5)
                animation.CrossFade("Idle1");
            else
                animation.CrossFade("idle2");
        }
        // Polls at random intervals under one second until the target comes within attack or watch
        // range, or the enemy dies.
        for (;;) {
            yield return new WaitForSeconds(UnityEngine.Random.value);
            offset = transform.position - target.position;
            if (offset.magnitude < attackDistance)
                break;
            if (offset.magnitude < watchDistance)
                break;
            if (state == 5)
            {
                break;
            }
        }
    }
    IEnumerator Move()
    {
        if (state == 5) yield break;
        state = 1;
        animation.CrossFade("walk4-axes");
        float angle = 180;
        float time = 0;
        Vector3 direction = new Vector3();
        for (;;) {
            time += Time.deltaTime;
            angle = Mathf.Abs(RotateTowardsPosition(target.position, rotateSpeed));
            // Forward drive scales with facing: zero at 90 degrees or more off, full when facing;
            // 45 degrees gives 0.5.
            float move = Mathf.Clamp01((90 - angle) / 90);
            direction = transform.TransformDirection(Vector3.forward * move);
            float verticalSpeed = 0;
            verticalSpeed -= 10 * Time.deltaTime;
            Vector3 forward = transform.TransformDirection(Vector3.forward) + new Vector3(0, verticalSpeed, 0);
            // SimpleMove takes a speed per second and applies gravity itself; with no controller
            // the enemy only turns.
            if (characterController)
                characterController.SimpleMove(direction * speed);
            Vector3 offset = transform.position - target.position;
            // Close enough goes on to Attack; beyond watch range falls back to Idle on the next
            // loop pass.
            if (offset.magnitude < attackDistance)
                break;
            if (offset.magnitude > watchDistance)
                break;
            yield return null;
            if (state == 5)
            {
                break;
            }
        }
    }
    IEnumerator Attack()
    {
        if (state == 5) yield break;
        Vector3 offset = transform.position - target.position;
        if (offset.magnitude > attackDistance) yield break;
        state = 2;
        // If a swing is still playing, this phase ends with no new attack and the loop returns to
        // Idle.
        if (animation.IsPlaying("axes_atack1") || animation.IsPlaying("axes_atack2")) yield break;
        
        // Turns fully toward the target at once, unlike the rate-limited turn in Move.
        Vector3 relative = transform.InverseTransformPoint(target.position);
        float angle = Mathf.Atan2(relative.x, relative.z) * Mathf.Rad2Deg;
        transform.Rotate(0, angle, 0);
        
        int value_ = UnityEngine.Random.Range(0, 15);
        if (UnityEngine.Random.value > 0.5f)
            animation.PlayQueued("axes_atack1", QueueMode.PlayNow);
        else
            animation.PlayQueued("axes_atack2", QueueMode.PlayNow);
        if (sound_attack)
            audio.PlayOneShot(sound_attack);
        // Damage lands 0.8 s after the swing only if the target is still within reach, so stepping
        // away avoids it.
        yield return new WaitForSeconds(0.8f);
        if (state == 5) yield break;
        offset = transform.position - target.position;
        if (offset.magnitude <= attackDistance)
        {
            target.parent.SendMessage("ApplyDamage", damage);
        }
    }
    /// <summary>
    /// Returns the full signed yaw to the target in degrees but turns at most rotateSpeed *
    /// deltaTime; at 120 degrees per second and 0.02 s that caps the turn at 2.4 degrees.
    /// </summary>
    float RotateTowardsPosition(Vector3 targetPos, float rotateSpeed)
    {
        Vector3 relative = transform.InverseTransformPoint(targetPos);
        float angle = Mathf.Atan2(relative.x, relative.z) * Mathf.Rad2Deg;
        float maxRotation = rotateSpeed * Time.deltaTime;
        float clampedAngle = Mathf.Clamp(angle, -maxRotation, maxRotation);
        transform.Rotate(0, clampedAngle, 0);
        return angle;
    }
    IEnumerator ApplyDamage(float damage)
    {
        if (state == 5) yield break;
        if (sound_damage)
            audio.PlayOneShot(sound_damage);
        if (Time.time > Particle_blow_time + Particle_blow_time_next) {
            Instantiate(particle_blow, body_center.transform.position, body_center.transform.rotation);
            Particle_blow_time = Time.time;
        }
        hp -= damage;
		if(Application.platform==RuntimePlatform.IPhonePlayer) iPhoneUtils.Vibrate();
        // Death sets state 5 so phases and later hits return early, spawns the item, waits 8 s,
        // sinks for 5 s, then destroys the object.
        if (hp <= 0) {
            if (sound_death)
                audio.PlayOneShot(sound_death);
            state = 5;
            if (event_flag)
                GameObject.Find("FatHero").gameObject.SendMessage("SetEvent", 1);
        
            hp = 0;
            state_loop = false;
            // The int range 1 to 6 selects death1 through death6.
            string death_name = "death" + UnityEngine.Random.Range(1, 7);
            animation.CrossFade(death_name);
            Destroy(GetComponent(typeof(CharacterController)) as CharacterController);
        
            Instantiate(item, item_position.transform.position, item_position.transform.rotation);
            yield return new WaitForSeconds(8);
            dead_flag = true;
            yield return new WaitForSeconds(5);
            dead_flag = false;
            Destroy(gameObject);
        }
    }
    void FixedUpdate()
    {
        if (dead_flag) {
            // Sinks 0.1 units per second.
            transform.Translate(0, -0.1f * Time.deltaTime, 0);
        }
    }
    /// <summary>
    /// Recomputes stats, which also restores hp to full.
    /// </summary>
    public void SetLevel(int _level)
    {
        level = _level;
        SetLevelToData();
    }
    public void SetwatchDistance(float watchDistance_)
    {
        watchDistance = watchDistance_;
    }
    public void InitCharacterController()
    {
        // Tiny capsule: height 0.02 and radius 0.005, centred 0.01 up so its bottom sits at the
        // pivot.
        characterController = gameObject.AddComponent(typeof(CharacterController)) as CharacterController;
        characterController.height = 0.02f;
        characterController.radius = 0.005f;
        var _Center_1 = characterController.center;
        _Center_1.y = 0.01f;
        characterController.center = _Center_1;
    }
    /// <summary>
    /// Plays the stand-up animation for one second before adding the controller and starting the
    /// loop; run it with StartCoroutine.
    /// </summary>
    public IEnumerator SetAction()
    {
        animation.CrossFade("stand up");
        yield return new WaitForSeconds(1);
        InitCharacterController();
        StartCoroutine(action());
    }
    
    /// <summary>
    /// Caches an existing CharacterController; otherwise the field is set only by
    /// InitCharacterController.
    /// </summary>
    public void Main () { characterController = this.GetComponent(typeof(CharacterController)) as CharacterController;
    }
}
