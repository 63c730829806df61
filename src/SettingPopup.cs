/*
 * A settings panel that shows and hides itself; on hide it saves the current SE and BGM volumes as
 * user parameters if a slider has marked a change.
 */
using UnityEngine;

public class SettingPopup : MonoBehaviour {

	private const string SQL_SE_VOLUME = "se_volume";
	private const string SQL_BGM_VOLUME = "bgm_volume";
	
	public bool updateFlag_ = false;

	public void Show()
	{
		gameObject.SetActive(true);
	}

	//音源変更によるSQLite更新
	public void Hide()
	{
		if(updateFlag_)
		{
			float seVol 	= SingletonMonoBehaviour<SoundManager>.Instance.volume.SE;
			float bgmVol 	= SingletonMonoBehaviour<SoundManager>.Instance.volume.BGM;
	
			SingletonMonoBehaviour<DataManager>.Instance.UserParams.UpdateUserParamForFloat(SQL_SE_VOLUME,  seVol);
			SingletonMonoBehaviour<DataManager>.Instance.UserParams.UpdateUserParamForFloat(SQL_BGM_VOLUME, bgmVol);

			// Cleared so that a later hide without changes skips the write.
			updateFlag_ = false;
		}

		gameObject.SetActive(false);
	}

}
