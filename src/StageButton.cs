/*
 * Button handler that switches to the stage select scene.
 */
using UnityEngine;

public class StageButton : CommonButton
{
    public void MoveStageSelectScene()
    {
        SingletonMonoBehaviour<SceneManager>.Instance.ChangeScene("StageSelectScene");
    }
}
