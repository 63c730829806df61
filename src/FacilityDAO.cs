/*
 * Reads per-facility values from the facility table.
 */
using UnityEngine;

// 施設用Sqliteアクセスクラス
public class FacilityDAO : SqliteDAO
{
    public FacilityDAO()
    {
        TableName = "facility";
    }

    public int GetIncentive(int facilityID, string param)
    {
        // IDs are offset by one, so facility 0 queries "id=1". The first matching row's column is
        // then unboxed to int.
        string sentence = string.Format("id={0}", facilityID + 1);
        DataTable table = SingletonMonoBehaviour<DataManager>.Instance.Facilities.GetDataBySentence(sentence);
        return (int)table.Rows[0][param];
    }
}
