/*
 * Plays "Open" when a Player-tagged object enters this trigger, and "Close" when it leaves.
 */
using UnityEngine;

public class b : MonoBehaviour {

	void  OnTriggerEnter ( Collider other   ){
		if(other.gameObject.tag == "Player")
		gameObject.animation.Play("Open");
	}
	
	
	
	void OnTriggerExit( Collider other   ){
		if(other.gameObject.tag == "Player")
		gameObject.animation.Play("Close");
	}
}
