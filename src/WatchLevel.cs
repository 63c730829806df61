using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the research level as text, with levels 3 and up shown as MAX.
/// </summary>
public class WatchLevel : MonoBehaviour {
	//成長ファジー
	int researchLevel_;
	// Use this for initialization
	void Start () {
		//もやしの種類を取得
		Moyashi.Type moyashiType = SingletonMonoBehaviour<SceneManager>.Instance.SelectedMoyashi;

		//研究所管理クラスから研究所レベルを取得
		researchLevel_ = SingletonMonoBehaviour<DataManager>.Instance.UserMoyashies.GetReserachLevel(moyashiType);
		if (researchLevel_ < 3)
			GetComponent<Text>().text = "研究レベル" + researchLevel_.ToString();
		else
			GetComponent<Text>().text = "研究レベルMAX";
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
