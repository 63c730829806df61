/*
 * Popup whose Close destroys its own object and whose SetText writes the body text found at a
 * fixed child path.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Script;

public class CommonPopup : CommonButton {


    public void Close()
    {
        Destroy(gameObject);
    }


    public void SetText(string text)
    {
        this.transform.FindChild("CommonPopup/PopupBackground/Text").GetComponent<Text>().text = text;
    }
}
