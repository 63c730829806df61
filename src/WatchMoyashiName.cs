/*
 * Sets this Image's sprite to the name graphic for the selected type, loaded from
 * Images/Names/Zukan_name in Resources when the object starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class WatchMoyashiName : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		// Read once, so a selection changed later is not shown until the object starts again.
		Moyashi.Type moyashiType = SingletonMonoBehaviour<SceneManager>.Instance.SelectedMoyashi;
		// Each type maps to one sprite path; a type without a case keeps whatever sprite the Image
		// already had.
		switch (moyashiType) {
		case Moyashi.Type.Normal:
			// Resources.Load returns null when no sprite exists at the path, which leaves the
			// Image with no sprite.
			GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/Names/Zukan_name/Zukan_TextName_moyashi");
			break;
		case Moyashi.Type.Regent:
			GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/Names/Zukan_name/Zukan_TextName_regent_moyashi");
			break;
		case Moyashi.Type.Itsutsugo:
			GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/Names/Zukan_name/Zukan_TextName_itsutsugo_moyashi");
			break;
		case Moyashi.Type.Neko:
			GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/Names/Zukan_name/Zukan_TextName_neko_moyashi");
			break;
		case Moyashi.Type.Slime:
			GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/Names/Zukan_name/Zukan_TextName_slime_moyashi");
			break;
		case Moyashi.Type.Moyai:
			GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/Names/Zukan_name/Zukan_TextName_moyai");
			break;
		case Moyashi.Type.Cucumber:
			GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/Names/Zukan_name/Zukan_TextName_kyuuri");
			break;
		case Moyashi.Type.Yopparai:
			GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/Names/Zukan_name/Zukan_TextName_yopparai_moyashi");
			break;
		case Moyashi.Type.Kinoko:
			GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/Names/Zukan_name/Zukan_TextName_kinoko_moyashi");
			break;
		case Moyashi.Type.Gariben:
			GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/Names/Zukan_name/Zukan_TextName_gariben_moyashi");
			break;
		case Moyashi.Type.Yase:
			GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/Names/Zukan_name/Zukan_TextName_yase_moyashi");
			break;
		case Moyashi.Type.Oshirase:
			GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Images/Names/Zukan_name/Zukan_TextName_oshirasemoyashi");
			break;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
