/*
 * A one-shot trigger: when the Player enters, the object tagged BGM is sent SetAudioClip with 2,
 * then this trigger destroys itself.
 */
using System;
using Boo.Lang.Runtime;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class BGM_Play_0 : MonoBehaviour
{
	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Player")
		{
			GameObject.FindWithTag("BGM").SendMessage("SetAudioClip", 2);
			UnityEngine.Object.Destroy(gameObject);
		}
	}

	public virtual void Main()
	{
	}
}
