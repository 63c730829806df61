/*
 * Reads reward and tutorial values by id. Each query binds the id as a parameter and reads the
 * first returned row.
 */
using UnityEngine;

// ステージ用Sqliteアクセスクラス
public class StageDAO : SqliteDAO
{
    public StageDAO()
    {
        TableName = "stage";
    }

    // クリア報酬（facilityIDはDBのid）
    public int GetClearIncentive(int facilityID)
    {
        DataTable table = ExecuteQuery("select clear_incentive from facility where id = ?;", true, new object[] { facilityID });
        // No row for the id makes Rows[0] throw, and the cast needs the column boxed as an int.
        return (int)table.Rows[0]["clear_incentive"];
    }

    // 星の報酬（facilityIDはDBのid）
    public int GetStarIncentive(int facilityID)
    {
        DataTable table = ExecuteQuery("select star_incentive from facility where id = ?;", true, new object[] { facilityID });
        return (int)table.Rows[0]["star_incentive"];
    }

    // チュートリアル文（無い場合は"NULL"）
    public string GetTutorial(int stageID)
    {
        DataTable table = ExecuteQuery("select tutorial from stage where id = ?;", true, new object[] { stageID });
        // A stored database null would come back as null here, since that is what the cast gives.
        return (string)table.Rows[0]["tutorial"];
    }
}
