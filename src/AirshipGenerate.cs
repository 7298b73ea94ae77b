/*
 * Fills one record from the "Airship" data table. LoadData finds the row by key and copies each
 * column, including the Condition string array, into the field of the same name. If the key is
 * absent it logs an error and assigns nothing.
 */
using System;
using UnityEngine;

public class AirshipGenerate : DataGenerateBase
{
    public String m_key;

    public String[] m_Condition;
    public String m_Name;
    public String m_TNId;
    public int m_Type;

    public AirshipGenerate()
    {
    }

    public override void LoadData(String key)
    {
        DataTable dataTable = DataManager.GetData("Airship");
        if (!dataTable.ContainsKey(key))
        {
            Debug.LogError("AirshipGenerate LoadData Exception Not Fond key ->" + key + "<-");
            return;
        }

        SingleData singleData = dataTable[key];
        m_key = key;
        m_Condition = singleData.GetStringArray("Condition");
        m_Name = singleData.GetString("Name");
        m_TNId = singleData.GetString("TNId");
        m_Type = singleData.GetInt("Type");
    }
}
