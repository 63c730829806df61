/*
 * Places this object horizontally from the stage select UI's scaled width.
 */
using UnityEngine;

public class oshiraseMoyashiPositionController : MonoBehaviour {
    // Use this for initialization
    void Start() {
        RectTransform rectTrans = GameObject.Find("StageSelectUI(Clone)").GetComponent<RectTransform>();
        Vector2 uiSize = rectTrans.sizeDelta;
        Vector3 uiScale = rectTrans.localScale;
        // Example: width 800 at scale 1 gives x = 8 + 1.6 = 9.6, while y and z stay fixed.
        gameObject.transform.position = new Vector3( uiSize.x * uiScale.x / 100 + 1.6f * uiScale.x, -0.8f, -7f);
    }
}
