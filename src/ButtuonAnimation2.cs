/*
 * Plays the same entrance as ButtuonAnimation from 250 units below. It also fades the first child
 * Text along with the button image.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ButtuonAnimation2 : CommonButton {
    Vector3 startPosition;
    Vector3 endPosition;

    // Use this for initialization
    void Start () {
        //動く幅から移動量を求める
        startPosition = transform.localPosition + new Vector3(0, -250, 0);
        // The end point is the editor position, and the start is 250 units below it.
        endPosition = transform.localPosition;

        //演出開始時のポジション・色情報を決める
        transform.localPosition = startPosition;
        this.GetComponent<Button>().image.color = Color.clear;
        // The label is hidden too, so it does not show before its button does.
        this.GetComponentInChildren<Text>().color = Color.clear;

        //移動、色演出のイージングをする
        iTween.ValueTo(gameObject, iTween.Hash("from", startPosition, "to", endPosition, "time", 0.5f, "easetype", iTween.EaseType.easeOutCubic, "onupdate", "MoveUpdate"));
        iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.5f, "onupdate", "ColorUpdate"));

    }

    void MoveUpdate(Vector3 value) {
        transform.localPosition = value;
    }

    /// <summary>
    /// Sets the image and the label to the same alpha each tween step so they fade in together.
    /// </summary>
    void ColorUpdate(float value) {
        this.GetComponent<Button>().image.color = new Color(1, 1, 1, value);
        this.GetComponentInChildren<Text>().color = new Color(1, 1, 1, value);
    }

    // Update is called once per frame
    void Update () {
	
	}
}
