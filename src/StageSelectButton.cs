/*
 * Stage button that stores its StageID in SceneManager and then loads GamePlayScene.
 */
using UnityEngine;

public class StageSelectButton : CommonButton {

	public int StageID
	{
		get;set;
	}
	
	public void StageSelect()
	{
		SingletonMonoBehaviour<SceneManager>.Instance.SelectedStageID = StageID;
		SingletonMonoBehaviour<SceneManager>.Instance.ChangeScene ("GamePlayScene");
	}
}
