/*
 * Keeps a Slider and the SoundManager's SE volume in step: Awake loads the volume into the slider,
 * and ChangeVolume writes it back and flags the great-grandparent SettingPopup for saving.
 */
using UnityEngine;
using UnityEngine.UI;

public class SESlider : MonoBehaviour {

	public void ChangeVolume() 
	{
		float volume = gameObject.GetComponent<Slider>().value;

		SingletonMonoBehaviour<SoundManager>.Instance.volume.SE = volume;

		//なぞのコンポーネント呼び出し
		transform.parent.parent.parent.gameObject.GetComponent<SettingPopup>().updateFlag_ = true;
	}

	public void Awake () {
		float volume = SingletonMonoBehaviour<SoundManager>.Instance.volume.SE;
		gameObject.GetComponent<Slider>().value = volume;
	}
}
