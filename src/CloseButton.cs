using UnityEngine;
using Assets.Script;
using Jallavik.Share;

public class CloseButton : CommonButton {

    public GameObject popup_;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void ClosePopup()
    {
		SNSConnector.DeleteTempScreenShot();
        // Destroy takes effect at the end of the frame.
        Destroy(popup_);
    }

    public void CloseModalPanel()
    {
        // Needs ModalPanel exactly three parents up. A changed hierarchy throws a
        // NullReferenceException.
        transform.parent.parent.parent.FindChild("ModalPanel").gameObject.SetActive(false);
    }
}
