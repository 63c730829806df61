using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Fades the attached Image in from fully transparent to opaque over 0.8 seconds.
/// </summary>
public class ResultAnimation : MonoBehaviour {

	// Use this for initialization
	void Start(){
		GetComponent<Image>().color = new Color (1, 1, 1, 0);
		// The "onupdate" and "oncomplete" names are looked up by string, so renaming ColorUpdate
		// or DeadResultPanel silently breaks them.
		iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.8f, "onupdate", "ColorUpdate", "oncomplete", "DeadResultPanel"));
	}

	private void ColorUpdate(float value) {
		GetComponent<Image> ().color = new Color (1, 1, 1, value);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	private void DeadResultPanel(){

	}
}
