/*
 * Loads one "MapTable" row by key: LandName and PrefabName as strings, and FixedBuild,
 * FixedResource and RandomResource as string arrays. A missing key is logged, and the method
 * returns before assigning m_key or any other field.
 */
using System;
using UnityEngine;

public class MapTableGenerate : DataGenerateBase
{
    public String m_key;

    public String m_LandName;
    public String m_PrefabName;
    public String[] m_FixedBuild;
    public String[] m_FixedResource;
    public String[] m_RandomResource;

    public MapTableGenerate()
    {
    }

    public override void LoadData(String key)
    {
        DataTable dataTable = DataManager.GetData("MapTable");
        if (!dataTable.ContainsKey(key))
        {
            Debug.LogError("MapTableGenerate LoadData Exception Not Fond key ->" + key + "<-");
            return;
        }

        SingleData singleData = dataTable[key];
        m_key = key;
        m_LandName = singleData.GetString("LandName");
        m_PrefabName = singleData.GetString("PrefabName");
        // The three arrays are read independently, and nothing here relates their lengths.
        m_FixedBuild = singleData.GetStringArray("FixedBuild");
        m_FixedResource = singleData.GetStringArray("FixedResource");
        m_RandomResource = singleData.GetStringArray("RandomResource");
    }
}
