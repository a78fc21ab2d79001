/*
 * Counts particle collisions on this object and logs the other object's name with the running
 * total; it sends no damage.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class Damage : MonoBehaviour
{
	private int damage_count;

	public virtual void OnParticleCollision(GameObject other)
	{
		damage_count = checked(damage_count + 1);
		MonoBehaviour.print(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("OnParticleCollision:", other.gameObject.name), "damage_count: "), damage_count));
	}

	public virtual void Main()
	{
	}
}
