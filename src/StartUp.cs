/*
 * Sets up the rewarded-video ad SDK with one spot, hooks its callbacks, and shows a small
 * on-screen menu once an ad has loaded. Start hides the object, registers the callbacks and calls
 * Load. OnLoad reactivates the object and sets isSuccess, and because OnGUI only runs on an active
 * object, the buttons appear only after that. The video button changes scene only when isSuccess
 * is true, while the Android-only button changes scene without any check.
 */
using UnityEngine;

/// <summary>
/// ADstirの設定 ※広告枠に関してはガイドブックにある広告枠のメディアID(MEDIA-xxxxxxxx)を記入
/// </summary>
public class StartUp : MonoBehaviour {
	private const string media = "MEDIA-xxxxxxxx"; //テスト用のメディアパス
	private const int spot = 1;
	/// <summary>
	/// Static, so a loaded ad is remembered by every instance and across scene loads, and Load then
	/// skips requesting again.
	/// </summary>
	private static bool isSuccess = false;
	
	private GUIStyle labelStyle;
	private static string objectName;
	private string errorMsg = string.Empty;
	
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
	}

	//広告表示と動画広告のボタンを押した時の処理

	void Update(){
	}
	
	void OnGUI() {
		// 動画広告再生ボタン
		if(GUI.Button(new Rect(20, 20, 300, 50), "動画広告")){
			if(isSuccess){
				Application.LoadLevel("TriggerDownLoadScene");
			}
		}
		
		// インタースティシャル広告ボタン(Androidのみ)
		if(Application.platform == RuntimePlatform.Android){
			if(GUI.Button(new Rect(20, 90, 300, 50), "インタースティシャル広告")){
				Application.LoadLevel("InterstitialScene");
			}
		}
		
		GUI.Label(new Rect(20, 160, 300, 50), errorMsg, labelStyle);	
	}

	// 広告を読み込む
	public void Load() {
		// Requests only while no ad has loaded; hiding keeps the menu off until OnLoad runs.
		if(!isSuccess){
			AdstirVideoReward.Load(spot);
			gameObject.SetActive(false);
		}
	}
	
	// 広告がロードされたときのイベント
	public void OnLoad(int spot) {
		Debug.Log("動画広告 Loaded.");
		gameObject.SetActive(true);
		isSuccess = true;
	}
	
	// 広告のロードに失敗したときのイベント
	public void OnFailToLoad(int spot) {
		Debug.Log("動画広告 Failed to load.");
		isSuccess = false;
	}
	
	// 広告の視聴を完了したときのイベント
	public void OnComplete(int spot) {

	}
	
	// 広告の視聴をキャンセルしたときのイベント
	public void OnCancel(int spot) {

	}
	
	// 広告が閉じられたときのイベント
	public void OnClose(int spot) {

	}


}
