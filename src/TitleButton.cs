/*
 * Button handler that calls the data singleton's Start method directly.
 */
using UnityEngine;

public class TitleButton : MonoBehaviour {

	public TitleButton(){
	}
	public void ReturnTitle(){
		SingletonMonoBehaviour<DataManager>.Instance.Start ();
	}
}
