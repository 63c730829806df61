/*
 * Shows the goal score once at start as a slash and the number, e.g. a goal of 30 shows "/30".
 */
using UnityEngine;
using Assets.Script;
using UnityEngine.UI;

public class ClearNum : MonoBehaviour {

    // Use this for initialization
    void Start()
    {
        int goalScore = SingletonMonoBehaviour<GameSystemManager>.Instance.GoalScore;
        GetComponent<Text>().text = "/" + goalScore.ToString();
    }

}
