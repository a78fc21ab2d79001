/*
 * Keeps one shield on this object: SetShield destroys any "Shield"-tagged object, spawns the
 * prefab at index shield_number, parents it here and tags it. Numbers up to 8 use the first mount
 * point, higher ones the second.
 */
using System;
using UnityEngine;

[Serializable]
public class Shield : MonoBehaviour {
	public Transform[] shield_position;
	public GameObject[] shield;

	public void SetShield(int shield_number){
		Transform position_object=null;
		
		if(shield_number<=8)position_object=shield_position[0];
		else position_object=shield_position[1];
		
		if(GameObject.FindGameObjectWithTag("Shield"))Destroy(GameObject.FindGameObjectWithTag("Shield"));
		GameObject new_shield=(GameObject)Instantiate(shield[shield_number],position_object.transform.position, position_object.transform.rotation);	
		new_shield.transform.parent=transform;
		new_shield.gameObject.tag="Shield";
	}
}
