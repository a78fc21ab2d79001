/*
 * At start, removes scene objects by tag according to graphic_level: 2 keeps everything, 1
 * destroys Lightsource and OuterCore objects, and 0 also destroys InnerCore objects; other values
 * keep everything.
 */
using UnityEngine;

[System.Serializable]
public class Option : MonoBehaviour {

	public int graphic_level = 0;
	
	public void Start(){
		GameObject dungeon = GameObject.FindWithTag ("Dungeon"); 
		CombineChildren combine_scripts = (CombineChildren)dungeon.GetComponent(typeof(CombineChildren));
		
		GameObject[] innerCores = null;
		GameObject[] outerCores = null;
		GameObject[] lightsources = null;
		if(graphic_level == 2)return;//高なら何もしない
		if(graphic_level == 1){ //中ならLightsourceを削除
			lightsources = GameObject.FindGameObjectsWithTag("Lightsource");
			// Destroy takes effect at the end of the frame, so the found objects stay valid while
			// the loops run.
			for(int i=0;i<lightsources.Length;i++){
				Destroy(lightsources[i]);	
			}
			outerCores = GameObject.FindGameObjectsWithTag("OuterCore");
			for(int i=0;i<outerCores.Length;i++){
				Destroy(outerCores[i]);	
			}
		}else if(graphic_level == 0){
			innerCores = GameObject.FindGameObjectsWithTag("InnerCore");
			for(int i=0;i<innerCores.Length;i++){
				Destroy(innerCores[i]);	
			}
			outerCores = GameObject.FindGameObjectsWithTag("OuterCore");
			for(int i=0;i<outerCores.Length;i++){
				Destroy(outerCores[i]);	
			}
			lightsources = GameObject.FindGameObjectsWithTag("Lightsource");
			for(int i=0;i<lightsources.Length;i++){
				Destroy(lightsources[i]);	
			}
		}
	}
}
