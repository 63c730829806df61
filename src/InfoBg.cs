/*
 * Fills the attached Text with the description the data singleton returns for the moyashi
 * currently selected in the scene singleton.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoBg : MonoBehaviour {
	public InfoBg(){
	}

	/// <summary>
	/// Runs in Awake, so the text is set before this object's Start.
	/// </summary>
	void Awake(){
		Moyashi.Type selected=SingletonMonoBehaviour<SceneManager>.Instance.SelectedMoyashi;
		Debug.Log ("testtests");
		Debug.Log(selected);
		string description=SingletonMonoBehaviour<DataManager>.Instance.Moyashies.GetMoyashiDescription(selected);
		Debug.Log (description);
		//textにモヤシの説明を挿入
		GetComponent<Text>().text=description;

	}

	void Start () {

	}

	void Update () {

	}
}
