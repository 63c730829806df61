/*
 * Builds the stage select scene's state and screen from Awake in a fixed order. It first opens the
 * first stage of every released facility, then reads every facility's stages with their release
 * flag into facilityList_. It builds one page of stage buttons per facility in the StageSelectUI
 * canvas and scrolls to the selected facility. Next it registers characters whose star condition
 * is met, keeps them in releaseList and shows a popup for the first. ClearReleaseList and
 * ShowSettingPopup are left for callers.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Builds the stage select screen: one page per facility with a button per stage, the release
/// popup for characters whose star condition is reached, and the setting popup.
/// </summary>
public class StageSelectControlelr : SingletonMonoBehaviour<StageSelectControlelr>
{
	/// <summary>
	/// Each facility owns 20 stage IDs, as TransitionManager counts them.
	/// </summary>
	private const int STAGE_NUM_BY_FACILITY = 20;
	/// <summary>
	/// Key of the parameter read into videoAdInterval_; the value is unboxed as long, so it must
	/// come back boxed as a long.
	/// </summary>
	private const string VIDEO_AD_INTERVAL = "video_condition";

	// 最初の施設以外の開放済み施設数
	public int releaseFacilityNumber_;
	// 最後の施設番号(SelectedFacilityIDと同じく0から)
	public int facilityNum_;
	public bool changeFacility;
	public long videoAdInterval_;
	public Moyashi.Type releaseMoyashiType_;
	public List<Moyashi.Type> releaseList = new List<Moyashi.Type>();

	private GameObject canvas_;
	private List<FacilityInfo> facilityList_ = new List<FacilityInfo>();

	void Awake()
	{
		// A second controller destroys its own object and skips all setup, so the screen is built
		// only once.
		if (this != SingletonMonoBehaviour<StageSelectControlelr>.Instance) {
			Destroy(this.gameObject);
			return;
		}
		DataManager data = SingletonMonoBehaviour<DataManager>.Instance;
		releaseFacilityNumber_ = data.UserParams.GetReleaseFacilityNum();
		videoAdInterval_ = (long)data.Params.GetParam(VIDEO_AD_INTERVAL);

		// 開放済み施設の最初のステージは遊べるようにする
		for (int i = 0; i <= releaseFacilityNumber_; i++) {
			// releaseFacilityNumber_ leaves out the first facility, so the loop runs one more time
			// than it: with 2, stages 1, 21 and 41 are released.
			data.UserStages.ReleaseStage(i * STAGE_NUM_BY_FACILITY + 1);
		}

		// The order matters: stages are released before LoadFacilities reads the release flags,
		// and AddUI creates canvas_, which the information-button line and ShowSettingPopup need.
		LoadFacilities();
		AddUI();
		ReleaseMoyashi();
		// 今回登録したもやしも未閲覧として案内に含める
		canvas_.transform.FindChild("InformationButton").GetComponent<InforButton>().DecideTraditionDesitination();
	}

	private void LoadFacilities()
	{
		DataTable facilities = SingletonMonoBehaviour<DataManager>.Instance.Facilities.GetAllDBData();
		// The left join keeps stages with no userStage row; their release comes back null, which
		// the stage loop reads as not released.
		string sql = "select stage.id, stage.stage_num, userStage.release from stage left join userStage on stage.id = userStage.id where stage.facility = ? order by stage.id;";
		foreach (DataRow facility in facilities.Rows) {
			int facilityID = (int)facility["id"];
			DataTable stages = SingletonMonoBehaviour<DataManager>.Instance.Stages.ExecuteQuery(sql, true, new object[] { facilityID });
			List<StageInfo> stageList = new List<StageInfo>();
			foreach (DataRow stage in stages.Rows) {
				stageList.Add(new StageInfo((int)stage["id"], (int)stage["stage_num"], stage["release"] != null));
			}
			facilityList_.Add(new FacilityInfo(facilityID, (string)facility["name"], stageList));
		}
		// Stays the last index, so it is -1 when there are no facilities.
		facilityNum_ = facilityList_.Count - 1;
	}

	private void AddUI()
	{
		canvas_ = (GameObject)Instantiate(Resources.Load("Prefabs/StageSelectScene/StageSelectUI"));
		Transform buttons = canvas_.transform.FindChild("ScrollView/StageSelectButtons");
		float width = canvas_.GetComponent<RectTransform>().rect.width;
		GameObject buttonPrefab = (GameObject)Resources.Load("Prefabs/StageSelectScene/StageSelectButton");

		for (int i = 0; i < facilityList_.Count; i++) {
			GameObject page = new GameObject(facilityList_[i].facilityName);
			page.transform.SetParent(buttons, false);
			// Pages sit side by side, one canvas width apart, in facility order.
			page.transform.localPosition = new Vector3(width * i, 0, 0);
			foreach (StageInfo stage in facilityList_[i].stageList) {
				GameObject button = Instantiate(buttonPrefab);
				button.name = "Stage" + stage.stageID;
				button.transform.SetParent(page.transform, false);
				button.GetComponent<StageSelectButton>().StageID = stage.stageID;
				button.GetComponent<Button>().interactable = stage.release;
				// Buttons are named by stage id but labelled with the stage number within the
				// facility.
				button.GetComponentInChildren<Text>().text = stage.stageNum.ToString();
			}
		}
		// 選択中の施設のページを表示する。ScrollSnapSelector keeps the first page at half a width
		// left of the scroll view's centre, so every page position carries that half width.
		buttons.localPosition = new Vector3(-width * SingletonMonoBehaviour<SceneManager>.Instance.SelectedFacilityID - width / 2, 0, 0);
	}

	/// <summary>
	/// Registers every character whose star condition the total stars have reached and that is not
	/// registered yet, then shows the release popup for them.
	/// </summary>
	private void ReleaseMoyashi()
	{
		DataManager data = SingletonMonoBehaviour<DataManager>.Instance;
		int star = data.UserStages.GetAllStar();
		List<Dictionary<string, object>> moyashiList = data.Moyashies.GetMoyashiList();
		// The loop goes from condition 0 up to the star total inclusive; each condition yields at
		// most one character id.
		for (int condition = 0; condition <= star; condition++) {
			if (!data.Moyashies.HasReleaseMoyashi(condition)) continue;
			int moyashiID = data.Moyashies.GetIdByReleaseConditionNum(condition);
			if (data.UserMoyashies.ExistMoyashiRelease(moyashiID)) continue;
			data.UserMoyashies.ReleaseMoyashi(moyashiID);
			releaseList.Add((Moyashi.Type)moyashiList.Find(row => (int)row["id"] == moyashiID)["type"]);
		}
		if (releaseList.Count > 0) {
			// Only the first new character gets a popup here; the rest stay in releaseList.
			ShowReleasePopup(releaseList[0]);
		}
	}

	private void ShowReleasePopup(Moyashi.Type type)
	{
		releaseMoyashiType_ = type;
		// The selected character is also set on SceneManager, alongside releaseMoyashiType_.
		SingletonMonoBehaviour<SceneManager>.Instance.SelectedMoyashi = type;
		Instantiate(Resources.Load("Prefabs/StageSelectScene/ReleaseMoyashiPopupCanvas"));
		Instantiate(Resources.Load("Prefabs/StageSelectScene/MoyashiReleasePopup"));
		GameObject parent = (GameObject)Instantiate(Resources.Load("Prefabs/StageSelectScene/ReleaseMoyashiParent"));
		parent.GetComponent<ReleaseMoyashiParent>().SetReleaseMoyashiType(type);
	}

	public void ClearReleaseList()
	{
		releaseList.Clear();
	}

	public void ShowSettingPopup()
	{
		// Needs canvas_, so it works only after Awake has built the UI.
		canvas_.transform.FindChild("SettingPopup").GetComponent<SettingPopup>().Show();
	}
}
