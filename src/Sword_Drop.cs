/*
 * Pickup that, on Player contact, saves the sword index, tells the player to load it, then removes
 * itself.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Sword_Drop : MonoBehaviour{
	
	public int sword_number = 0;
	
	// sound
	public AudioClip sound_item;
	
	
	public virtual IEnumerator OnTriggerEnter (Collider other ) {
		if(other.gameObject.tag == "Player") {
			// sound
				if(sound_item) audio.PlayOneShot(sound_item);
					
				PlayerPrefs.SetInt("PLAYER_SWORD", sword_number);
			other.SendMessage("Load_Sword", sword_number);
			// The short delay lets the pickup sound play before its audio source is destroyed.
			yield return new WaitForSeconds(0.5f);
			Destroy(gameObject);
		}		
	}
	
	public virtual void Main() {
		
    }
}
