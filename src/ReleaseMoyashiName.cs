/*
 * Shows the name image for the character type stored in the StageSelectControlelr. The image fades
 * in and scales to full size after a delay.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReleaseMoyashiName : MonoBehaviour {
    public ReleaseMoyashiName()
    {

    }

    // Use this for initialization
    void Awake () {
    }
	
	void Start () {
        // The type is read once at Start, so the controller must hold it before this object
        // starts. For example, Cucumber loads TextName_kyuuri.
        switch (SingletonMonoBehaviour<StageSelectControlelr>.Instance.releaseMoyashiType_) {
            // Each case loads a sprite by name from a Resources folder. If no sprite exists at
            // that path, the Image's sprite becomes null.
            case Moyashi.Type.Normal:
                GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/Names/ReleaseName/TextName_moyashi");
                break;
            case Moyashi.Type.Regent:
                GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/Names/ReleaseName/TextName_regent_moyashi");
                break;
            case Moyashi.Type.Itsutsugo:
                GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/Names/ReleaseName/TextName_itsutsugo_moyashi");
                break;
            case Moyashi.Type.Neko:
                GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/Names/ReleaseName/TextName_neko_moyashi");
                break;
            case Moyashi.Type.Slime:
                GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/Names/ReleaseName/TextName_slime_moyashi");
                break;
            case Moyashi.Type.Cucumber:
                GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/Names/ReleaseName/TextName_kyuuri");
                break;
            case Moyashi.Type.Yopparai:
                GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/Names/ReleaseName/TextName_yopparai_moyashi");
                break;
            case Moyashi.Type.Moyai:
                GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/Names/ReleaseName/TextName_moyai");
                break;
            case Moyashi.Type.Gariben:
                GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/Names/ReleaseName/TextName_gariben_moyashi");
                break;
            case Moyashi.Type.Kinoko:
                GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/Names/ReleaseName/TextName_kinoko_moyashi");
                break;
            case Moyashi.Type.Oshirase:
                GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/Names/ReleaseName/TextName_oshirasemoyashi");
                break;
            case Moyashi.Type.Yase:
                GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/Names/ReleaseName/TextName_yase_moyashi");
                // A type missing from these cases leaves the sprite set in the editor unchanged.
                break;
        }

        // The image is hidden here so it stays invisible during the 2.5 second delay before the
        // fade.
        GetComponent<Image>().color = Color.clear;

            // Only x and y go to 1, so the z scale stays as set in the editor. The ease-in curve
            // starts slow and ends fast.
            iTween.ScaleTo(gameObject, iTween.Hash("x", 1, "y", 1, "time", 0.6f, "delay", 2.5f, "easetype", iTween.EaseType.easeInCubic));
        // This fade uses the same delay and duration as the scale tween, so both finish together
        // at 3.1 seconds.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.6f, "delay", 2.5f, "onupdate", "ColorUpdate"));

    }

    // Update is called once per frame
    void Update () {
	
	}

    /// <summary>
    /// The color is reset to white on each step, so any editor tint is replaced.
    /// </summary>
    void ColorUpdate(float value) {
        GetComponent<Image>().color = new Color(1, 1, 1, value);
    }
}
