/*
 * SetPosition moves this object to a fixed world position, then rotates it relative to its current
 * rotation, so each call adds the same turn again.
 */
using System;
using Boo.Lang.Runtime;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Big_Pillar_01 : MonoBehaviour
{
	public virtual void SetPosition()
	{
		transform.position = new Vector3(-3.890352f, -1.21748f, 28.22171f);
		transform.Rotate(-255f, -180f, 10f);
	}

	public virtual void Main()
	{
	}
}
