/*
 * Persists the map's lands as FLandData records, each saved under its UUID string, along with a
 * LandKeys list that names which records to read back. LoadData rebuilds LandDatas from that list
 * and calls MapManager.InitLand for each land in list order. SaveData rewrites the list from the
 * dictionary's current keys before it saves each entry.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FLandData
{
    public long UUID;
    public Vector3 Pos;
    public string LandID;
    public bool IsExplore;
    public int Order;
}
public class MapData
{
    private readonly string dataName;

    public Dictionary<string, FLandData> LandDatas { get; private set; }
    private FLandData tempLandInfo;
    private List<string> LandKeys;

    public MapData()
    {
        dataName = GameManager.Instance.ArchiveName + this.GetType();
        LoadData();
    }
    public void LoadData()
    {
        LandDatas = new Dictionary<string, FLandData>();
        // The key list is read first, and only lands named in it are loaded. A land that is not in
        // LandDatas at save time is left out of the list, so it is not read back.
        LandKeys = RecordManager.GetTRecord<List<string>>(dataName, "LandKeys", new List<string>());
        foreach (string key in LandKeys)
        {
            tempLandInfo = RecordManager.GetTRecord(dataName, key, new FLandData());
            // InitLand receives each land before it is added to LandDatas.
            MapManager.InitLand(tempLandInfo);
            LandDatas.Add(key, tempLandInfo);
        }
    }
    public void SaveData()
    {
        LandKeys = LandDatas.Keys.ToList();
        RecordManager.SaveRecord(dataName, "LandKeys", LandKeys);
        foreach (string key in LandDatas.Keys)
        {
            RecordManager.SaveRecord(dataName, key, LandDatas[key]);
        }
    }
    /// <summary>清除数据</summary>
    public void CleanRecord()
    {
        // Memory and storage are cleared together, so a later SaveData starts from an empty map.
        LandDatas.Clear();
        LandKeys.Clear();
        RecordManager.CleanRecord(dataName);
    }
    public void UpDataValue(FLandData value)
    {
        // Insert-or-replace keyed by UUID.ToString(), which is the same string SaveData uses as
        // the record key.
        if (LandDatas.ContainsKey(value.UUID.ToString()))
        {
            LandDatas[value.UUID.ToString()] = value;
        }
        else
        {
            LandDatas.Add(value.UUID.ToString(), value);
        }
    }
}
