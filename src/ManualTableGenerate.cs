/*
 * Holds one row of the "ManualTable" data table. LoadData looks up the key through DataManager and
 * copies each column into the field with the matching name, or logs an error and assigns nothing
 * if the key is absent.
 */
using System;
using UnityEngine;

public class ManualTableGenerate : DataGenerateBase
{
    public String m_key;

    public String m_Name;
    public String m_TNId;
    public int m_Type;
    public int m_Subtype;
    public int m_IsShow;
    public int m_Sort;
    public String m_RelationId;
    public String m_Icon;
    public String[] m_key1;
    public String m_TK1Id;
    public String m_key2;
    public String m_TK2Id;
    public String[] m_key3;
    public String[] m_key4;

    public ManualTableGenerate()
    {
    }

    public override void LoadData(String key)
    {
        DataTable dataTable = DataManager.GetData("ManualTable");
        if (!dataTable.ContainsKey(key))
        {
            Debug.LogError("ManualTableGenerate LoadData Exception Not Fond key ->" + key + "<-");
            return;
        }

        SingleData singleData = dataTable[key];
        m_key = key;
        m_Name = singleData.GetString("Name");
        m_TNId = singleData.GetString("TNId");
        m_Type = singleData.GetInt("Type");
        m_Subtype = singleData.GetInt("Subtype");
        m_IsShow = singleData.GetInt("IsShow");
        m_Sort = singleData.GetInt("Sort");
        m_RelationId = singleData.GetString("RelationId");
        m_Icon = singleData.GetString("Icon");
        // key1, key3 and key4 are read as string arrays but key2 as a single string, so each
        // field's type must stay in step with the getter used for its column.
        m_key1 = singleData.GetStringArray("key1");
        m_TK1Id = singleData.GetString("TK1Id");
        m_key2 = singleData.GetString("key2");
        m_TK2Id = singleData.GetString("TK2Id");
        m_key3 = singleData.GetStringArray("key3");
        m_key4 = singleData.GetStringArray("key4");
    }
}
