/*
 * Chooses the dragon's animation each frame from the DragonController on the same object, with one
 * priority chain on the ground and another in the air; the first true state wins. Flight
 * transitions and attacks run as coroutines that wait a fixed time, then call back into the
 * controller. Death clips are picked at random once, and attack counters cycle through fixed clip
 * sequences.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class DragonAnimation : MonoBehaviour
{
	/// <summary>
	/// Set once a death clip starts, so later frames neither restart nor switch it.
	/// </summary>
	private bool death_flag;

	private int attack_ground;

	private int attack_air;

	private DragonController dragonController;

	public AudioClip sound_dragon_attack_0;

	public AudioClip sound_dragon_attack_1;

	public virtual void Start()
	{
		// A nonzero SOUNDEFFECT preference mutes this AudioSource; a missing key reads as 0 and
		// leaves full volume.
		if (PlayerPrefs.GetInt("SOUNDEFFECT") != 0)
		{
			((Component) this).audio.volume = 0f;
		}
		else
		{
			((Component) this).audio.volume = 1f;
		}
	}

	public virtual void Update()
	{
		bool speed = dragonController.GetSpeed();
		if (dragonController.Getdragon_ground())
		{
			// On the ground, ending flight outranks death, movement, take-off and attacks, in that
			// order.
			if (dragonController.Getfly_end())
			{
				StartCoroutine_Auto(Fly_End());
			}
			else if (dragonController.Getdeath_flag())
			{
				if (!death_flag)
				{
					// Random.value above 0.5 picks death-ground-1, otherwise death-ground-2.
					if ((double) UnityEngine.Random.value > 0.5)
					{
						((Component) this).animation.CrossFade("death-ground-1");
					}
					else
					{
						((Component) this).animation.CrossFade("death-ground-2");
					}
					death_flag = true;
				}
			}
			else if (speed)
			{
				// With Getdouble_click true, run plays in any direction; otherwise 1 runs, -1
				// walks backwards, and other values keep the current clip.
				if (!dragonController.Getdouble_click())
				{
					if (dragonController.GetMoveDirection() == 1)
					{
						((Component) this).animation.CrossFade("run");
					}
					else if (dragonController.GetMoveDirection() == -1)
					{
						((Component) this).animation.CrossFade("walk backwards");
					}
				}
				else
				{
					((Component) this).animation.CrossFade("run");
				}
			}
			else if (dragonController.Getfly_start())
			{
				StartCoroutine_Auto(Fly_Start());
			}
			else if (dragonController.Getattack_1())
			{
				StartCoroutine_Auto(Attack_Ground());
			}
			else if (dragonController.Getattack_2())
			{
				Attack2_Ground();
			}
			else if (!speed)
			{
				((Component) this).animation.CrossFade("idle-ground");
			}
			else
			{
				((Component) this).animation.CrossFade("walk-2");
			}
		}
		else if (dragonController.Getattack_1())
		{
			// In the air, attacks outrank flying up or down, death and movement.
			StartCoroutine_Auto(Attack1());
		}
		else if (dragonController.Getattack_2())
		{
			Attack2();
		}
		else if (dragonController.Getfly_up_down())
		{
			((Component) this).animation.CrossFade("fly_backwards");
		}
		else if (dragonController.Getdeath_flag())
		{
			if (!death_flag)
			{
				// Range(0, 15) yields 0 to 14: 11 to 14 gives death-air-1, 6 to 10 death-air-2 and
				// 0 to 5 death-air-3, odds 4, 5 and 6 in 15.
				int num = UnityEngine.Random.Range(0, 15);
				if (num > 10)
				{
					((Component) this).animation.CrossFade("death-air-1");
				}
				else if (num > 5)
				{
					((Component) this).animation.CrossFade("death-air-2");
				}
				else
				{
					((Component) this).animation.CrossFade("death-air-3");
				}
				death_flag = true;
			}
		}
		else if (speed)
		{
			if (dragonController.GetMoveDirection() == 1)
			{
				((Component) this).animation.CrossFade("fly_forward");
			}
			else
			{
				((Component) this).animation.CrossFade("fly_backwards");
			}
		}
		else
		{
			((Component) this).animation.CrossFade("Idle");
		}
	}

	public virtual System.Collections.IEnumerator Fly_Start()
	{
		((Component) this).animation.CrossFade("fly start");
		((Component) this).animation.Blend("Idle");
		// Setfly_start is called only after the three-second wait, giving the clip time to play.
		yield return new WaitForSeconds(3f);
		dragonController.Setfly_start();
	}

	public virtual System.Collections.IEnumerator Fly_End()
	{
		((Component) this).animation.CrossFade("fly end");
		((Component) this).animation.Blend("idle-ground");
		yield return new WaitForSeconds(3f);
		dragonController.Setfly_end();
	}

	public virtual System.Collections.IEnumerator Attack_Ground()
	{
		// While either ground attack or reaction-2 plays, the whole attack is skipped, including
		// SetTrigger.
		if (!((Component) this).animation.IsPlaying("attack-ground-1") && !((Component) this).animation.IsPlaying("attack-ground-2") && !((Component) this).animation.IsPlaying("reaction-2"))
		{
			if (attack_ground == 0)
			{
				Animation animation = ((Component) this).animation;
				animation.PlayQueued("attack-ground-1", QueueMode.PlayNow);
				if ((bool) sound_dragon_attack_0)
				{
					((Component) this).audio.PlayOneShot(sound_dragon_attack_0);
				}
			}
			else if (attack_ground == 1)
			{
				Animation animation2 = ((Component) this).animation;
				animation2.PlayQueued("attack-ground-2", QueueMode.PlayNow);
				if ((bool) sound_dragon_attack_1)
				{
					((Component) this).audio.PlayOneShot(sound_dragon_attack_1);
				}
			}
			// Example: attack_ground 1 plays attack-ground-2, becomes 2, then wraps to 0 for
			// attack-ground-1.
			attack_ground = checked(attack_ground + 1);
			if (attack_ground > 1)
			{
				attack_ground = 0;
			}
			yield return new WaitForSeconds(0.8f);
			dragonController.SetTrigger();
		}
	}

	public virtual void Attack2_Ground()
	{
	}

	public virtual System.Collections.IEnumerator Attack1()
	{
		if (!((Component) this).animation.IsPlaying("attack-2") && !((Component) this).animation.IsPlaying("attack-3") && !((Component) this).animation.IsPlaying("attack-5"))
		{
			if (attack_air == 0)
			{
				Animation animation = ((Component) this).animation;
				animation.PlayQueued("attack-2", QueueMode.PlayNow);
			}
			else if (attack_air == 1)
			{
				Animation animation2 = ((Component) this).animation;
				animation2.PlayQueued("attack-3", QueueMode.PlayNow);
			}
			else if (attack_air == 2)
			{
				Animation animation3 = ((Component) this).animation;
				animation3.PlayQueued("attack-5", QueueMode.PlayNow);
			}
			// Cycles attack-2, attack-3, attack-5, then back to the start; sound_dragon_attack_0
			// plays for every air attack.
			attack_air = checked(attack_air + 1);
			if (attack_air > 2)
			{
				attack_air = 0;
			}
			if ((bool) sound_dragon_attack_0)
			{
				((Component) this).audio.PlayOneShot(sound_dragon_attack_0);
			}
			yield return new WaitForSeconds(0.8f);
			dragonController.SetTrigger();
		}
	}

	public virtual void Attack2()
	{
	}

	public virtual void Initattack_ground()
	{
		attack_ground = 0;
	}

	public virtual void Initattack_air()
	{
		attack_air = 0;
	}

	public virtual void Main()
	{
		// dragonController is assigned only here, and Update uses it without a null check, so this
		// must run before the first Update.
		dragonController = (DragonController) ((Component) this).GetComponent(typeof(DragonController));
	}
}
