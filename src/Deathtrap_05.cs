/*
 * Moves this object up 1.5 units from its starting height and back down at 0.5 units per second,
 * pausing at the bottom, and sends ApplyDamage(1000) to a Player-tagged collider when it enters.
 */
using System;
using UnityEngine;

[Serializable]
public class Deathtrap_05 : MonoBehaviour
{
	private float damage;

	private bool direction;

	private bool delayFlag;

	private float position_y;

	private float first_position_y;

	public Deathtrap_05()
	{
		damage = 1000f;
	}

	public virtual void Start()
	{
		first_position_y = ((Component) this).transform.position.y;
	}

	public virtual void Update()
	{
		bool flag = true;
		// direction true means descending; the rising branch sets it once the top is reached or a
		// delay is pending.
		if (direction == flag)
		{
			if ((double) position_y <= 0.0)
			{
				// delayFlag keeps a second DelayDirection from starting while one is still
				// waiting.
				if (!delayFlag)
				{
					StartCoroutine_Auto(DelayDirection());
					position_y = 0f;
				}
			}
			else
			{
				position_y -= Time.deltaTime * 0.5f;
				float num = first_position_y + position_y;
				Vector3 vector = ((Component) this).transform.position;
				vector.y = num;
				((Component) this).transform.position = vector;
			}
		}
		else if ((double) position_y >= 1.5 || delayFlag)
		{
			direction = true;
		}
		else
		{
			position_y += Time.deltaTime * 0.5f;
			float num3 = first_position_y + position_y;
			Vector3 vector2 = ((Component) this).transform.position;
			vector2.y = num3;
			((Component) this).transform.position = vector2;
		}
	}

	public virtual System.Collections.IEnumerator DelayDirection()
	{
		delayFlag = true;
		// With int arguments Range excludes the max, so the pause is 0, 1 or 2 seconds.
		yield return (object) new WaitForSeconds((float) UnityEngine.Random.Range(0, 3));
		direction = false;
		delayFlag = false;
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Player")
		{
			((Component) other).SendMessage("ApplyDamage", (object) damage);
		}
	}

	public virtual void Main()
	{
	}
}
