/*
 * When an object tagged Player enters the trigger, plays the optional portal sound, starts the
 * fade-out and has the player save its HP. It then loads loadLevel_name after two seconds.
 */
using UnityEngine;
using System.Collections;
 
[System.Serializable]
//ポリゴンに触れると指定したシーンにロード開始
public class Portal : MonoBehaviour {
	public string loadLevel_name; //ロードしたいシーン名
	public AudioClip sound_portal;
	
	public IEnumerator OnTriggerEnter (Collider other) {
		if (other.gameObject.tag == "Player") {
			if(sound_portal)
				audio.PlayOneShot(sound_portal);//ポタール音を流す
			GameObject fadeInOut = GameObject.FindWithTag("FadeInOut");			
			fadeInOut.SendMessage("fadeOut"); //フェードアウト開始
			
			other.SendMessage("SaveMasterHP");//現在のプレイヤーの体力を保存
			
			yield return new WaitForSeconds(2);	//2秒待ってscene再生をスタート
			
			Application.LoadLevel(loadLevel_name);		
		}
	} 
 }
