/*
 * Builds the lab screen. Awake keeps a single LabController, loads the moyashi rows from
 * DataManager, instantiates the LabUI prefab and fills its scroll list with one Card per row, then
 * writes the player's total star count. AddUI must run first, because both later steps look up
 * children of labCanvas_.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using UnityEngine.UI;

public class LabController : SingletonMonoBehaviour<LabController>
{  
    private GameObject labCanvas_;
    private GameObject content_;

    private List<Dictionary<string, object>> moyashiList_;

    void Awake()
    {
		// A second instance destroys its own GameObject and returns before building any UI.
		if(this != SingletonMonoBehaviour<LabController>.Instance){
			Destroy(this.gameObject);
			return;
		}
        moyashiList_ = SingletonMonoBehaviour<DataManager>.Instance.Moyashies.GetMoyashiList();

        AddUI();
        AddCards();
        AddSumStar();
    }

    private void AddSumStar() {
        int star = SingletonMonoBehaviour<DataManager>.Instance.UserStages.GetAllStar();
        Text starSum = labCanvas_.transform.FindChild("MoneyBackground/SumStar").gameObject.GetComponent<Text>();
        starSum.text = string.Format("{0}", star);
    }

    private void AddUI() {
        labCanvas_ = (GameObject)Instantiate(Resources.Load("Prefabs/LabScene/LabUI"));
    }

    private void AddCards() {
        content_ = labCanvas_.transform.FindChild("ScrollListView/Content").gameObject;
        // Each row's two level prices become the two-entry array that Card indexes by level minus
        // one.
        foreach (Dictionary<string, object> row in moyashiList_)
        {
            //研究レベル情報
            int researchLevel = (int)row["research_level"];
            //研究レベルアップに必要な情報をまとめて
            int[] condition = new int[] { (int)row["level_2_condition"], (int)row["level_3_condition"] };


            AddCard((int)row["id"], (Moyashi.Type)row["type"] ,(string)row["name"], researchLevel, (int)row["star_condition"], condition);
        }
    }

    private void AddCard(int moyashiID, Moyashi.Type moyashiType, string moyashiName, int researchLevel, int starCondition, int[] conditionArr) {

        GameObject card = (GameObject)Instantiate(Resources.Load("Prefabs/LabScene/MoyashiCard"));
       

        // With worldPositionStays false, the card takes the scroll content's local layout instead
        // of keeping its spawn position.
        card.transform.SetParent(content_.transform, false);

        Card scCard = card.GetComponent<Card>();
        scCard.initialize(moyashiID, moyashiType, moyashiName, researchLevel, starCondition, conditionArr);

    }
}
