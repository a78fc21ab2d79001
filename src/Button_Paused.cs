/*
 * A GUI texture button: releasing the left mouse button over it spawns a copy of paused_menu,
 * unless FatHeroController.key_flag is set.
 */
using System;
using Boo.Lang.Runtime;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Button_Paused : MonoBehaviour
{
	public GameObject paused_menu;

	public virtual void Update()
	{
		if (FatHeroController.key_flag)
		{
			return;
		}
		if (Input.GetMouseButtonUp(0) && guiTexture.HitTest(Input.mousePosition))
		{
			UnityEngine.Object.Instantiate(paused_menu, new Vector3(0.1f, 0.5f, 11f), transform.rotation);
		}
	}

	public virtual void Main()
	{
	}
}
