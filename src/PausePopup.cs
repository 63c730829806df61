using UnityEngine;

public class PausePopup : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Sets Play without hiding the popup or showing the field, unlike GameSystemManager.Resume.
	/// </summary>
	public void Restart(){
		SingletonMonoBehaviour<GameSystemManager>.Instance.Status = GameSystemManager.GameStatus.Play;
	}
}
