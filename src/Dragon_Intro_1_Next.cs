using UnityEngine;
using System.Collections;

[System.Serializable]
public class Dragon_Intro_1_Next : MonoBehaviour
{

    public string loadLevel;

    // Use this for initialization
    public virtual IEnumerator Start()
    {
        // The button stays hidden for 3 seconds so it cannot trigger early.
        guiTexture.enabled = false;
        yield return new WaitForSeconds(3);
        guiTexture.enabled = true;

    }

    // Update is called once per frame
    public virtual void Update()
    {
        bool tmp = true;
        if( guiTexture.enabled == tmp)
        {
            // A click released on the button starts MoveMain.
            if( Input.GetMouseButtonUp(0) && guiTexture.HitTest( Input.mousePosition ) )
                StartCoroutine(MoveMain());
        }

    }

    public virtual IEnumerator MoveMain()
    {
        GameObject loading = GameObject.FindWithTag("Loading");
        loading.SendMessage("fadeOut");
        yield return new WaitForSeconds(2);
        // loadLevel is set per instance.
        Application.LoadLevel(loadLevel);
        
    }
}
