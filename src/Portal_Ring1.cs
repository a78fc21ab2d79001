/*
 * Any collider entering the trigger sets FatHeroController.key_flag to true.
 */
using UnityEngine;

[System.Serializable]
public class Portal_Ring1 : MonoBehaviour {

	public void OnTriggerEnter(Collider other){
		FatHeroController.key_flag = true;//ボスのいるダンジョンに行くためのポータルを開く
	}
}
