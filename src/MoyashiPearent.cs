using UnityEngine;

/// <summary>
/// Holds a reference to the pause popup only.
/// </summary>
public class MoyashiPearent : MonoBehaviour {
	public GameObject pausePopup_;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
