/*
 * Holds the shop's remaining buy count for each item in one archive. The counts are rebuilt from
 * the item table whenever the saved day of month differs from today's.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShopData
{
    private readonly string dataName;
    public int shopDay;
    public ShopData()
    {
        dataName = GameManager.Instance.ArchiveName + this.GetType();
        LoadData();
    }

    public Dictionary<string, int> ShopDic { get; private set; } // 物品ID，物品的数量

   

    public void LoadData()
    {
        // The default is today's date, so a first load counts as the same day. If the saved day
        // differs, for example saved 5 and today 6, the stored record is wiped and the stock is
        // rebuilt from SetDic.
        shopDay = RecordManager.GetTRecord<int>(dataName, "shopDay", DateTime.Now.Day);
        if(shopDay != DateTime.Now.Day)
        {
            CleanRecord();
            shopDay = DateTime.Now.Day;
        }
        ShopDic = RecordManager.GetTRecord<Dictionary<string, int>>(dataName, "ShopDic", SetDic());
    }

    /// <summary>
    /// Covers every buyable item (m_IsBuy 1) except item type 401, each starting at its m_BuyNum.
    /// It is evaluated on every load because it is the default argument.
    /// </summary>
    Dictionary<string, int> SetDic()
    {
        Dictionary<string, int> tempDict = new Dictionary<string, int>();
        foreach (var item in DataGenerateManager<ItemTableGenerate>.GetAllData())
        {
            if (item.Value.m_IsBuy == 1 && item.Value.m_ItemType != 401)
            {
                tempDict.Add(item.Key, item.Value.m_BuyNum);
            }
        }
        return tempDict;
    }
    public void SaveData()
    {
        RecordManager.SaveRecord(dataName, "shopDay", shopDay);
        RecordManager.SaveRecord(dataName, "ShopDic", ShopDic);
    }
    /// <summary>清除数据</summary>
    public void CleanRecord()
    {
        RecordManager.CleanRecord(dataName);
    }
    public void SetValue(string key,int value)
    {
        // Replaces the count for known items only; unknown keys are ignored.
        if (ShopDic.ContainsKey(key))
            ShopDic[key] = value;
    }
}
