/*
 * Declares a component whose only member, Main, does nothing.
 */
using System;
using Boo.Lang.Runtime;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class CombineChildren_Check : MonoBehaviour
{
	public virtual void Main()
	{
	}
}
