/*
 * Asks the SceneManager to load "LabScene".
 */
using UnityEngine;

public class LabButton : CommonButton {
	public void MoveLabScene() {
		SingletonMonoBehaviour<SceneManager>.Instance.ChangeScene("LabScene");
	}
}
