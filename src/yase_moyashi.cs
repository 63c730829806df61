/*
 * Plays the withered sprout left after a miss. It starts fully opaque, waits 0.4 s, then fades out
 * while drifting upward, and destroys itself once the fade reaches zero.
 */
using UnityEngine;
using System.Collections;

public class yase_moyashi : MonoBehaviour {
	float alpha_ = 1;

	// Use this for initialization
	void Start () {
		StartCoroutine ("Up");
		Renderer moyashiAnim = GetComponentInChildren<Renderer> ();
		for (int i = 0; i < moyashiAnim.materials.Length; i++) {
			moyashiAnim.materials [i].color = new Color (1f, 1f, 1f, alpha_);
		}
		// Runs the animator at double speed.
		GetComponent<Animator> ().speed = 2;
	}
	
	// Update is called once per frame
	void Update () {
		// alpha_ changes only through FadeOut, so destruction follows the 0.5 s fade.
		if (alpha_ <= 0) {
				Destroy (gameObject);
		}
	}

	IEnumerator Up(){
		yield return new WaitForSeconds(0.4f);
		iTween.ValueTo (gameObject, iTween.Hash ("from", 1, 
		                                         "to", 0, 
		                                         "time", 0.5f,
		                                         "onupdate", "FadeOut"));
		// Each MoveUp step is the eased value, falling from 0.2 to 0, times 0.5, so the rise slows
		// to a stop.
		iTween.ValueTo (gameObject, iTween.Hash ("from", 0.2, 
		                                         "to", 0, 
		                                         "time", 0.7f,
		                                         "easetype", iTween.EaseType.easeInOutCubic,
		                                         "onupdate", "MoveUp"));
	}

	void FadeOut(float value){
		alpha_ = value;
		Renderer moyashiAnim = GetComponentInChildren<Renderer>();
		for(int i = 0; i < moyashiAnim.materials.Length; i++){
			moyashiAnim.materials[i].color = new Color(1f,1f,1f,alpha_);
		}
	}

	void MoveUp(float value){
		transform.position += transform.up *value*0.5f;
	}
}
