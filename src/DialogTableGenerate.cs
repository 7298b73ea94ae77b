/*
 * Reads the TID and Des strings of one "DialogTable" row into fields by key. For an unknown key it
 * logs an error and returns with m_key and both fields left as they were.
 */
using System;
using UnityEngine;

public class DialogTableGenerate : DataGenerateBase
{
    public String m_key;

    public String m_TID;
    public String m_Des;

    public DialogTableGenerate()
    {
    }

    public override void LoadData(String key)
    {
        DataTable dataTable = DataManager.GetData("DialogTable");
        if (!dataTable.ContainsKey(key))
        {
            Debug.LogError("DialogTableGenerate LoadData Exception Not Fond key ->" + key + "<-");
            return;
        }

        SingleData singleData = dataTable[key];
        m_key = key;
        m_TID = singleData.GetString("TID");
        m_Des = singleData.GetString("Des");
    }
}
