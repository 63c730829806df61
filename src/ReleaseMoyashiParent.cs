/*
 * Creates the celebration model for a released character type and places it under this object.
 * SetReleaseMoyashiType must be called for anything to appear.
 */
using UnityEngine;

public class ReleaseMoyashiParent : MonoBehaviour {
    /// <summary>
    /// Keeps only the most recent model made by SetReleaseMoyashiType.
    /// </summary>
    private GameObject releaseMoyashi_;

	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Picks a prefab path by type and instantiates it from Resources. Each path must name a prefab
	/// in a Resources folder, because Load returns null otherwise and Instantiate then fails. Each
	/// call adds a new child; models from earlier calls stay under this object.
	/// </summary>
	public void SetReleaseMoyashiType(Moyashi.Type type) {
		// A type with no case creates nothing and leaves releaseMoyashi_ as it was.
		switch(type) {
		case Moyashi.Type.Normal:
			this.releaseMoyashi_ = (GameObject)Instantiate(Resources.Load("Prefabs/Chatactor/moyashi/ReleaseMoyashi"));
            // SetParent with one argument keeps the world position, so the model is not moved to
            // this object's local origin.
            this.releaseMoyashi_.transform.SetParent(gameObject.transform);
            break;
		case Moyashi.Type.Regent:
			this.releaseMoyashi_ = (GameObject)Instantiate(Resources.Load("Prefabs/Chatactor/regent_moyashi/ReleaseRegent_moyashi"));
            this.releaseMoyashi_.transform.SetParent(gameObject.transform);
            break;
		case Moyashi.Type.Itsutsugo:
			this.releaseMoyashi_ = (GameObject)Instantiate(Resources.Load("Prefabs/Chatactor/itsutsugo_moyashi/ReleaseItsutsugo_moyashi"));
            this.releaseMoyashi_.transform.SetParent(gameObject.transform);
            break;
		case Moyashi.Type.Neko:
			this.releaseMoyashi_ = (GameObject)Instantiate(Resources.Load("Prefabs/Chatactor/neko_moyashi/ReleaseNeko_moyashi"));
            this.releaseMoyashi_.transform.SetParent(gameObject.transform);
            break;
		case Moyashi.Type.Slime:
			this.releaseMoyashi_ = (GameObject)Instantiate(Resources.Load("Prefabs/Chatactor/slime_moyashi/ReleaseSlime_moyashi"));
            this.releaseMoyashi_.transform.SetParent(gameObject.transform);
            break;
		// Moyai uses a folder and prefab name without the "_moyashi" suffix, and so does Cucumber.
		case Moyashi.Type.Moyai:
			this.releaseMoyashi_ = (GameObject)Instantiate(Resources.Load("Prefabs/Chatactor/moyai/ReleaseMoyai"));
            this.releaseMoyashi_.transform.SetParent(gameObject.transform);
            break;
		case Moyashi.Type.Cucumber:
			this.releaseMoyashi_ = (GameObject)Instantiate(Resources.Load("Prefabs/Chatactor/cucumber/ReleaseCucumber"));
            this.releaseMoyashi_.transform.SetParent(gameObject.transform);
            break;
		case Moyashi.Type.Gariben:
			this.releaseMoyashi_ = (GameObject)Instantiate(Resources.Load("Prefabs/Chatactor/gariben_moyashi/ReleaseGariben_moyashi"));
            this.releaseMoyashi_.transform.SetParent(gameObject.transform);
            break;
		case Moyashi.Type.Kinoko:
			this.releaseMoyashi_ = (GameObject)Instantiate(Resources.Load("Prefabs/Chatactor/kinoko_moyashi/ReleaseKinoko_moyashi"));
            this.releaseMoyashi_.transform.SetParent(gameObject.transform);
            break;
		case Moyashi.Type.Yopparai:
			this.releaseMoyashi_ = (GameObject)Instantiate(Resources.Load("Prefabs/Chatactor/yopparai_moyashi/ReleaseYopparai_moyashi"));
            this.releaseMoyashi_.transform.SetParent(gameObject.transform);
            break;
		case Moyashi.Type.Oshirase:
			this.releaseMoyashi_ = (GameObject)Instantiate(Resources.Load("Prefabs/Chatactor/oshirase_moyashi/ReleaseOshirase_moyashi"));
            this.releaseMoyashi_.transform.SetParent(gameObject.transform);
            break;
		case Moyashi.Type.Yase:
			this.releaseMoyashi_ = (GameObject)Instantiate(Resources.Load("Prefabs/Chatactor/yase_moyashi/ReleaseYase_moyasi"));
            this.releaseMoyashi_.transform.SetParent(gameObject.transform);
            break;
        }
	}
}
