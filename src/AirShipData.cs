/*
 * Keeps two recorded data sets: a per-save map from the key of each airship table row whose m_Type
 * is 1 to a flag that starts false, and a list of archive names. Each class loads through
 * RecordManager in its constructor and writes back only when its save method is called, so changes
 * made through SetValue stay in memory until then.
 */
using System;
using System.Collections.Generic;
using MILELOR;
using MILELOR.Resource;
using UnityEngine;

public class AirShipData
{
    private readonly string dataName;

    public AirShipData()
    {
        dataName = GameManager.Instance.ArchiveName + GetType();

        LoadData();
    }

    public Dictionary<string, bool> AirShipDic { get; private set; }

    public void LoadData()
    {
        AirShipDic = RecordManager.GetTRecord(dataName, "AirShipDic", SetDic());
    }
    
    /// <summary>
    /// Builds the default map passed to GetTRecord; rows of any other m_Type are left out, and
    /// SetValue ignores keys that are not already present, so it can never add them later.
    /// </summary>
    private Dictionary<string, bool> SetDic()
    {
        var dic = new Dictionary<string, bool>();
        var allData = DataGenerateManager<AirshipGenerate>.GetAllData();
        foreach (var item in allData)
        {
            if (item.Value.m_Type == 1)
            {
                dic.Add(item.Key, false);
            }
        }

        return dic;
    }
    
    public void SaveData()
    {
        RecordManager.SaveRecord(dataName, "AirShipDic", AirShipDic);
    }
    
    public void CleanRecord()
    {
        RecordManager.CleanRecord(dataName);
    }

    public void SetValue(string key, bool value)
    {
        if (AirShipDic.ContainsKey(key))
        {
            AirShipDic[key] = value;
        }
    }

    /// <summary>
    /// Returns true only if the map is non-empty and every flag is true: the first false flag stops
    /// the scan, so {a: true, b: false} gives false, and an empty map also gives false.
    /// </summary>
    public bool GetIsStart()
    {
        var isStart = false;
        foreach (var item in AirShipDic)
        {
            if (item.Value)
            {
                isStart = true;
            }
            else
            {
                isStart = false;
                break;
            }
        }

        return isStart;
    }
}

public class ArchiveNameData
{
    private readonly string dataName;

    public ArchiveNameData()
    {
        // Unlike the other records, this name carries no ArchiveName prefix, so one list is shared
        // by every save.
        dataName = GetType().ToString();
        
        LoadData();
    }

    public List<string> ArchiveNames { get; private set; }

    public void LoadData()
    {
        ArchiveNames = RecordManager.GetTRecord(dataName, "ArchiveNames",new List<string>());
    }

    public void SaveRecord()
    {
        RecordManager.SaveRecord(dataName, "ArchiveNames", ArchiveNames);
    }

    public void SetValue(string other)
    {
        if (!ArchiveNames.Contains(other))
        {
            ArchiveNames.Add(other);
        }
    }
}
