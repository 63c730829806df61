/*
 * Reads numeric values from the params key/value table by key, always taking the first matching
 * row.
 */
using UnityEngine;

// パラメータ用Sqliteアクセスクラス
public class ParamsDAO : SqliteDAO
{
    // 共有報酬
    // 新規リリース報酬
    public int shareReleaseReward;
    // 共通報酬
    public int shareCommonReward;
    // 報酬を付与できる回数
    public int shareRewardInterval;

    public ParamsDAO()
    {
        TableName = "params";
    }


    // リリース条件数を取得
    public int GetReleaseConditionNum()
    {
        string paramKey = "release_condition_num";
        string selectSentence = string.Format("select value from params where key = '{0}'", paramKey); 
        DataTable table = ExecuteQuery(selectSentence, true);
        // The value is unboxed as double first, since a direct (int) unboxing of a boxed double
        // would throw. The conversion then truncates, so 2.9 gives 2.
        return (int)(double)table.Rows[0]["value"];
    }

    public float GetParam(string param)
    {
        // Quotes are doubled and a null key becomes empty. A missing key leaves no rows, and
        // Rows[0] then throws.
        string selectSentence = string.Format("select value from params where key = '{0}'", (param ?? "").Replace("'", "''")); 
        DataTable table = ExecuteQuery(selectSentence, true);
        return (float)(double)table.Rows[0]["value"];
    }

}
