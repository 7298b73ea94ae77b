/*
 * Keeps per-item counts for one archive and saves them as one dictionary under the "ManDic" key.
 * On an archive with no saved dictionary, the counts are seeded from the item table.
 */
using System.Collections.Generic;
using UnityEngine;

public class ManData
{
    private readonly string dataName;
    public Dictionary<string, int> ManDic { get; private set; } // 物品ID，物品的数量

    public ManData()
    {
        // The record name is the archive name followed by this type's name, so each archive and
        // each data class gets its own record. LoadData runs right away, so ArchiveName must
        // already be set.
        dataName = GameManager.Instance.ArchiveName + this.GetType();
        LoadData();
    }

    public void LoadData()
    {
        // InitDic is passed as the default argument, so it runs and scans the item table on every
        // load, even when a saved dictionary exists.
        ManDic = RecordManager.GetTRecord<Dictionary<string, int>>(dataName, "ManDic", InitDic());
    }

    private Dictionary<string, int> InitDic()
    {
        Dictionary<string, int> value = new Dictionary<string, int>();
        foreach (var data in DataGenerateManager<ItemTableGenerate>.GetAllData())
        {
            // Only items of type 103 get an entry, and each starts at a count of 0.
            if (data.Value.m_ItemType == 103)
            {
                value.Add(data.Value.m_key, 0);
            }
        }
        return value;

    }
    public void SaveData()
    {
        RecordManager.SaveRecord(dataName, "ManDic", ManDic);
    }
    /// <summary>清除数据</summary>
    public void CleanRecord()
    {
        RecordManager.CleanRecord(dataName);
    }

    /// <summary>设置数据值(添加)</summary>
    public void SetValue(string itemId, int count)
    {
        // The count is added to an existing entry, so a negative count subtracts: an entry at 2
        // followed by SetValue(id, 3) holds 5. An unknown id is inserted with the given count.
        if (ManDic.ContainsKey(itemId))
        {
            ManDic[itemId] += count;
        }
        else
        {
            ManDic.Add(itemId, count);
        }
    }
}
