/*
 * Handles the post button of the SNS share dialog. setSnsType picks the service, and ShareOnSns
 * posts the dialog's InputField text.
 */
using UnityEngine;
using UnityEngine.UI;

public class PostButtonController : CommonButton
{
	private Jallavik.Share.SNSConnector.SNSType snsType_;

	// Use this for initialization
    void Start ()
    {	
    }
	
	// Update is called once per frame
    void Update ()
    {	
    }
	
    public void ShareOnSns() 
    {
        // スクリーンショットを撮っているので、panelを有効にして戻す
        SingletonMonoBehaviour<SceneManager>.Instance.ActivePanel.SetActive(true);
        // Tints the active panel's first child Image to half grey at half alpha.
        SingletonMonoBehaviour<SceneManager>.Instance.ActivePanel.GetComponentInChildren<Image>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        InputField inputField = this.transform.parent.FindChild("PostInputField").GetComponent<InputField>();
        Jallavik.Share.SNSConnector.Post(inputField.text, snsType_);
        // This destroys the parent, which is the whole dialog, so each dialog posts at most once.
        Destroy(this.gameObject.transform.parent.gameObject);
    }
	
    public void setSnsType(Jallavik.Share.SNSConnector.SNSType snsType) 
    {
        snsType_ = snsType;
    }
}
