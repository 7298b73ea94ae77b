/*
 * Holds one row of the "BuffTable" data table. LoadData finds the row by key and copies its
 * columns into the public fields, so the fields only mean something after a LoadData call
 * succeeds.
 */
using System;
using UnityEngine;

public class BuffTableGenerate : DataGenerateBase
{
    public String m_key;

    public String m_Name;
    public String m_TNId;
    public int m_AddType;
    public String m_Des;
    public String m_TDId;
    public int m_IsNative;
    public int m_WarpNum;
    public int[] m_EffectType;
    public int[] m_effectParam1;
    public float m_PersistTime;
    public float m_DeltaTime;

    public BuffTableGenerate()
    {
    }

    public override void LoadData(String key)
    {
        DataTable dataTable = DataManager.GetData("BuffTable");
        // A missing key is logged and the method returns before anything is assigned, so m_key and
        // all other fields keep their previous values (null or zero on a fresh instance).
        if (!dataTable.ContainsKey(key))
        {
            Debug.LogError("BuffTableGenerate LoadData Exception Not Fond key ->" + key + "<-");
            return;
        }

        SingleData singleData = dataTable[key];
        m_key = key;
        m_Name = singleData.GetString("Name");
        m_TNId = singleData.GetString("TNId");
        m_AddType = singleData.GetInt("AddType");
        m_Des = singleData.GetString("Des");
        m_TDId = singleData.GetString("TDId");
        m_IsNative = singleData.GetInt("IsNative");
        m_WarpNum = singleData.GetInt("WarpNum");
        m_EffectType = singleData.GetIntArray("EffectType");
        // The lowercase column name "effectParam1" is looked up exactly as written and read as an
        // int array.
        m_effectParam1 = singleData.GetIntArray("effectParam1");
        m_PersistTime = singleData.GetFloat("PersistTime");
        m_DeltaTime = singleData.GetFloat("DeltaTime");
    }
}
