/*
 * Moves the object back and forth between start_position and end_position along x, z or y, chosen
 * by move_direction 0, 1 or 2; any other value leaves it still. Each frame's step is deltaTime
 * times a random 0–1 factor times speed. Hitting a bound flips direction and pauses movement
 * through stop_flag until Update clears it about one second later.
 */
using UnityEngine;

[System.Serializable]
public class MoveStone_01 : MonoBehaviour {
	
	//移動方向
	public int move_direction = 0;
	 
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
		if(move_direction == 0){
			Vertical();//垂直位置での移動
		}else if(move_direction == 1){
			Horizontal(); //水平位置での移動
		}else if(move_direction == 2){
			UpDown();//上下位置での移動
		}
		
		//スイッチタイムリセット
		if(stop_flag == true && stop_time + 1.0f < Time.time){
			// The pause is measured from stop_time, which the guard around each bound check sets
			// only on the first frame a bound is hit.
			stop_flag = false;
		}
	}
	
	public void Vertical () {
		if(stop_flag == false){
			if(direction == false){
				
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
			// On x, start_position is treated as the upper bound: at or above it the object heads
			// toward smaller x, and at or below end_position toward larger x.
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
			// On z the comparison is reversed: at or below start_position the object heads toward
			// larger values, and at or above end_position toward smaller ones.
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
	
	
	public void UpDown () {
		if(stop_flag == false){
			if(direction == false){
				
				transform.position = new Vector3(
				        transform.position.x,
				        transform.position.y  + (Time.deltaTime * -Random.value * speed),
				        transform.position.z
				    );
				
			}else{
				transform.position = new Vector3(
				        transform.position.x ,
				        transform.position.y + (Time.deltaTime * Random.value * speed),
				        transform.position.z
				    );
				
			}
		}
		
		//開始時に折り返す処理
		if(transform.position.y <= start_position){
			// Same reversed bounds as Horizontal, now on y, so start_position acts as the lower
			// height.
			direction = true;
			
			if(stop_flag == false){
				stop_flag = true;
				stop_time = Time.time;
			}
		//終了時に折り返す処理
		}else if(transform.position.y >= end_position){		
			direction = false;
			
			if(stop_flag == false){
				stop_flag = true;
				stop_time = Time.time;
			}
		}
	}
	
}
