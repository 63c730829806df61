/*
 * Button handlers on the start popup. GameStart turns test mode off, hides the popup, and then
 * either shows the tutorial or starts the game directly. GameTestStart turns test mode on and
 * starts at once.
 */
using UnityEngine;
using Assets.Script;

public class GameStartButton : CommonButton {

    public GameObject popup_;
    
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void GameStart()
    {
        SingletonMonoBehaviour<GameSystemManager>.Instance.TestMode = false;
        popup_.gameObject.SetActive(false);
        string tutorialText = SingletonMonoBehaviour<GameSystemManager>.Instance.TutorialText;

        // The literal "NULL" marks a stage with no tutorial, so play starts immediately.
        if (tutorialText != "NULL")
        {
            // The game does not start here; TutorialPopup.Close calls GameStart once the player
            // closes the tutorial.
            GameObject commonPopup = Instantiate((GameObject)Resources.Load("Prefabs/UI/TutorialPopupCanvas"));
            commonPopup.GetComponent<TutorialPopup>().SetText(tutorialText);
        }else{
            SingletonMonoBehaviour<GameSystemManager>.Instance.GameStart();
        }

    }

    public void GameTestStart()
    {
        // The flag is set before GameStart so the manager already sees test mode when the game
        // begins.
        SingletonMonoBehaviour<GameSystemManager>.Instance.TestMode = true;
        SingletonMonoBehaviour<GameSystemManager>.Instance.GameStart();
        popup_.gameObject.SetActive(false);
    }
}
