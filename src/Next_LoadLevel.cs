/*
 * On start, tells the object tagged FadeInOut to run fadeOut, then loads the scene named loadLevel
 * two seconds later.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
 
//フェードアウトを制御してからロード開始
public class Next_LoadLevel : MonoBehaviour {
	public string loadLevel; 
	
	public IEnumerator Start () {
		GameObject fadeInOut = GameObject.FindWithTag("FadeInOut");			
		fadeInOut.SendMessage("fadeOut");
		
		yield return new WaitForSeconds(2);	
		Application.LoadLevel(loadLevel);
	}
}
