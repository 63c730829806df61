using UnityEngine;

/// <summary>
/// The stage select's information button: shown while a registered character is still unbrowsed,
/// and leads to the lab where it can be seen.
/// </summary>
public class InforButton : CommonButton {

	public void DecideTraditionDesitination()
	{
		gameObject.SetActive(SingletonMonoBehaviour<DataManager>.Instance.UserMoyashies.HasUnbrowsedMoyashi());
	}

	public void MoveTraditionDesitination()
	{
		SingletonMonoBehaviour<SceneManager>.Instance.ChangeScene("LabScene");
	}
}
