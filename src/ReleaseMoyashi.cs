/*
 * Pops a character model in from zero scale to 6 after a delay. It then spins the model every
 * frame around a vertical axis.
 */
using UnityEngine;

public class ReleaseMoyashi : MonoBehaviour {
    private float angle = 1f;

    // Use this for initialization
    void Start () {
        // The model starts hidden at zero scale. It grows for 1 second after a 1.5 second delay,
        // then RotateUpdate runs.
        transform.localScale = new Vector3(0,0,0);

        iTween.ScaleTo(gameObject, iTween.Hash("x", 6, "y", 6, "z", 6, "time", 1f, "delay", 1.5f, "easetype", iTween.EaseType.easeInOutBack, "oncomplete", "RotateUpdate"));

    }
	
	// Update is called once per frame
	void Update () {
        // Turns 1 degree per frame, so the spin speed follows the frame rate. The pivot is 3 units
        // along the model's up direction.
        transform.RotateAround(transform.position + transform.up * 3, new Vector3(0, 1, 0), angle);
    }

    void RotateUpdate() {
        Debug.Log("hoge");
    }

    void ScaleUp(float value)
    {
        transform.localScale = transform.localScale * value;
    }
}
