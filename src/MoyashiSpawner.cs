/*
 * Spawns moyashi on the stage's tile slots. Awake reads the stage row that GameSystemManager
 * loaded and stores its spawn and wither intervals, size, goal and name. It turns each listed
 * type's ratio into a Rule range and parses the tiled map JSON into slots. Update spawns on a
 * random timer while Status is Play, and faster once Status is End. SpawnMoyashi picks a free slot
 * and picks a type by a random value within the ranges. AddMoyashi instantiates that type's prefab
 * under one parent, which Pause and Resume hide and show.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// A spawn slot: its world position and the facing passed to the spawned Moyashi.
/// </summary>
public struct SpawnInfo{
	public Vector3 position;
	public Moyashi.State direction;
	public SpawnInfo(Vector3 position, Moyashi.State direction){
		this.position = position;
		this.direction = direction;
	}
}
public class MoyashiSpawner : SingletonMonoBehaviour<MoyashiSpawner>
{
	/// <summary>
	/// World units per map tile, used for both axes in GetSpawnList.
	/// </summary>
	private const float TILE_SIZE = 5.0f;
	/// <summary>
	/// Prefabs for the moyashi types; AddMoyashi picks one by Moyashi.Type.
	/// </summary>
	public GameObject setMoyahiobj_;
	// DLCその他追加
	public GameObject setWitherMoyashiObj_;
	public GameObject setRegentmoyashiObj_;
	public GameObject setItsuitsugoMoyashi_;
	public GameObject setNekoMoyashi_;
	public GameObject setSlimeMoyashi_;
	public GameObject setGaribenMoyashi_;
	public GameObject setKinokoMoyashi_;
	public GameObject setMoyai_;
	public GameObject setYopparaiMoyashi_;
	public GameObject setCucumber_;
	public GameObject setYaseMoyashi_;
	/// <summary>
	/// Seconds until the next spawn, redrawn within the stage's create interval after each spawn in
	/// Play.
	/// </summary>
	public float frequency_ = 1.0f;
	/// <summary>
	/// Maps a slot index to the moyashi last spawned there. A slot counts as free when it has no
	/// entry or its object has been destroyed.
	/// </summary>
	private Dictionary<int, GameObject> moyashiList_ = new Dictionary<int, GameObject>();
	private float time_;
	public GameObject parent_;
	private GameObject moyashiParent_;
	public List<SpawnInfo> SpawnList { get; set; }
	private double grawSpeedMin_;
	private double grawSpeedMax_;
	private double yaseSpeedMin_;
	private double yaseSpeedMax_;
	private double moyashiScale_;
	/// <summary>
	/// Upper end of the cumulative ratio ranges built in Awake; SpawnMoyashi draws its random value
	/// in [0, total_]. It starts at 0 and is never reset, so every ratio read adds to it.
	/// </summary>
	private float total_ = 0;
	private Vector3 offSetPosition_;
	public void Awake () {
		// A duplicate spawner destroys itself. The rest of Awake depends on GameSystemManager
		// having already loaded stageInfo_ and tiledMapJson_.
		if (this != SingletonMonoBehaviour<MoyashiSpawner>.Instance) {
			Destroy (this.gameObject);
			return;
		}
		time_ = 0;
		DataTable dt = SingletonMonoBehaviour<GameSystemManager>.Instance.stageInfo_;
		Dictionary<Moyashi.Type, Rule> moyashiRule = new Dictionary<Moyashi.Type, Rule>();
		// Each row overwrites the scalar fields, GoalScore and StageName, so with several rows the
		// last one wins, while the rule ranges keep accumulating.
		foreach (DataRow row in dt.Rows){
			grawSpeedMin_ = (double)row["create_interval_min"];
			grawSpeedMax_ = (double)row["create_interval_max"];
			frequency_ = Random.Range ((float)grawSpeedMin_, (float)grawSpeedMax_);
			moyashiScale_ = (double)row["moyashi_size"];
			yaseSpeedMin_ = (double)row["destory_interval_min"];
			yaseSpeedMax_ = (double)row["destory_interval_max"];
			SingletonMonoBehaviour<GameSystemManager>.Instance.GoalScore = (int)row["num"];
			SingletonMonoBehaviour<GameSystemManager>.Instance.StageName = (string)row["name"] + " ステージ" + ((int)row["stage_num"]).ToString();
			double ratio = 0;
			// Ranges are laid end to end in the order pull_1, push_1, pull_2 and so on up to
			// push_5, skipping names given as the text NULL. For example, pull_1 with ratio 0.5
			// and push_1 with ratio 0.3 give a pull range (0, 0.5] and a push range (0.5, 0.8],
			// with total_ at 0.8.
			for (int i = 0; i < 5; i++) {
				int j = i + 1;
				string pullMoyashiName = (string)row["pull_moyashi_" + j.ToString()];
				string pushMoyashiName = (string)row["push_moyashi_" + j.ToString()];
				if (pullMoyashiName != "NULL"){
					ratio = (float)(double)row["pull_moyashi_" + j.ToString() + "_ratio"];
					Rule rule1 = new Rule(GameSystemManager.SwipeDirection.Pull, total_, total_ + (float)ratio);
					moyashiRule[MoyashiUtil.GetMoyashiTypeFromName(pullMoyashiName)] = rule1;
					total_ += (float)ratio;
				}
				if (pushMoyashiName != "NULL"){
					ratio = (float)(double)row["push_moyashi_" + j.ToString() + "_ratio"];
					Rule rule2 = new Rule(GameSystemManager.SwipeDirection.Push, total_, total_ + (float)ratio);
					moyashiRule[MoyashiUtil.GetMoyashiTypeFromName(pushMoyashiName)] = rule2;
					total_ += (float)ratio;
				}
			}
		}
		// The rules are stored on GameSystemManager, and SpawnMoyashi reads them back from there.
		SingletonMonoBehaviour<GameSystemManager>.Instance.MoyashiRule = moyashiRule;
		SpawnList = GetSpawnList (SingletonMonoBehaviour<GameSystemManager>.Instance.tiledMapJson_);
	}

	/// <summary>
	/// Every tile of the stage's map whose id is a facing (Moyashi.State 5 to 8) is a slot facing
	/// that way. The map is centred on the field, TILE_SIZE units to a tile, row 0 at the top.
	/// </summary>
	private List<SpawnInfo> GetSpawnList(string tiledMapJson){
		List<SpawnInfo> spawnList = new List<SpawnInfo> ();
		// Only width, height and the first layer's data array are read; data lists tile ids row by
		// row from the top left.
		JsonNode map = JsonNode.Parse (tiledMapJson);
		int width = (int)map ["width"].Get<long> ();
		int height = (int)map ["height"].Get<long> ();
		JsonNode data = map ["layers"] [0] ["data"];
		for (int i = 0; i < data.Count; i++) {
			int tile = (int)data [i].Get<long> ();
			// Tiles outside the facing ids give no slot, and a slot's facing is its tile id cast
			// to Moyashi.State.
			if (tile >= (int)Moyashi.State.Up && tile <= (int)Moyashi.State.Left) {
				// Column i % width and row i / width are centred on the origin. With width 5 and
				// height 3, index 0 lies at (-10, 5), index 7 at (0, 0) and index 14 at (10, -5).
				Vector3 position = new Vector3 ((i % width - (width - 1) / 2f) * TILE_SIZE, ((height - 1) / 2f - i / width) * TILE_SIZE, 0);
				spawnList.Add (new SpawnInfo (position, (Moyashi.State)tile));
			}
		}
		return spawnList;
	}

	public void Start(){
		// Every spawned moyashi is parented here so ShowMoyashiField and HideMoyashiField can
		// switch them all together.
		moyashiParent_ = GameObject.Instantiate (parent_);
	}

	public void Update()
	{
		time_ += Time.deltaTime;
		GameSystemManager.GameStatus gameStatus = SingletonMonoBehaviour<GameSystemManager>.Instance.Status;
		// In Play a spawn happens once time_ passes frequency_, so a frequency_ of 1.2 spawns
		// about every 1.2 seconds, and a new interval is drawn after each spawn. In Stop or Pause
		// time_ keeps growing, so the first spawn after reaching Play can come on the next frame.
		if (time_ > frequency_ && gameStatus == GameSystemManager.GameStatus.Play) {
			SpawnMoyashi ();
			time_ = 0;
			frequency_ = Random.Range((float)grawSpeedMin_, (float)grawSpeedMax_);
		}

		// After the game ends, spawning runs at a tenth of the last interval, for example every
		// 0.12 seconds for an interval of 1.2; frequency_ is not redrawn here. AddMoyashi then
		// places rule types after a win and Yase after a loss.
		if (time_ > frequency_ / 10 && gameStatus == GameSystemManager.GameStatus.End) {
			SpawnMoyashi ();
			time_ = 0;
		}
	}

	public void GameStart(){
	}

	/// <summary>
	/// もやしを設置する
	/// </summary>
	private void SpawnMoyashi(){
		// Collects the free slots. When all slots are taken nothing spawns, and Update still
		// resets its timer.
		List<int> availableIndex = new List<int> ();
		for (int i = 0; i < SpawnList.Count; i++) {
			if (!moyashiList_.ContainsKey(i) || !moyashiList_ [i]) {
				availableIndex.Add(i);
			}
		}
		if (availableIndex.Count <= 0) {
			return;
		}
		int index = Random.Range (0, availableIndex.Count);
		SpawnInfo info = SpawnList [availableIndex [index]];
		// The value is drawn in [0, total_] and matched to the rule whose range (min_, max_]
		// contains it. A value in no range, such as exactly 0, spawns nothing this time.
		float value = Random.Range (0f, total_);
		foreach (KeyValuePair<Moyashi.Type, Rule> element in SingletonMonoBehaviour<GameSystemManager>.Instance.MoyashiRule) {
			if (element.Value.min_ < value) {
				if (value <= element.Value.max_) {
					AddMoyashi(element.Key, info, availableIndex [index]);
					break;
				}
			}
		}
	}

	private void AddMoyashi(Moyashi.Type moyashiType, SpawnInfo spawnInfo, int placeIndex){
		// Every facing adds one unit on y to the slot's position.
		switch (spawnInfo.direction){
		case Moyashi.State.Up:
			offSetPosition_ = spawnInfo.position + new Vector3(0, 1.0f, 0);
			break;
		case Moyashi.State.Right:
			offSetPosition_ = spawnInfo.position + new Vector3(0, 1.0f, 0);
			break;
		case Moyashi.State.Left:
			offSetPosition_ = spawnInfo.position + new Vector3(0, 1.0f, 0);
			break;
		case Moyashi.State.Down:
			offSetPosition_ = spawnInfo.position + new Vector3(0, 1.0f, 0);
			break;
		}
		// Rule types spawn during Play, and also after a win while Status is End; a type with no
		// branch below spawns nothing. Each spawn gets a scale of 1.5 times the stage's
		// moyashi_size and a wither time drawn from the destroy interval range. It replaces
		// whatever moyashiList_ held for that slot.
		if (SingletonMonoBehaviour<GameSystemManager>.Instance.Status == GameSystemManager.GameStatus.Play
		    || SingletonMonoBehaviour<GameSystemManager>.Instance.success == GameSystemManager.Success.Yes) {
			if (moyashiType == Moyashi.Type.Normal) {
				GameObject moyashi = GameObject.Instantiate (setMoyahiobj_);
				moyashi.GetComponent<Moyashi> ().SetMoyashi (spawnInfo.direction, Moyashi.Type.Normal, offSetPosition_, 1.5f * (float)moyashiScale_, Random.Range ((float)yaseSpeedMin_, (float)yaseSpeedMax_));
				moyashiList_[placeIndex] = moyashi;
				moyashi.transform.SetParent (moyashiParent_.transform);
			} else {
				if (moyashiType == Moyashi.Type.Regent) {
					GameObject moyashi = GameObject.Instantiate (setRegentmoyashiObj_);
					moyashi.GetComponent<Moyashi> ().SetMoyashi (spawnInfo.direction, Moyashi.Type.Regent, offSetPosition_, 1.5f * (float)moyashiScale_, Random.Range ((float)yaseSpeedMin_, (float)yaseSpeedMax_));
					moyashiList_[placeIndex] = moyashi;
					moyashi.transform.SetParent (moyashiParent_.transform);
				} else if (moyashiType == Moyashi.Type.Itsutsugo) {
					GameObject moyashi = GameObject.Instantiate (setItsuitsugoMoyashi_);
					moyashi.GetComponent<Moyashi> ().SetMoyashi (spawnInfo.direction, Moyashi.Type.Itsutsugo, offSetPosition_, 1.5f * (float)moyashiScale_, Random.Range ((float)yaseSpeedMin_, (float)yaseSpeedMax_));
					moyashiList_[placeIndex] = moyashi;
					moyashi.transform.SetParent (moyashiParent_.transform);
				} else if (moyashiType == Moyashi.Type.Neko) {
					GameObject moyashi = GameObject.Instantiate (setNekoMoyashi_);
					moyashi.GetComponent<Moyashi> ().SetMoyashi (spawnInfo.direction, Moyashi.Type.Neko, offSetPosition_, 1.5f * (float)moyashiScale_, Random.Range ((float)yaseSpeedMin_, (float)yaseSpeedMax_));
					moyashiList_[placeIndex] = moyashi;
					moyashi.transform.SetParent (moyashiParent_.transform);
				} else if (moyashiType == Moyashi.Type.Slime) {
					GameObject moyashi = GameObject.Instantiate (setSlimeMoyashi_);
					moyashi.GetComponent<Moyashi> ().SetMoyashi (spawnInfo.direction, Moyashi.Type.Slime, offSetPosition_, 1.5f * (float)moyashiScale_, Random.Range ((float)yaseSpeedMin_, (float)yaseSpeedMax_));
					moyashiList_[placeIndex] = moyashi;
					moyashi.transform.SetParent (moyashiParent_.transform);
				} else if (moyashiType == Moyashi.Type.Gariben) {
					GameObject moyashi = GameObject.Instantiate (setGaribenMoyashi_);
					moyashi.GetComponent<Moyashi> ().SetMoyashi (spawnInfo.direction, Moyashi.Type.Gariben, offSetPosition_, 1.5f * (float)moyashiScale_, Random.Range ((float)yaseSpeedMin_, (float)yaseSpeedMax_));
					moyashiList_[placeIndex] = moyashi;
					moyashi.transform.SetParent (moyashiParent_.transform);
				} else if (moyashiType == Moyashi.Type.Kinoko) {
					GameObject moyashi = GameObject.Instantiate (setKinokoMoyashi_);
					moyashi.GetComponent<Moyashi> ().SetMoyashi (spawnInfo.direction, Moyashi.Type.Kinoko, offSetPosition_, 1.5f * (float)moyashiScale_, Random.Range ((float)yaseSpeedMin_, (float)yaseSpeedMax_));
					moyashiList_[placeIndex] = moyashi;
					moyashi.transform.SetParent (moyashiParent_.transform);
				} else if (moyashiType == Moyashi.Type.Moyai) {
					GameObject moyashi = GameObject.Instantiate (setMoyai_);
					moyashi.GetComponent<Moyashi> ().SetMoyashi (spawnInfo.direction, Moyashi.Type.Moyai, offSetPosition_, 1.5f * (float)moyashiScale_, Random.Range ((float)yaseSpeedMin_, (float)yaseSpeedMax_));
					moyashiList_[placeIndex] = moyashi;
					moyashi.transform.SetParent (moyashiParent_.transform);
				} else if (moyashiType == Moyashi.Type.Yopparai) {
					GameObject moyashi = GameObject.Instantiate (setYopparaiMoyashi_);
					moyashi.GetComponent<Moyashi> ().SetMoyashi (spawnInfo.direction, Moyashi.Type.Yopparai, offSetPosition_, 1.5f * (float)moyashiScale_, Random.Range ((float)yaseSpeedMin_, (float)yaseSpeedMax_));
					moyashiList_[placeIndex] = moyashi;
					moyashi.transform.SetParent (moyashiParent_.transform);
				} else if (moyashiType == Moyashi.Type.Cucumber) {
					GameObject moyashi = GameObject.Instantiate (setCucumber_);
					moyashi.GetComponent<Moyashi> ().SetMoyashi (spawnInfo.direction, Moyashi.Type.Cucumber, offSetPosition_, 1.5f * (float)moyashiScale_, Random.Range ((float)yaseSpeedMin_, (float)yaseSpeedMax_));
					moyashiList_[placeIndex] = moyashi;
					moyashi.transform.SetParent (moyashiParent_.transform);
				}
			}
		}

		// After a loss every spawn is a Yase moyashi, whatever type was drawn.
		if (SingletonMonoBehaviour<GameSystemManager>.Instance.Status == GameSystemManager.GameStatus.End &&
		    SingletonMonoBehaviour<GameSystemManager>.Instance.success == GameSystemManager.Success.NO) {
			GameObject moyashi = GameObject.Instantiate (setYaseMoyashi_);
			moyashi.GetComponent<Moyashi> ().SetMoyashi (spawnInfo.direction, Moyashi.Type.Yase, offSetPosition_, 1.5f * (float)moyashiScale_, Random.Range ((float)yaseSpeedMin_, (float)yaseSpeedMax_));
			moyashiList_[placeIndex] = moyashi;
			moyashi.transform.SetParent (moyashiParent_.transform);
		}
	}

	public void ShowMoyashiField () {
		moyashiParent_.SetActive (true);
	}

	public void HideMoyashiField () {
		moyashiParent_.SetActive (false);
	}
}
