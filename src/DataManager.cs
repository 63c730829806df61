/*
 * Keeps the game's data in one persistent singleton. Awake creates the master and user SQLite
 * table accessors, creates the user tables and loads the player's money. Start then takes one of
 * two paths. In local mode it reads the localized texts straight from the stored text table.
 * Otherwise it downloads the master JSON, and the download coroutine rebuilds every master table
 * when the master version, the force flag or the app version has changed. It then reads the share
 * interval and moves to the stage select scene. SqliteDAO's encryption flag is switched off around
 * each block of database work and switched back on afterwards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DataManager : SingletonMonoBehaviour<DataManager> {

	private const string MASTER_URL = "http://master.example/json/game-master.json";
	private const string MASTER_DEV_URL = "http://master.example/json/game-master.json";

	// ParamsDAO
	public ParamsDAO Params { get; private set; }
	// StageDAO
	public StageDAO Stages { get; private set; }
	// TiledMapDAO
	public TiledMapDAO TiledMaps { get; private set; }
	// FacilityDAO
	public FacilityDAO Facilities { get; private set; }
	// TextDAO
	public TextDAO Texts { get; private set; }
	// MoyashiDAO
	public MoyashiDAO Moyashies { get; private set; }
	// UserStageDAO
	public UserStageDAO UserStages { get; private set; }
	// UserParamDAO
	public UserParamDAO UserParams { get; private set; }
	// UserMoyashiDAO
	public UserMoyashiDAO UserMoyashies { get; private set; }

	/// <summary>
	/// When set in the inspector, Start skips the download and fills Text from whatever the local
	/// text table already holds.
	/// </summary>
	[Header("ローカルモード")]
	public bool localMode_;

	[Header("強制アップデートフラグ(未実装)")]
	public bool forceUpdate_ = true;

	// ユーザ所持金
	public int UserMoney { get; set; }

	// テキスト
	public Dictionary<string, string> Text { get; private set; }

	// Share
	public int ShareCommonReward { get; set; }
	public int ShareReleaseReward { get; set; }
	/// <summary>
	/// Set only after a successful download, from the "share_reward_interval" param; in local mode
	/// or after a failed request it stays 0.
	/// </summary>
	public int ShareRewardInterval { get; private set; }
	public bool CanShareReward { get; set; }

	/// <summary>
	/// Becomes true only when the master's request_mode string equals the running app version name;
	/// nothing here sets it back to false after Awake.
	/// </summary>
	public bool RequestMode { get; private set; }
	public bool TestButtonMode { get; private set; }

	/// <summary>
	/// Starts as an empty dictionary in Awake; this class never adds entries to it.
	/// </summary>
	public Dictionary<Moyashi.Type, bool> CanShareMoyashies { get; set; }

	public void Awake() {
		// A second copy, for example one placed in a later scene, destroys its own object so only
		// the first instance stays.
		if (this != SingletonMonoBehaviour<DataManager>.Instance) {
			Destroy(this.gameObject);
			return;
		}

		this.RequestMode = false;

		DontDestroyOnLoad(this.gameObject);

		// All table creation and the money read below run with encryption off until it is switched
		// back on after the money is loaded.
		SqliteDAO.SetEncryptFlag (false);
		this.Params = new ParamsDAO ();
		this.Stages = new StageDAO ();
		this.TiledMaps = new TiledMapDAO ();
		this.Facilities = new FacilityDAO ();
		this.Moyashies = new MoyashiDAO ();
		this.Texts = new TextDAO ();
		// usertables
		this.UserStages = new UserStageDAO ();
		this.UserStages.CreateTable ();
		this.UserParams = new UserParamDAO ();
		this.UserParams.CreateTable ();
		// Runs after CreateTable so the user param table exists before it is seeded.
		this.UserParams.InitUserParam ();
		this.UserMoyashies = new UserMoyashiDAO ();
		this.UserMoyashies.CreateTable ();
		// other
		this.UserMoney = this.UserParams.GetUserMoney (true);  // 初回起動のときにマスタから値を取ってくるので必ず初期化は_awake中に終えなければならない
		SqliteDAO.SetEncryptFlag (true);

		// init 
		this.CanShareMoyashies = new Dictionary<Moyashi.Type, bool>();
	}

	// ユーザのお金の情報を更新する
	public void UpdateUserMoney(int money = 0) {
		// Zero means reload from the database, so UpdateUserMoney() and UpdateUserMoney(0) both
		// re-read; UpdateUserMoney(150) sets 150 without touching the database.
		if (money == 0) {
			this.UserMoney = this.UserParams.GetUserMoney (true);
		} else {
			this.UserMoney = money;
		}
	}

	public void Start() {
		if (this.localMode_) {
			this.SetTexts ();
		} else {
			string url = Debug.isDebugBuild ? MASTER_URL : MASTER_URL;
			// The returned WWW is not kept; the coroutine started inside GET handles the response.
			this.GET (url);
		}
	}

	// Usage: yield return GET(URL)
	public WWW GET(string url) {
		WWW www = new WWW(url);
		// The coroutine and any caller that yields on the returned object wait on the same
		// request.
		StartCoroutine(WaitForRequest(www));
		return www;
	}

	// Convert JSON Data to SQLite Database
	private IEnumerator WaitForRequest(WWW www) {

		yield return www;

		// On error the failure is only logged: no scene change happens, and Text and
		// ShareRewardInterval keep their previous values.
		if (www.error == null) {
			SqliteDAO.SetEncryptFlag (false);
			this.PraseAndSaveJson (www.text);
			// Runs after parsing so the Params table holds the downloaded rows, or the previously
			// stored ones when no update was needed.
			this.SetPropertyFromMasterData ();
			SqliteDAO.SetEncryptFlag (true);
			// アップデートが終わったらステージ選択画面に移る
			SingletonMonoBehaviour<SceneManager>.Instance.ChangeScene ("StageSelectScene");
		} else {
			Debug.Log("WWW Error: "+ www.error);
		}
	}

	private void SetPropertyFromMasterData() {
        this.ShareRewardInterval = (int)this.Params.GetParam("share_reward_interval");
	}

	// パラメータDataに全テーブルからデータの中身を作成
	private void PraseAndSaveJson(string json) {

		// Under "gameMaster", each table key maps to an array: element 0 holds column names,
		// element 1 column types, and elements 2 onward hold rows.
		JsonNode node = JsonNode.Parse(json);
		JsonNode masterData = node["gameMaster"];

		// デバックモードのチェック
		this.CheckDebugMode (masterData);

		// リリースモードかリクエストモードかを判定
		this.CheckRequest (masterData);

		// マスターデータの更新が必要かを判定する
		if (this.CheckUpdate (masterData) == false) {
			// The no-update path still fills Text from the existing text table before returning.
			Debug.Log ("not update");

			this.SetTexts ();
			SqliteDAO.SetEncryptFlag (true);

			return; 
		}

		Debug.Log ("update");

		// パラメータテーブルを作る
		ArrayList paramsFieldArray = this.GetFieldFromJson (masterData ["param"]);
		ArrayList paramsTypeArray = this.GetTypesFromJson (masterData ["param"]);
		ArrayList paramsDataArray = this.GetInitDatasFromJson (masterData ["param"]);
		// Each of the six master tables is built the same way: create it from the names and types,
		// then insert the rows.
		this.Params.CreateTable (paramsFieldArray, paramsTypeArray);
		this.Params.InsertParseData (paramsDataArray);

		
		// ステージテーブルを作る
		ArrayList stageFieldArray = this.GetFieldFromJson (masterData ["stage"]);
		ArrayList stageTypeArray  = this.GetTypesFromJson (masterData ["stage"]);
		ArrayList stageDataArray  = this.GetInitDatasFromJson (masterData ["stage"]);
		this.Stages.CreateTable (stageFieldArray, stageTypeArray);
		this.Stages.InsertParseData (stageDataArray);
		
		// タイルテーブルを作る
		ArrayList tiledMapFieldArray = this.GetFieldFromJson (masterData ["tiledMap"]);
		ArrayList tiledMapTypeArray  = this.GetTypesFromJson (masterData ["tiledMap"]);
		ArrayList tiledMapDataArray  = this.GetInitDatasFromJson (masterData ["tiledMap"]);
		this.TiledMaps.CreateTable (tiledMapFieldArray, tiledMapTypeArray);
		this.TiledMaps.InsertParseData (tiledMapDataArray);

		// 施設テーブル	
		ArrayList facilityFieldArray = this.GetFieldFromJson (masterData ["facility"]);
		ArrayList facilityTypeArray  = this.GetTypesFromJson (masterData ["facility"]);
		ArrayList facilityDataArray  = this.GetInitDatasFromJson (masterData ["facility"]);
		this.Facilities.CreateTable (facilityFieldArray, facilityTypeArray);
		this.Facilities.InsertParseData (facilityDataArray);

		// もやしテーブル	
		ArrayList moyashiFieldArray = this.GetFieldFromJson (masterData ["moyashi"]);
		ArrayList moyashiTypeArray  = this.GetTypesFromJson (masterData ["moyashi"]);
		ArrayList moyashiDataArray  = this.GetInitDatasFromJson (masterData ["moyashi"]);
		this.Moyashies.CreateTable (moyashiFieldArray, moyashiTypeArray);
		this.Moyashies.InsertParseData (moyashiDataArray);

		// テキストテーブル
		ArrayList textFieldArray = this.GetFieldFromJson (masterData ["text"]);
		ArrayList textTypeArray  = this.GetTypesFromJson (masterData ["text"]);
		ArrayList textDataArray  = this.GetInitDatasFromJson (masterData ["text"]);
		this.Texts.CreateTable (textFieldArray, textTypeArray);
		this.Texts.InsertParseData (textDataArray);

		this.UserParams.UpdateMasterVersion (masterData ["master_version"].Get<string> ());

		// シングルトン辞書にテキスト情報を入れる
		this.SetTexts ();

		SqliteDAO.SetEncryptFlag (true);
	}

	// カラムの名前を取り出す
	private ArrayList GetFieldFromJson(JsonNode masterData) {
		ArrayList retArray = new ArrayList ();
		// Takes the values of element 0, not its keys. Names, types and row values are all read in
		// dictionary enumeration order, so the nth name, type and value line up.
		Dictionary<string, object> dic = masterData [0].Get<Dictionary<string, object>> ();

		foreach (KeyValuePair<string, object> item in dic) {
			retArray.Add (item.Value.ToString ());
		}

		return retArray;
	}
	
	// カラムの型を取り出す
	private ArrayList GetTypesFromJson(JsonNode masterData) {
		ArrayList retArray = new ArrayList ();
		Dictionary<string, object> dic = masterData [1].Get<Dictionary<string, object>> ();
		
		foreach (KeyValuePair<string, object> item in dic) {
			retArray.Add (item.Value.ToString ());
		}
		
		return retArray;
	}

	// カラムのデータを取り出す
	private ArrayList GetInitDatasFromJson(JsonNode masterData) {
		ArrayList retArray = new ArrayList ();

		// マスターデータのkeyが0と1にはカラム名と型が入っているのでカウントを2から始める
		for (int i = 2; i < masterData.Count; i++) {
			// For an array of 5 elements, rows come from indexes 2, 3 and 4, giving three rows.
			JsonNode value = masterData [i];
			Dictionary<string, object> dic = value.Get<Dictionary<string, object>> ();
			ArrayList tmpArray = new ArrayList ();

			foreach (KeyValuePair<string, object> item in dic) {
				// Every value is turned into a string, so a JSON number 3 reaches the DAO as "3".
				tmpArray.Add (item.Value.ToString ());
			}
			retArray.Add (tmpArray);
		}
		
		return retArray;
	}

	// マスターデータのバージョンをチェックする
	private bool CheckUpdate(JsonNode masterData){

		// Any one of the three checks below is enough to return true.
		bool ret = false;

		// マスターバージョンの確認
		string masterVersion = masterData ["master_version"].Get<string> ();
		string localVersion  = SingletonMonoBehaviour<DataManager>.Instance.UserParams.GetUserParamForString ("master_version");
		// The new version is recorded only once every table is written (PraseAndSaveJson), so a
		// failed update is tried again at the next start.
		if (masterVersion != localVersion) {
			ret = true;
		}

		// 強制アップデートフラグの確認
		int forceUpdate = (int)masterData ["forceUpdate"].Get<long> ();
		// Only exactly 1 forces an update; 0 or 2 do not.
		if(forceUpdate == 1) {
			ret = true;
		}

		//app_versionの確認
		string nowAppVersion = AppVersion.GetAppVersionName ();
		string prevAppVersion = SingletonMonoBehaviour<DataManager>.Instance.UserParams.GetUserParamForString ("app_version");
		// For example, stored "1.0" against running "1.1" writes "1.1" at once, resets the review
		// state and returns true. Because it is written before the tables are rebuilt, this check
		// alone will not trigger the next start.
		if (nowAppVersion != prevAppVersion) {
			SingletonMonoBehaviour<DataManager>.Instance.UserParams.UpdateAppVersion (nowAppVersion); // この時点でreviewのチェックをする
			SingletonMonoBehaviour<DataManager>.Instance.UserParams.initReview();
			ret = true;
		}

		return ret;
	}

	// テキストのデータを設定
	private void SetTexts() {
		Dictionary<string, string> texts = new Dictionary<string, string> ();

		DataTable table = this.Texts.GetAllDBData ();
		foreach (DataRow row in table.Rows) {
			string key = (string)row ["key"];
			string val = (string)row ["value"];
			// Indexer assignment means a duplicate key keeps the last row's value instead of
			// throwing.
			texts [key] = val;
		}
		// The dictionary is built in a local and assigned whole, so Text is never seen half
		// filled.
		this.Text = texts;
	}

	// リクエストモードかをDataManagerに保持しておく
	private void CheckRequest(JsonNode masterData) {
		string data = masterData ["request_mode"].Get<string> ();
		string version = AppVersion.GetAppVersionName();
		// Exact string match against the app version name.
		if (data == version) {
			this.RequestMode = true;
		}
	}

	private void CheckDebugMode(JsonNode masterData) {
		// A value above 0 releases stage IDs 1 through 100 and raises the released facility count
		// to at least 4.
		long data = masterData ["debug_mode_1"].Get<long> ();
		if (data > 0) {
			// 全ステージを開放する(デバック用)
			for (int i = 1; i <= 100; i++) {
				this.UserStages.ReleaseStage(i);
			}
			// 施設開放を4施設にする
			while (this.UserParams.GetReleaseFacilityNum () < 4) {
				this.UserParams.UpdateReleaseFacility ();
			}
		}

		// Sets TestButtonMode on every parse, both on and off.
		data = masterData ["debug_mode_2"].Get<long> ();
		if (data > 0) {
			// テスト実験用のボタンを表示する
			this.TestButtonMode = true;
		} else {
			this.TestButtonMode = false;
		}
	}

}
