using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades this Image in from transparent to white over 0.5 s.
/// </summary>
public class ButtonImage : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Cleared first so the image does not show at full alpha for a frame before the tween
        // starts.
        GetComponent<Image>().color = Color.clear;
        iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.5f, "onupdate", "ColorUpdate"));
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void ColorUpdate(float value) {
        GetComponent<Image>().color = new Color(1, 1, 1, value);
    }
}
