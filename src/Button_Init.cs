/*
 * On Start, places this object at a fixed world position, overriding where the scene put it.
 */
using System;
using Boo.Lang.Runtime;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Button_Init : MonoBehaviour
{
	public virtual void Start()
	{
		transform.position = new Vector3(0.4967791f, 0.9720563f, -2.305702f);
	}

	public virtual void Main()
	{
	}
}
