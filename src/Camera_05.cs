/*
 * SetEvent hands rendering back from this object's camera to main_camera and sets
 * FatHeroController.key_flag to false.
 */
using System;
using Boo.Lang.Runtime;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Camera_05 : MonoBehaviour
{
	public GameObject main_camera;

	public virtual void SetEvent()
	{
		((Camera)GetComponent(typeof(Camera))).enabled = false;
		((Camera)main_camera.GetComponent(typeof(Camera))).enabled = true;
		FatHeroController.key_flag = false;
	}

	public virtual void Main()
	{
	}
}
