/*
 * Keeps one persistent ad manager that loads a rewarded video, tracks the cooldown since the last
 * view and pays the reward. Start sets up the SDK and callbacks and reads the last play time from
 * user params. Update turns that into progressTime_, which MovieButton compares with its interval.
 * StartMovie plays only after OnLoad sets movieReady_, and OnComplete adds money, shows a popup
 * and saves the new play time. Resuming from pause polls Load every five seconds until an ad is
 * ready.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// ADstirの設定 ※広告枠に関してはガイドブックにある広告枠のメディアID(MEDIA-xxxxxxxx)を記入
/// </summary>
public class VideoAdManager : SingletonMonoBehaviour<VideoAdManager>
{
	private const string media = "MEDIA-xxxxxxxx"; //テスト用のメディアパス
	private const int spot = 1;
	private const string VIDEO_REWARD_KEY = "video_condition";
	private const string PLAY_MOVIE_KEY = "play_movie_time";
	private const string VIDEO_INCENTIVE = "video_incentive";
	
	private static string objectName = null;
	
	private GUIStyle labelStyle;
	public bool movieReady_ = false;

	// 前回、ムービーを再生した時刻。UnixTimeで記録する
	public long playMovieTime_ = 0;
	// 最後にムービーを再生してから経過した時間
	public long progressTime_ = 0;


	private void Awake ()
	{
		// A second copy created by a scene load destroys itself, so only the first instance keeps
		// the callbacks and state.
		if (this != VideoAdManager.Instance) {
			Destroy (this.gameObject);
			return;
		} 
		
		//singletonがresult以外も破壊されてしまうので、遷移しても破壊されないように
		DontDestroyOnLoad (gameObject);
	}

	/// <summary>
	/// 起動したとき一番最初に広告の初期設定
	/// </summary>
	void Start() {

		//UIの非表示
		gameObject.SetActive (false);
		// 初期化
		// 動画報酬型広告の追加
		AdstirVideoReward.Init(media, new int[] { spot });
		
		// 各種イベントのセット
		// 広告のローディング完了時
		AdstirVideoReward.OnLoad = new AdstirVideoReward.AdstirVideoRewardDelegate(OnLoad);
		// 広告の読み込みに失敗したときの処理
		AdstirVideoReward.OnFailToLoad = new AdstirVideoReward.AdstirVideoRewardDelegate(OnFailToLoad);
		// 広告の視聴を完了したときの処理
		AdstirVideoReward.OnComplete = new AdstirVideoReward.AdstirVideoRewardDelegate(OnComplete);
		// 広告の視聴がキャンセルされたときの処理
		AdstirVideoReward.OnCancel = new AdstirVideoReward.AdstirVideoRewardDelegate(OnCancel);
		// 広告が閉じたときの処理
		AdstirVideoReward.OnClose = new AdstirVideoReward.AdstirVideoRewardDelegate(OnClose);
		
		// 広告の読み込み
		Load();
		
		labelStyle = new GUIStyle(); 
		labelStyle.fontSize = 30;

		// long.Parse throws if the saved string is not a whole number; OnComplete writes this
		// value as whole seconds.
		playMovieTime_ = long.Parse(DataManager.Instance.UserParams.GetUserParamForString(PLAY_MOVIE_KEY));
	}
	
	//広告表示
	void Update(){
		// Whole seconds taken from DateTime.Now ticks; example: a saved value of 1000 and a now of
		// 1045 give progressTime_ 45.
		long now = System.DateTime.Now.Ticks / System.TimeSpan.TicksPerSecond;
		progressTime_ = now - playMovieTime_;

	}
	
	// 広告を読み込む
	public void Load(){
		if(movieReady_ == false){
			AdstirVideoReward.Load(spot);
			gameObject.SetActive(false);
		}
	}

	//ボタンを押したときの処理
	public void StartMovie()
	{
		if(movieReady_){
			// Cleared before Show so a second press cannot show the same ad twice; sound is muted
			// for playback.
			movieReady_ = false;
			SoundManager.Instance.volume.Mute = true;
			AdstirVideoReward.Show(spot);
		}
	}
	
	// 広告がロードされたときのイベント
	public void OnLoad(int spot) {
		Debug.Log("動画広告 Loaded.");
		movieReady_ = true;
		gameObject.SetActive(true);
	}

	// 広告のロードに失敗したときのイベント
	public void OnFailToLoad(int spot) {
		Debug.Log("動画広告 Failed to load.");
		movieReady_ = false;
		gameObject.SetActive(true);
	}
	
	// 広告の視聴を完了したときのイベント
	public void OnComplete(int spot) {

		Debug.Log("動画広告 Rewarded");
		// Encryption is switched off only around the money updates and turned back on before the
		// popup.
		SqliteDAO.SetEncryptFlag(false);

		int releaseFacNum = SingletonMonoBehaviour<DataManager>.Instance.UserParams.GetReleaseFacilityNum();
		// The reward depends on how many facilities are released and is looked up under the video
		// incentive key.
		int incentive = SingletonMonoBehaviour<DataManager>.Instance.Facilities.GetIncentive(releaseFacNum, VIDEO_INCENTIVE);
		var tmpTotalMoney = SingletonMonoBehaviour<DataManager>.Instance.UserParams.UpdateUserMoney_v2 (incentive);
		SingletonMonoBehaviour<DataManager>.Instance.UpdateUserMoney (tmpTotalMoney);
		SqliteDAO.SetEncryptFlag(true);

		var promptMsg = SingletonMonoBehaviour<DataManager>.Instance.Text["incentive_text_1"];
		// Example: an incentive of 100 and a new total of 1500 append "＋100えん" and "所持金  1500えん"
		// after the base text.
		promptMsg += string.Format("\n\n＋{0}えん\n所持金  {1}えん", incentive, tmpTotalMoney);
		MoyashiUtil.ShowCommonPopup(promptMsg);

		//トラディション案内を再表示
		var informationButton = GameObject.Find("StageSelectUI(Clone)").transform.FindChild("InformationButton").gameObject;
		informationButton.GetComponent<InforButton>().DecideTraditionDesitination();

		//データベースの読み込み時刻を更新
		DataManager.Instance.UserParams.UpdateUserParamForString(PLAY_MOVIE_KEY, (System.DateTime.Now.Ticks / System.TimeSpan.TicksPerSecond).ToString());
		//動画を再生しクールタイム周り
		VideoAdManager.Instance.playMovieTime_ = System.DateTime.Now.Ticks / System.TimeSpan.TicksPerSecond;

		Debug.Log("再ロード");
		movieReady_ = false;
	}
	
	// 広告の視聴をキャンセルしたときのイベント
	public void OnCancel(int spot) {
		Debug.Log("動画広告 Canceld.");
		movieReady_ = false;
	}
	
	// 広告が閉じられたときのイベント
	public void OnClose(int spot) {
		Debug.Log("動画広告 Interstitial Closed.");
	}

	IEnumerator ReloadVideo()
	{
		// Polls every five seconds, and the loop ends once OnLoad sets movieReady_.
		while (!movieReady_) {
			yield return new WaitForSeconds(5.0f);
			Debug.Log("動画広告 Reload");
			Load ();
		}
	}

	public void OnApplicationPause (bool pauseStatus)
	{
		if (pauseStatus == true) {
			SoundManager.Instance.volume.Mute = true;
		} else {
			SoundManager.Instance.volume.Mute = false;
			StartCoroutine ("ReloadVideo");
		}
	}

}
