/*
 * A string-keyed row whose indexer returns null for a missing column instead of throwing. Its
 * setter adds the column or replaces the existing value.
 */
using System.Collections.Generic;

public class DataRow : Dictionary<string, object>
{
    /// <summary>
    /// This indexer hides the dictionary's own, so code that holds the row as a
    /// Dictionary&lt;string, object&gt; still gets the throwing lookup.
    /// </summary>
    public object this[string column]
    {
        get
        {
            if (ContainsKey(column))
            {
                return base[column];
            }
            return null;
        }

        set
        {
            if (ContainsKey(column))
            {
                base[column] = value;
            }
            else
            {
                Add(column, value);
            }
        }
    }
}
