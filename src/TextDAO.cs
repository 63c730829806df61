/*
 * Looks up one value by key in the text table, placing the key into the query as a quoted literal.
 */
using System;
using UnityEngine;

public class TextDAO : SqliteDAO
{
    public TextDAO()
    {
        TableName = "text";
    }

    public string GetText(string key)
    {
        // A null key becomes an empty string, and each single quote is doubled so the key stays
        // inside the literal.
        string query = string.Format("select value from text where key = '{0}'", (key ?? string.Empty).Replace("'", "''"));
        DataTable dt = ExecuteQuery(query);
        // Throws if no row matches the key.
        string text = (string)dt.Rows[0]["value"];
        return text;
    }
}
