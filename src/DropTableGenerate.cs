/*
 * Fills one "DropTable" row into fields: Name and DropType as single values, DropItem and DropNum
 * as string arrays and DropPro as an int array. A missing key is logged and no field, m_key
 * included, is assigned.
 */
using System;
using UnityEngine;

public class DropTableGenerate : DataGenerateBase
{
    public String m_key;

    public String m_Name;
    public int m_DropType;
    public String[] m_DropItem;
    public String[] m_DropNum;
    public int[] m_DropPro;

    public DropTableGenerate()
    {
    }

    public override void LoadData(String key)
    {
        DataTable dataTable = DataManager.GetData("DropTable");
        if (!dataTable.ContainsKey(key))
        {
            Debug.LogError("DropTableGenerate LoadData Exception Not Fond key ->" + key + "<-");
            return;
        }

        SingleData singleData = dataTable[key];
        m_key = key;
        m_Name = singleData.GetString("Name");
        m_DropType = singleData.GetInt("DropType");
        // The three drop arrays are read separately, and nothing here checks that their lengths
        // match.
        m_DropItem = singleData.GetStringArray("DropItem");
        m_DropNum = singleData.GetStringArray("DropNum");
        m_DropPro = singleData.GetIntArray("DropPro");
    }
}
