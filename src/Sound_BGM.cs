/*
 * Plays background music picked by index from the sound_bgm array on this object's audio source.
 */
using UnityEngine;

[System.Serializable]
public class Sound_BGM : MonoBehaviour{
	
	public AudioClip[] sound_bgm;
	
	public virtual void Start () {
		SetAudioClip(0, true);
	}
	

	/// <summary>
	/// Keeps the audio source's current loop setting; an index outside the array throws.
	/// </summary>
	public virtual void SetAudioClip (int number ) {
		audio.clip = sound_bgm[number];
		audio.Play();
	}
	
	public virtual void SetAudioClip (int number, bool loop ) {
		audio.clip = sound_bgm[number];
		audio.loop = loop;
		audio.Play();
	}
	
	public virtual void SetAudioLoop (bool flag ) {
		audio.loop = flag;
	}
	
	public virtual void Main() {


    }
}
