/*
 * Reads the Text and TDId strings of one "LoadingText" row into fields by key. An unknown key is
 * logged, and the method returns with m_key and both fields left as they were.
 */
using System;
using UnityEngine;

public class LoadingTextGenerate : DataGenerateBase
{
    public String m_key;

    public String m_Text;
    public String m_TDId;

    public LoadingTextGenerate()
    {
    }

    public override void LoadData(String key)
    {
        DataTable dataTable = DataManager.GetData("LoadingText");
        if (!dataTable.ContainsKey(key))
        {
            Debug.LogError("LoadingTextGenerate LoadData Exception Not Fond key ->" + key + "<-");
            return;
        }

        SingleData singleData = dataTable[key];
        m_key = key;
        m_Text = singleData.GetString("Text");
        m_TDId = singleData.GetString("TDId");
    }
}
