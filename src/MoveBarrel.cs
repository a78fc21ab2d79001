/*
 * Moves the object back and forth along x or z between start_position and end_position, with each
 * frame's step scaled by a fresh random factor. Reaching a bound flips direction and sets
 * stop_flag, which halts movement until Update clears it about one second later.
 */
using UnityEngine;

[System.Serializable]
public class MoveBarrel : MonoBehaviour {

	//移動する方向
	public bool move_direction = false;
	
	//開始位置
	public  float start_position = -65.45261f;
	
	//終了位置
	public float end_position = -74.64835f;
	
	//戻る方向
	private bool direction = false;
	
	//スピード
	public float speed = 1.0f;
	
	//スイッチフラグ
	private bool stop_flag = false;
	
	//スイッチ開始時間
	private float stop_time;
	
	// Update is called once per frame
	public void Update () {
		if(move_direction==false){
			Vertical();//水平位置での移動
		}else{
			Horizontal();//垂直位置での移動
		}
		
		//スイッチタイムリセット
		if(stop_flag == true && stop_time + 1.0f < Time.time){
			stop_flag = false;
		}
	}
	
	public void Vertical () {
		if(stop_flag == false){
			if(direction == false){
				
				// Step is deltaTime × Random.value (0 to 1) × speed; e.g. 0.02 s, 0.5 and speed 1
				// give 0.01 units toward smaller x.
				transform.position = new Vector3(
				        transform.position.x + Time.deltaTime * -Random.value * speed,
				        transform.position.y,
				        transform.position.z
				    );
				
			}else{
				transform.position = new Vector3(
				        transform.position.x + Time.deltaTime * Random.value * speed,
				        transform.position.y,
				        transform.position.z
				    );
				
			}
		}
		
		//開始時に折り返す処理
		if(transform.position.x >= start_position){
			// At or above start_position the object heads toward smaller x, and at or below
			// end_position toward larger x, so start_position is the higher bound here.
			direction = false;
			
			if(stop_flag == false){
				stop_flag = true;
				stop_time = Time.time;
			}
		//終了時に折り返す処理
		}else if(transform.position.x <= end_position){		
			direction = true;
			
			if(stop_flag == false){
				stop_flag = true;
				stop_time = Time.time;
			}
		}
	}
	
	public void Horizontal () {		
		if(stop_flag == false){
			if(direction == false){
				
				transform.position = new Vector3(
				        transform.position.x,
				        transform.position.y,
				        transform.position.z + Time.deltaTime * -Random.value * speed
				    );
				
			}else{
				transform.position = new Vector3(
				        transform.position.x,
				        transform.position.y,
				        transform.position.z + Time.deltaTime * Random.value * speed
				    );
				
			}
		}
		
		//開始時に折り返す処理
		if(transform.position.z <= start_position){
			// Bounds are compared the other way than in Vertical: at or below start_position the
			// object heads toward larger z.
			direction = true;
			
			if(stop_flag == false){
				stop_flag = true;
				stop_time = Time.time;
			}
		//終了時に折り返す処理
		}else if(transform.position.z >= end_position){		
			direction = false;
			
			if(stop_flag == false){
				stop_flag = true;
				stop_time = Time.time;
			}
		}
	}
	
}
