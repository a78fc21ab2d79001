/*
 * Any ApplyDamage call kills this monster, whatever the amount. It plays the optional damage and
 * explosion sounds, spawns particle_blow at body_center, destroys itself and sends Create to the
 * object tagged Realtime_Enemy_Create.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class Create_Monster : MonoBehaviour
{
	public ParticleEmitter particle_blow;

	public Transform body_center;

	public AudioClip sound_explode;

	public AudioClip sound_damage;

	public virtual void Start()
	{
	}

	public virtual void ApplyDamage(float damage)
	{
		if ((bool) sound_damage)
		{
			((Component) this).audio.PlayOneShot(sound_damage);
		}
		Instantiate(particle_blow, ((Component) body_center).transform.position, ((Component) body_center).transform.rotation);
		if ((bool) sound_explode)
		{
			((Component) this).audio.PlayOneShot(sound_explode);
		}
		Destroy(((Component) this).gameObject);
		// Destroy takes effect at the end of the frame, so this lookup still runs.
		GameObject gameObject = GameObject.FindWithTag("Realtime_Enemy_Create");
		gameObject.gameObject.SendMessage("Create");
	}

	public virtual void Main()
	{
	}
}
