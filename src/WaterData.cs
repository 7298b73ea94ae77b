/*
 * Holds water tube records keyed by UUID. They are saved as a key list plus one record per key.
 * LoadData reads each keyed record, creates a scene object for it through
 * GameManager.CreateBuildFromShop and adds that object to waterAirList, which GetWaterlist and
 * GetGameobj search. UpDataValue and DeleteValue edit the key list and the dictionary in memory,
 * and SaveData writes them back.
 */
using QuanotorFramework;
using System.Collections.Generic;
using UnityEngine;

public class WaterItem
{
    public string UUID;//水泵的标识符
    public string BelongUUID;//与标识符绑定的炼金机UUID
    public int State = 0;//管子状态：0为未激活,1为已激活，2为已收集
    public float SurplusTime = 0.0f;//剩余秒数
    public Vector3 pos;//UI位置
    public Vector3 target;//管子终点
}
public class WaterData
{
    private readonly string dataName;
    /// <summary>
    /// Index of saved items: LoadData reads an item record only for UUIDs listed here.
    /// </summary>
    private List<string> WaterKeys;
    /// <summary>
    /// Reused as a scratch variable for each item during LoadData.
    /// </summary>
    private WaterItem waterItem;
    public List<GameObject> waterAirList = new List<GameObject>();
    public WaterData()
    {
        dataName = GameManager.Instance.ArchiveName + GetType().ToString();//存档名字
        LoadData();//读取数据
    }

    public Dictionary<string, WaterItem> WaterDatas { get; private set; }

    public void LoadData()
    {
        // The key list is read first because each item record is stored under its own UUID key.
        WaterKeys = RecordManager.GetTRecord<List<string>>(dataName, "WaterKeys", new List<string>());
        WaterDatas = new Dictionary<string, WaterItem>();
        foreach (var key in WaterKeys)
        {
            waterItem=RecordManager.GetTRecord<WaterItem>(dataName, key, new WaterItem());

            GameObject waterTube=GameManager.Instance.CreateBuildFromShop(waterItem,0);
            WaterDatas.Add(key,waterItem);
            waterAirList.Add(waterTube);
        }
    }

    public List<GameObject> GetWaterlist(string uuid)
    {
        List<GameObject> waterTubes = new List<GameObject>();
        for (int i = 0; i < waterAirList.Count; i++)
        {
            // The checks run in this order so that each later check only dereferences non-null
            // values. Objects without a WaterAir component or item are skipped, and matches are
            // made on the bound BelongUUID.
            if (waterAirList[i] != null && waterAirList[i].GetComponent<WaterAir>() != null && waterAirList[i].GetComponent<WaterAir>().waterItem != null && waterAirList[i].GetComponent<WaterAir>().waterItem.BelongUUID == uuid)
            {
                waterTubes.Add(waterAirList[i]);
            }
        }
        return waterTubes;
    }

    public void SaveData()
    {
        RecordManager.SaveRecord<List<string>>(dataName, "WaterKeys", WaterKeys);
        foreach (string key in WaterDatas.Keys)
        {
            RecordManager.SaveRecord<WaterItem>(dataName, key, WaterDatas[key]);
        }
    }

    public void CleanRecord()
    {
        RecordManager.CleanRecord(dataName);
    }
    public void UpDataValue(WaterItem value)
    {
        // The UUID is appended only once, so repeated updates keep one key while the dictionary
        // entry is replaced.
        if (!WaterKeys.Contains(value.UUID))
        {
            WaterKeys.Add(value.UUID);
        }
        if(WaterDatas.ContainsKey($"{value.UUID}"))
        {
            WaterDatas[$"{value.UUID}"] = value;
        }
        else
        {
            WaterDatas.Add($"{value.UUID}", value);
        }
    }
    public void DeleteValue(string ID)
    {
        // Only the key list changes; the WaterDatas entry and its object remain, and a later
        // LoadData no longer reads that record.
        if(WaterKeys.Contains(ID))
        {
            WaterKeys.Remove(ID);
        }
    }
    public GameObject GetGameobj(string uuid)
    {
        GameObject temp=null;
        for(int i=0;i< waterAirList.Count;i++)
        {
            // Matches on the GameObject's name and returns the first hit, or null when none
            // matches.
            if(uuid==waterAirList[i].name)
            {
                temp = waterAirList[i];
                break;
            }
            
        }

        return temp;
    }

}
