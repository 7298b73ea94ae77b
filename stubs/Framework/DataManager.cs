// Stands in for the framework's table store: Resources/Data/<Table>.txt, tab-separated, first line
// the column names, first column the row key; each table is read once.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class DataManager
{
    static readonly Dictionary<string, DataTable> s_tables = new Dictionary<string, DataTable>();

    static string PathOf(string name) => Path.Combine(Resources.Root, "Data", name + ".txt");

    public static bool GetIsExistData(string DataName) => File.Exists(PathOf(DataName));

    public static DataTable GetData(string DataName)
    {
        if (!s_tables.TryGetValue(DataName, out DataTable table))
        {
            if (!GetIsExistData(DataName))
            {
                throw new FileNotFoundException("No table " + DataName, PathOf(DataName));
            }
            table = new DataTable(DataName, File.ReadAllLines(PathOf(DataName)));
            s_tables[DataName] = table;
        }
        return table;
    }
}

public class DataTable
{
    public List<string> TableIDs = new List<string>();
    readonly Dictionary<string, SingleData> m_rows = new Dictionary<string, SingleData>();

    public DataTable(string name, string[] lines)
    {
        string[] columns = lines[0].TrimEnd('\r').Split('\t');
        for (int i = 1; i < lines.Length; i++)
        {
            string line = lines[i].TrimEnd('\r');
            if (line.Length == 0)
            {
                continue;
            }
            string[] cells = line.Split('\t');
            SingleData row = new SingleData(name, cells[0]);
            for (int c = 0; c < columns.Length; c++)
            {
                row.m_cells[columns[c]] = c < cells.Length ? cells[c] : "";
            }
            if (!m_rows.ContainsKey(cells[0]))
            {
                TableIDs.Add(cells[0]);
            }
            m_rows[cells[0]] = row;
        }
    }

    public bool ContainsKey(string key) => m_rows.ContainsKey(key);

    public SingleData this[string key] => m_rows[key];
}

public class SingleData
{
    public readonly Dictionary<string, string> m_cells = new Dictionary<string, string>();
    readonly string m_table, m_key;

    public SingleData(string table, string key)
    {
        m_table = table;
        m_key = key;
    }

    string Cell(string column)
    {
        if (!m_cells.TryGetValue(column, out string value))
        {
            throw new KeyNotFoundException(m_table + " has no column " + column + " (row " + m_key + ")");
        }
        return value.Trim();
    }

    public string GetString(string key)
    {
        string s = Cell(key);
        return s.Length == 0 ? null : s;
    }

    public int GetInt(string key)
    {
        string s = Cell(key);
        return s.Length == 0 ? 0 : int.Parse(s, CultureInfo.InvariantCulture);
    }

    public float GetFloat(string key)
    {
        string s = Cell(key);
        return s.Length == 0 ? 0 : float.Parse(s, CultureInfo.InvariantCulture);
    }

    public bool GetBool(string key)
    {
        string s = Cell(key);
        return s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase);
    }

    public string[] GetStringArray(string key)
    {
        string s = Cell(key);
        return s.Length == 0 ? new string[0] : s.Split('|');
    }

    public int[] GetIntArray(string key)
    {
        return Array.ConvertAll(GetStringArray(key), v => int.Parse(v, CultureInfo.InvariantCulture));
    }

    public Vector3 GetVector3(string key)
    {
        string s = Cell(key);
        if (s.Length == 0)
        {
            return Vector3.zero;
        }
        string[] p = s.Split(',');
        return new Vector3(float.Parse(p[0], CultureInfo.InvariantCulture), float.Parse(p[1], CultureInfo.InvariantCulture), float.Parse(p[2], CultureInfo.InvariantCulture));
    }
}
