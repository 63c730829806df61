/*
 * Shows the seconds left before the next rewarded video and enables the button only when that
 * count is zero or less and an ad is loaded.
 */
using UnityEngine;
using UnityEngine.UI;

public class MovieButton : MonoBehaviour
{
	private long videoAdInterval_ = 0;

	// Use this for initialization
	void Start ()
	{
		videoAdInterval_ = SingletonMonoBehaviour<StageSelectControlelr>.Instance.videoAdInterval_;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Example: an interval of 60 and 45 seconds since the last play show "15s"; negative
		// counts are shown as they are.
		long remainingTime = videoAdInterval_ - VideoAdManager.Instance.progressTime_;
		transform.FindChild("Text").GetComponent<Text>().text = remainingTime.ToString() + "s";
		if (VideoAdManager.Instance.movieReady_ == true && remainingTime <= 0) {
			GetComponent<Button> ().interactable = true;
		} else {
			GetComponent<Button> ().interactable = false;
		}
	}

	public void MovieStart()
	{
		VideoAdManager.Instance.StartMovie();
	}

	public long getTime()
	{
		long remainingTime = videoAdInterval_ - VideoAdManager.Instance.progressTime_;

		return remainingTime;
	}
}
