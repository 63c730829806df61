using UnityEngine;
using Assets.Script;
using UnityEngine.UI;

public class Money : MonoBehaviour {

	
	// Update is called once per frame
	void Update () {

        // Read every frame, so balance changes show up without any event wiring.
        int getMoney = SingletonMonoBehaviour<DataManager>.Instance.UserMoney;
        GetComponent<Text>().text = getMoney.ToString();



	}
}
