/*
 * Returns the tmx_json text of the first tiledMap row whose id equals the given stage ID.
 */
using UnityEngine;

public class TiledMapDAO : SqliteDAO
{
    public TiledMapDAO()
    {
        TableName = "tiledMap";
    }

    public string GetTiledMap(int stageID)
    {
        string where = "id = " + stageID;
        DataTable mapDT = GetDataBySentence(where);
        DataRow row = mapDT.Rows[0];
        string tmx = (string)row["tmx_json"];
        return tmx;
    }

}
