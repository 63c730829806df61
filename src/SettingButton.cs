/*
 * Button that asks the stage-select controller to open the settings popup.
 */
using UnityEngine;
using Assets.Script;

public class SettingButton : CommonButton {

    public void ShowSettingPopup()
    {
        SingletonMonoBehaviour<StageSelectControlelr>.Instance.ShowSettingPopup();
    }

}
