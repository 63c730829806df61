/*
 * Popup buttons that start the game in normal or test mode and then hide the popup, or destroy it
 * outright.
 */
using UnityEngine;

public class OkReleasePopup : CommonButton{
    public GameObject popup_;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    
	}

    public void GameStart() {
        // TestMode is set before GameStart so that the start sees the chosen mode.
        SingletonMonoBehaviour<GameSystemManager>.Instance.TestMode = false;
        SingletonMonoBehaviour<GameSystemManager>.Instance.GameStart();
        popup_.gameObject.SetActive(false);
    }

    public void GameTestStart() {
        SingletonMonoBehaviour<GameSystemManager>.Instance.TestMode = true;
        SingletonMonoBehaviour<GameSystemManager>.Instance.GameStart();
        popup_.gameObject.SetActive(false);
    }

    public void OkRelesePopup() {
        // Unlike the start buttons, which only deactivate popup_, this removes the object for
        // good.
        Destroy(popup_);
    }
}
