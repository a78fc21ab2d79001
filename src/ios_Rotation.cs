/*
 * Each physics step, switches the screen orientation to match the device when it is held landscape
 * left or right; other device orientations leave the screen unchanged.
 */
using UnityEngine;

[System.Serializable]
public class ios_Rotation : MonoBehaviour {

	public virtual void FixedUpdate () {
		if(Input.deviceOrientation == DeviceOrientation.LandscapeLeft && Screen.orientation != ScreenOrientation.LandscapeLeft)
			Screen.orientation = ScreenOrientation.LandscapeLeft;
		if(Input.deviceOrientation == DeviceOrientation.LandscapeRight && Screen.orientation != ScreenOrientation.LandscapeRight)
			Screen.orientation = ScreenOrientation.LandscapeRight;
	}
}
