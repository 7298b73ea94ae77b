/*
 * Loads the three text columns Note, Note1 and Note2 of one "ConstTable" row into fields. A
 * missing key is logged and leaves every field, m_key included, unchanged.
 */
using System;
using UnityEngine;

public class ConstTableGenerate : DataGenerateBase
{
    public String m_key;

    public String m_Note;
    public String m_Note1;
    public String m_Note2;

    public ConstTableGenerate()
    {
    }

    public override void LoadData(String key)
    {
        DataTable dataTable = DataManager.GetData("ConstTable");
        if (!dataTable.ContainsKey(key))
        {
            Debug.LogError("ConstTableGenerate LoadData Exception Not Fond key ->" + key + "<-");
            return;
        }

        SingleData singleData = dataTable[key];
        m_key = key;
        m_Note = singleData.GetString("Note");
        m_Note1 = singleData.GetString("Note1");
        m_Note2 = singleData.GetString("Note2");
    }
}
