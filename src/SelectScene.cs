using UnityEngine;

//シーン移動のスクリプト
public class SelectScene : MonoBehaviour {

    // Use this for initialization
    void Start () {

    }

    // Update is called once per frame
    void Update () {

    }

    /// <summary>
    /// Both handlers hand the scene name to SceneManager; names must match scenes in the build.
    /// </summary>
    public void SelectStage1()
    {
		SingletonMonoBehaviour<SceneManager>.Instance.GetComponent<SceneManager>().ChangeScene("TiledMap");
    }

    public void SelectLibrary()
    {
		SingletonMonoBehaviour<SceneManager>.Instance.GetComponent<SceneManager>().ChangeScene("Library");
    }
}
