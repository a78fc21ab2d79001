/*
 * Spins this trap about its local z axis at 500 degrees per second, negative when type is 0 and
 * positive for any other value. A Player-tagged collider inside the trigger gets ApplyDamage(100)
 * on every physics step.
 */
using System;
using UnityEngine;

[Serializable]
public class Deathtrap_03 : MonoBehaviour
{
	public int type;

	private float speed;

	private float damage;

	public Deathtrap_03()
	{
		speed = 500f;
		damage = 100f;
	}

	public virtual void Update()
	{
		if (type != 0)
		{
			((Component) this).transform.Rotate(0f, 0f, speed * Time.deltaTime);
		}
		else
		{
			((Component) this).transform.Rotate(0f, 0f, (0f - speed) * Time.deltaTime);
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
