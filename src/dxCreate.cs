/*
 * One second after appearing, spawns one unit at this object's starting position, choosing the
 * prefab from enemy_recall by the player's FatHeroController.Get_create_recall_number(), then
 * stops the ring particles a second later.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class dxCreate : MonoBehaviour {
	public GameObject[] enemy_recall;
	public ParticleEmitter[] particle_ring;
	public static int create_recall=0;

	public void SetRing(bool flag){
		for(int i=0;i<particle_ring.Length;i++){
				// Sets continuous emission on every ring emitter.
				particle_ring[i].gameObject.particleEmitter.emit=flag;
		}
	}

	public IEnumerator Start () {
			// The position is read before the wait, so the spawn uses the starting spot.
			Vector3 position_=transform.position;
		yield return new WaitForSeconds (1.0f);
		GameObject player=GameObject.FindGameObjectWithTag("Player");
		FatHeroController fatHeroController=(FatHeroController)player.GetComponent(typeof(FatHeroController));
		Instantiate(enemy_recall[fatHeroController.Get_create_recall_number()],position_,transform.rotation);
		yield return new WaitForSeconds (1.0f);
		
		SetRing(false);
	}
}
