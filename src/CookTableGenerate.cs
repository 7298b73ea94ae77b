/*
 * Holds one row of the "CookTable" data table. LoadData looks up the key and copies each column
 * into the matching field, or logs an error and returns without assigning anything if the key is
 * absent.
 */
using System;
using UnityEngine;

public class CookTableGenerate : DataGenerateBase
{
    public String m_key;

    public String m_Name;
    public String m_Icon;
    public String m_TID;
    public int m_Type;
    public int m_Sort;
    public int m_IsOpen;
    public int m_CookTime;
    public String[] m_FoodMaterial;
    public String[] m_Output;
    public int[] m_OutputNum;
    public int[] m_OutputPro;
    public bool m_IsUnLock;
    public String[] m_LockType;
    public String[] m_LockNum;

    public CookTableGenerate()
    {
    }

    public override void LoadData(String key)
    {
        DataTable dataTable = DataManager.GetData("CookTable");
        if (!dataTable.ContainsKey(key))
        {
            Debug.LogError("CookTableGenerate LoadData Exception Not Fond key ->" + key + "<-");
            return;
        }

        SingleData singleData = dataTable[key];
        m_key = key;
        m_Name = singleData.GetString("Name");
        m_Icon = singleData.GetString("Icon");
        m_TID = singleData.GetString("TID");
        m_Type = singleData.GetInt("Type");
        m_Sort = singleData.GetInt("Sort");
        m_IsOpen = singleData.GetInt("IsOpen");
        m_CookTime = singleData.GetInt("CookTime");
        m_FoodMaterial = singleData.GetStringArray("FoodMaterial");
        m_Output = singleData.GetStringArray("Output");
        // OutputNum and OutputPro are int arrays read separately from Output, and this method does
        // not check that the three have the same length.
        m_OutputNum = singleData.GetIntArray("OutputNum");
        m_OutputPro = singleData.GetIntArray("OutputPro");
        // IsUnLock is the one column here read with GetBool into a bool field; IsOpen is read as
        // an int.
        m_IsUnLock = singleData.GetBool("IsUnLock");
        m_LockType = singleData.GetStringArray("LockType");
        m_LockNum = singleData.GetStringArray("LockNum");
    }
}
