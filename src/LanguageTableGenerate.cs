/*
 * Loads the Type integer and Name string of one "LanguageTable" row by key. If the key is missing
 * it logs an error and returns with m_key and both fields unchanged.
 */
using System;
using UnityEngine;

public class LanguageTableGenerate : DataGenerateBase
{
    public String m_key;

    public int m_Type;
    public String m_Name;

    public LanguageTableGenerate()
    {
    }

    public override void LoadData(String key)
    {
        DataTable dataTable = DataManager.GetData("LanguageTable");
        if (!dataTable.ContainsKey(key))
        {
            Debug.LogError("LanguageTableGenerate LoadData Exception Not Fond key ->" + key + "<-");
            return;
        }

        SingleData singleData = dataTable[key];
        m_key = key;
        m_Type = singleData.GetInt("Type");
        m_Name = singleData.GetString("Name");
    }
}
