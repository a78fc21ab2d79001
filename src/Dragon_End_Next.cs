/*
 * Waits 8 seconds after start, then sends fadeOut to the object tagged FadeInOut and, 2 seconds
 * later, loads the Dragon_Main scene.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Dragon_End_Next : MonoBehaviour
{

    // Use this for initialization
    public virtual IEnumerator Start()
    {
        yield return new WaitForSeconds(8);
        StartCoroutine(MoveLevel());
    }

    public virtual IEnumerator MoveLevel()
    {
        GameObject fadeInOut = GameObject.FindWithTag("FadeInOut");
        fadeInOut.SendMessage("fadeOut");
        yield return new WaitForSeconds(2);
        Application.LoadLevel("Dragon_Main");
    }
}
