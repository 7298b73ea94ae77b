/*
 * Maps one row of the "BuildTable" data table onto public fields. LoadData is the only step that
 * fills them: it fetches the table from DataManager, checks the key, then reads each column with
 * the getter that matches the field's type (string, int or string array). Until LoadData succeeds,
 * every field stays at its C# default.
 */
using System;
using UnityEngine;

public class BuildTableGenerate : DataGenerateBase
{
    public String m_key;

    public String m_MainID;
    public String m_NextID;
    public String m_Name;
    public String m_TID;
    public int m_Type;
    public int m_Type1;
    public int m_Type2;
    public int m_Sort;
    public int m_MaxLV;
    public int m_IsOpen;
    public String m_IconImg;
    public String m_ModelName;
    public String[] m_Requirement;
    public String m_Science;
    public String m_Unlock;
    public String m_Des;
    public String m_TDID;
    public int m_MaxNumber;
    public int m_Population;
    public int m_IsStay;
    public int m_InPeople;
    public int m_TitleX;
    public int m_TitleY;
    public String m_RangeType;
    public String m_RangeNum;
    public int m_Timer;
    public String[] m_Output;
    public String[] m_Consume;
    public int m_BuildHP;
    public int m_BuildDEF;
    public int m_BuildATK;
    public int m_IsDemolish;
    public String m_WreckItem;
    public String[] m_Wreck;

    public BuildTableGenerate()
    {
    }

    public override void LoadData(String key)
    {
        DataTable dataTable = DataManager.GetData("BuildTable");
        // On an unknown key the error is logged and nothing is written, including m_key, so an
        // instance that is reused still shows the previous row's data.
        if (!dataTable.ContainsKey(key))
        {
            Debug.LogError("BuildTableGenerate LoadData Exception Not Fond key ->" + key + "<-");
            return;
        }

        SingleData singleData = dataTable[key];
        // m_key is set only after the key check passes, so on a fresh instance a non-null m_key
        // shows that a row was loaded.
        m_key = key;
        // MainID and NextID are read as plain strings, and this method does not resolve them to
        // other rows.
        m_MainID = singleData.GetString("MainID");
        m_NextID = singleData.GetString("NextID");
        m_Name = singleData.GetString("Name");
        m_TID = singleData.GetString("TID");
        m_Type = singleData.GetInt("Type");
        m_Type1 = singleData.GetInt("Type1");
        m_Type2 = singleData.GetInt("Type2");
        m_Sort = singleData.GetInt("Sort");
        m_MaxLV = singleData.GetInt("MaxLV");
        m_IsOpen = singleData.GetInt("IsOpen");
        m_IconImg = singleData.GetString("IconImg");
        m_ModelName = singleData.GetString("ModelName");
        // Requirement, Output, Consume and Wreck come back as string arrays, and every other
        // column here is a single value.
        m_Requirement = singleData.GetStringArray("Requirement");
        m_Science = singleData.GetString("Science");
        m_Unlock = singleData.GetString("Unlock");
        m_Des = singleData.GetString("Des");
        m_TDID = singleData.GetString("TDID");
        m_MaxNumber = singleData.GetInt("MaxNumber");
        m_Population = singleData.GetInt("Population");
        m_IsStay = singleData.GetInt("IsStay");
        m_InPeople = singleData.GetInt("InPeople");
        m_TitleX = singleData.GetInt("TitleX");
        m_TitleY = singleData.GetInt("TitleY");
        m_RangeType = singleData.GetString("RangeType");
        m_RangeNum = singleData.GetString("RangeNum");
        m_Timer = singleData.GetInt("Timer");
        m_Output = singleData.GetStringArray("Output");
        m_Consume = singleData.GetStringArray("Consume");
        m_BuildHP = singleData.GetInt("BuildHP");
        m_BuildDEF = singleData.GetInt("BuildDEF");
        m_BuildATK = singleData.GetInt("BuildATK");
        m_IsDemolish = singleData.GetInt("IsDemolish");
        m_WreckItem = singleData.GetString("WreckItem");
        m_Wreck = singleData.GetStringArray("Wreck");
    }
}
