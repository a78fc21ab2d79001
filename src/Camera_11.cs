/*
 * SetDragonFly, run as a coroutine, sends SetDragon_Fly to one object tagged enemy, waits one
 * second, then plays sound_dragon on this object's AudioSource.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Camera_11 : MonoBehaviour
{
	public AudioClip sound_dragon;

	public virtual IEnumerator SetDragonFly()
	{
		GameObject.FindGameObjectWithTag("enemy").SendMessage("SetDragon_Fly");
		yield return new WaitForSeconds(1f);
		audio.clip = sound_dragon;
		audio.Play();
	}

	public virtual void Main()
	{
	}
}
