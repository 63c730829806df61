/*
 * Popup whose OK handler switches to the interstitial scene through the scene singleton.
 */
using UnityEngine;

public class TitlePopup : MonoBehaviour {
	public TitlePopup(){
	}

	void Start () {
	}

	void Update () {
	
	}
	public void OK(){
		SingletonMonoBehaviour<SceneManager>.Instance.GetComponent<SceneManager>().ChangeScene("InterstitialScene");
	}

}
