using UnityEngine;

/// <summary>
/// The info panel on the object tagged Info. The dragon pauses time and shows it; a tap on it while
/// shown hides it, sets the time scale back to 1 and lets the dragon (tagged Player) take input again.
/// </summary>
[RequireComponent (typeof (GUITexture))]
public class InfoTexture : MonoBehaviour
{
	// The tap that opened the panel is not taken as the tap that closes it. Taps are read after
	// every Update, so the tap that closes it has passed the dragon, paused, before it resumes.
	bool shown_this_frame;

	public void SetInfoTexture (bool flag)
	{
		guiTexture.enabled = flag;
		shown_this_frame = flag;
	}

	public void LateUpdate ()
	{
		if (shown_this_frame)
			shown_this_frame = false;
		else if (guiTexture.enabled && Input.GetMouseButtonUp (0) && guiTexture.HitTest (Input.mousePosition))
		{
			SetInfoTexture (false);
			Time.timeScale = 1.0f;
			GameObject.FindWithTag ("Player").SendMessage ("Setinfo_flag", false);
		}
	}
}
