using UnityEngine;

public class ScreenShot : MonoBehaviour {
	
	void Start () {
		
	}
	
	void Update () {
		// Any left click or touch captures the screen: saved to the album, and kept for sharing.
		if( Input.GetMouseButtonDown(0) ){
			CaptureScreenAndroid.CaptureScreen(this);
			Jallavik.Share.SNSConnector.TakeScreenShot();
			Debug.Log("screenShot!!!!!!!");
		}
	}
}
