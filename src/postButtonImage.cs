/*
 * Fades the button in over 0.5 s. Both parts start clear, then ColorUpdate sets the Image to white
 * and the child Text to black at the tweened alpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class postButtonImage : MonoBehaviour 
{
	// Use this for initialization
	void Start ()
	{
		GetComponent<Image>().color = Color.clear;
		GetComponentInChildren<Text>().color = Color.clear;
		iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.5f, "onupdate", "ColorUpdate"));
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	private void ColorUpdate(float value)
	{
		GetComponent<Image>().color = new Color(1, 1, 1, value);
		GetComponentInChildren<Text>().color = new Color(0, 0, 0, value);
	}
}
