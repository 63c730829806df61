/*
 * Keeps per-stage progress in userStage as id, score and release flag, and derives the furthest
 * stage and the star total from it. UpdateStageScore first checks for an existing row, then either
 * raises the stored score or inserts a new row, returning the gain. GetProgressStage and
 * LastReleaseStageFromFacility run their queries through DataManager.Instance.UserStages rather
 * than this instance.
 */
using System.Collections;
using UnityEngine;

public class UserStageDAO : SqliteDAO
{

    public UserStageDAO()
    {
        TableName = "userStage";
        field_ = new ArrayList();
        field_.Add("id");
        field_.Add("score");
        field_.Add("release");

        type_ = new ArrayList();
        type_.Add("INTEGER PRIMARY KEY NOT NULL");
        type_.Add("INTEGER");
        type_.Add("INTEGER");
    }

    //ステージ情報の更新。増加スコア数を返す
    public int UpdateStageScore(int stageID, int currentScore)
    {
        // Example: stored 2 and new 3 updates the row and returns 1; new 1 leaves it and returns
        // 0; no row and new 3 inserts and returns 3.
        int addedStar = 0;
        if (CheckScore(stageID) > 0)
        {
            int befScore = GetScore(stageID);

            // An equal score still rewrites the row but adds 0.
            if (befScore <= currentScore)
            {
                UpdateScore(stageID, currentScore);
                addedStar = currentScore - befScore;
            }
        }
        else
        {
            InsertScore(stageID, currentScore);
            addedStar = currentScore;
        }

        return addedStar;
    }

    //ステージのリリース（スコアは0点で登録し、リリースを1にする
    public void ReleaseStage(int stageID)
    {
        if (CheckScore(stageID) < 1)
        {
            // Inserts score 0 with release 1 only when no row exists, so an existing score is
            // kept.
            string query = string.Format("insert into userStage values ({0}, 0 , 1);", stageID.ToString());
            ExecuteNonQuery(query);
        }
    }

    private void InsertScore(int stageID, int score)
    {
        // Rows created by scoring are also marked released through the third column.
        string query = string.Format("insert into userStage values ({0},{1},1);", stageID.ToString(), score.ToString());
        ExecuteNonQuery(query);
    }

    private void UpdateScore(int stageID, int score)
    {
        string query = string.Format("update userStage set score ={1} where id = {0};", stageID.ToString(), score.ToString());
        ExecuteNonQuery(query);
    }

    private int CheckScore(int stageID)
    {
        string where = "id=" + stageID.ToString();
        // Counts the id column; an open failure gives -1, which callers treat like 0.
        int dataNum = CountDataBySentence(where);
        return dataNum;
    }

    //スコアの取得
    public int GetScore(int stageID)
    {
        if (CheckScore(stageID) > 0)
        {
            string where = "id=" + stageID.ToString();
            DataTable eventStateData = GetDataBySentence(where);
            DataRow row = eventStateData.Rows[0];
            int score = (int)row["score"];
            return score;
        }
        else
        {
            return 0;
        }
    }

    // 一番進んでいるステージを取得
    public int GetProgressStage()
    {
        // The row with the highest id is taken as the furthest stage; Rows[0] needs at least one
        // row.
        string query = "select * from userStage where id = (select max(id) from userStage);";

        DataTable dt = DataManager.Instance.UserStages.ExecuteQuery(query);

        return (int)dt.Rows[0]["id"];
    }

    //全体の星の数を取得
    public int GetAllStar()
    {
        // Sums every stage's score: 0 for an empty or missing table, -1 if the database will not
        // open.
        return SumDataByColom("score");
    }

    //指定施設の中で一番進んでいるステージを取得
	public int LastReleaseStageFromFacility(int facilityID)
	{
		// Joins player stages to stage records, keeps one facility, and returns the highest id.
		string query = string.Format("select *from userStage left join stage on userStage.id = stage.id where stage.facility = {0} order by id desc limit 1;",facilityID);

		DataTable dt = DataManager.Instance.UserStages.ExecuteQuery(query);
		return (int)dt.Rows[0]["id"];
	}
}
