/*
 * Runs the main menu: on mouse release it hit-tests each menu texture, where index 0 starts a new
 * game, 1 continues and 2 leaves the application. Scene changes go through the coroutines, which
 * send fadeOut to a tagged fade object and load the scene two seconds later. While an info object
 * spawned by a new-game request exists, input is ignored.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class main_menu : MonoBehaviour {

	public GUITexture[] menu;
	public GameObject info;
	private int play_stage;
	private GameObject info_object;
	public AudioClip sound_click;

	public virtual void Start(){
		// Saved stage progress, which reads as zero when the key has never been written.
		play_stage = PlayerPrefs.GetInt("PLAY_STAGE");
	}

	public virtual void Update () {
		if(info_object)
			return;
		
		if(Input.GetMouseButtonUp(0))
			for(int i=0; i< menu.Length; i++)
				if(menu[i].HitTest(Input.mousePosition))
					if(i==0){
					if(sound_click)
						audio.PlayOneShot(sound_click);
					// With progress past stage one, a new game first shows the info object instead
					// of loading a scene.
					if(play_stage > 1)
						info_object = (GameObject)Instantiate(info,transform.position, transform.rotation);
					else
						StartCoroutine(MoveGame("Butcher Of Hell_Prolog_Start"));
						
					}else if(i==1){
						if(play_stage > 0)
							StartCoroutine(MoveGame(6+play_stage));
						else
							StartCoroutine(MoveGame("Butcher Of Hell_Prolog_Start"));
						
					}else if(i==2){
						if(sound_click)
							audio.PlayOneShot(sound_click);
						Application.OpenURL("itms://itunes.com/app/ExampleStudio");
						// Opens an external link and then quits.
						Application.Quit();
					}
	}
	
	public IEnumerator MoveIntro(){
		GameObject fadeInOut = GameObject.FindWithTag("FadeInOut");
		fadeInOut.SendMessage("fadeOut");
		yield return new WaitForSeconds(2f);
		Application.LoadLevel("Dragon_Intro");
	}
	
	public IEnumerator MoveDragons(){
		GameObject fadeInOut = GameObject.FindWithTag("FadeInOut");
		fadeInOut.SendMessage("fadeOut");
		yield return new WaitForSeconds(2f);
		Application.LoadLevel("Dragon_Sellect");
	}
	
	public IEnumerator MoveLevelup(){
		GameObject fadeInOut = GameObject.FindWithTag("FadeInOut");
		fadeInOut.SendMessage("fadeOut");
		yield return new WaitForSeconds(2f);
		Application.LoadLevel("Dragon_LevelUp_Zone");
	}
	
	public IEnumerator MoveGame(int stage){
		GameObject loading = GameObject.FindWithTag ("Loading");
		loading.SendMessage ("fadeOut");
		
	    yield return new WaitForSeconds(2f); 
		Application.LoadLevel(stage);
	}

		public IEnumerator MoveGame(string stage){
		GameObject loading = GameObject.FindWithTag ("Loading");
		loading.SendMessage ("fadeOut");
		
	    yield return new WaitForSeconds(2f); 
		Application.LoadLevel(stage);
	}
	
	public IEnumerator MoveOption(){
		GameObject fadeInOut = GameObject.FindWithTag("FadeInOut");
		fadeInOut.SendMessage("fadeOut");
		yield return new WaitForSeconds(2f);
		Application.LoadLevel("Dragon_Option");
	}
}
