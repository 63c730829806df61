/*
 * Base class for buttons: PlaySE plays the shared button sound through SoundManager.
 */
using UnityEngine;
using Assets.Script;

public class CommonButton : MonoBehaviour {

    public void PlaySE() {
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SoundType.SEButton);
    }

}
