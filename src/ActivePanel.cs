using UnityEngine;
using Assets.Script;
using UnityEngine.UI;

public class ActivePanel : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// パネルのアクティブ状態を変更
    /// </summary>
    /// <param name="isActive">Is active.</param>
    public void SetActive(bool isActive){

    }
          
}
