// Stands in for the framework's typed table rows: DataGenerateBase is the base of the *Generate
// row classes; DataGenerateManager<T> loads and caches rows of the table named T minus "Generate".
using System.Collections.Generic;

public abstract class DataGenerateBase
{
    public abstract void LoadData(string key);
}

public static class DataGenerateManager<T> where T : DataGenerateBase, new()
{
    static readonly Dictionary<string, T> s_rows = new Dictionary<string, T>();
    static Dictionary<string, T> s_all;

    public static T GetData(string key)
    {
        if (!s_rows.TryGetValue(key, out T row))
        {
            row = new T();
            row.LoadData(key);
            s_rows[key] = row;
        }
        return row;
    }

    public static Dictionary<string, T> GetAllData()
    {
        if (s_all == null)
        {
            string table = typeof(T).Name;
            table = table.Substring(0, table.Length - "Generate".Length);
            s_all = new Dictionary<string, T>();
            foreach (string key in DataManager.GetData(table).TableIDs)
            {
                s_all[key] = GetData(key);
            }
        }
        return s_all;
    }
}
