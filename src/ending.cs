/*
 * Waits ten seconds, fades out through the Loading-tagged object, then after two more seconds
 * loads the main scene.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ending : MonoBehaviour {
	
	public IEnumerator Start () {
		yield return new WaitForSeconds(10f); 
		GameObject loading = GameObject.FindWithTag ("Loading");
		loading.SendMessage ("fadeOut");
		yield return new WaitForSeconds(2f);
		Application.LoadLevel("Butcher Of Hell_Main");
	}
}
