/*
 * Prints each collider tagged Enemy while it stays inside this object's trigger.
 */
using UnityEngine;

[System.Serializable]
public class Sword_Damage : MonoBehaviour{

	
	 public virtual void OnTriggerStay (Collider other ) {
		if(other.gameObject.tag == "Enemy") print("other: " + other);
	}
	
	public virtual void Main() {
		
    }
}
