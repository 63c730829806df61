/*
 * Base for the previous and next facility buttons. A click changes SelectedFacilityID by one and
 * slides the stage button strip by one canvas width. It uses a shared changeFacility flag to block
 * clicks until the slide ends. Background reads the same ID every frame and fades to match.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrevNextButton : CommonButton {
    public GameObject canvas_;

    private int facilityNum_;

    void Start() {
        // The facility count is read once at Start; later changes to it are not seen here.
        facilityNum_ = SingletonMonoBehaviour<StageSelectControlelr>.Instance.facilityNum_;
    }

    // Update is called once per frame
    void Update () {
	}

	public void NextFacility() {
		// The flag stays true from the click until CompleteHandler runs, so clicks during the 0.5
		// second slide are ignored.
		if(SingletonMonoBehaviour<StageSelectControlelr>.Instance.changeFacility || SingletonMonoBehaviour<SceneManager>.Instance.SelectedFacilityID >= facilityNum_) {
			return;
		}
		SingletonMonoBehaviour<StageSelectControlelr>.Instance.changeFacility = true;
		SingletonMonoBehaviour<SceneManager>.Instance.SelectedFacilityID++;

		RectTransform canvasRect = canvas_.GetComponent<RectTransform>();
		GameObject StageSelectButtons = canvas_.transform.FindChild ("ScrollView").FindChild ("StageSelectButtons").gameObject;
		// The strip moves left by one canvas width to show the next page. For example, with a
		// 1080-wide canvas and x = 0, the target is -1080.
		float positionX = StageSelectButtons.transform.localPosition.x - canvasRect.rect.width;

		iTween.MoveTo(StageSelectButtons.gameObject, iTween.Hash("x",positionX,"time",0.5f,"islocal",true,"oncomplete","CompleteHandler","oncompletetarget",this.gameObject));
	}

	public void PrevFacility() {
		// Stops at the first facility (0), where PrevButton disables itself.
		if(SingletonMonoBehaviour<StageSelectControlelr>.Instance.changeFacility || SingletonMonoBehaviour<SceneManager>.Instance.SelectedFacilityID <= 0) {
			return;
		}

		SingletonMonoBehaviour<StageSelectControlelr>.Instance.changeFacility = true;
		SingletonMonoBehaviour<SceneManager>.Instance.SelectedFacilityID--;

		RectTransform canvasRect = canvas_.GetComponent<RectTransform>();
		GameObject StageSelectButtons = canvas_.transform.FindChild ("ScrollView").FindChild ("StageSelectButtons").gameObject;
		// The strip moves right by one canvas width, the reverse of NextFacility.
		float positionX = StageSelectButtons.transform.localPosition.x + canvasRect.rect.width;

		iTween.MoveTo(StageSelectButtons.gameObject, iTween.Hash("x",positionX,"time",0.5f,"islocal",true,"oncomplete","CompleteHandler","oncompletetarget",this.gameObject));
	}

	/// <summary>
	/// iTween calls this on this object when the MoveTo ends, which lets the next click through.
	/// </summary>
	private void CompleteHandler() {
		SingletonMonoBehaviour<StageSelectControlelr>.Instance.changeFacility = false;
	}

	/// <summary>
	/// The child named "Image" is dimmed to half grey when disabled. It must exist, or FindChild
	/// returns null and this throws.
	/// </summary>
	protected void SetInteractable(bool interactable) {
		if(interactable) {
			GetComponent<Button>().interactable = true;
			transform.FindChild("Image").GetComponent<Image>().color = new Color(1f,1f,1f);
		}
		else {
			GetComponent<Button>().interactable = false;
			transform.FindChild("Image").GetComponent<Image>().color = new Color(0.5f,0.5f,0.5f);
		}
	}
}
