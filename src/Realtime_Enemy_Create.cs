/*
 * Create spawns enemy[i] at the position and rotation of enemy_position[i], pairing the arrays by
 * index, and spawns nothing if their lengths differ.
 */
using UnityEngine;

[System.Serializable]
public class Realtime_Enemy_Create : MonoBehaviour {
	
	public Transform[] enemy_position;
	public GameObject[] enemy;
	
	public void Create(){
		//座標と敵機体の数が違ったら無視する
		if(enemy_position.Length != enemy.Length)return;
		//作成
		for(int i=0; i < enemy.Length; i++){
			Instantiate(enemy[i],enemy_position[i].position,enemy_position[i].rotation);
		}
	}
}
