/*
 * When a Player-tagged collider enters, starts both walls with SetStart, waits three seconds, then
 * sends that collider ApplyDamage(10000); returning IEnumerator lets Unity run this trigger as a
 * coroutine.
 */
using System;
using UnityEngine;

[Serializable]
public class Deathtrap_04_cube : MonoBehaviour
{
	public GameObject leftWall;

	public GameObject rightWall;

	public virtual System.Collections.IEnumerator OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Player")
		{
			leftWall.SendMessage("SetStart");
			rightWall.SendMessage("SetStart");
			yield return (object) new WaitForSeconds(3f);
			((Component) other).gameObject.SendMessage("ApplyDamage", (object) 10000);
		}
	}

	public virtual void Main()
	{
	}
}
