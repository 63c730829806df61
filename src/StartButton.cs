/*
 * Button handler that switches to the stage selection scene.
 */
using UnityEngine;

public class StartButton : CommonButton{
	public StartButton(){
	}
	public void GameStart(){
		SingletonMonoBehaviour<SceneManager>.Instance.ChangeScene("StageSelectScene");
	}
}
