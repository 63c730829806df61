using UnityEngine;
using UnityEngine.UI;

public class StageTitle : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update ()
	{
    	// Reassigns the stage name every frame, so changes show immediately.
    	GetComponent<Text>().text = SingletonMonoBehaviour<GameSystemManager>.Instance.StageName;
	}
}
