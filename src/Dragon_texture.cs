/*
 * Replaces this renderer's main texture with the resource dragon-N, where 0 becomes 1 and anything
 * above 35 becomes 35.
 */
using UnityEngine;

[System.Serializable]
public class Dragon_texture : MonoBehaviour
{

    public virtual void ChangeTexture(int num )
    {
        // error..
        if (num == 0)
            num = 1;
        if (num > 35)
            num = 35;

        gameObject.renderer.material.mainTexture = (Texture)Resources.Load("dragon-" + num);
         
    }
}
