/*
 * Sends an UpStair message to any Player-tagged collider entering this trigger.
 */
using UnityEngine;
using System;

[Serializable]
public class UpstairMove   : MonoBehaviour  {

	public virtual void  OnTriggerEnter ( Collider other  ){
		if( other.gameObject.tag ==  "Player" )
			other.SendMessage ( "UpStair" );
	}
}
