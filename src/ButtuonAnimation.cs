/*
 * Slides a button up into its scene position while fading its image in, over half a second.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ButtuonAnimation : CommonButton {
    Vector3 startPosition;
    Vector3 endPosition;

    // Use this for initialization
    void Start () {
        //動く幅から移動量を求める
        startPosition = transform.localPosition + new Vector3(0, -150, 0);
        // The end point is the position set in the editor, and the start is 150 units below it.
        endPosition = transform.localPosition;

        //演出開始時のポジション・色情報を決める
        transform.localPosition = startPosition;
        this.GetComponent<Button>().image.color = Color.clear;

        //移動、色演出のイージングをする
        iTween.ValueTo(gameObject, iTween.Hash("from", startPosition, "to", endPosition, "time", 0.5f, "easetype", iTween.EaseType.easeOutCubic, "onupdate", "MoveUpdate"));
        // Both tweens run at the same time, each for 0.5 seconds. Only the movement is eased.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.5f, "onupdate", "ColorUpdate"));

    }

    /// <summary>
    /// The Vector3 tween calls this each frame with the interpolated position.
    /// </summary>
    void MoveUpdate(Vector3 value) {
        transform.localPosition = value;
    }

    void ColorUpdate(float value) {
        this.GetComponent<Button>().image.color = new Color(1, 1, 1, value);
    }

    // Update is called once per frame
    void Update () {
	
	}
}
