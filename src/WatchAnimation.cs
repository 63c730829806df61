/*
 * Button handlers that play the bow and high animations on the displayed model, locked below
 * research level 3. Start reads the selected type's research level and, when it is under 3,
 * overlays a lock icon and disables the button. It then finds the model spawned by WatchMoyashi by
 * its clone name. BowButton and HighButton forward to that model's WatchInput only at level 3 or
 * above.
 */
using UnityEngine;
using UnityEngine.UI;

public class WatchAnimation : CommonButton
{
	//もやしモデルの取得変数
	GameObject wacthMoyashi_;

	//成長ファジー
	int researchLevel_;

	//ロック時にアイコンをUIボタンに付与する
	public GameObject lockIcon_;

	// Use this for initialization
	void Start()
	{
		//もやしの種類を取得
		Moyashi.Type moyashiType = SingletonMonoBehaviour<SceneManager>.Instance.SelectedMoyashi;

		//研究所管理クラスから研究所レベルを取得
		researchLevel_ = SingletonMonoBehaviour<DataManager>.Instance.UserMoyashies.GetReserachLevel(moyashiType);
		//ロックかされていればアイコンを付与してボタンを押せなくする
		if(researchLevel_ < 3)
		{
			var insLockIcon = Instantiate(lockIcon_);
			// Passing false keeps the icon's own local layout instead of its world position.
			insLockIcon.transform.SetParent(gameObject.transform,false);
			GetComponent<Button>().interactable = false;
		}
		//もやしの種類によってモデルを取得
		switch (SingletonMonoBehaviour<SceneManager>.Instance.SelectedMoyashi)
		{
			case Moyashi.Type.Normal:
				wacthMoyashi_ = GameObject.Find("moyashiObj(Clone)");
				break;
			case Moyashi.Type.Regent:
				wacthMoyashi_ = GameObject.Find("regent_moyashiObj(Clone)");
				break;
			case Moyashi.Type.Itsutsugo:
				wacthMoyashi_ = GameObject.Find("itsutsugo_moyashiObj(Clone)");
				break;
			case Moyashi.Type.Neko:
				wacthMoyashi_ = GameObject.Find("neko_moyashiObj(Clone)");
				break;
			case Moyashi.Type.Slime:
				wacthMoyashi_ = GameObject.Find("slime_moyashiObj(Clone)");
				break;
			case Moyashi.Type.Moyai:
				wacthMoyashi_ = GameObject.Find("moyaiObj(Clone)");
				break;
			case Moyashi.Type.Cucumber:
				wacthMoyashi_ = GameObject.Find("cucumberObj(Clone)");
				break;
			case Moyashi.Type.Gariben:
				wacthMoyashi_ = GameObject.Find("gariben_moyashiObj(Clone)");
				break;
			case Moyashi.Type.Kinoko:
				wacthMoyashi_ = GameObject.Find("kinoko_moyashiObj(Clone)");
				break;
			case Moyashi.Type.Oshirase:
				wacthMoyashi_ = GameObject.Find("oshirase_moyashiObj(Clone)");
				break;
			case Moyashi.Type.Yopparai:
				wacthMoyashi_ = GameObject.Find("yopparai_moyashiObj(Clone)");
				break;
			case Moyashi.Type.Yase:
				wacthMoyashi_ = GameObject.Find("yase_moyasiObj(Clone)");
				break;
		}
	}

	// Update is called once per frame
	void Update()
	{

	}

	public void BowButton()
	{
		// Same threshold as the lock, so level 2 or lower does nothing.
		if (researchLevel_ > 2)
		{
			wacthMoyashi_.GetComponent<WatchInput>().BowAnimation();
		}
	}

	public void HighButton()
	{
		if (researchLevel_ > 2)
		{
			wacthMoyashi_.GetComponent<WatchInput>().HighAnimation();
		}
	}
}
