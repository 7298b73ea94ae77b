/*
 * Represents one row of the "CollectionTable" data table. After construction the fields hold empty
 * defaults. LoadData(key) fetches the table through DataManager, checks that the key exists, then
 * copies each column into the field of the same name with the getter that matches the field type.
 */
using System;
using UnityEngine;

public class CollectionTableGenerate : DataGenerateBase
{
    public String m_key;

    public String m_Name;
    public String m_NameId;
    public String m_Des;
    public String m_DesId;
    public int m_TitleX;
    public int m_TitleY;
    public int m_Type;
    public String m_SourcesCol;
    public int m_IsRemove;
    public String[] m_Area;
    public String[] m_AreaNum;
    public int[] m_SeasonType;
    public int m_RebirthTime;
    public int m_GHP;
    public String[] m_GetLimit;
    public String[] m_GetItem;
    public String[] m_GetCount;
    public String[] m_GetPro;
    public String[] m_GetEvent;
    public int m_DHP;
    public String m_DeleteLimit;
    public String m_DeleteItem;
    public int m_DeleteCount;
    public String m_SourcesColB;
    public float m_scale;

    public CollectionTableGenerate()
    {
    }

    public override void LoadData(String key)
    {
        DataTable dataTable = DataManager.GetData("CollectionTable");
        // When the key is missing, the method logs and returns before any assignment, so a failed
        // load leaves m_key and all data fields as they were.
        if (!dataTable.ContainsKey(key))
        {
            Debug.LogError("CollectionTableGenerate LoadData Exception Not Fond key ->" + key + "<-");
            return;
        }

        SingleData singleData = dataTable[key];
        m_key = key;
        m_Name = singleData.GetString("Name");
        m_NameId = singleData.GetString("NameId");
        m_Des = singleData.GetString("Des");
        m_DesId = singleData.GetString("DesId");
        m_TitleX = singleData.GetInt("TitleX");
        m_TitleY = singleData.GetInt("TitleY");
        m_Type = singleData.GetInt("Type");
        m_SourcesCol = singleData.GetString("SourcesCol");
        m_IsRemove = singleData.GetInt("IsRemove");
        // Area, AreaNum, GetLimit, GetItem, GetCount, GetPro and GetEvent are string arrays and
        // SeasonType is an int array. Their lengths are whatever the row holds, and this method
        // does not check them against each other.
        m_Area = singleData.GetStringArray("Area");
        m_AreaNum = singleData.GetStringArray("AreaNum");
        m_SeasonType = singleData.GetIntArray("SeasonType");
        m_RebirthTime = singleData.GetInt("RebirthTime");
        m_GHP = singleData.GetInt("GHP");
        m_GetLimit = singleData.GetStringArray("GetLimit");
        m_GetItem = singleData.GetStringArray("GetItem");
        m_GetCount = singleData.GetStringArray("GetCount");
        m_GetPro = singleData.GetStringArray("GetPro");
        m_GetEvent = singleData.GetStringArray("GetEvent");
        m_DHP = singleData.GetInt("DHP");
        m_DeleteLimit = singleData.GetString("DeleteLimit");
        m_DeleteItem = singleData.GetString("DeleteItem");
        m_DeleteCount = singleData.GetInt("DeleteCount");
        m_SourcesColB = singleData.GetString("SourcesColB");
        // The lowercase column name "scale" is looked up exactly as written and read as a float.
        m_scale = singleData.GetFloat("scale");
    }
}
