/*
 * Persistent singleton that carries the player's current stage, facility and moyashi selection
 * between scenes and owns an active panel instance. Scene changes record the scene name, send an
 * analytics event and hand off to TransitionManager, which does the fading and loading.
 */
using UnityEngine;

// timing.mdで説明している特性個所です

public class SceneManager : SingletonMonoBehaviour<SceneManager> 
{
	
	// パブリック　プロパティ
	public int SelectedStageID { get; set; }
	public int SelectedFacilityID { get; set; }
	public Moyashi.Type SelectedMoyashi { get; set; }
	public string CurrentScene { get; set; }

	public GameObject ActivePanel_;

	public GameObject ActivePanel { get; private set; }

	//
	// Awake
	//
	public void Awake() {

		// Later copies destroy their own object so only the first instance and its panel survive.
		if (this != SingletonMonoBehaviour<SceneManager>.Instance) { 
			Destroy(this.gameObject); 
			return;
		}

		DontDestroyOnLoad(this.gameObject);

		// 選ばれたステージのIDを２で初期化しておく
		this.SelectedStageID = 2;

		//EditのVisibleFacilityStageから施設のステージが表示に追加される
		//施設ナンバーは0以上の数値を入れること
		this.SelectedFacilityID = 0;
		this.SelectedMoyashi = Moyashi.Type.Regent;

		// アクティブパネルを生成
		this.ActivePanel = Instantiate (ActivePanel_);
		// Parenting the panel under this persistent object keeps it alive across scene loads.
		this.ActivePanel.transform.SetParent (this.gameObject.transform);
	}
	
	//
	// Use this for initialization
	//
	void Start () {
	}
	
	//
	// Update is called once per frame
	//
	void Update ()
	{
	}
	
	// Update on pause/unpause
	void OnApplicationPause (bool pauseStatus)
	{
		// Only pausing hides the panel; resuming does not show it again.
		if (pauseStatus) {
			this.ActivePanel.SetActive (false);
		}
	}



	//
	// シーンを変更する
	//
	public void ChangeScene(string sceneName)
	{
		this.CurrentScene = sceneName;

		GoogleAnalyticsConnector.SendEventOnChangeScene(sceneName);

		// 0.2 is the length in seconds of the fade out and again of the fade in.
		SingletonMonoBehaviour<TransitionManager>.Instance.LoadLevel(sceneName, 0.2f);
		Debug.Log("isActive");
	}

	//
	// リザルトポップアップから呼び出すシーン切り替え専用のメソッド
	//
	public void ChangeSceneFromResultPopup(string sceneName, bool failedFlag = false)
	{
		this.CurrentScene = sceneName;

		GoogleAnalyticsConnector.SendEventOnChangeScene(sceneName);

		// failedFlag is passed through; TransitionManager uses it to withhold the incentive and
		// skip unlocking stages.
		SingletonMonoBehaviour<TransitionManager>.Instance.LoadLevelFromResultPopup(sceneName, 0.15f, failedFlag);
	}

}
