using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Copies the current stage name into the Text every frame.
/// </summary>
public class ReleaseMoyashiText : MonoBehaviour {

	// Use this for initialization
	void Start () {
        
    }
	
	// Update is called once per frame
	void Update () {
        // Refreshed each frame so a later change of StageName still shows.
        GetComponent<Text>().text =  SingletonMonoBehaviour<GameSystemManager>.Instance.StageName;
    }
}
