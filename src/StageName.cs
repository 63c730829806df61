using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the stage name once at start; later changes are not shown.
/// </summary>
public class StageName : MonoBehaviour {

	// Use this for initialization
	void Start () {
		//ステージ名を表示させる
		Text text = GetComponent<Text>();
		text.text = SingletonMonoBehaviour<GameSystemManager>.Instance.StageName;
	}
}
