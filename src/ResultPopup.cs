/*
 * Shows the end-of-stage result. Awake prepares the popup and spawns a short-lived ResultPanel.
 * Show, called with the outcome, sets the result image, the button set, a delayed sound and the
 * star animation, and on success it also sets the money gained. Stars and money come from
 * GameSystemManager's Life, lastScore_, lastMoney_ and incentive fields. The return and retry
 * buttons hand the outcome to SceneManager when changing scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class ResultPopup : MonoBehaviour {

	const float WAIT_ANIMATION_TIME = 0.9f;

	private bool			visible_;
	private Sprite			successImage_;
	private Sprite			failureImage_;
	private GameObject		starPrefab_;
	private bool			success_;

	void Awake(){
		string prefabPath = "Prefabs/GamePlayScene/Star";
		starPrefab_ = Resources.Load<GameObject>(prefabPath);
		
		// Scales the popup to full size after 0.5 s, while its first child Image starts fully
		// transparent.
		iTween.ScaleTo(gameObject, iTween.Hash("x", 1, "y", 1, "delay", 0.5f, "time", 0.2f, "easetype", iTween.EaseType.easeOutQuad));
		GetComponentInChildren<Image>().color = new Color(0f, 0f, 0f, 0f);

		// ResultPanel.prefab をスポーン
		GameObject popupObj = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlayScene/ResultPanel"));
		// ResultPanel is removed after 0.8 s, the same delay that EndSE waits before playing the
		// result sound.
		Destroy(popupObj, 0.8f);
	}

    public void OnClickReturn() {
        // The second argument is true when the stage was failed.
        SingletonMonoBehaviour<SceneManager>.Instance.ChangeSceneFromResultPopup("StageSelectScene", !success_);
    }

    public void OnClickRetry() {
        SingletonMonoBehaviour<SceneManager>.Instance.ChangeSceneFromResultPopup("GamePlayScene", !success_);
    }

    private void ChangeImage(bool success)
    {
        Image image = transform.FindChild("ResultImage").GetComponent<Image>();

        if(success){
            string successImagePath = "Images/GamePlayScene/Result_Success";
            successImage_ = Resources.Load<Sprite>(successImagePath);
            image.sprite = successImage_;
        }else{
            string failureImagePath = "Images/GamePlayScene/Result_Failure";
            failureImage_ = Resources.Load<Sprite>(failureImagePath);
            image.sprite = failureImage_;
        }
    }

    public void Show(bool success)
    {
        success_ = success;
        ChangeImage(success_);
        // The object is activated before StartCoroutine, since Unity cannot start a coroutine on
        // an inactive GameObject.
        this.gameObject.SetActive(true);
        StartCoroutine(SuccessAnimation());
        
        int stageId = SingletonMonoBehaviour<SceneManager>.Instance.SelectedStageID;
        
        if(success_)
        {
            transform.FindChild("SuccessButtons").gameObject.SetActive(true);

            // 成功時のSE再生は引っかかるので、すこし遅らせる
            StartCoroutine("EndSE", true);
            
			// 星の個数を取得
			int star = SingletonMonoBehaviour<GameSystemManager>.Instance.Life;
			
			// 差分を求める
			int increaseScore = star - SingletonMonoBehaviour<GameSystemManager>.Instance.lastScore_;
			// Only stars beyond the previous best earn extra money. Life 3 with lastScore_ 1 gives
			// 2, while Life 2 with lastScore_ 3 gives 0.
			if(increaseScore <= 0){
				increaseScore = 0;
			}
			
			// インセンティブを加算
            AddIncentive(increaseScore);

            // ゲームクリアの場合
            GoogleAnalyticsConnector.SendEventOnClearStage(stageId);
        }
        else
        {
            // 失敗時のSE再生
            StartCoroutine("EndSE", false);
            
            transform.FindChild("FailedButtons").gameObject.SetActive(true);
            
            GoogleAnalyticsConnector.SendEventOnMissStage(stageId);
        }
        
        ShowInsentiveNoti();
	}

	private IEnumerator EndSE(bool isSuccess){
		// 少し遅延する
		yield return new WaitForSeconds(0.8f);

		if(isSuccess){
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SoundType.ResultSuccess);
		}else{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SoundType.ResultFailed);
		}
	}

	private void AddIncentive(int increaseScore){
		int totalMoney = SingletonMonoBehaviour<GameSystemManager>.Instance.lastMoney_;
		int incentive = SingletonMonoBehaviour<GameSystemManager>.Instance.incentive_;
		int starIncentive = SingletonMonoBehaviour<GameSystemManager>.Instance.starIncentive_;
		
		// For example, incentive_ 100, starIncentive_ 50 and 2 new stars give 200. With lastMoney_
		// 1000 the popup shows +200 and 1200. A negative total is shown as +0.
		incentive += starIncentive * increaseScore;
		if(incentive <= 0){
			incentive = 0;
		}
		
		int money = totalMoney + incentive;

        // 常にインセンティブオブジェクトon
        transform.FindChild("Incentive").gameObject.SetActive(true);
        transform.FindChild("TotalMoney").gameObject.SetActive(true);

        transform.FindChild("Incentive").FindChild("Money").GetComponent<Text>().text = "+" + incentive;
        transform.FindChild("TotalMoney").FindChild("Money").GetComponent<Text>().text = money.ToString();
	}

	void StartSuccessAnimation(){
		// アニメーションを始める
		StartCoroutine("SuccessAnimation");
	}


	/// <summary>
	/// Show starts this for both outcomes, so a failed stage also draws Life stars.
	/// </summary>
	IEnumerator SuccessAnimation(){
		// ちょっと待つ
		yield return new WaitForSeconds(WAIT_ANIMATION_TIME);

		// 初期座標と初期Scale
		Vector3 scaleFrom  = new Vector3(0f, 0f, 1f);

		// 記録表示オブジェクト
		Transform scoreObject = transform.FindChild("Score").transform;

		// 獲得した星の個数分
		for(int starNum = 0; starNum < SingletonMonoBehaviour<GameSystemManager>.Instance.Life; starNum++){
			// 出現座標
			GameObject star = Instantiate<GameObject>(starPrefab_);
			star.transform.SetParent(scoreObject, false);
			// Stars sit 190 units apart starting at -190, so the first three land at -190, 0 and
			// 190.
			Vector3 pos = new Vector3(-190f + (190 * starNum), 0f, 0f);
			star.transform.localPosition = pos;
			star.transform.localScale = scaleFrom;
			// Each star grows from zero scale over 0.9 s, starting 0.2 s after the one before it.
			iTween.ScaleTo(star.gameObject, iTween.Hash("x", 1, "y", 1, "time" ,WAIT_ANIMATION_TIME, "delay", 0.2 * starNum));
		}
	}

	// インセンティブの通知を表示するか
	void ShowInsentiveNoti(){
        // The panel is found by absolute path under Canvas(Clone). This only resolves when the
        // popup exists as ResultPopup(Clone) under that canvas.
        if (SingletonMonoBehaviour<DataManager>.Instance.CanShareReward) {
            // 表示する
            GameObject.Find("Canvas(Clone)").transform.FindChild("ResultPopup(Clone)/IncentiveNotiPanel").gameObject.SetActive(true);
        } else {
            // 表示しない
            GameObject.Find("Canvas(Clone)").transform.FindChild("ResultPopup(Clone)/IncentiveNotiPanel").gameObject.SetActive(false);
        }
	}
}
