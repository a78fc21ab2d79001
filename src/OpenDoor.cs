/*
 * Each SetOpenDoor call rotates the object by dig degrees about its local z axis.
 */
using UnityEngine;

[System.Serializable]
public class OpenDoor : MonoBehaviour {

	public void SetOpenDoor(float dig){
		transform.Rotate(new Vector3(0, 0, dig));
	}

}
