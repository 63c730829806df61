/*
 * Cross-fades a full-screen background to match the facility selected in the SceneManager. It uses
 * a base Image and a "TempBackground" child drawn over it. Awake loads five sprites and records
 * the current selection. Start places the first images without a fade. Update watches
 * SelectedFacilityID each frame and calls ChangeBackground when it differs. That call puts the new
 * sprite on the transparent top image, fades it in, and moves the previous sprite to the base
 * image.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Background : MonoBehaviour {

	[SerializeField]
	private GameObject scrollView_;

	/// <summary>
	/// Holds the last seen selection so that Update starts a fade only once per change.
	/// </summary>
	private int backgroundFacility_;

	private List<Sprite> backgroundImages_;
	private Image backgroundImage_;
	private Image tempBackgroundImage_;
	/// <summary>
	/// Holds the 1-based sprite number shown last; it starts at 1 so the first base image is bg_1.
	/// </summary>
	private int lastFacilityID_;

	// Use this for initialization
	void Awake () {
		// 背景画像をロードして格納
		backgroundImages_ = new List<Sprite>();
		// Sprites bg_1 to bg_5 sit at list indexes 0 to 4, so every facilityID passed below must
		// be 1 to 5.
		for(int i=1;i<=5;i++) {
			string filename = string.Format("Images/Background/bg_{0}", i );
			backgroundImages_.Add(Resources.Load<Sprite>(filename));
		}
		// ベース部分の画像を取得
		backgroundImage_ = GetComponent<Image>();
		// テンポラリー部分の画像を取得
		tempBackgroundImage_ = transform.FindChild("TempBackground").GetComponent<Image>();

		// SceneManagerからSelectFacilityIDを取得して設置位置を取得
		backgroundFacility_ = SingletonMonoBehaviour<SceneManager>.Instance.SelectedFacilityID;
		lastFacilityID_ = 1;
	}

	void Start () {
        // The selection is 0-based and the sprites are 1-based, so the 1 added here converts it.
        // For example, a selection of 2 shows bg_3.
        ForceChangeBackground(SingletonMonoBehaviour<SceneManager>.Instance.SelectedFacilityID + 1);
	}
	
	// Update is called once per frame
	void Update () {
		int selected = SingletonMonoBehaviour<SceneManager>.Instance.SelectedFacilityID;
		if(backgroundFacility_ != selected) {
			backgroundFacility_ = selected;
			ChangeBackground(selected+1);
		}
	}

	void ChangeBackground(int facilityID) {
		// A selection of -1 would arrive here as 0 and is clamped to the first sprite.
		if(facilityID == 0) {
			facilityID = 1;
		}

		// テンポラリー背景をすりかえる
		tempBackgroundImage_.GetComponent<Image>().color = new Color(1f,1f,1f,0f);
		tempBackgroundImage_.sprite = backgroundImages_ [facilityID - 1];

        // 前回の2番目の画像で更新(画像が入れ替わるため、最後に取得した画像を更新する)
        iTween.Stop(tempBackgroundImage_.gameObject);
        // The tween runs on the top image's object, which lets the Stop call above cancel an
        // unfinished fade. Its values from 0 to 1 over 0.2 seconds go to FadeOut on this
        // component, which raises the alpha.
        iTween.ValueTo(tempBackgroundImage_.gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.2f, "onupdate", "FadeOut", "onupdatetarget", this.gameObject));
		// 二番目の背景を更新する
		backgroundImage_.sprite = backgroundImages_ [lastFacilityID_ - 1];
		// For example, moving from facility 1 to 2 fades bg_2 in on top, puts bg_1 underneath, and
		// stores 2.
		lastFacilityID_ = facilityID;
	}

    /// <summary>
    /// Same swap as ChangeBackground but without a fade, so the top image keeps its current alpha.
    /// </summary>
    void ForceChangeBackground(int facilityID)
    {
        if (facilityID == 0)
        {
            facilityID = 1;
        }

        // テンポラリー背景をすりかえる
        iTween.Stop(tempBackgroundImage_.gameObject);
        tempBackgroundImage_.sprite = backgroundImages_[facilityID - 1];
        backgroundImage_.sprite = backgroundImages_[lastFacilityID_ - 1];
        lastFacilityID_ = facilityID;

    }

	/// <summary>
	/// Despite its name, this callback makes the top image more opaque as the value rises.
	/// </summary>
	private void FadeOut(float value) {
		tempBackgroundImage_.GetComponent<Image>().color = new Color(1f,1f,1f,value);
	}

}
