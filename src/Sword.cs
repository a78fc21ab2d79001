/*
 * Equips a sword by index: spawns that prefab at its matching mount point and parents it to this
 * object.
 */
using UnityEngine;

[System.Serializable]
public class Sword : MonoBehaviour{
	
	public Transform[] sword_position;
	public GameObject[] sword;
	
	public virtual void SetSword (int sword_number ) {
		Transform sword_position_ = null;
		sword_position_ = sword_position[sword_number];
		
		// Removes a sword spawned earlier; the new one gets the same tag below, so the next call
		// removes it.
		if(GameObject.FindGameObjectWithTag("Sword"))
			Destroy(GameObject.FindGameObjectWithTag("Sword"));
		GameObject sword_ =  (GameObject)Instantiate(sword[sword_number], sword_position_.transform.position, sword_position_.transform.rotation);
		
		sword_.transform.parent = transform;

		sword_.gameObject.tag = "Sword";
	
	}
	
	public virtual void Main() {
          
    }
}
