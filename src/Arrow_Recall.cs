/*
 * When its trigger touches an object tagged enemy, this arrow destroys itself and sends
 * ApplyDamage; damage stays 0 until SetDamage is called.
 */
using System;
using Boo.Lang.Runtime;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Arrow_Recall : MonoBehaviour
{
	private float damage;

	public virtual void Update()
	{
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "enemy")
		{
			UnityEngine.Object.Destroy(gameObject);
			other.SendMessage("ApplyDamage", damage);
		}
	}

	public virtual void SetDamage(float damage_)
	{
		damage = damage_;
	}

	public virtual void Main()
	{
	}
}
