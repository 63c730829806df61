using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Blinks the text by toggling its visibility every 0.05 seconds.
/// </summary>
public class NowLoading : MonoBehaviour
{
	private float time_;
	private Text text_;

	// Use this for initialization
	void Start ()
    {
		time_ = 0;
		text_ = this.gameObject.GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update ()
    {
		time_ += Time.deltaTime;
		// Time elapsed past 0.05 is dropped on reset, so the blink rate follows the frame rate at
		// low FPS.
		if (time_ > 0.05)
        {
			ChangeEnabled();
			time_ = 0;
		}
	}

	private void ChangeEnabled()
	{
		text_.enabled = text_.enabled ? false : true;
	}
}
