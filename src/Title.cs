/*
 * Builds the title screen UI by instantiating a canvas and a popup inside it.
 */
using UnityEngine;

public class Title : MonoBehaviour {
	//全体を囲うCanvas
	GameObject canvas_;


	public Title(){
	}

	//　once
	void Start () {
		//PrefアブからCanvasを参照
		canvas_= (GameObject)Instantiate(Resources.Load("Prefabs/UI/Canvas"));
		//生成したCanvasの子要素としてポップアップ生成
		GameObject go  = (GameObject)Instantiate(Resources.Load("Prefabs/UI/TitlePopup"));
		// false keeps the popup's local position rather than its world position.
		go.transform.SetParent(canvas_.transform,false);
	}

	void Update () {
	}
}
