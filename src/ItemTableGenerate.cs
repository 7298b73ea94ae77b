/*
 * Represents one row of the "ItemTable" data table. The constructor leaves every field at its
 * default. LoadData(key) fills them by fetching the table through DataManager, checking the key
 * and reading each column into the field of the same name. A key that is not in the table is
 * logged and nothing is assigned.
 */
using System;
using UnityEngine;

public class ItemTableGenerate : DataGenerateBase
{
    public String m_key;

    public String m_Name;
    public String m_Tid;
    public int m_Type;
    public String m_Icon;
    public int m_ItemType;
    public String m_Des;
    public String m_DesId;
    public int m_StackMax;
    public String m_RMCName;
    public String m_RMCNPro;
    public String m_Rproportion;
    public String m_Unlockrecipe;
    public String m_UseType;
    public String m_UseNum;
    public String[] m_ByBuild;
    public int m_CleanTime;
    public int m_IsSell;
    public int m_SellGold;
    public int m_IsBuy;
    public int m_BuyGold;
    public int m_BuyDiamond;
    public int m_BuyNum;

    public ItemTableGenerate()
    {
    }

    public override void LoadData(String key)
    {
        DataTable dataTable = DataManager.GetData("ItemTable");
        if (!dataTable.ContainsKey(key))
        {
            Debug.LogError("ItemTableGenerate LoadData Exception Not Fond key ->" + key + "<-");
            return;
        }

        SingleData singleData = dataTable[key];
        m_key = key;
        m_Name = singleData.GetString("Name");
        // The column name here is "Tid" in exactly that casing, unlike the "TID" or "TNId" columns
        // read by the other tables.
        m_Tid = singleData.GetString("Tid");
        m_Type = singleData.GetInt("Type");
        m_Icon = singleData.GetString("Icon");
        m_ItemType = singleData.GetInt("ItemType");
        m_Des = singleData.GetString("Des");
        m_DesId = singleData.GetString("DesId");
        m_StackMax = singleData.GetInt("StackMax");
        m_RMCName = singleData.GetString("RMCName");
        // RMCName, RMCNPro and Rproportion are stored as unparsed strings, and this method does
        // not split or convert them.
        m_RMCNPro = singleData.GetString("RMCNPro");
        m_Rproportion = singleData.GetString("Rproportion");
        m_Unlockrecipe = singleData.GetString("Unlockrecipe");
        m_UseType = singleData.GetString("UseType");
        m_UseNum = singleData.GetString("UseNum");
        // ByBuild is the only array column read from this table.
        m_ByBuild = singleData.GetStringArray("ByBuild");
        m_CleanTime = singleData.GetInt("CleanTime");
        m_IsSell = singleData.GetInt("IsSell");
        m_SellGold = singleData.GetInt("SellGold");
        m_IsBuy = singleData.GetInt("IsBuy");
        m_BuyGold = singleData.GetInt("BuyGold");
        m_BuyDiamond = singleData.GetInt("BuyDiamond");
        m_BuyNum = singleData.GetInt("BuyNum");
    }
}
