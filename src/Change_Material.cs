/*
 * SetMaterial, run as a coroutine, switches the material to a transparent shader and lowers its
 * alpha by 0.03 every 0.1 seconds.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Change_Material : MonoBehaviour
{
	public virtual IEnumerator SetMaterial()
	{
		renderer.material.shader = Shader.Find("Transparent/Diffuse");
		Color color = renderer.material.color;
		// The loop has no exit; starting from alpha 1, it drops below zero after 34 steps, about
		// 3.4 seconds.
		while (true)
		{
			color.a -= 0.03f;
			renderer.material.SetColor("_Color", color);
			yield return new WaitForSeconds(0.1f);
		}
	}

	public virtual void Main()
	{
	}
}
