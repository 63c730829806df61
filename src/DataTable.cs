/*
 * Holds query results as an ordered list of column names plus rows keyed by those names. AddRow
 * builds each row by matching values to columns by position.
 */
using System;
using System.Collections.Generic;

public class DataTable
{
    public List<string> Columns { get; set; }

    public List<DataRow> Rows { get; set; }

    public DataTable()
    {
        Columns = new List<string>();
        Rows = new List<DataRow>();
    }

    public DataRow this[int row]
    {
        get
        {
            return Rows[row];
        }
    }

    public void AddRow(object[] values)
    {
        // Values pair with the column at the same index, so [6, "x"] over [id, name] gives id=6
        // and name="x". A length mismatch throws before any row is added.
        if(values.Length != Columns.Count)
            throw new IndexOutOfRangeException("The number of values in the row must match the number of column");

        DataRow row = new DataRow();

        for (int i = 0; i < values.Length; i++)
        {
            row[Columns[i]] = values[i];
        }

        Rows.Add(row);
    }
}
