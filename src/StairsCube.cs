/*
 * Switches this object's collider between solid and trigger, so things can pass through it.
 */
using UnityEngine;

[System.Serializable]
public class StairsCube : MonoBehaviour{
	
	
	public virtual void SetStairsCube (bool flag ) {
		gameObject.collider.isTrigger = flag;
	}
	
	public virtual void Main() { 
		
    }
}
