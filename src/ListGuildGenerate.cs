/*
 * Maps one row of the "ListGuild" data table onto public fields. LoadData(key) fetches the table
 * from DataManager. When the key is absent it logs an error and returns without touching any
 * field; otherwise it assigns m_key and then every column, using the getter that matches each
 * field's type.
 */
using System;
using UnityEngine;

public class ListGuildGenerate : DataGenerateBase
{
    public String m_key;

    public String m_CompelGuideID;
    public String m_Title;
    public String m_TNId;
    public String m_Sketch;
    public String m_TDId;
    public int m_Type;
    public int m_Step;
    public bool m_Coerce;
    public String m_NextID;
    public String m_Premise;
    public String m_GuideWindowName;
    public int m_WaitingTime;
    public String m_GuideWindowPos;
    public String m_Highlight;
    public String m_TipContent;
    public String m_TCId;
    public String[] m_GetItem;

    public ListGuildGenerate()
    {
    }

    public override void LoadData(String key)
    {
        DataTable dataTable = DataManager.GetData("ListGuild");
        if (!dataTable.ContainsKey(key))
        {
            Debug.LogError("ListGuildGenerate LoadData Exception Not Fond key ->" + key + "<-");
            return;
        }

        SingleData singleData = dataTable[key];
        m_key = key;
        m_CompelGuideID = singleData.GetString("CompelGuideID");
        m_Title = singleData.GetString("Title");
        m_TNId = singleData.GetString("TNId");
        m_Sketch = singleData.GetString("Sketch");
        m_TDId = singleData.GetString("TDId");
        m_Type = singleData.GetInt("Type");
        m_Step = singleData.GetInt("Step");
        // Coerce is read with GetBool into a bool and is the only boolean column in this table.
        m_Coerce = singleData.GetBool("Coerce");
        // NextID and Premise are stored as plain strings and are not resolved or validated here.
        m_NextID = singleData.GetString("NextID");
        m_Premise = singleData.GetString("Premise");
        m_GuideWindowName = singleData.GetString("GuideWindowName");
        m_WaitingTime = singleData.GetInt("WaitingTime");
        m_GuideWindowPos = singleData.GetString("GuideWindowPos");
        m_Highlight = singleData.GetString("Highlight");
        m_TipContent = singleData.GetString("TipContent");
        m_TCId = singleData.GetString("TCId");
        // GetItem is the only array column read here.
        m_GetItem = singleData.GetStringArray("GetItem");
    }
}
