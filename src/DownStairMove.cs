/*
 * Sends DownStair to any Player-tagged collider that enters this trigger.
 */
using System;
using UnityEngine;

[Serializable]
public class DownStairMove : MonoBehaviour
{
	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Player")
		{
			((Component) other).SendMessage("DownStair");
		}
	}

	public virtual void Main()
	{
	}
}
