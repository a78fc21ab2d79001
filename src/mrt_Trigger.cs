/*
 * Parents the assigned player to the platform when a Player-tagged collider enters this trigger
 * and unparents it on exit, so the player rides along; Activated stops repeated reparenting.
 */
using UnityEngine;

[System.Serializable]
public class mrt_Trigger : MonoBehaviour {

	public Transform platform;
	public Transform player;
	bool Activated = false;

	public virtual void OnTriggerEnter (Collider other){
		if(other.gameObject.tag != "Player")
			return;
		
		if(!Activated){
			player.transform.parent = platform.transform;
			Activated = true;
		}
	}
	
	public virtual void OnTriggerExit (Collider other){
		if(other.gameObject.tag != "Player")
			return;
		
		if(Activated){
			player.transform.parent = null;
			Activated = false;
		}
	}
}
