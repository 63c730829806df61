using UnityEngine;

public class ScreenShot : MonoBehaviour {
	
	void Start () {
		
	}
	
	void Update () {
		// Any left click or touch captures the screen.
		if( Input.GetMouseButtonDown(0) ){
			CaptureScreenAndroid.CaptureScreen(this);
			Debug.Log("screenShot!!!!!!!");
		}
	}
}
