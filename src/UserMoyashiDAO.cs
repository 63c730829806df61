/*
 * Reads and updates per-player moyashi state in userMoyashi: unlocking, research level, and
 * whether an unlocked one has been viewed. Each call goes through base-class helpers with their
 * default open flag, so every statement opens and closes the database on its own.
 */
using System;
using System.Collections;
using UnityEngine;

public class UserMoyashiDAO : SqliteDAO
{
    /// <summary>
    /// Names and types are index-aligned; the base CreateTable() pairs field_[i] with type_[i] to
    /// build the schema.
    /// </summary>
    public UserMoyashiDAO()
    {
        TableName = "userMoyashi";
        field_ = new ArrayList();
        field_.Add("moyashi_id");
        field_.Add("research_level");
        field_.Add("browse_state");

        type_ = new ArrayList();
        type_.Add("INTEGER PRIMARY KEY NOT NULL");
        type_.Add("INTEGER");
        type_.Add("INTEGER");
    }

    //もやしを研究
    public void ResearchLevelUp(int moyashiID, int researchLevel, int consumeMoney)
    {
        // The money update and the level update are two separate statements, each with its own
        // open and close.
        string userQuery = string.Format("update userParam set money = money - {0};", consumeMoney);
        ExecuteNonQuery(userQuery);

        string researchQuery = string.Format("update userMoyashi set research_level = {0} where moyashi_id = {1};", researchLevel, moyashiID);
        ExecuteNonQuery(researchQuery);
    }

    // もやしの解放
    public void ReleaseMoyashi(int moyashiID)
    {
        // Values follow column order: research level starts at 1 and browse_state at 0, the state
        // HasUnbrowsedMoyashi counts as unviewed.
        string query = string.Format("insert into userMoyashi values ({0},1,0);", moyashiID.ToString());
        ExecuteNonQuery(query);
    }

    public int GetReserachLevel(Moyashi.Type moyashiType)
    {
        string moyashiName = MoyashiUtil.GetNameFromMoyashiType(moyashiType);
        // The moyashi ID is resolved by name through a subquery on the moyashi table, with quotes
        // in the name doubled.
        string query = string.Format(@"select research_level from userMoyashi where userMoyashi.moyashi_id =  (select id from moyashi where name = '{0}');", (moyashiName ?? string.Empty).Replace("'", "''"));
        DataTable dt = ExecuteQuery(query);
        return (int)dt.Rows[0]["research_level"];
    }

    //もやしが解放されているかどうか
    public bool ExistMoyashiRelease(int moyashiID)
    {
        string where = "moyashi_id=" + moyashiID;

        // A count of -1 (open failure) or 0 (missing table or no row) both read as not released.
        return (CountDataBySentence(where, "moyashi_id") > 0) ? true : false;
    }

    public bool HasUnbrowsedMoyashi()
    {
        // Skips the browse query when the table is empty, missing or cannot be opened.
        if (CountAllDBData("moyashi_id") <= 0) return false;

        string where = "browse_state=0";
        return (CountDataBySentence(where, "browse_state") > 0) ? true : false;
    }

    public void DoneBrowsedMoyashi(int moyashiId)
    {
        string query = string.Format("update userMoyashi set browse_state = 1 where moyashi_id = {0};", moyashiId);
        ExecuteNonQuery(query);
    }
}
