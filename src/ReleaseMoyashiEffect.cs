using UnityEngine;

/// <summary>
/// Spawns the release popup canvas when this effect object starts.
/// </summary>
public class ReleaseMoyashiEffect : MonoBehaviour {

    public GameObject releaseMoyashiPopupCanvas_;
    public GameObject releaseMoyashiLight_;
    public GameObject releaseMoyashiLight2_;

    private GameObject canvas_;

    // Use this for initialization
    void Start () {
        // The instance is not kept, so this script cannot later close it.
        Instantiate(releaseMoyashiPopupCanvas_);
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
