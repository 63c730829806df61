/*
 * Button handlers for stage and release popups: they start the game in normal or test mode, close
 * this popup, and tear down the release popup objects by their scene names before clearing the
 * controller's release list or switching scenes.
 */
using UnityEngine;

public class StageReleasePopup : MonoBehaviour {


	[SerializeField]
	public GameObject popup_;

	private GameObject releaseMoyashiPopup;

	// Use this for initialization
	void Start () {
    
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	public void GameStart()
	{
		// The mode is set before GameStart runs, and then the assigned popup is hidden.
		SingletonMonoBehaviour<GameSystemManager>.Instance.TestMode = false;
	    SingletonMonoBehaviour<GameSystemManager>.Instance.GameStart ();
		popup_.gameObject.SetActive (false);
	}


	public void GameTestStart()
	{
		SingletonMonoBehaviour<GameSystemManager>.Instance.TestMode = true;
		SingletonMonoBehaviour<GameSystemManager>.Instance.GameStart ();
		popup_.gameObject.SetActive (false);
	}

	public void OkReleasePopup()
	{
		Destroy (this.gameObject);
	}

	public void OKReleaseMoyashiPopup()
	{
		// The popup parts are looked up by name with the (Clone) suffix that Unity gives
		// instantiated copies.
		GameObject ok_moyashi_release_popup = GameObject.Find("MoyashiReleasePopup(Clone)");

		Debug.Log (ok_moyashi_release_popup);
		Destroy (ok_moyashi_release_popup);
		
		GameObject ok_releasepopup_parent = GameObject.Find ("ReleaseMoyashiParent(Clone)");
		
		Destroy (ok_releasepopup_parent);

		GameObject ok_releasepopup_canvas = GameObject.Find ("ReleaseMoyashiPopupCanvas(Clone)");

		GameObject destroy_submit = GameObject.Find ("oshirase_moyashi");
		// Shrinks the oshirase_moyashi object to 0.8 scale.
		destroy_submit.transform.localScale = new Vector3 (0.8f, 0.8f, 0.8f);
		Debug.Log ("hogge");

		Destroy (ok_releasepopup_canvas);

		Debug.Log (SingletonMonoBehaviour<StageSelectControlelr>.Instance.releaseList.Count);
		// Runs after the popup objects are queued for destruction.
		SingletonMonoBehaviour<StageSelectControlelr>.Instance.ClearReleaseList ();
	}

	
	public void ChangeWatchScene()
	{
		// The scene change is requested first; the popup objects are then destroyed with the same
		// lookups as in OKReleaseMoyashiPopup, without clearing the release list.
		SingletonMonoBehaviour<SceneManager>.Instance.ChangeScene ("WatchScene");
		
		GameObject ok_moyashi_release_popup = GameObject.Find("MoyashiReleasePopup(Clone)");
		
		Debug.Log (ok_moyashi_release_popup);
		Destroy (ok_moyashi_release_popup);
		
		GameObject ok_releasepopup_parent = GameObject.Find ("ReleaseMoyashiParent(Clone)");
		
		Destroy (ok_releasepopup_parent);
		
		GameObject ok_releasepopup_canvas = GameObject.Find ("ReleaseMoyashiPopupCanvas(Clone)");
		
		Destroy (ok_releasepopup_canvas);

	}
	

}
