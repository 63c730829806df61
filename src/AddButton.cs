/*
 * Adds three button prefabs under this object 3.5 seconds after it starts: return, post, then
 * watch. The coroutine runs once per Start, so re-enabling the object does not add more buttons.
 */
using UnityEngine;
using System.Collections;

public class AddButton : MonoBehaviour {
    public GameObject returnButton_;
    public GameObject postButton_;
    public GameObject watchButton_;

	// Use this for initialization
	void Start () {
        // The coroutine is started by name, so renaming SetButton without changing this string
        // stops it from running.
        StartCoroutine("SetButton");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    IEnumerator SetButton() {
        // The buttons appear only after this 3.5 second wait.
        yield return new WaitForSeconds(3.5f);

        //ボタンを作って、サイズとポジションを調整
        GameObject returnButton = Instantiate(returnButton_);
        returnButton.transform.SetAsLastSibling();
        // Passing false keeps the prefab's local position and scale relative to this object
        // instead of its world values. Each later sibling draws on top, so the watch button is
        // drawn above the other two.
        returnButton.transform.SetParent(gameObject.transform, false);

        //ボタンを作って、サイズとポジションを調整
        GameObject postButton = Instantiate(postButton_);
        postButton.transform.SetAsLastSibling();
        postButton.transform.SetParent(gameObject.transform, false);

        //ボタンを作って、サイズとポジションを調整
        GameObject watchButton = Instantiate(watchButton_);
        watchButton.transform.SetAsLastSibling();
        watchButton.transform.SetParent(gameObject.transform, false);

    }
}
