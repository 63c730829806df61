/*
 * Animates the sprite shown after a swipe. SetEffect picks a random success or miss sprite, iTween
 * grows it, and the chained FadeOut coroutine drifts and fades it before destroying it. Success
 * effects drift along their up axis; miss effects keep a zero velocity and stay in place.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MoyashiEffect : MonoBehaviour {
	Vector3 velocity_;
	public Sprite successImage1_;
	public Sprite successImage2_;
	public Sprite successImage3_;
	public Sprite successImage4_;
	
	public Sprite missImage1_;
	public Sprite missImage2_;

	
	public void SetEffect(Vector3 position, bool isSuccess){
		transform.position = position + new Vector3 (0, 0, 7);
		SpriteRenderer renderer = GetComponent<SpriteRenderer>();
		renderer.material.color = new Color (1, 1, 1, 0.0f);
		
		if (isSuccess) {
				// Integer Random.Range excludes its upper bound, so num runs from 0 to 3 and each
				// of the four sprites can be chosen.
				int num = Random.Range (0,4);
				switch (num) {
				case 0:
						renderer.sprite = successImage1_;
						break;
				case 1:
						renderer.sprite = successImage2_;
						break;
				case 2:
						renderer.sprite = successImage3_;
						break;
				case 3:
						renderer.sprite = successImage4_;
						break;
				}
				// velocity_ is taken before the random tilt, so the drift follows the untilted up
				// axis while the sprite leans by up to 30 degrees.
				velocity_ = transform.up * 0.1f;
				transform.Rotate (new Vector3 (0, 0, Random.Range (-30f, 30f)));
			} else {
				int missNum = Random.Range (0, 2);
				switch (missNum) {
				case 0:
						renderer.sprite = missImage1_;
						break;
				case 1:
						renderer.sprite = missImage2_;
						break;
				}
			}
			iTween.ColorTo (gameObject, Color.white, 0.7f);
			// Scale grows from 0 to 1.8 over 0.5 s, and on completion Test starts FadeOut.
			iTween.ValueTo (gameObject, iTween.Hash ("from", 0, 
		                                         "to", 1, 
		                                         "time", 0.5f,
		                                         "onupdate", "UpdateScele",
		                                         "oncomplete","Test"));
	}

	void Test(){
		StartCoroutine ("FadeOut");
	}
	void UpdateScele(float value){
		gameObject.transform.localScale = new Vector3 (value*1.8f, value*1.8f , 0);
	}
	IEnumerator FadeOut(){
		yield return new WaitForSeconds(0.3f);
		
		// Distance adds velocity_ times the tween value on every update, so the offsets accumulate
		// rather than interpolate.
		iTween.ValueTo (gameObject, iTween.Hash ("from", 0, 
		                                         "to", 1, 
		                                         "time", 0.3f,
		                                         "easetype", iTween.EaseType.easeOutCirc,
		                                         "onupdate", "Distance"));
		iTween.ValueTo (gameObject, iTween.Hash ("from", 1, 
		                                         "to", 0, 
		                                         "time", 0.3f,
		                                         "onupdate", "FadeOutUpdate"));
		// The 0.5 s delay outlasts both 0.3 s tweens.
		Destroy (gameObject, 0.5f);
	}
	void FadeOutUpdate(float value){
		GetComponent<SpriteRenderer>().color = new Color (1, 1, 1, value);
	}
	void Distance(float value){
		transform.position = transform.position + velocity_ * value;
	}
}
