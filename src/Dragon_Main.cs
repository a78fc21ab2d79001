/*
 * Reads the saved SELLECT_DRAGON integer from PlayerPrefs and sends it with ChangeTexture to the
 * object tagged Dragon_Texture; a missing key reads as 0.
 */
using UnityEngine;

[System.Serializable]
public class Dragon_Main : MonoBehaviour
{

    // Use this for initialization
    public virtual void Start()
    {
        int select_flag = PlayerPrefs.GetInt("SELLECT_DRAGON");

        GameObject tmp = GameObject.FindWithTag("Dragon_Texture");
        tmp.SendMessage("ChangeTexture", select_flag);

    }
}
