/*
 * Drives a demo in which three characters play the same animations, chosen by on-screen buttons.
 * Each frame, Update cross-fades every character to BaseAnimation and, when TopAnimation is
 * non-empty, layers it on top at full weight. The OnGUI buttons change those two strings through
 * CharacterAnimation, and they move this object's camera to one of three preset transforms. Weapon
 * props on each character are hidden by HideObjects and shown by ShowObject, which find them by
 * absolute hierarchy path. So the characters must sit at the scene root, and this object needs
 * both audio and camera components.
 */
using UnityEngine;

public class CharacterAnimations_Script : MonoBehaviour {
	
	public GameObject Character1;
	public GameObject Character2;
	public GameObject Character3;
	public GameObject Cam1;
	public GameObject Cam2;
	public GameObject Cam3;
	/// <summary>
	/// Characters dance from the first frame, and an empty TopAnimation means no upper-body layer
	/// is blended.
	/// </summary>
	string BaseAnimation  =  "dance";
	string TopAnimation  =  "";
	public AudioClip ButtonSound;
	
	/// <summary>
	/// Hides all six props on every character so they all start empty-handed.
	/// </summary>
	void Start () {
		HideObjects(Character1);
		HideObjects(Character2);
		HideObjects(Character3);
	}
	
	
	void Update () {
		// Repeating CrossFade with an unchanged name each frame keeps that clip playing; a new
		// name fades in over 0.1 seconds.
		Character1.animation.CrossFade(BaseAnimation,0.1f);
		Character2.animation.CrossFade(BaseAnimation,0.1f);
		Character3.animation.CrossFade(BaseAnimation,0.1f);
		
		if(TopAnimation!="")
		{
			// Blending toward weight 1 over 0 seconds snaps the upper-body clip to full weight
			// every frame.
			Character1.animation.Blend(TopAnimation,1f,0);
			Character2.animation.Blend(TopAnimation,1f,0);
			Character3.animation.Blend(TopAnimation,1f,0);
		}
			
	}
	
	
	void  OnGUI (){
		if(GUI.Button(new Rect(Screen.width-60,10,50,20),"Back"))
		{
			audio.PlayOneShot(ButtonSound);
			// Returns to the scene at build index 0.
			Application.LoadLevel(0);
		}
		
		if( GUI.Button(new Rect(10,10,100,20),"Camera1"))
		{
			audio.PlayOneShot(ButtonSound);
			// Copies the preset marker's pose onto the camera attached to this object.
			camera.transform.position = Cam1.transform.position;
			camera.transform.rotation = Cam1.transform.rotation;
		}
			if( GUI.Button(new Rect(120,10,100,20),"Camera2"))
		{
			audio.PlayOneShot(ButtonSound);
			camera.transform.position = Cam2.transform.position;
			camera.transform.rotation = Cam2.transform.rotation;
		}
			if( GUI.Button(new Rect(230,10,100,20),"Camera3"))
		{
			audio.PlayOneShot(ButtonSound);
			camera.transform.position = Cam3.transform.position;
			camera.transform.rotation = Cam3.transform.rotation;
		}
		
		
		GUI.Label(new Rect(10,Screen.height-125,120,20),"Regular Animations");

			if( GUI.Button(new Rect(140,Screen.height-125,100,20),"Dance"))
			{audio.PlayOneShot(ButtonSound);
			CharacterAnimation("dance",1);}
			if( GUI.Button(new Rect(250,Screen.height-125,100,20),"Zombi Walk"))
			{audio.PlayOneShot(ButtonSound);
			CharacterAnimation("ZombiWalk",1);}
		
		GUI.Label(new Rect(10,Screen.height-100,120,20),"Bottom Animations");
		
			if(GUI.Button(new Rect(140,Screen.height-100,100,20),"Back"))
			{audio.PlayOneShot(ButtonSound);
			CharacterAnimation("back",2);}
			
			if( GUI.Button(new Rect(250,Screen.height-100,100,20),"Idle"))
			{audio.PlayOneShot(ButtonSound);
			CharacterAnimation("idle",2);}
		
			if( GUI.Button(new Rect(360,Screen.height-100,100,20),"Jump"))
			{audio.PlayOneShot(ButtonSound);
			CharacterAnimation("jump",2);}
			
			if(GUI.Button(new Rect(470,Screen.height-100,100,20),"Run"))
			{audio.PlayOneShot(ButtonSound);
			CharacterAnimation("run",2);}
			
			if( GUI.Button(new Rect(580,Screen.height-100,100,20),"Turn"))
			{audio.PlayOneShot(ButtonSound);
			CharacterAnimation("turn",2);}
			
			if( GUI.Button(new Rect(690,Screen.height-100,100,20),"Walk"))
			{audio.PlayOneShot(ButtonSound);
			CharacterAnimation("walk",2);}
		
			
		GUI.Label(new Rect(10,Screen.height-50,120,20),"Top Animations");
		
			if( GUI.Button(new Rect(140,Screen.height-50,100,20),"1 gun"))
			{audio.PlayOneShot(ButtonSound);
			CharacterAnimation("up_1gun",3);
			ShowObject("gun1");}
		
			if( GUI.Button(new Rect(250,Screen.height-50,100,20),"2 guns"))
			{audio.PlayOneShot(ButtonSound);
			CharacterAnimation("up_2guns",3);
			ShowObject("gun1");
			ShowObject("gun2");}
			
			if( GUI.Button(new Rect(360,Screen.height-50,100,20),"Rifle"))
			{audio.PlayOneShot(ButtonSound);
			CharacterAnimation("up_rifle",3);
			ShowObject("rifle");}
		
			if( GUI.Button(new Rect(470,Screen.height-50,100,20),"Sword"))
			{audio.PlayOneShot(ButtonSound);
			CharacterAnimation("up_sword",3);
			ShowObject("sword");
			ShowObject("shield");}
		
			if( GUI.Button(new Rect(580,Screen.height-50,100,20),"Wand"))
			{audio.PlayOneShot(ButtonSound);
			CharacterAnimation("up_wand",3);
			ShowObject("wand");}
			
			if( GUI.Button(new Rect(690,Screen.height-50,100,20),"Idle"))
			{audio.PlayOneShot(ButtonSound);
			CharacterAnimation("up_idle",3);}
		
		
		
	}
	
	
	/// <summary>
	/// AnimaType 1 sets a full-body base and clears the top layer, 2 sets a lower-body base, and 3
	/// sets the upper-body layer. Types 1 and 3 first hide all props, so the ShowObject calls that
	/// follow in OnGUI leave only the new weapon visible, while type 2 keeps the props as they are.
	/// </summary>
	void  CharacterAnimation ( string AnimName  ,   int AnimaType  ){
		
		
		if(AnimaType!=2)
		{
			 HideObjects(Character1);
			HideObjects(Character2);
			HideObjects(Character3);
		} 
	
		
		if(AnimaType==1)
		{
			BaseAnimation = AnimName;
			TopAnimation = "";
		}
		else if(AnimaType==2)
		{
			BaseAnimation = AnimName;
			// For example, pressing Run after Dance finds TopAnimation empty, so the upper body
			// gets up_idle and the props are hidden; pressing Run after Rifle keeps up_rifle and
			// the rifle showing.
			if(TopAnimation=="")
			{
				TopAnimation="up_idle";
				HideObjects(Character1);
				HideObjects(Character2);
				HideObjects(Character3);
			}
			
		}
		else if(AnimaType==3)
		{
			// The top layer is left unchanged while the base is dance or ZombiWalk.
			if(BaseAnimation!="dance") if(BaseAnimation!="ZombiWalk")
			{
			TopAnimation= AnimName;
			}
		}
		
	}
	
	
	void  HideObjects ( GameObject CharacterObject   ){
		
		// Each character must contain all six props at exactly these bone paths under its root
		// name.
		GameObject gun1  =  GameObject.Find("/"+CharacterObject.name+"/biped/Spine/Spine1/Spine2/R UpperArm/R Forearm/R Hand/gun1");
			gun1.renderer.enabled =  false;
		
		GameObject gun2 =GameObject.Find("/"+CharacterObject.name+"/biped/Spine/Spine1/Spine2/L UpperArm/L Forearm/L Hand/gun2");
			gun2.renderer.enabled =  false;
			
		GameObject rifle =GameObject.Find("/"+CharacterObject.name+"/biped/Spine/Spine1/Spine2/R UpperArm/R Forearm/R Hand/rifle");
			rifle.renderer.enabled =  false;
			
		GameObject wand =GameObject.Find("/"+CharacterObject.name+"/biped/Spine/Spine1/Spine2/R UpperArm/R Forearm/R Hand/wand");
			wand.renderer.enabled =  false;
			
		GameObject sword =GameObject.Find("/"+CharacterObject.name+"/biped/Spine/Spine1/Spine2/R UpperArm/R Forearm/R Hand/sword");
			sword.renderer.enabled =  false;
			
		// The shield hangs from the left forearm, not the hand.
		GameObject shield =GameObject.Find("/"+CharacterObject.name+"/biped/Spine/Spine1/Spine2/L UpperArm/L Forearm/shield");
			shield.renderer.enabled =  false;
	}
	
	
	void  ShowObject ( string MyObject   ){
		
		string Path = null;
		// Picks the bone path by where the prop is held: right hand for four props, left hand for
		// gun2, left forearm for the shield.
		if(MyObject == "gun1" || MyObject=="rifle" || MyObject=="sword" || MyObject=="wand")
			Path = "/biped/Spine/Spine1/Spine2/R UpperArm/R Forearm/R Hand/"+MyObject;
			else if(MyObject=="gun2")
			Path = "/biped/Spine/Spine1/Spine2/L UpperArm/L Forearm/L Hand/"+MyObject;
			else if(MyObject=="shield")
			Path = "/biped/Spine/Spine1/Spine2/L UpperArm/L Forearm/"+MyObject;
		
		
		 // The root names are fixed here rather than taken from the Character fields.
		 GameObject BasicObjet1  =  GameObject.Find("/Character1"+Path);
			
		 GameObject BasicObjet2 = GameObject.Find("/Character2"+Path);
			
		 GameObject BasicObjet3 = GameObject.Find("/Character3"+Path);
		
		BasicObjet1.renderer.enabled = true;
		BasicObjet2.renderer.enabled = true;
		BasicObjet3.renderer.enabled = true;
		
	}
}
