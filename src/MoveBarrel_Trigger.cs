/*
 * Parents player under platform when an object tagged Player enters the trigger and detaches it on
 * exit, so the player is carried by the platform; Activated stops either change from repeating.
 */
using UnityEngine;

[System.Serializable]
public class MoveBarrel_Trigger : MonoBehaviour {

	public Transform platform;
	public Transform player;

	private bool Activated;

	public void OnTriggerEnter (Collider other) {
		if(other.gameObject.tag != "Player") return;
		
		//親のトランスフォーム変更
		if(!Activated){
			player.transform.parent = platform.transform;
			Activated = true;
		}
	}

	public void OnTriggerExit (Collider other) {
		//判定がPlayerの場合はコライダーにより判定とる
		if(other.gameObject.tag != "Player") return;
		
		//親のトランスフォーム変更
		if(Activated){
			player.transform.parent = null;
			Activated = false;
		}
	}
}
