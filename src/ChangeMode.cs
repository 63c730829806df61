using UnityEngine;
using Assets.Script;

public class ChangeMode : MonoBehaviour {

    public bool test{get;set;}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// test starts false, and each call flips it.
    /// </summary>
    public void ChangeModeButton()
    {
        if (!test)
        {
            test = true;
        }
        else
        {
            test = false;
        }
    }
}
