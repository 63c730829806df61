/*
 * iTween callbacks from LifeGauge: FadeOut sets the icon's alpha, and DestroyLife removes the
 * icon.
 */
using UnityEngine;

public class Life : MonoBehaviour {
	void FadeOut(float value){
		GetComponent<UnityEngine.UI.Image>().color = new Color(1.0f, 1.0f, 1.0f, value);
	}

	void DestroyLife(){
		Destroy(this.gameObject);
	}
}
