/*
 * Options screen: clicking a menu button writes a setting to PlayerPrefs, then focus markers move
 * onto the buttons matching the saved sound-effect, music and graphic values. Start places the
 * markers from saved values, and the last button fades out and loads the main scene.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class System_Option : MonoBehaviour{
	
	public GUITexture[] menu;
	public GUITexture[] focus;
	
	// sound
	public AudioClip sound_click;
	
	public virtual void Start () {
		SetSoundEffect();
		SetSoundMusic();
		SetGraphic();
	}
	
	public virtual void Update () {
		
		
		// Effect
		if(Input.GetMouseButtonUp(0)) {
			// Buttons come in groups: 0–1 sound effects, 2–3 music, 4–6 graphic level, 7 back to
			// the main scene; every hit refreshes all three markers.
			for(int i=0; i<menu.Length; i++)
			if(menu[i].HitTest(Input.mousePosition)) {
				if(i == 0) {
					// sound
					if(sound_click) audio.PlayOneShot(sound_click);
					PlayerPrefs.SetInt("SOUNDEFFECT", 0);
				}
				else if(i == 1) {
					// sound
					if(sound_click) audio.PlayOneShot(sound_click);
					// The skeleton enemy sets its audio volume to 0 when this key is nonzero.
					PlayerPrefs.SetInt("SOUNDEFFECT", 1);
				}
				
				// Music
				else if(i == 2) {
					// sound
					if(sound_click) audio.PlayOneShot(sound_click);
					PlayerPrefs.SetInt("SOUNDMUSIC", 0);
				}
				else if(i == 3) {
					// sound
					if(sound_click) audio.PlayOneShot(sound_click);
					PlayerPrefs.SetInt("SOUNDMUSIC", 1);
				}
				
				// Graphic
				else if(i == 4) {
					// sound
					if(sound_click) audio.PlayOneShot(sound_click);
					PlayerPrefs.SetInt("GRAPHIC", 0);
				}
				else if(i == 5) {
					// sound
					if(sound_click) audio.PlayOneShot(sound_click);
					PlayerPrefs.SetInt("GRAPHIC", 1);
				}
				else if(i == 6) {
					// sound
					if(sound_click) audio.PlayOneShot(sound_click);
					PlayerPrefs.SetInt("GRAPHIC", 2);
				}
				
				// Move Main
				else if(i == 7) {
					// sound
					if(sound_click) audio.PlayOneShot(sound_click);
					StartCoroutine(MoveMain());
				}
				
				

				SetSoundEffect();
				SetSoundMusic();
				SetGraphic();
			}
		}
		
	}
	
	/// <summary>
	/// An unset key reads as 0, so each marker starts on its group's first button; any nonzero
	/// value selects the second.
	/// </summary>
	public virtual void SetSoundEffect () {
		int soundEffect = PlayerPrefs.GetInt("SOUNDEFFECT");
		if(soundEffect == 0) focus[0].transform.position = menu[0].transform.position;
		else focus[0].transform.position = menu[1].transform.position;
	}
	
	public virtual void SetSoundMusic () {
		int soundMusic = PlayerPrefs.GetInt("SOUNDMUSIC");
		if(soundMusic == 0) focus[1].transform.position = menu[2].transform.position;
		else focus[1].transform.position = menu[3].transform.position;
	}
	
	/// <summary>
	/// Values other than 0, 1 or 2 leave the marker where it was.
	/// </summary>
	public virtual void SetGraphic () {
		int graphic = PlayerPrefs.GetInt("GRAPHIC");
		if(graphic == 0) focus[2].transform.position = menu[4].transform.position;
		else if(graphic == 1) focus[2].transform.position = menu[5].transform.position;
		else if(graphic == 2) focus[2].transform.position = menu[6].transform.position;
	}
	
	/// <summary>
	/// Needs an object tagged FadeInOut; the 2-second wait gives its fadeOut time to run before the
	/// scene loads.
	/// </summary>
	public virtual IEnumerator MoveMain () {
		GameObject fadeInOut = GameObject.FindWithTag("FadeInOut");
		fadeInOut.SendMessage("fadeOut");
		yield return new WaitForSeconds(2);

		
		Application.LoadLevel("Butcher Of Hell_Main");

	}
	
	public virtual void Main() {


    }
}
