/*
 * Sets this object's animation to loop and cross-fades into the Idle clip when it starts.
 */
using UnityEngine;

[System.Serializable]
public class Dragon_512 : MonoBehaviour
{

    // Use this for initialization
    public virtual void Start()
    {
        animation.wrapMode = WrapMode.Loop;
        animation.CrossFade("Idle");
    }
}
