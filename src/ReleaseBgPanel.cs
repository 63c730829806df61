using UnityEngine;

/// <summary>
/// Empty component attached to the release background panel.
/// </summary>
public class ReleaseBgPanel : MonoBehaviour {

	// Use this for initialization
	void Start () {
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
