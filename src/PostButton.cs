/*
 * Posts the text of the sibling PostInputField's Text component to the SNS type given through
 * setSnsType. Until that call, snsType_ holds the enum's default value.
 */
using UnityEngine;
using UnityEngine.UI;

public class PostButton : MonoBehaviour 
{
	private Jallavik.Share.SNSConnector.SNSType snsType_;

	// Use this for initialization
	void Start () 
	{	
	}
	
	// Update is called once per frame
	void Update () 
	{	
	}

	public void ShareOnSns() 
	{
		string message = this.transform.parent.FindChild("PostInputField").GetComponent<Text>().text;
		Debug.Log(message);
		Jallavik.Share.SNSConnector.Post(message, snsType_);
	}
	
	public void setSnsType(Jallavik.Share.SNSConnector.SNSType snsType) 
	{
		snsType_ = snsType;
	}	
}
