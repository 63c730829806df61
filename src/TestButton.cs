/*
 * In Awake, shows or hides its own object from DataManager's TestButtonMode flag, so the button
 * appears only in that mode.
 */
using UnityEngine;
using Assets.Script;

public class TestButton : MonoBehaviour {

	// Use this for initialization
	void Awake () {

        if (SingletonMonoBehaviour<DataManager>.Instance.TestButtonMode)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
	}
	
}
