/*
 * Reads sprout definitions from the moyashi table joined with the user's progress, and looks
 * sprouts up by star condition or by type. List results come back as plain dictionaries holding
 * already-typed values.
 */
using System.Collections.Generic;
using UnityEngine;

// モヤシ用Sqliteアクセスクラス
public class MoyashiDAO : SqliteDAO
{
    public MoyashiDAO()
    {
        TableName = "moyashi";
    }

    // モヤシデータを取得する
    public List<Dictionary<string, object>> GetMoyashiList()
    {
        //全件取得
        string sql = "select * from moyashi left join userMoyashi on moyashi.id = userMoyashi.moyashi_id;";

        // The left join keeps sprouts that have no userMoyashi row. Their research_level comes
        // back null and is reported as 0.
        DataTable table = ExecuteQuery(sql, true);

        List<Dictionary<string, object>> result = new List<Dictionary<string, object>>();
        foreach (DataRow row in table.Rows)
        {
            // Rows whose name column holds the text "NULL" are left out of the result.
            if ( (string)(row["name"]) == "NULL")
            {
                continue;
            }else{

                Dictionary<string, object> dic = new Dictionary<string, object>();
                
                //id型をintに治す
                dic["id"] = (int)row["id"];
                //screen_nameは日本語なので
                dic["name"] = (string)row["screen_name"];
                dic["star_condition"] = (int)row["star_condition"];
                // type is derived from the internal name column, while the returned name carries
                // screen_name.
                dic["type"] = MoyashiUtil.GetMoyashiTypeFromName((string)row["name"]);

                int researchLevel = 0;
                if(row["research_level"] != null)
                {
                    researchLevel = (int)row["research_level"];
                }
                dic["research_level"] = researchLevel;
                dic["level_2_condition"] = (int)row["level_2_condition"];
                dic["level_3_condition"] = (int)row["level_3_condition"];

                result.Add(dic);
            }

        }
       
        return result;
    }
    public int GetIdByReleaseConditionNum(int releaseConditionNum)
    {
        
        string star = releaseConditionNum.ToString();  
        string sql  = string.Format("select * from moyashi where star_condition = {0};", star); 

        DataTable table = ExecuteQuery(sql, true);

        // The first row matching the star condition is used; with no match, Rows[0] throws.
        return (int)table.Rows[0]["id"];
    }

    public bool HasReleaseMoyashi(int releaseConditionNumber)
    {
        string sentence = "star_condition=" + releaseConditionNumber;

        return CountDataBySentence(sentence, "star_condition") > 0 ? true : false;
    }

    public string GetMoyashiDescription(Moyashi.Type moyashiType)
    {
        string name = MoyashiUtil.GetNameFromMoyashiType(moyashiType);
        // Single quotes are doubled so an apostrophe stays inside the SQL literal, and a null name
        // becomes an empty string.
        string sentence = string.Format("name='{0}'", (name ?? "").Replace("'", "''"));
        DataTable table = GetDataBySentence(sentence);
        return (string)table.Rows[0]["description"];
    }
}
