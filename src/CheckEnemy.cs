/*
 * Relays this trigger's enter, stay and exit events for objects tagged enemy to the object tagged
 * Player, as OnTriggerEnter_, OnTriggerStay_ and OnTriggerExit_ with the collider.
 */
using System;
using Boo.Lang.Runtime;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class CheckEnemy : MonoBehaviour
{
	private GameObject target;

	public virtual void Start()
	{
		// The Player is looked up once here, so the relays keep sending to that object.
		target = GameObject.FindWithTag("Player");
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "enemy")
		{
			target.SendMessage("OnTriggerEnter_", other);
		}
	}

	public virtual void OnTriggerStay(Collider other)
	{
		if (other.gameObject.tag == "enemy")
		{
			target.SendMessage("OnTriggerStay_", other);
		}
	}

	public virtual void OnTriggerExit(Collider other)
	{
		if (other.gameObject.tag == "enemy")
		{
			target.SendMessage("OnTriggerExit_", other);
		}
	}

	public virtual void OnParticleCollision(GameObject other)
	{
	}

	public virtual void Main()
	{
	}
}
