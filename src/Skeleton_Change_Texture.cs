/*
 * Swaps the skeleton's skin when ChangeTexture is sent a number, as Skeleton_Caster_Recall.Start
 * does with texture_level.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Skeleton_Change_Texture : MonoBehaviour
{
    public virtual void Main() {    }    
    	
	public virtual void ChangeTexture(int texture_number)
	{
		// Indices 0 to 7 load the matching texture from Resources onto this renderer's material;
		// any other number leaves the texture unchanged.
		switch(texture_number)	
		{
			case 0: gameObject.renderer.material.mainTexture = (Texture) Resources.Load("skele-01"); break;
			case 1: gameObject.renderer.material.mainTexture = (Texture) Resources.Load("skele-02"); break;
			case 2: gameObject.renderer.material.mainTexture = (Texture) Resources.Load("skele-03"); break;
			case 3: gameObject.renderer.material.mainTexture = (Texture) Resources.Load("skele-04"); break;
			case 4: gameObject.renderer.material.mainTexture = (Texture) Resources.Load("skele-05"); break;
			case 5: gameObject.renderer.material.mainTexture = (Texture) Resources.Load("skele-06"); break;
			case 6: gameObject.renderer.material.mainTexture = (Texture) Resources.Load("skele-07"); break;
			case 7: gameObject.renderer.material.mainTexture = (Texture) Resources.Load("skele-08"); break;

		}
	}
}
