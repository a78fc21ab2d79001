/*
 * Swaps the material's main texture for the resource named monster_ plus the number.
 */
using UnityEngine;

public class Monster_ZombieDog_Change_Texture : MonoBehaviour {
	
	
	public void ChangeTexture (int texture_number) {
		gameObject.renderer.material.mainTexture = (Texture)Resources.Load("monster_" + texture_number);	
	}
}
