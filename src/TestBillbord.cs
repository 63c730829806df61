using UnityEngine;

/// <summary>
/// Turns this object to face the camera each frame.
/// </summary>
public class TestBillbord : MonoBehaviour
{
	
	public Camera targetCamera;
	
	//カメラが正面を向くので、キャンバスに関してはRenderMode.ScreenSpaceCameraにしておく
	//Canvasを選択 → Canvasのドロップダウンを選択 → Canvas SettingsのRender Cameraに何も設定されていない状態で
	//Event Cameraにカメラを指定すると、Render ModeがScreenSpaceCameraとして設定される
	
	
	// Use this for initialization
	void Start ()
	{
		if (targetCamera == null) {
			// With no camera set, Camera.main is used, which needs a camera tagged MainCamera.
			targetCamera = Camera.main;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		transform.LookAt (targetCamera.transform.position);
	}
}
