/*
 * Tutorial popup shown before play. Close removes it and then starts the game.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Script;

public class TutorialPopup : MonoBehaviour {
    
   
    public void Close()
    {
        Destroy(gameObject);
        // Destroy takes effect at the end of the frame, so this call still runs.
        SingletonMonoBehaviour<GameSystemManager>.Instance.GameStart();
        Debug.Log("hige");
    }


    public void SetText(string text)
    {
        this.transform.FindChild("CommonPopup/PopupBackground/Text").GetComponent<Text>().text = text;
    }
}
