/*
 * Each frame, greys out and disables this button when the selected facility index is 0 or lower.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrevButton : PrevNextButton {
    // Update is called once per frame
    void Update()
    {
        int nowFacility = SingletonMonoBehaviour<SceneManager>.Instance.SelectedFacilityID;
        if (nowFacility <= 0)
        {
            SetInteractable(false);
        }
        else {
            SetInteractable(true);
        }
    }
}
