/*
 * Holds one row of the "EquipTable" data table. LoadData fetches the table from DataManager and
 * logs an error and returns if the key is absent. Otherwise it copies every column into the
 * same-named field with the getter for its type.
 */
using System;
using UnityEngine;

public class EquipTableGenerate : DataGenerateBase
{
    public String m_key;

    public String m_Name;
    public String m_ResourcePath;
    public int m_EquipType;
    public int m_Rarity;
    public int m_IsDiscard;
    public int m_Durability;
    public String m_DurDecay;
    public String[] m_BaseType;
    public String[] m_BaseNum;
    public int m_AddBuff;
    public String m_Sound;

    public EquipTableGenerate()
    {
    }

    public override void LoadData(String key)
    {
        DataTable dataTable = DataManager.GetData("EquipTable");
        if (!dataTable.ContainsKey(key))
        {
            Debug.LogError("EquipTableGenerate LoadData Exception Not Fond key ->" + key + "<-");
            return;
        }

        SingleData singleData = dataTable[key];
        m_key = key;
        m_Name = singleData.GetString("Name");
        m_ResourcePath = singleData.GetString("ResourcePath");
        m_EquipType = singleData.GetInt("EquipType");
        m_Rarity = singleData.GetInt("Rarity");
        m_IsDiscard = singleData.GetInt("IsDiscard");
        m_Durability = singleData.GetInt("Durability");
        // DurDecay is kept as a raw string even though Durability is an int, and no parsing
        // happens here.
        m_DurDecay = singleData.GetString("DurDecay");
        // BaseType and BaseNum are read as two separate string arrays with no length check between
        // them.
        m_BaseType = singleData.GetStringArray("BaseType");
        m_BaseNum = singleData.GetStringArray("BaseNum");
        m_AddBuff = singleData.GetInt("AddBuff");
        m_Sound = singleData.GetString("Sound");
    }
}
