/*
 * Runs a dragon choice screen: taps on GUI textures step through dragon numbers 1 to 35, wrapping
 * at both ends, and each change goes to the "Dragon_Texture" object as ChangeTexture. Confirming
 * plays wake, take-off and idle animations, saves the choice under SELLECT_DRAGON and returns to
 * the main scene, while going back returns without saving.
 */
using System;
using System.Collections;
using UnityScript.Lang;

[Serializable]
public class Sellect_Dragon : UnityEngine.MonoBehaviour {
    private int sellect_dragon;
    public UnityEngine.GUITexture dragon_next;
    public UnityEngine.GUITexture dragon_prev;
    public UnityEngine.GUITexture back;
    public UnityEngine.GUITexture ok;
    private bool key_flag;
    public UnityEngine.AudioClip sound_click;
    public UnityEngine.AudioClip sound_ok;
    public Sellect_Dragon() {
    }
    public void Start() {
        key_flag=false;
        sellect_dragon=UnityEngine.PlayerPrefs.GetInt("SELLECT_DRAGON");
        // A missing key reads as 0, which becomes dragon 1.
        if(sellect_dragon==0)sellect_dragon=1;
        ChangeTexture(sellect_dragon);
    }
    public IEnumerator SellectDragon() {
        // Set first so Update ignores further taps during the confirm sequence.
        key_flag=true;
        animation.CrossFade("wake up");
        yield return new UnityEngine.WaitForSeconds(3f);
        animation.CrossFade("fly start");
        yield return new UnityEngine.WaitForSeconds(3f);
        animation.CrossFade("Idle");
        // The choice is saved only after the animations, about 6 seconds in.
        UnityEngine.PlayerPrefs.SetInt("SELLECT_DRAGON",sellect_dragon);
        yield return new UnityEngine.WaitForSeconds(1f);
        StartCoroutine_Auto(MoveMain());
    }
    public void ChangeTexture(int num) {
        UnityEngine.GameObject go=UnityEngine.GameObject.FindWithTag("Dragon_Texture");
        go.SendMessage("ChangeTexture",num);
    }
    public void Update() {
        // Only a released left button or touch counts, and only the first texture hit in this
        // order is handled.
        if(key_flag)return ;
        if(UnityEngine.Input.GetMouseButtonUp(0))
            if(this.dragon_next.HitTest(UnityEngine.Input.mousePosition)) {
                if(sound_click!=null)audio.PlayOneShot(sound_click);
                sellect_dragon=sellect_dragon+1;
                // Example: next from 35 wraps to 1, and previous from 1 wraps to 35.
                if(sellect_dragon>35)sellect_dragon=1;
                ChangeTexture(sellect_dragon);
            } else if(this.dragon_prev.HitTest(UnityEngine.Input.mousePosition)) {
                if(sound_click!=null)audio.PlayOneShot(sound_click);
                sellect_dragon=sellect_dragon-1;
                if(sellect_dragon<1)sellect_dragon=35;
                ChangeTexture(sellect_dragon);
            } else if(this.back.HitTest(UnityEngine.Input.mousePosition)) {
                if(sound_click!=null)audio.PlayOneShot(sound_click);
                StartCoroutine_Auto(MoveMain());
            } else if(this.ok.HitTest(UnityEngine.Input.mousePosition)) {
                if(sound_ok!=null) {
                    audio.PlayOneShot(sound_ok);
                    audio.pitch=1.0f;
                }
                StartCoroutine_Auto(SellectDragon());
            }
    }
    /// <summary>
    /// Asks the fade object to fade out, then loads Dragon_Main two seconds later.
    /// </summary>
    public IEnumerator MoveMain() {
        UnityEngine.GameObject fadeInOut=UnityEngine.GameObject.FindWithTag("FadeInOut");
        fadeInOut.SendMessage("fadeOut");
        yield return new UnityEngine.WaitForSeconds(2f);
        UnityEngine.Application.LoadLevel("Dragon_Main");
    }
}
