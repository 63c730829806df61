/*
 * Data access for the userParam table, which holds one row of player settings and progress. The
 * constructor gives the column names and SQL types in matching order. InitUserParam inserts the
 * single row on first run, and the getters and setters then read or write that row with no where
 * clause. The typed getters and setters wrap two private helpers that put a column name into the
 * SQL text and bind only the value.
 */
using System.Collections;
using UnityEngine;

// ユーザパラメータ用Sqliteアクセスクラス（1行だけのテーブル）
public class UserParamDAO : SqliteDAO
{
    public UserParamDAO()
    {
        TableName = "userParam";
        // Each column name here lines up by position with the SQL type added to type_ below, ten
        // of each.
        field_ = new ArrayList();
        field_.Add("id");
        field_.Add("money");
        field_.Add("failed_count");
        field_.Add("se_volume");
        field_.Add("bgm_volume");
        field_.Add("master_version");
        field_.Add("app_version");
        field_.Add("play_movie_time");
        field_.Add("release_facility");
        field_.Add("review");

        type_ = new ArrayList();
        type_.Add("INTEGER PRIMARY KEY NOT NULL");
        type_.Add("INTEGER");
        type_.Add("INTEGER");
        type_.Add("REAL");
        type_.Add("REAL");
        type_.Add("TEXT");
        type_.Add("TEXT");
        type_.Add("TEXT");
        type_.Add("INTEGER");
        type_.Add("INTEGER");
    }

    // 初回起動時だけ登録する
    public void InitUserParam()
    {
        // Any existing row means the table is already set up, so a second call inserts nothing.
        if (CountAllDBData() > 0) return;
        // Creates id 1, money 0, no failures, both volumes at 1.0, empty version strings, play
        // time as the text '0', no extra facilities and not reviewed.
        ExecuteNonQuery("insert into userParam values (1, ?, 0, ?, ?, '', '', '0', 0, 0);", true, new object[] { 0, 1.0, 1.0 });
    }

    public int GetUserMoney(bool dbOpenFlag)
    {
        DataTable table = ExecuteQuery("select money from userParam;", dbOpenFlag);
        // Rows[0] assumes InitUserParam has run; an empty table throws here.
        return (int)table.Rows[0]["money"];
    }

    public void UpdateUserMoney(int money)
    {
        ExecuteNonQuery("update userParam set money = ?;", true, new object[] { money });
    }

    // 報酬を加算して新しい所持金を返す
    public int UpdateUserMoney_v2(int incentive)
    {
        // The sum is done in SQL and then read back: money 100 with incentive 30 returns 130.
        ExecuteNonQuery("update userParam set money = money + ?;", true, new object[] { incentive });
        return GetUserMoney(true);
    }

    public void IncrementFailedCount()
    {
        ExecuteNonQuery("update userParam set failed_count = failed_count + 1;");
    }

    public int GetUserParamForInt(string key)
    {
        return (int)GetUserParam(key);
    }

    public float GetUserParamForFloat(string key)
    {
        // REAL comes back boxed as a double; unboxing it straight to float would throw, so it is
        // unboxed as a double first.
        return (float)(double)GetUserParam(key);
    }

    public string GetUserParamForString(string key)
    {
        return (string)GetUserParam(key);
    }

    public void UpdateUserParamForFloat(string key, float value)
    {
        // The float is widened to double to match the REAL columns.
        UpdateUserParam(key, (double)value);
    }

    public void UpdateUserParamForString(string key, string value)
    {
        UpdateUserParam(key, value);
    }

    // 最初の施設以外の開放済み施設数
    public int GetReleaseFacilityNum()
    {
        // 0 means only the first facility is open.
        return GetUserParamForInt("release_facility");
    }

    public void UpdateReleaseFacility()
    {
        ExecuteNonQuery("update userParam set release_facility = release_facility + 1;");
    }

    public void UpdateMasterVersion(string masterVersion)
    {
        UpdateUserParamForString("master_version", masterVersion);
    }

    public void UpdateAppVersion(string appVersion)
    {
        UpdateUserParamForString("app_version", appVersion);
    }

    // レビュー状態を未レビューに戻す
    public void initReview()
    {
        ExecuteNonQuery("update userParam set review = 0;");
    }

    // keyはこのテーブルのカラム名
    private object GetUserParam(string key)
    {
        // A column name cannot be a bound parameter, so the key goes into the SQL text; it must
        // name a column of this table.
        DataTable table = ExecuteQuery(string.Format("select {0} from userParam;", key));
        return table.Rows[0][key];
    }

    private void UpdateUserParam(string key, object value)
    {
        // With no where clause the update reaches the single row.
        ExecuteNonQuery(string.Format("update userParam set {0} = ?;", key), true, new object[] { value });
    }
}
