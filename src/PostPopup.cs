using UnityEngine;
using Assets.Script;
using Jallavik.Share;

public class PostPopup : MonoBehaviour
{

    GameObject postButtonPrefab_;
    GameObject postInputField_;

    // Use this for initialization
    void Awake()
    {
        // Loaded once. If the prefab is missing, setSnsType fails on Instantiate.
        postButtonPrefab_ = (GameObject)Resources.Load("Prefabs/UI/PostButton");
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void setSnsType(SNSConnector.SNSType snsType)
    {
        // Each call adds one more button, so calling it twice gives two.
        GameObject postButton = Instantiate(postButtonPrefab_);
        // false keeps the prefab's local layout under this popup.
        postButton.transform.SetParent(transform, false);
        postButton.GetComponent<PostButtonController>().setSnsType(snsType);
    }

}
