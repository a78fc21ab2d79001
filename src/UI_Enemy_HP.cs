/*
 * Shows and hides an enemy health bar: SetHP sets the bar's pixel width, clamping negatives to
 * zero, then shows both textures and restarts a timer that Update uses to hide them.
 */
using System;
using UnityEngine;

[Serializable]
public class UI_Enemy_HP   : MonoBehaviour  {

	public GUITexture hp_bar = null;
	private float on_time = (float)0;
	private bool on_flag = false;

	public virtual void  Start (){
		SetVisible (false);
	}

	public virtual void  SetVisible_On (){
		SetVisible (true);
	}

	public virtual void  SetVisible ( bool flag  ){
		guiTexture.enabled = flag;
		hp_bar.guiTexture.enabled = flag;
		
		if( flag )
			on_time =  Time.time;
		
		on_flag = flag;
	}

	public virtual void  SetHP ( float width  ){
		if( width <= 0 )
			width = (float)0;
		
		Rect inset = hp_bar.pixelInset;
		inset.width = width;
		hp_bar.pixelInset = inset;
		
		SetVisible_On ();
	}

	public virtual void  Update (){
		// Shown at time 10, both textures hide on the first frame after time 15.
		if( on_flag  &&  on_time + (float)5 < Time.time )
			SetVisible (false);
	}
}
