/*
 * Spins this object about its up axis at ten degrees per second.
 */
using UnityEngine;

[System.Serializable]
public class mrt : MonoBehaviour {

   public virtual void Update (){
		transform.Rotate (Vector3.up*Time.deltaTime*10);
	}
}
