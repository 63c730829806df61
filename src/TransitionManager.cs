/*
 * Fades the screen to black and back around scene loads using an OnGUI overlay, keeping
 * SceneManager's active panel shown for the whole transition. The result-popup variant does extra
 * work while the screen is black: it saves the stage score, pays the incentive, counts the play
 * and unlocks following stages before loading.
 */
using UnityEngine;
using System.Collections;

public class TransitionManager : SingletonMonoBehaviour<TransitionManager>
{
	/// <summary>
	/// Each facility owns 20 consecutive stage IDs, so facility n ends at stage 20 × n.
	/// </summary>
	private const int STAGE_NUM_BY_FACILITY = 20;

	Texture2D blackTexture;
	/// <summary>
	/// Drives the overlay's opacity in OnGUI: 0 is clear, 1 is fully black.
	/// </summary>
	float fadeAlpha = 0.0f;
	public bool isFading {
		get;
		set;
	}
	
	public void Awake() {
		isFading = false;
		if (this != TransitionManager.Instance) { 
			Destroy (this);
			return;
		}
		
		DontDestroyOnLoad(gameObject);
		
		blackTexture = new Texture2D(32, 32, TextureFormat.RGB24, false);
		blackTexture.ReadPixels (new Rect (0f, 0f, 32f, 32f), 0, 0, false);
		blackTexture.SetPixel(0, 0, Color.white);
		blackTexture.Apply();
	}
	
	public void OnGUI() {
		if (!isFading) return;
		
		// The black tint with fadeAlpha as alpha darkens the texture drawn over the whole screen.
		GUI.color = new Color (0.0f, 0.0f, 0.0f, fadeAlpha);
		GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), blackTexture);
	}
	
	public void LoadLevel (string scene, float interval) {
		StartCoroutine (TransScene (scene, interval));
	}

	public void LoadLevelFromResultPopup (string scene, float interval, bool failedFlag = false) {
		StartCoroutine (TransSceneFromResultPopup (scene, interval, failedFlag));
	}
	
	IEnumerator TransScene (string scene, float interval) {
		SingletonMonoBehaviour<SceneManager>.Instance.ActivePanel.SetActive (true);
		isFading = true;
		
		// だんだん暗く
		float time = 0;
		while (time <= interval) {
			// time / interval ramps from 0 to 1; with interval 0.2 at 60 frames per second this
			// takes about 12 frames.
			fadeAlpha = Mathf.Lerp (0.0f, 1.0f, time / interval);
			time += Time.deltaTime;
			yield return 0;
		}
		
		// The level loads only once the screen is fully dark, and the coroutine keeps running
		// because this object persists.
		Application.LoadLevel (scene);
		// 画面遷移
		
		// だんだん明るく
		time = 0;
		while (time <= interval) {
			fadeAlpha = Mathf.Lerp (1.0f, 0.0f, time / interval);
			time += Time.deltaTime;
			yield return 0;
		}
		// The panel is hidden and isFading cleared only after the fade in ends.
		SingletonMonoBehaviour<SceneManager>.Instance.ActivePanel.SetActive (false);
		isFading = false;
	}

	IEnumerator TransSceneFromResultPopup (string scene, float interval, bool failedFlag = false) {
		SingletonMonoBehaviour<SceneManager>.Instance.ActivePanel.SetActive (true);
		isFading = true;
		
		// だんだん暗く
		float time = 0;
		while (time <= interval) {
			fadeAlpha = Mathf.Lerp (0.0f, 1.0f, time / interval);
			time += Time.deltaTime;
			yield return 0;
		}

		// 遷移先の処理
		SqliteDAO.SetEncryptFlag (false);

		// スコアの更新
		int stageID = SingletonMonoBehaviour<SceneManager>.Instance.SelectedStageID;
		int score   = SingletonMonoBehaviour<GameSystemManager>.Instance.Life;
		// The returned increase in score is used below to pay the star reward.
		int increaseScore = SingletonMonoBehaviour<DataManager>.Instance.UserStages.UpdateStageScore(stageID, score);

		// 所持金の更新
		int facilityID = SingletonMonoBehaviour<SceneManager>.Instance.SelectedFacilityID + 1;
		int lastMoney  = SingletonMonoBehaviour<DataManager>.Instance.UserMoney;
		int incentive  = SingletonMonoBehaviour<GameSystemManager>.Instance.incentive_;

		// 失敗したらインセンティブはもらえない
		if (failedFlag) {
			incentive = 0;
		}

		int starIncentive = SingletonMonoBehaviour<GameSystemManager>.Instance.starIncentive_;

		// もしライフのスコアアップ値が更新してたら星の数を書けて報酬にする
		incentive += starIncentive * increaseScore;
		int currentMoney = lastMoney + incentive;

		// Saves the balance and updates the cached value; if currentMoney is 0, the cached value
		// is re-read from the database, which has just stored 0.
		SingletonMonoBehaviour<DataManager>.Instance.UserParams.UpdateUserMoney(currentMoney);
		SingletonMonoBehaviour<DataManager>.Instance.UpdateUserMoney(currentMoney);


		// 失敗時カウントアップ（広告を表示させるため）
		SingletonMonoBehaviour<DataManager>.Instance.UserParams.IncrementFailedCount();

		// 次ステージの解放
		int releaseNum = (int)SingletonMonoBehaviour<DataManager>.Instance.Params.GetParam ("release_satege_condition");
		
		//施設で一番最後に解放しているステージを取得する
		int lastStage = SingletonMonoBehaviour<DataManager>.Instance.UserStages.LastReleaseStageFromFacility(facilityID);

		if (!failedFlag) {
			for (int i = 1; i<=releaseNum; i++) {
				// For stage 18 in facility 1 with releaseNum 3, stages 19 and 20 are released and
				// 21 is skipped as it belongs to facility 2.
				if (stageID + i <= STAGE_NUM_BY_FACILITY*facilityID) {
					SingletonMonoBehaviour<DataManager>.Instance.UserStages.ReleaseStage (stageID + i); // 最後尾のステージはloadLevelが行われないのでTrasitionManagerにも書いておく
				}
			}
		}

		// Encryption is switched back on before the next scene loads.
		SqliteDAO.SetEncryptFlag (true);


		Application.LoadLevel (scene);
		// 画面遷移
		
		// だんだん明るく
		time = 0;
		while (time <= interval) {
			fadeAlpha = Mathf.Lerp (1.0f, 0.0f, time / interval);
			time += Time.deltaTime;
			yield return 0;
		}
		SingletonMonoBehaviour<SceneManager>.Instance.ActivePanel.SetActive (false);
		isFading = false;
	}
}
