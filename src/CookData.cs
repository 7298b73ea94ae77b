/*
 * Holds per-recipe cooking state for the current archive, seeded from the cook table when no
 * record exists. Loading drops saved recipes for which the table returns a null key, then orders
 * the dictionary by Sort. GetDataByType filters through the same table.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class FCookData
{
    public string CookID;
    public bool Unlock;
    public int Times;
    public int CookTime;
    public int Sort;
    public int OutputNum;
    public bool IsSelfMotion;
}

public class CookData
{
    private readonly string dataName;

    public CookData()
    {
        dataName = GameManager.Instance.ArchiveName + GetType();
        LoadData();
    }

    public Dictionary<string, FCookData> Cooks { get; set; }

    public void LoadData()
    {
        // InitData runs on every load because the default argument is built before the lookup.
        Cooks = RecordManager.GetTRecord(dataName, "Cooks", InitData());
        CheckList();
        CookSort();
    }

    private void CheckList()
    {
        var keys = new List<string>();
        foreach (var cook in Cooks)
        {
            var tmp = DataGenerateManager<CookTableGenerate>.GetData(cook.Key);
            // A saved ID whose table row has a null m_key is treated as gone. Removal waits for
            // the second loop because the dictionary cannot change while it is enumerated.
            if (tmp.m_key == null)
            {
                keys.Add(cook.Key);
            }
        }

        foreach (var key in keys)
        {
            Cooks.Remove(key);
        }
    }

    private Dictionary<string, FCookData> InitData()
    {
        var dic = new Dictionary<string, FCookData>();

        foreach (var item in DataGenerateManager<CookTableGenerate>.GetAllData())
        {
            dic.Add(item.Key,
                new FCookData
                {
                    CookID = item.Key, Unlock = item.Value.m_IsUnLock, Times = 0, Sort = item.Value.m_Sort,
                    OutputNum = 0, IsSelfMotion = false, CookTime = item.Value.m_CookTime
                });
        }

        return dic;
    }

    public void SaveData()
    {
        RecordManager.SaveRecord(dataName, "Cooks", Cooks);
    }

    public void CleanRecord()
    {
        RecordManager.CleanRecord(dataName);
    }

    public void SetUnLock(string cookId)
    {
        if (Cooks.ContainsKey(cookId))
        {
            Cooks[cookId].Unlock = true;
        }
    }


    public Dictionary<string, FCookData> GetDataByType(int type)
    {
        var fCooks = new Dictionary<string, FCookData>();
        foreach (var cook in Cooks)
        {
            var tempCook = DataGenerateManager<CookTableGenerate>.GetData(cook.Key);
            if (tempCook.m_Type == type)
            {
                // The returned map shares the FCookData objects, so edits through it change Cooks.
                fCooks.Add(cook.Key, cook.Value);
            }
        }

        return fCooks;
    }

    private void CookSort()
    {
        // Relies on the rebuilt dictionary enumerating in insertion order.
        Cooks = Cooks.OrderBy(u => u.Value.Sort).ToDictionary(u => u.Key, u => u.Value);
    }
}
