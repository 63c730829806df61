/*
 * Links a UI slider to the sound manager's BGM volume. It writes the volume on change and reads it
 * back on Awake.
 */
using UnityEngine;

public class BGMSlider : MonoBehaviour {
    // meta
    private const string SQL_BGM_VOLUME = "bgm_volume";

    public void ChangeVolume()
    {
        float value = GetComponent<UnityEngine.UI.Slider>().value;
        SingletonMonoBehaviour<SoundManager>.Instance.volume.BGM = value;
        // The SettingPopup must sit exactly three parents above this slider. Otherwise
        // GetComponent returns null and setting the flag throws.
        transform.parent.parent.parent.gameObject.GetComponent<SettingPopup>().updateFlag_ = true;
    }

    public void Awake()
    {
        // The slider opens at the stored volume rather than at its Inspector default.
        float value = SingletonMonoBehaviour<SoundManager>.Instance.volume.BGM;
        GetComponent<UnityEngine.UI.Slider>().value = value;
    }
}
