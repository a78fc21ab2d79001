/*
 * On start, asks the Loading-tagged object to fadeOut, waits two seconds, then loads the Butcher
 * Of Hell_Main scene.
 */
using System;
using UnityEngine;

[Serializable]
public class Default : MonoBehaviour
{
	public virtual System.Collections.IEnumerator Start()
	{
		GameObject gameObject = GameObject.FindWithTag("Loading");
		gameObject.SendMessage("fadeOut");
		yield return (object) new WaitForSeconds(2f);
		Application.LoadLevel("Butcher Of Hell_Main");
	}

	public virtual void Main()
	{
	}
}
