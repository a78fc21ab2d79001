/*
 * Runs a launch screen's GUI: once a one-second delay ends, LAUNCH applies a random force to the
 * object named biped, and three seconds after that RESET reloads level 5. Back loads level 0, and
 * the camera buttons move the main camera until the launch is finished.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Ragdoll_Script : MonoBehaviour
{
	public AudioClip LaunchSound;

	public AudioClip ButtonSound;

	public Transform POV1;

	public Transform POV2;

	/// <summary>
	/// 0 means ready, 1 means waiting (during the startup delay or a launch), 2 means finished; it
	/// starts at 1, so LAUNCH stays hidden until Start's delay ends.
	/// </summary>
	private int buzy = 1;

	private string Force = "-";

	public virtual IEnumerator Start()
	{
		yield return new WaitForSeconds(1f);
		buzy = 0;
	}

	public virtual IEnumerator Launch()
	{
		// The integer Range excludes its max: forward is 11000 to 13999 and up is 7000 to 8999; up
		// 8000 and forward 12000 give a force of (0, 8000, -12000).
		int ForwardForce = UnityEngine.Random.Range(11000, 14000);
		int UpForce = UnityEngine.Random.Range(7000, 9000);
		Force = "( 0, " + UpForce + ", -" + ForwardForce + " )";
		Vector3 Launch = new Vector3(0f, UpForce, -ForwardForce);
		GameObject ImpactPoint = GameObject.Find("biped");
		ImpactPoint.rigidbody.AddForce(Launch);
		yield return new WaitForSeconds(3f);
		buzy = 2;
	}

	public virtual void OnGUI()
	{
		if (GUI.Button(new Rect(Screen.width - 60, 10f, 50f, 20f), "Back"))
		{
			audio.PlayOneShot(ButtonSound);
			Application.LoadLevel(0);
		}
		GUI.Label(new Rect(10f, 400f, 300f, 40f), "Force: " + Force);
		if (buzy == 0)
		{
			if (GUI.Button(new Rect(Screen.width / 2f - 50f, 400f, 100f, 40f), "LAUNCH"))
			{
				audio.PlayOneShot(LaunchSound);
				buzy = 1;
				StartCoroutine(Launch());
			}
		}
		else if (buzy == 2 && GUI.Button(new Rect(Screen.width / 2f - 50f, 400f, 100f, 40f), "RESET"))
		{
			audio.PlayOneShot(ButtonSound);
			Application.LoadLevel(5);
		}
		// Hides the camera buttons once the launch is finished.
		if (buzy != 2)
		{
			if (GUI.Button(new Rect(10f, 10f, 100f, 20f), "Camera1"))
			{
				audio.PlayOneShot(ButtonSound);
			}
			if (GUI.Button(new Rect(120f, 10f, 100f, 20f), "Camera2"))
			{
				audio.PlayOneShot(ButtonSound);
				Camera.main.transform.position = POV1.position;
				Camera.main.transform.rotation = POV1.rotation;
			}
			if (GUI.Button(new Rect(230f, 10f, 100f, 20f), "Camera3"))
			{
				audio.PlayOneShot(ButtonSound);
				Camera.main.transform.position = POV2.position;
				Camera.main.transform.rotation = POV2.rotation;
			}
		}
	}

	public virtual void Main()
	{
	}
}
