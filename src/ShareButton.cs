/*
 * Opens a posting popup for sharing a screenshot. Awake loads the popup prefab and builds the
 * default share text. Each share method hides the modal panel, creates the popup under this
 * button's grandparent, and fills it with the target network and the captured texture.
 */
using UnityEngine;
using UnityEngine.UI;
using Jallavik.Share;

public class ShareButton : CommonButton {

	GameObject popupPrefab_;
	/// <summary>
	/// Static, so every instance shares one text, and each Awake rebuilds it from the same three
	/// entries.
	/// </summary>
	static string SHARE_DEF_TEXT;

	void Awake(){
		popupPrefab_ = (GameObject)Resources.Load("Prefabs/UI/PostPopup");

		// シェアURLの読み込み
		string text = SingletonMonoBehaviour<DataManager>.Instance.Text["share_def_text"];
		string hashTag = SingletonMonoBehaviour<DataManager>.Instance.Text["share_hash_tag"];
		string url = SingletonMonoBehaviour<DataManager>.Instance.Text["share_url"];
		// Text, hash tag and link are joined with single spaces.
		SHARE_DEF_TEXT = text + " " + hashTag + " " + url;
	}
	void Start () {

	}
	
	void Update () {

	}

	public void ShareOnTwitter()
	{
		transform.parent.parent.parent.FindChild ("ModalPanel").gameObject.SetActive (false);
		GameObject go = Instantiate(popupPrefab_);
		Transform parent = transform.parent.parent;
		// Passing false keeps the prefab's local layout instead of preserving its world position.
		go.transform.SetParent( parent.transform, false );
		go.SetActive (true);			
		go.GetComponent<PostPopup>().setSnsType(SNSConnector.SNSType.TWITTER);
		// Only the Twitter popup gets the default text prefilled; the Facebook popup leaves the
		// input field as the prefab has it.
		go.transform.FindChild("PostInputField").GetComponent<InputField>().text = SHARE_DEF_TEXT;
		go.transform.FindChild("capture").GetComponent<RawImage>().color = Color.white;		
		go.transform.FindChild("capture").GetComponent<RawImage>().texture = SNSConnector.GetTexture ();
	}

	public void ShareOnFacebook()
	{
		transform.parent.parent.parent.FindChild ("ModalPanel").gameObject.SetActive (false);
		GameObject go = Instantiate(popupPrefab_);
		Transform parent = transform.parent.parent;
		go.transform.SetParent( parent.transform, false );
		go.SetActive (true);			
		go.GetComponent<PostPopup>().setSnsType(SNSConnector.SNSType.FACEBOOK);
		go.transform.FindChild("capture").GetComponent<RawImage>().color = Color.white;
		go.transform.FindChild("capture").GetComponent<RawImage>().texture = SNSConnector.GetTexture ();
	}
		
}
