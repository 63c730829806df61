/*
 * Holds the handlers for the in-game pause controls. Pause and resume are forwarded to
 * GameSystemManager, and Return switches to the stage select scene.
 */
using UnityEngine;

public class PauseButton : CommonButton
{
    [SerializeField]
    private GameObject moyashiParent_;

    public void Pause()
    {
        SingletonMonoBehaviour<GameSystemManager>.Instance.Pause();
    }

    public void Resume()
    {
        SingletonMonoBehaviour<GameSystemManager>.Instance.Resume();
    }

    public void Return()
    {
        // S003へ
        SingletonMonoBehaviour<SceneManager>.Instance.ChangeScene("StageSelectScene");
    }
}
