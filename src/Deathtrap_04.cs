/*
 * After SetStart, slides this wall along world x one way, then flips direction and repeats. Any
 * Player-tagged collider touching its trigger gets ApplyDamage(10000), even before SetStart.
 */
using System;
using UnityEngine;

[Serializable]
public class Deathtrap_04 : MonoBehaviour
{
	public bool direction;

	private float speed;

	private float position_x;

	private bool start_flag;

	public Deathtrap_04()
	{
		speed = 0.001f;
	}

	public virtual void Update()
	{
		if (start_flag)
		{
			// position_x is both the per-frame step and the timer. It grows 0.001 per second, so
			// each leg speeds up as it goes and lasts 4.8 seconds before reaching 0.0048.
			position_x += Time.deltaTime * 0.001f;
			if (!direction)
			{
				Transform transform = ((Component) this).transform;
				float num = transform.position.x + position_x;
				Vector3 position = transform.position;
				position.x = num;
				((Component) this).transform.position = position;
			}
			else
			{
				Transform transform2 = ((Component) this).transform;
				float num2 = transform2.position.x - position_x;
				Vector3 position2 = transform2.position;
				position2.x = num2;
				((Component) this).transform.position = position2;
			}
			if (position_x >= 0.0048f)
			{
				if (!direction)
				{
					direction = true;
				}
				else
				{
					direction = false;
				}
				position_x = 0f;
			}
		}
	}

	public virtual void SetStart()
	{
		start_flag = true;
	}

	public virtual void OnTriggerStay(Collider other)
	{
		if (other.gameObject.tag == "Player")
		{
			((Component) other).SendMessage("ApplyDamage", (object) 10000);
		}
	}

	public virtual void Main()
	{
	}
}
