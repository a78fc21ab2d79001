using UnityEngine;
using System.Collections;

/// <summary>
/// The full-screen fade on the objects tagged FadeInOut and Loading. fadeOut takes its GUITexture to
/// opaque over fade_time, fadeIn back to clear; the scripts that send them wait 2 s before they load
/// or switch.
/// </summary>
[RequireComponent (typeof (GUITexture))]
public class FadeInOut : MonoBehaviour
{
	public float fade_time = 2.0f;

	public IEnumerator fadeOut ()
	{
		return Fade (1.0f);
	}

	public IEnumerator fadeIn ()
	{
		return Fade (0.0f);
	}

	IEnumerator Fade (float alpha)
	{
		guiTexture.enabled = true;
		Color color = guiTexture.color;
		float from = color.a;
		float start_time = Time.time;

		while (Time.time < start_time + fade_time)
		{
			color.a = Mathf.Lerp (from, alpha, (Time.time - start_time) / fade_time);
			guiTexture.color = color;
			yield return null;
		}

		color.a = alpha;
		guiTexture.color = color;
		guiTexture.enabled = alpha > 0;
	}
}
