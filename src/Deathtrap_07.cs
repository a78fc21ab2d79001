/*
 * Spins constantly about local z at 500 degrees per second. A Player-tagged collider gets
 * ApplyDamage(100) on each physics step it stays in the trigger.
 */
using System;
using UnityEngine;

[Serializable]
public class Deathtrap_07 : MonoBehaviour
{
	private float speed;

	private float damage;

	public Deathtrap_07()
	{
		speed = 500f;
		damage = 100f;
	}

	public virtual void Update()
	{
		((Component) this).transform.Rotate(0f, 0f, speed * Time.deltaTime);
	}

	public virtual void OnTriggerStay(Collider other)
	{
		if (other.gameObject.tag == "Player")
		{
			((Component) other).gameObject.SendMessage("ApplyDamage", (object) damage);
		}
	}

	public virtual void Main()
	{
	}
}
