/*
 * Holds the placed buildings of the current archive, keyed by UUID string. Loading reads the key
 * list, then reads each building's record and asks GameManager to recreate it. It also notes the
 * positions of three specific build IDs. Saving rebuilds the key list from the dictionary and
 * writes every record. BuildInfos and CollectionItems are runtime maps filled by AndBuildInfo and
 * AndWaterInfo and never saved here. CollectWater uses PlayerData.GameTime for refill timers and
 * hands expired ones to GameManager.WaterRebirth.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// One saved building. WaterCurNumber is the stock on hand, WaterCurTime is the game time a refill
/// is due (0 while collecting is allowed) and WaterTime is the refill length.
/// </summary>
public class FBuildData
{
    public long UUID;
    public string OldO2UUID;
    public Vector3 Pos;
    public string BuildID;
    public int LV;
    public int Station;
    public int WaterCurNumber;
    public int WaterCurTime;
    public int WaterTime;
}

public class BuildData
{
    private readonly string dataName;
    private List<string> BuildKeys;
    private List<Vector3> O2BuildPos;
    private FBuildData tempBuildInfo;

    public BuildData()
    {
        dataName = GameManager.Instance.ArchiveName + GetType();
        LoadData();
    }

    public Dictionary<string, FBuildData> BuidDatas { get; private set; }
    public Dictionary<string, List<string>> HaveBuilds { get; set; }
    public Dictionary<string, BuildInfo> BuildInfos;
    public Dictionary<string, CollectionItem> CollectionItems;

    public void LoadData()
    {
        // All four maps are rebuilt from scratch, so calling LoadData again drops runtime
        // BuildInfos and CollectionItems.
        BuildInfos = new Dictionary<string, BuildInfo>();
        CollectionItems = new Dictionary<string, CollectionItem>();
        BuidDatas = new Dictionary<string, FBuildData>();
        O2BuildPos = new List<Vector3>();
        BuildKeys = RecordManager.GetTRecord(dataName, "BuildKeys", new List<string>());
        HaveBuilds =
            RecordManager.GetTRecord(dataName, "HaveBuilds", new Dictionary<string, List<string>>());
        foreach (var key in BuildKeys)
        {
            tempBuildInfo = RecordManager.GetTRecord(dataName, key, new FBuildData());
            // The building is recreated before its entry is added; a duplicate key in the saved
            // list makes Add throw.
            GameManager.Instance.CreateBuildFromShop(tempBuildInfo.BuildID, true, tempBuildInfo);
            BuidDatas.Add(key, tempBuildInfo);
            if (tempBuildInfo.BuildID == "Arc100001" || tempBuildInfo.BuildID == "Arc100002" ||
                tempBuildInfo.BuildID == "Arc100003")
            {
                O2BuildPos.Add(tempBuildInfo.Pos);
            }
        }
    }

    public Vector3 GetO2BuildPos()
    {
        Vector3 t = Vector3.zero;
        // Returns the first such position in load order, or Vector3.zero when none was loaded.
        if (O2BuildPos.Count > 0)
        {
            t = O2BuildPos[0];
        }

        return t;
    }

    public void SaveData()
    {
        // The key list is rebuilt from the dictionary so buildings added or removed since loading
        // are reflected.
        BuildKeys = BuidDatas.Keys.ToList();
        RecordManager.SaveRecord(dataName, "BuildKeys", BuildKeys);
        RecordManager.SaveRecord(dataName, "HaveBuilds", HaveBuilds);
        foreach (var key in BuidDatas.Keys)
        {
            RecordManager.SaveRecord(dataName, key, BuidDatas[key]);
        }
    }

    public void CleanRecord()
    {
        RecordManager.CleanRecord(dataName);
    }

    public void UpDataValue(FBuildData value)
    {
        // Inserts or replaces by UUID.ToString(); the record itself is written only by SaveData.
        if (BuidDatas.ContainsKey(value.UUID.ToString()))
        {
            BuidDatas[value.UUID.ToString()] = value;
        }
        else
        {
            BuidDatas.Add(value.UUID.ToString(), value);
        }
    }

    public void RemoveKey(string key)
    {
        if (BuidDatas.ContainsKey(key))
        {
            BuidDatas.Remove(key);
            // Unlike additions, removal deletes the stored record at once rather than waiting for
            // SaveData.
            RecordManager.CleanRecordKey(dataName, key);
        }
    }

    public bool IsHaveBuild(string buildId)
    {
        var result = false;
        foreach (var build in BuidDatas.Values)
        {
            if (build.BuildID == buildId)
            {
                result = true;
                break;
            }
        }

        return result;
    }

    public FBuildData GetBuildInfo(string BuildUUID)
    {
        FBuildData fitem = null;
        // Compares BuildID, not the dictionary key, and returns the first match in enumeration
        // order or null.
        foreach (var build in BuidDatas)
        {
            if (build.Value.BuildID == BuildUUID)
            {
                fitem = build.Value;
                break;
            }
        }

        return fitem;
    }

    public bool IsHaveTypeBuild(int type)
    {
        var result = false;
        foreach (var build in BuidDatas)
        {
            var tempBuild = DataGenerateManager<BuildTableGenerate>.GetData(build.Value.BuildID);
            if (tempBuild.m_Type == type)
            {
                result = true;
                break;
            }
        }

        return result;
    }

    public int CollectWater(string buildID, int num)
    {
        int tempNum = 0;
        var tempList = new List<string>();
        // Matching keys are gathered first so the second loop does not enumerate BuidDatas while
        // it updates entries and calls out to GameManager.
        foreach (var build in BuidDatas)
        {
            if (buildID == build.Value.BuildID)
            {
                tempList.Add(build.Key);
            }
        }

        foreach (var key in tempList)
        {
            if (BuidDatas.ContainsKey(key))
            {
                var buildData = BuidDatas[key];
                // A matching building with WaterTime 0 ends the whole call, returning only what
                // earlier buildings gave.
                if (buildData.WaterTime == 0)
                {
                    return tempNum;
                }

                if (buildData.WaterCurTime == 0)
                {
                    // num caps each building separately. With num 5, a building holding 8 gives 5
                    // and keeps 3. One holding 3 gives 3, drops to 0 and gets WaterCurTime =
                    // GameTime + WaterTime. So the total can exceed num.
                    if (buildData.WaterCurNumber > num)
                    {
                        tempNum += num;
                        buildData.WaterCurNumber -= num;
                    }
                    else
                    {
                        tempNum += buildData.WaterCurNumber;
                        buildData.WaterCurNumber = 0;
                        buildData.WaterCurTime = GameManager.Instance.PlayerData.GameTime + buildData.WaterTime;
                    }
                }
                else
                {
                    // While a refill is pending nothing is collected; once GameTime reaches
                    // WaterCurTime the refill is left to GameManager.WaterRebirth.
                    if (GameManager.Instance.PlayerData.GameTime >= buildData.WaterCurTime)
                    {
                        GameManager.Instance.WaterRebirth(key, buildID);
                    }
                }
            }
        }

        return tempNum;
    }


    public void AndBuildInfo(string buildUUID, BuildInfo buildInfo)
    {
        if (BuildInfos.ContainsKey(buildUUID))
        {
            BuildInfos[buildUUID] = buildInfo;
        }
        else
        {
            BuildInfos.Add(buildUUID, buildInfo);
        }
    }

    public void AndWaterInfo(string buildUUID, CollectionItem collectionInfo)
    {
        if (CollectionItems.ContainsKey(buildUUID))
        {
            CollectionItems[buildUUID] = collectionInfo;
        }
        else
        {
            CollectionItems.Add(buildUUID, collectionInfo);
        }
    }


    public FBuildData GetBuildPos()
    {
        FBuildData buildPos = null;
        // Integer Random.Range excludes its upper bound, so the draw is 0..Count, while the
        // counter first matches at 1. With 3 buildings, 0 gives null and 1 to 3 pick entries in
        // enumeration order; an empty map always gives null.
        var randomPos = Random.Range(0, BuidDatas.Count + 1);
        var i = 0;
        foreach (var key in BuidDatas)
        {
            i++;
            if (i == randomPos)
            {
                buildPos = key.Value;
                break;
            }
        }

        return buildPos;
    }

    public Vector3 GetBuildPos(string UUID)
    {
        var pos = Vector3.zero;
        foreach (var key in BuidDatas)
        {
            if (UUID == key.Key)
            {
                pos = key.Value.Pos;
            }
        }

        return pos;
    }

    public BuildInfo GetParent(string uuid)
    {
        BuildInfo buildInfo = null;
        if (BuildInfos.ContainsKey(uuid))
        {
            buildInfo = BuildInfos[uuid];
        }

        return buildInfo;
    }
}
