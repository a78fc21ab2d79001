/*
 * When this object's particles hit something, sends ApplyDamage with the shared damage value to
 * objects tagged enemy if Player_flag is set, and otherwise to an object named Dragon.
 */
using UnityEngine;

[System.Serializable]
public class Particle_Collider : MonoBehaviour {
	//プレイヤーのパーティクル
	public bool Player_flag = false;

	//ダメージ30
	public static float damage=30.0f;
	
	public void OnParticleCollision (GameObject other) {
		if(Player_flag){
			//プレイヤーパーティクルで敵に当たった場合
			if(other.gameObject.tag == "enemy")
				other.gameObject.SendMessage("ApplyDamage",Particle_Collider.damage);
		}else{
			if(other.gameObject.name == "Dragon")
				other.gameObject.SendMessage("ApplyDamage",Particle_Collider.damage);
		}
	}
}
