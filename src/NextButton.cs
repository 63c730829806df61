/*
 * Each frame, enables this button only while the selected facility index is below the released
 * facility count. At or past that count it is greyed out.
 */
using UnityEngine;
using UnityEngine.UI;

public class NextButton : PrevNextButton {
    // Update is called once per frame
    void Update()
    {
        int releaseNumber = SingletonMonoBehaviour<StageSelectControlelr>.Instance.releaseFacilityNumber_;
        int nowFacility = SingletonMonoBehaviour<SceneManager>.Instance.SelectedFacilityID;

        // For example, with 3 facilities released, indexes 0 and 1 keep the button active, and
        // index 2 disables it.
        if (nowFacility >= releaseNumber)
        {
            SetInteractable(false);
        }
        else {
            SetInteractable(true);
        }
    }
}
