/*
 * Animates three loading dots: they appear one by one as time passes, then all hide and the cycle
 * restarts.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingController : MonoBehaviour {
	/// <summary>
	/// Seconds between dots; a full cycle lasts four intervals, 1.6 seconds.
	/// </summary>
	private const float MARU_SHOW_INTERVAL=0.4f;
	float time_;

	void Start () {
		time_ = 0;
		transform.FindChild ("maru1").GetComponent<Image> ().enabled = false;
		transform.FindChild ("maru2").GetComponent<Image> ().enabled = false;
		transform.FindChild ("maru3").GetComponent<Image> ().enabled = false;
	}

	void Update () {
		time_ += Time.deltaTime;

		// Thresholds are checked from longest down, so one branch runs per frame; at 0.9s only
		// maru2 is enabled, maru1 staying on from earlier frames.
		if(time_ >= (MARU_SHOW_INTERVAL*4)){
			transform.FindChild ("maru1").GetComponent<Image> ().enabled = false;
			transform.FindChild ("maru2").GetComponent<Image> ().enabled = false;
			transform.FindChild ("maru3").GetComponent<Image> ().enabled = false;
			time_=0;
		}else if(time_ >= MARU_SHOW_INTERVAL*3){
			transform.FindChild ("maru3").GetComponent<Image> ().enabled = true;
		}else if(time_ >= MARU_SHOW_INTERVAL*2){
			transform.FindChild ("maru2").GetComponent<Image> ().enabled = true;
		}else if(time_ >= MARU_SHOW_INTERVAL){
			transform.FindChild ("maru1").GetComponent<Image> ().enabled = true;
		}
	}
}
