/*
 * When the Player enters this trigger, it saves shield_number to PLAYER_SHIELD, sends Load_Shield
 * to the player and removes itself half a second later.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Shield_Drop : MonoBehaviour {
	public int shield_number;
	public AudioClip sound_item;
	public IEnumerator OnTriggerEnter (Collider other) {
		if(other.gameObject.tag=="Player"){
			if(sound_item)audio.PlayOneShot(sound_item);
			PlayerPrefs.SetInt("PLAYER_SHIELD",shield_number);
			other.SendMessage("Load_Shield",shield_number);
			// Gives the pickup sound time to play before the object is destroyed.
			yield return new WaitForSeconds(0.5f);
			Destroy(this.gameObject);
		}

	}
}
