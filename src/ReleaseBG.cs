using UnityEngine;

/// <summary>
/// Slides the release background in along x to 0 after a 1 s delay.
/// </summary>
public class ReleaseBG : MonoBehaviour {

    // Use this for initialization
    void Start () {
        iTween.ValueTo(gameObject, iTween.Hash("from", transform.localPosition.x, "to", 0, "time", 0.3f, "delay", 1f, "onupdate", "MoveUpdate"));
    }

    // Update is called once per frame
    void Update () {
	
	}

    void MoveUpdate(float value) {
        // y is fixed at 75 and z at 0, overwriting the prefab's own y and z.
        transform.localPosition = new Vector3(value, 75, 0);
    }
}
