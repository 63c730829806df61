using UnityEngine;

/// <summary>
/// Slides the "new" label to x -80 after 1.3 s.
/// </summary>
public class ReleaseMoyashiNew : MonoBehaviour {
    Vector3 startPositon;
    Vector3 endPosition;

    // Use this for initialization
    void Start()
    {
        startPositon = transform.localPosition;

        iTween.ValueTo(gameObject, iTween.Hash("from", startPositon.x, "to", -80, "time", 0.4f, "delay", 1.3f, "onupdate", "MoveUpdate"));

    }

    // Update is called once per frame
    void Update () {
	
	}

    void MoveUpdate(float value) {
        // y is fixed at 670, overwriting the start y from the scene.
        transform.localPosition = new Vector3(value, 670, 0);
    }
}
