/*
 * Spins this trap about its local z axis at 100 degrees per second, negative when type is 0 and
 * positive otherwise. A Player-tagged collider gets ApplyDamage(100) on each physics step it stays
 * in the trigger.
 */
using System;
using UnityEngine;

[Serializable]
public class Deathtrap_01 : MonoBehaviour
{
	public int type;

	private int speed;

	private float damage;

	public Deathtrap_01()
	{
		speed = 100;
		damage = 100f;
	}

	public virtual void Update()
	{
		if (type != 0)
		{
			((Component) this).transform.Rotate(0f, 0f, (float) speed * Time.deltaTime);
		}
		else
		{
			((Component) this).transform.Rotate(0f, 0f, (float) checked(0 - speed) * Time.deltaTime);
		}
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
