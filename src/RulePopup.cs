/*
 * Fills the rule popup with thumbnails of each moyashi type in GameSystemManager's rule table. The
 * thumbnails are split into a pull row and a push row by each rule's swipe direction. Start builds
 * the rows once. ShowPausePopup shows the popup with the pause button set in place of the start
 * button set.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class RulePopup : MonoBehaviour {

	// ルール説明のモヤシの画像ファイル名
	const string RULE_IMAGE_GARIBEN = "InGame_exPopUp_gariben_moyashi";
	const string RULE_IMAGE_ITSUTSUGO = "InGame_exPopUp_itsutsugomoyashi";
	const string RULE_IMAGE_KINOKO = "InGame_exPopUp_kinokomoyashi";
	const string RULE_IMAGE_KYUURI = "InGame_exPopUp_kyuuri";
	const string RULE_IMAGE_MOYAI = "InGame_exPopUp_moyai";
	const string RULE_IMAGE_NORMAL = "InGame_exPopUp_moyashi";
	const string RULE_IMAGE_NEKO = "InGame_exPopUp_nekomoyashi";
	const string RULE_IMAGE_REGENT = "InGame_exPopUp_regentmoyashi";
	const string RULE_IMAGE_SLIME = "InGame_exPopUp_slimemoyashi";
	const string RULE_IMAGE_YASE = "InGame_exPopUp_yasemoyashi";
	const string RULE_IMAGE_YOPPARAI = "InGame_exPopUp_yopparaimoyashi";
	// フォルダ
	const string RULE_IMAGE_FOLDER 			= "Images/Characters/";

	// プレハブ
	const string RULE_MOYASHI_PREFAB 		= "Prefabs/GamePlayScene/RuleMoyashi";
	// モヤシの間隔
	const int RULE_MOYASHI_MARGIN 			= 150;

	// Use this for initialization
	void Start () {
		AddRule();
	}

	public void ShowPausePopup()
	{
		this.gameObject.SetActive(true);
		transform.FindChild("PauseButtons").gameObject.SetActive(true);
		transform.FindChild("StartButtons").gameObject.SetActive(false);
	}

	private void AddRule() {
		Dictionary<GameSystemManager.SwipeDirection, List<Moyashi.Type>> moyashiTypeList = new Dictionary<GameSystemManager.SwipeDirection, List<Moyashi.Type>>();
		moyashiTypeList.Add(GameSystemManager.SwipeDirection.Pull, new List<Moyashi.Type>());
		moyashiTypeList.Add(GameSystemManager.SwipeDirection.Push, new List<Moyashi.Type>());

		foreach (KeyValuePair<Moyashi.Type, Rule> pair in SingletonMonoBehaviour<GameSystemManager>.Instance.MoyashiRule)
		{
			// Only the Pull and Push keys exist, so a rule with any other direction throws
			// KeyNotFoundException here.
			moyashiTypeList[pair.Value.direction_].Add(pair.Key);
		}

		GameObject popupObj = transform.FindChild("PopupFrame").gameObject;
		GameObject pullBG = popupObj.transform.FindChild("PullBG").gameObject;
		GameObject pushBG = popupObj.transform.FindChild("PushBG").gameObject;

		int num = 0;

		//引っ張る
		Vector3 offset = new Vector3(0f, 0f, 0f);
		// Even counts shift the row left by half a margin (75) so that it stays centred. Two items
		// at 0 and 150 end up at -75 and 75, and four end up at -75, 75, -225 and 225.
		if (moyashiTypeList[GameSystemManager.SwipeDirection.Pull].Count % 2 == 0)
		{
			offset = new Vector3(-(RULE_MOYASHI_MARGIN / 2), 0f, 0f);
		}
		foreach (Moyashi.Type moyashiType in moyashiTypeList[GameSystemManager.SwipeDirection.Pull])
		{
			AddRuleMoyashi(moyashiType, pullBG, num, offset);
			num++;
		}

		//押し出す
		num = 0;
		offset = new Vector3(0f, 0f, 0f);
		if (moyashiTypeList[GameSystemManager.SwipeDirection.Push].Count % 2 == 0)
		{
			offset = new Vector3(-(RULE_MOYASHI_MARGIN / 2), 0f, 0f);
		}
		foreach (Moyashi.Type moyashiType in moyashiTypeList[GameSystemManager.SwipeDirection.Push])
		{
			AddRuleMoyashi(moyashiType, pushBG, num, offset);
			num++;
		}
	}

	//モヤシを細かく配置する
	private void AddRuleMoyashi(Moyashi.Type moyashiType, GameObject background, int num, Vector3 offset) {
		GameObject moyashi = (GameObject)Instantiate(Resources.Load(RULE_MOYASHI_PREFAB));
		// With worldPositionStays false, the localPosition set next is taken relative to the row
		// background.
		moyashi.transform.SetParent(background.transform, false);

		//位置調整
		moyashi.transform.localPosition = GetPosition(num) + offset;

		//画像アタッチ
		string imagePath = RULE_IMAGE_FOLDER + MoyashiUtil.GetMoyashiImage(moyashiType, ImageType.RuleThumbnail);
		Sprite changeImage = Resources.Load<Sprite>(imagePath);
		moyashi.GetComponent<Image>().sprite = changeImage;
	}

	/// <summary>
	/// Maps five types to their file names. Every other type, Moyai and Kyuuri included, falls back
	/// to the gariben image.
	/// </summary>
	private string GetRuleImage(Moyashi.Type moyashiType) {
		switch (moyashiType)
		{
			case Moyashi.Type.Normal:
				return RULE_IMAGE_NORMAL;
			case Moyashi.Type.Itsutsugo:
				return RULE_IMAGE_ITSUTSUGO;
			case Moyashi.Type.Neko:
				return RULE_IMAGE_NEKO;
			case Moyashi.Type.Regent:
				return RULE_IMAGE_REGENT;
			case Moyashi.Type.Slime:
				return RULE_IMAGE_SLIME;
			default:
				return RULE_IMAGE_GARIBEN;
		}
	}

	/// <summary>
	/// Places items outward from the centre on alternating sides: 0, +150, -150, +300 and -300 for
	/// num 0 to 4. A num of 5 or more gets 0, the same as num 0.
	/// </summary>
	private Vector3 GetPosition(int num) {
		Vector3 pos = new Vector3(0f, 0f, 0f);
		switch (num)
		{
			case 1:
				pos.x = RULE_MOYASHI_MARGIN;
				break;
			case 2:
				pos.x = RULE_MOYASHI_MARGIN * -1;
				break;
			case 3:
				pos.x = RULE_MOYASHI_MARGIN * 2;
				break;
			case 4:
				pos.x = RULE_MOYASHI_MARGIN * -2;
				break;
			default:
				break;
		}

		return pos;
	}
}
