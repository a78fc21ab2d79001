/*
 * Drives an enemy that repeatedly idles, walks toward a target and casts a magic projectile at it,
 * then takes hits and dies. Start finds the target, sets health and damage from level and starts
 * the action coroutine, which runs Idle, Move and Attack in turn while state_loop is true. Every
 * phase reads the shared state field: 5 means dead and ends the phase early, and 4 marks a defence
 * pose during which ApplyDamage ignores hits. At zero hp ApplyDamage stops the loop, drops an
 * item, lets FixedUpdate sink the body and destroys the object after respawn_time seconds.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
[Serializable]
public class Skeleton_Caster : MonoBehaviour
{
	public Skeleton_Caster()
	{
		this.respawn_flag = true;
		this.speed = 50f;
		this.hp = 100f;
		this.hp_total = 100f;
		this.damage = 1f;
		this.watchDistance = 5f;
		this.attackDistance = 0.8f;
		this.rotateSpeed = 120f;
		this.idleTime = 1.6f;
		this.state_loop = true;
		this.respawn_time = 20;
		this.Particle_blow_time_next = 3f;
	}


	public virtual void Start()
	{
		// A nonzero SOUNDEFFECT preference mutes this enemy; zero, which is also what a missing
		// key returns, gives full volume.
		if (PlayerPrefs.GetInt("SOUNDEFFECT") != 0)
		{
			this.audio.volume = 0f;
		}
		else
		{
			this.audio.volume = 1f;
		}
		if (!this.target)
		{
			this.target = GameObject.FindWithTag("Armature").transform;
		}
		this.first_position = base.transform.position;
		this.SetLevelToData();
		this.texture_object.SendMessage("ChangeTexture", this.texture_level);
		this.StartCoroutine_Auto(this.action());
		this.ui_hp = GameObject.FindWithTag("UI_ENEMY_HP");
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// On iPhone the speed is cut to a tenth, so the default 50 becomes 5.
			this.speed *= 0.1f;
		}
	}


	public virtual IEnumerator action()
	{
		while (this.state_loop)
		{
			yield return this.StartCoroutine_Auto(this.Idle());
			yield return this.StartCoroutine_Auto(this.Move());
			yield return this.StartCoroutine_Auto(this.Attack());
		}
	}
	

	public virtual void SetLevelToData()
	{
		// Example: level 2 gives hp 100 + 200 * 0.8 = 260 and damage 10 + 60 = 70; checked makes
		// integer overflow throw instead of wrapping.
		this.hp = 100 + checked(this.level * 100) * 0.8f;
		this.hp_total = this.hp;
		this.damage = checked(10 + this.level * 30);
	}


	public virtual IEnumerator Idle()
	{
		if (this.state == 5)
		{
			yield break;
		}
		this.state = 0;
		Vector3 offset = base.transform.position - this.target.position;
		if (offset.magnitude < this.attackDistance)
		{
			// Range yields 0 to 14: 11 to 14 plays the enraged pose for 3 s, 6 to 10 and 0 to 5
			// play a defence pose and set state 4, which blocks damage until Move resets the
			// state.
			int random_value = UnityEngine.Random.Range(0, 15);
			if (random_value > 10)
			{
				base.animation.CrossFade("enraged");
				yield return new WaitForSeconds(3);
			}
			else if (random_value > 5)
			{
				base.animation.CrossFade("defence1");
				this.state = 4;
				yield return new WaitForSeconds(1);
			}
			else
			{
				base.animation.CrossFade("defence2");
				this.state = 4;
				yield return new WaitForSeconds(1f);
			}
		}
		else if (UnityEngine.Random.Range(0, 10) > 5)
		{
			base.animation.CrossFade("Idle1");
		}
		else
		{
			base.animation.CrossFade("idle2");
		}
		// Polls at random gaps under a second until the target comes within watchDistance or the
		// enemy dies.
		for (;;)
		{
			yield return new WaitForSeconds(UnityEngine.Random.value);
			offset = base.transform.position - this.target.position;
			if (offset.magnitude < this.attackDistance)
			{
				break;
			}
			if (offset.magnitude < this.watchDistance)
			{
				break;
			}
			if (this.state == 5)
			{
				break;
			}
		}
	}


	public virtual IEnumerator Move()
	{
		if (this.state == 5)
		{
			yield break;
		}
		this.state = 1;
		base.animation.CrossFade("walk3-axes");
		float angle = 180f;
		float time = 0;
		Vector3 direction = default(Vector3);
		for (;;)
		{
			time += Time.deltaTime;
			angle = Mathf.Abs(this.RotateTowardsPosition(this.target.position, this.rotateSpeed));
			// Speed scales with how far the enemy still has to turn: 0° gives full speed, 45°
			// half, and 90° or more none, so it turns in place before walking.
			float move = Mathf.Clamp01((90 - angle) / 90);
			direction = base.transform.TransformDirection(Vector3.forward * move);
			float verticalSpeed = 0;
			verticalSpeed -= 10 * Time.deltaTime;
			Vector3 forward = base.transform.TransformDirection(Vector3.forward) + new Vector3(0, verticalSpeed, 0);
			if (this.characterController)
			{
				// SimpleMove takes a velocity in units per second and applies gravity itself.
				this.characterController.SimpleMove(direction * this.speed);
			}
			Vector3 offset = base.transform.position - this.target.position;
			// Leaves once in attack range or when the target is beyond watchDistance; in the
			// second case Attack does nothing and the cycle restarts at Idle.
			if (offset.magnitude < this.attackDistance || !(offset.magnitude <= this.watchDistance))
			{
				break;
			}
			yield return null;
			if (this.state == 5)
			{
				break;
			}
		}
	}


	public virtual IEnumerator Attack()
	{
		if (this.state == 5)
		{
			yield break;
		}
		Vector3 offset = base.transform.position - this.target.position;
		if (offset.magnitude <= this.attackDistance)
		{
			this.state = 2;
			// If the cast is already playing, Attack ends at once and the loop goes back to Idle.
			if (!base.animation.IsPlaying("spellcast-3"))
			{
				base.animation.PlayQueued("spellcast-3", QueueMode.PlayNow);
				if (this.sound_attack)
				{
					this.audio.PlayOneShot(this.sound_attack);
				}
				Vector3 relative = base.transform.InverseTransformPoint(this.target.position);
				// Atan2 of the local x and z gives the signed yaw to the target, and 57.29578
				// turns radians into degrees.
				float angle = Mathf.Atan2(relative.x, relative.z) * 57.29578f;
				base.transform.Rotate(0, angle, 0);
				// The aim is taken before the 0.8 s wind-up, so the projectile flies toward where
				// the target stood then.
				Vector3 direction = (this.target.position - this.magic_position.transform.position).normalized;
				yield return new WaitForSeconds(0.8f);
				if (this.state == 5)
				{
					yield break;
				}
				GameObject magic_object = ((GameObject)UnityEngine.Object.Instantiate(this.magic, this.magic_position.transform.position, base.transform.rotation));
				magic_object.rigidbody.AddForce(direction * 300);
				magic_object.SendMessage("SetDamage", this.damage);
				// Holds the attack phase until the target leaves range, the cast animation ends,
				// or the enemy dies.
				for (;;)
				{
					offset = base.transform.position - this.target.position;
					if (offset.magnitude > this.attackDistance)
					{
						break;
					}
					yield return null;
					if (!base.animation.IsPlaying("spellcast-3"))
					{
						break;
					}
					if (this.state == 5)
					{
						break;
					}
				}
			}
		}
	}
	
	
	/// <summary>
	/// Turns by at most rotateSpeed * deltaTime, for example 120 * 0.02 = 2.4° per frame, but
	/// returns the full angle so Move can scale its speed.
	/// </summary>
	public virtual float RotateTowardsPosition(Vector3 targetPos, float rotateSpeed)
	{
		Vector3 relative = base.transform.InverseTransformPoint(targetPos);
		float angle = Mathf.Atan2(relative.x, relative.z) * 57.29578f;
		float maxRotation = rotateSpeed * Time.deltaTime;
		float clampedAngle = Mathf.Clamp(angle, -maxRotation, maxRotation);
		base.transform.Rotate(0, clampedAngle, 0);
		return angle;
	}
	

	public virtual IEnumerator ApplyDamage(float damage)
	{
		// Hits during death or a defence pose are ignored entirely.
		if (this.state == 5 || this.state == 4)
		{
			yield break;
		}
		if (this.sound_damage)
		{
			this.audio.PlayOneShot(this.sound_damage);
		}
		// Spawns the hit particles at most once per Particle_blow_time_next seconds, 3 by default.
		if (Time.time > this.Particle_blow_time + this.Particle_blow_time_next)
		{
			UnityEngine.Object.Instantiate(this.particle_blow, this.body_center.transform.position, this.body_center.transform.rotation);
			this.Particle_blow_time = Time.time;
		}
		this.hp -= damage;
		if (this.hp <= 0)
		{
			if (this.sound_death)
			{
				this.audio.Stop();
				this.audio.PlayOneShot(this.sound_death);
			}
			// State 5 stops any running phase at its next check, and clearing state_loop ends the
			// action loop.
			this.state = 5;
			if (this.event_flag)
			{
				GameObject.Find("FatHero").gameObject.SendMessage("SetEvent", 1);
			}
			this.hp = 0;
			this.state_loop = false;
			// Joins "death" with a number from 1 to 6, giving names such as "death4".
			string death_name = RuntimeServices.op_Addition("death", UnityEngine.Random.Range(1, 7));
			base.animation.CrossFade(death_name);
			UnityEngine.Object.Destroy((CharacterController)this.GetComponent(typeof(CharacterController)));
			UnityEngine.Object.Instantiate(this.item, this.item_position.transform.position, this.item_position.transform.rotation);
			// After 2 s the body starts sinking, 0.1 units per second for respawn_time seconds (2
			// units at the default 20), and is then destroyed.
			yield return new WaitForSeconds(2);
			this.dead_flag = true;
			yield return new WaitForSeconds(this.respawn_time);
			this.dead_flag = false;
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}


	public virtual void FixedUpdate()
	{
		if (this.dead_flag)
		{
			base.transform.Translate(0, -0.1f * Time.deltaTime, 0);
		}
	}
	

	public virtual void InitCharacterController()
	{
		// Shrinks the collision capsule to height 0.02, radius 0.005 and centre height 0.013.
		this.characterController.height = 0.02f;
		this.characterController.radius = 0.005f;
		float num = 0.013f;
		Vector3 center = this.characterController.center;
		float y;
		center.y = y = num;
		Vector3 vector;
		this.characterController.center = vector = center;
	}
	

	/// <summary>
	/// Recomputes hp and hp_total, so it also restores full health.
	/// </summary>
	public virtual void SetLevel(int _level)
	{
		this.level = _level;
		this.SetLevelToData();
	}
	

	public virtual void SetwatchDistance(float watchDistance_)
	{
		this.watchDistance = watchDistance_;
	}
	

	/// <summary>
	/// Caches the CharacterController; without it Move turns but never moves the body.
	/// </summary>
	public virtual void Main()
	{
		this.characterController = (CharacterController)this.GetComponent(typeof(CharacterController));
	}


	/// <summary>
	/// When set, death sends SetEvent 1 to the object named FatHero.
	/// </summary>
	public bool event_flag;


	private CharacterController characterController;


	public bool respawn_flag;


	public Transform target;


	public int level;


	public float speed;


	public int texture_level;


	private float hp;


	private float hp_total;


	private float damage;


	public float watchDistance;


	public float attackDistance;


	public float rotateSpeed;


	public float idleTime;


	/// <summary>
	/// 0 idle, 1 moving, 2 attacking, 4 defending, 5 dead.
	/// </summary>
	private int state;


	public ParticleEmitter particle_blow;


	public Transform body_center;


	private bool state_loop;


	private Vector3 first_position;


	public int respawn_time;


	public GameObject texture_object;


	public GameObject magic;


	public Transform magic_position;


	private bool dead_flag;


	private GameObject ui_hp;


	public AudioClip sound_death;


	public AudioClip sound_damage;


	public AudioClip sound_attack;


	/// <summary>
	/// Game time of the last particle spawn, starting at 0.
	/// </summary>
	private float Particle_blow_time;


	private float Particle_blow_time_next;


	public GameObject item;


	public Transform item_position;
}
