using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Greys out the move icon and adds a lock below research level 2, matching the touch gate in
/// WatchInput.
/// </summary>
public class WatchMoveIcon : MonoBehaviour {
	//ロック時にアイコンをUIボタンに付与する
	public GameObject lockIcon_;
	// Use this for initialization
	void Start () {
		//もやしの種類を取得
		Moyashi.Type moyashiType = SingletonMonoBehaviour<SceneManager>.Instance.SelectedMoyashi;

		//研究所管理クラスから研究所レベルを取得
		int researchLevel = SingletonMonoBehaviour<DataManager>.Instance.UserMoyashies.GetReserachLevel(moyashiType);
		//研究所のレベルによって色を変更し、ロック時にアイコンを付与する
		if(researchLevel < 2)
		{
			// Half grey keeps full opacity so the locked icon stays visible.
			GetComponent<Image>().color = new Color(0.5f,0.5f,0.5f,1);
			var insLockIcon = Instantiate(lockIcon_);
			insLockIcon.transform.SetParent(gameObject.transform,false);
		}

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
