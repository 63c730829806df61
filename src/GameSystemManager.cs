/*
 * Runs one stage of the touch game. On load it reads the player's money, rewards, last score and
 * ad interval, plus the stage's map, row and tutorial, from DataManager. It then holds the score,
 * lives and status that MoyashiSpawner, LifeGauge and the popups read. GameStart shows a countdown
 * and then sets Status to Play, and only in Play does Update pass touch phases to the Moyashi
 * under the finger. ChangeScore updates score and lives after each swipe and calls GameJudge,
 * which sets Status to End and starts the delayed result popup. Pause and Resume switch Status and
 * the moyashi field together.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class GameSystemManager : SingletonMonoBehaviour<GameSystemManager> {

	private const string SHARE_RELEASE_INCENTIVE = "share_release_incentive";
	private const string SHARE_COMMON_INCENTIVE = "share_common_incentive";
	private Vector3 hitPosition_;
	private GameObject tempObj_;
	private float moveDistance_;
	private GameObject resultPopup_;
	private GameObject countDownPanel_;
	private GameObject countDownPanelInstance_;
	private GameObject canvas_;
	public int facilityID_;

	public enum GameStatus{
		Stop,
		Play,
		End,
		Pause
	}

	public enum Success{
		Yes,
		NO,
		None
	}

	public enum SwipeDirection{
		Pull,
		Push
	}
	public string tiledMapJson_ = string.Empty;
	public bool TestMode { get; set; }

	public int Score { get; set; }
	public int GoalScore { get; set; }

	public string StageName { get; set; }

	public int Life { get; set; }
	public GameStatus Status { get; set; }
	public Success success { get; set; }
	public bool isSuccess_ { get; set; }
	public GameObject RulePopup { get; private set; }
	public string TutorialText { get; private set;}
	public Dictionary<Moyashi.Type, Rule> MoyashiRule { get; set; }

	public int lastMoney_;
	public int incentive_;
	public int starIncentive_;
	public int lastScore_;
	public bool interstitalFlag_;
	public DataTable stageInfo_;

	public void Awake () {
		// A second manager from a reloaded scene does not survive. It rebuilds the UI and resets
		// the counters on the existing instance through initialize, then destroys its own object.
		// The stage data loaded below is therefore not read again for the surviving instance.
		if (this != SingletonMonoBehaviour<GameSystemManager>.Instance) {
			SingletonMonoBehaviour<GameSystemManager>.Instance.initialize ();
			Destroy (this.gameObject);
			return;
		}

		Application.targetFrameRate = 60;
		initialize ();
		// GameJudge returns at once while this is true, so no win or loss is declared.
		TestMode = true;
		isSuccess_ = false;
		// The facility id passed to the DataManager queries is the selected one plus one; for
		// example, a selection of 0 queries facility 1.
		int facilityID = SingletonMonoBehaviour<SceneManager>.Instance.SelectedFacilityID + 1;
		int stageID = SingletonMonoBehaviour<SceneManager>.Instance.SelectedStageID;
		// The reads below run with SqliteDAO's encrypt flag off, and the last line of Awake turns
		// it back on, so any new read belongs between the two.
		SqliteDAO.SetEncryptFlag(false);
		lastMoney_ = SingletonMonoBehaviour<DataManager>.Instance.UserParams.GetUserMoney(true);
		incentive_ = SingletonMonoBehaviour<DataManager>.Instance.Stages.GetClearIncentive(facilityID);
		starIncentive_ = SingletonMonoBehaviour<DataManager>.Instance.Stages.GetStarIncentive(facilityID);
		lastScore_ = SingletonMonoBehaviour<DataManager>.Instance.UserStages.GetScore(stageID);
		int interstitialInterval = (int)SingletonMonoBehaviour<DataManager>.Instance.Params.GetParam("interstitial_ad_interval");
		int failedCount = SingletonMonoBehaviour<DataManager>.Instance.UserParams.GetUserParamForInt("failed_count");
		int releaseFacilityNum = SingletonMonoBehaviour<DataManager>.Instance.UserParams.GetReleaseFacilityNum();
		SingletonMonoBehaviour<DataManager>.Instance.ShareCommonReward = SingletonMonoBehaviour<DataManager>.Instance.Facilities.GetIncentive(releaseFacilityNum, SHARE_COMMON_INCENTIVE); 
		SingletonMonoBehaviour<DataManager>.Instance.ShareReleaseReward = SingletonMonoBehaviour<DataManager>.Instance.Facilities.GetIncentive(releaseFacilityNum, SHARE_RELEASE_INCENTIVE); 
		Debug.Log(interstitialInterval);
		Debug.Log(failedCount);
		Debug.Log(failedCount % interstitialInterval);
		// 指定倍数なら表示
		if (failedCount % interstitialInterval == 0) {
			interstitalFlag_ = true;
		} else {
			interstitalFlag_ = false;
		}
		// Stage id 0 is read as stage 2 for the map, the stage row and the tutorial.
		if (stageID == 0) {
			stageID = 2;			
		}
		tiledMapJson_ = SingletonMonoBehaviour<DataManager>.Instance.TiledMaps.GetTiledMap(stageID);
		string sql = string.Format("select * from stage left join facility on stage.facility = facility.id where stage.id = {0};", stageID.ToString());
		stageInfo_ = SingletonMonoBehaviour<DataManager>.Instance.Stages.ExecuteQuery(sql, true);
		TutorialText = SingletonMonoBehaviour<DataManager>.Instance.Stages.GetTutorial(stageID);
		SqliteDAO.SetEncryptFlag(true);
	}

	/// <summary>
	/// Builds a fresh canvas with a status bar, the rule popup and a hidden result popup, then
	/// resets the counters; each call creates new UI objects. GoalScore keeps an earlier positive
	/// value, which MoyashiSpawner writes from the stage row, and falls back to 20 otherwise.
	/// </summary>
	private void initialize(){
		canvas_ = (GameObject)Instantiate(Resources.Load ("Prefabs/UI/Canvas"));
		GameObject statusBar = (GameObject)Instantiate(Resources.Load ("Prefabs/UI/StatusBar"));
		statusBar.transform.SetParent(canvas_.transform, false);
		RulePopup = (GameObject)Instantiate(Resources.Load ("Prefabs/GamePlayScene/RulePopup"));
		RulePopup.transform.SetParent(canvas_.transform, false);

		// The countdown prefab is only loaded here; GameStart instantiates it each time.
		countDownPanel_ = Resources.Load<GameObject>("Prefabs/GamePlayScene/CountDownPanel");
		resultPopup_ = (GameObject)Instantiate(Resources.Load ("Prefabs/GamePlayScene/ResultPopup"));
		resultPopup_.transform.SetParent(canvas_.transform, false);

		resultPopup_.SetActive(false);
		Score = 0;
		if (GoalScore <= 0) {
			GoalScore = 20;
		}
		Life = 3;
		StageName = "stage 2";
		Status = GameStatus.Stop;
		success = Success.None;
	}
	

	// Update is called once per frame
	void Update () {
		// Touches are read only in Play, so input during the countdown, a pause or the end is
		// ignored. Each phase raycasts afresh from the main camera and acts only on colliders
		// tagged moyashi. Began records the first hit point, Moved updates the hit point and runs
		// the judgement, and Ended resets the Moyashi under the finger.
		if (SingletonMonoBehaviour<GameSystemManager>.Instance.Status == GameStatus.Play) {
			for (int i = 0; i < Input.touches.Length; i++) {
				#region タッチ開始
				if (Input.GetTouch (i).phase == TouchPhase.Began) {
					RaycastHit hit;
					Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(i).position);
					if (Physics.Raycast (ray, out hit)) {
						if (hit.collider.gameObject.tag == "moyashi") {
							hitPosition_ = hit.point;
							hit.collider.gameObject.GetComponent<Moyashi>().SetFirstHitDistance(hitPosition_);
							Debug.Log ("hit!!!!!!!!!!");
						}
					}
				}
				#endregion
				#region ドラッグ中
				if (Input.GetTouch (i).phase == TouchPhase.Moved) {
					RaycastHit hit;
					Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(i).position);
					if (Physics.Raycast (ray, out hit)) {
						if (hit.collider.gameObject.tag == "moyashi") {
							hitPosition_ = hit.point;
							hit.collider.gameObject.GetComponent<Moyashi>().SetMoveHitDistance(hitPosition_);
							hit.collider.gameObject.GetComponent<Moyashi>().MoyashiJude();
						}
					}
				}
				#endregion
				#region ドラッグ終了
				if (Input.GetTouch (i).phase == TouchPhase.Ended) {
					RaycastHit hit;
					Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(i).position);
					if (Physics.Raycast (ray, out hit)) {
						if (hit.collider.gameObject.tag == "moyashi") {
							hit.collider.gameObject.GetComponent<Moyashi>().MoyashiInit();
						}
					}
				}
				#endregion
			}
		}
	}

	/// <summary>
	/// Clears tempObj_ and puts hitPosition_ back at the origin.
	/// </summary>
	private void MoyashiInitialise_(){
		if (tempObj_ != null) {
			tempObj_ = null;
		}
		hitPosition_ = new Vector3 (0, 0, 0);
	}

	/// <summary>
	/// 今回のむやし君の判定ゲットしたいわける.
	/// </summary>
	/// <param name="moyashiRule">Moyashirule.</param>
	/// <param name="swipeDirection">Swipedirection.</param>
	public void ChangeScore(SwipeDirection moyashiRule, SwipeDirection swipeDirection){
		// A swipe that matches the rule's direction scores, and any other swipe takes a life, but
		// only while Life is not negative. GameJudge runs either way; for example, a match at
		// Score 19 of 20 reaches 20 and ends the stage as a win if a life remains.
		if (moyashiRule == swipeDirection) {
			Score++;
			isSuccess_ = true;
		} else {
			if (Life >= 0) {
				isSuccess_ = false;
				Life--;
			}
		}
		GameJudge ();
	}

	/// <summary>
	/// A win needs the goal reached with at least one life left. Both branches are guarded so the
	/// result starts only once.
	/// </summary>
	public void GameJudge(){
		if (TestMode) {
			return;
		}
		if (GoalScore - Score <= 0) {
			if (Life > 0){
				if (Status != GameStatus.End){
				Status = GameStatus.End;
				success = Success.Yes;
				StartCoroutine("StartResult",true);
				}
			}
		}
		if (Life <= 0 && Status != GameStatus.End) {
			Status = GameStatus.End;
			success = Success.NO;
			StartCoroutine("StartResult",false);
		}
	}
	/// <summary>
	/// The parameter shadows the isSuccess_ property, so the popup gets the value passed by
	/// GameJudge. The one-second wait delays both the popup and the interstitial, which shows only
	/// when interstitalFlag_ was set in Awake.
	/// </summary>
	IEnumerator StartResult(bool isSuccess_){
		yield return new WaitForSeconds(1);
		resultPopup_.GetComponent<ResultPopup>().Show(isSuccess_);
		if (interstitalFlag_) {
			AmoAdConnector.ShowInterstitial();
		}
	}
	public void GameStart(){
		// 3秒待ってから　playに入る
		GameObject countDown = GameSystemManager.Instantiate(countDownPanel_);
		countDown.transform.SetParent(canvas_.transform, false);
		countDownPanelInstance_ = countDown;
		StartCoroutine("CountDown");
	}

	/// <summary>
	/// Shows 2, 1 and 0, each after a one-second wait, so Play begins three seconds after
	/// GameStart. The panel needs a child named Count that carries a Text.
	/// </summary>
	IEnumerator CountDown(){
		int count = 2;
		while (count >= 0) {
			yield return new WaitForSeconds(1);
			Text countText = countDownPanelInstance_.transform.FindChild("Count").gameObject.GetComponent<Text>();
			countText.text = count.ToString();
			count--;
		}
		Status = GameStatus.Play;
		GameObject.Destroy(countDownPanelInstance_.gameObject);
	}

	/// <summary>
	/// Hides the whole moyashi field and shows the pause popup; Status changes first.
	/// </summary>
	public void Pause(){
		Status = GameStatus.Pause;
		RulePopup.GetComponent<RulePopup> ().ShowPausePopup();
		SingletonMonoBehaviour<MoyashiSpawner>.Instance.HideMoyashiField ();
	}

	/// <summary>
	/// Reverses Pause: hides RulePopup and shows the moyashi field again.
	/// </summary>
	public void Resume(){
		Status = GameStatus.Play;
		RulePopup.SetActive(false);
		SingletonMonoBehaviour<MoyashiSpawner>.Instance.ShowMoyashiField ();
	}
	/// <summary>
	/// Only a game in Play is paused when the app goes to the background; returning to the
	/// foreground does not call Resume here.
	/// </summary>
	private void OnApplicationPause(bool pauseStatus){
		if (pauseStatus) {
			if (Status == GameStatus.Play) {
				Pause ();
			}
		}
	}
}
