/*
 * Swaps the main texture of this object's material by number, and Skeleton_Archer calls it by
 * message with its texture_level at start.
 */
using UnityEngine;

public class Skeleton_Axe_Change_Texture : MonoBehaviour {
	public GameObject target;
	void Start () {
	}
	
	public void ChangeTexture (int texture_number) {
		// Numbers 0 to 7 load resources skele-01 to skele-08 in order; any other number leaves the
		// current texture unchanged.
		switch(texture_number)
		{
		case 0: 
			gameObject.renderer.material.mainTexture = (Texture)Resources.Load("skele-01");
			break;
		case 1: 
			gameObject.renderer.material.mainTexture = (Texture)Resources.Load("skele-02");
			break;
		case 2: 
			gameObject.renderer.material.mainTexture = (Texture)Resources.Load("skele-03");
			break;
		case 3: 
			gameObject.renderer.material.mainTexture = (Texture)Resources.Load("skele-04");
			break;
		case 4: 
			gameObject.renderer.material.mainTexture = (Texture)Resources.Load("skele-05");
			break;
		case 5: 
			gameObject.renderer.material.mainTexture = (Texture)Resources.Load("skele-06");
			break;
		case 6: 
			gameObject.renderer.material.mainTexture = (Texture)Resources.Load("skele-07");
			break;
		case 7: 
			gameObject.renderer.material.mainTexture = (Texture)Resources.Load("skele-08");
			break;

		}
	}

	public void Main () {
	}
}
