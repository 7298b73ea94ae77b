/*
 * Groups collectable placements by land ID for the current archive, stored as one record holding
 * the whole map. AddCollection creates a land's list on demand and skips repeated UUIDs.
 * SetUseType updates the two HP values of an existing entry and removes it once both reach zero.
 */
using System.Collections.Generic;
using UnityEngine;

public class CollectionData
{
    private readonly string dataName;

    public CollectionData()
    {
        dataName = GameManager.Instance.ArchiveName + GetType();
        LoadData();
    }

    private Dictionary<string, List<CollectionInfo>> CollectionDic { get; set; }


    public Dictionary<string, List<CollectionInfo>> GetCollections()
    {
        // Returns the live dictionary, so changes made by callers end up in the next SaveData.
        return CollectionDic;
    }

    public void LoadData()
    {
       

        CollectionDic = RecordManager.GetTRecord(dataName, "Collection",
            new Dictionary<string, List<CollectionInfo>>());
    }

    public void SaveData()
    {
        RecordManager.SaveRecord(dataName, "Collection", CollectionDic);
    }

    public void CleanRecord()
    {
        RecordManager.CleanRecord(dataName);
    }

    public void AddCollection(string LandID, CollectionInfo info)
    {
        if (!CollectionDic.ContainsKey(LandID))
        {
            CollectionDic.Add(LandID, new List<CollectionInfo>());
        }

        // A null UUID is always appended, so several null-UUID entries can coexist; other UUIDs
        // are added only once per land.
        if (!IsHaveCollection(LandID, info.UUID) || info.UUID == null)
        {
            CollectionDic[LandID].Add(info);
        }
    }

    private bool IsHaveCollection(string LandID, string UUID)
    {
        bool include = false;
        // LandID must already be present; the indexer throws otherwise.
        var temp = CollectionDic[LandID];
        for (int i = 0; i < temp.Count; i++)
        {
            if (UUID == temp[i].UUID)
            {
                include = true;
                break;
            }
        }

        return include;
    }

    public void SetUseType(string landID, string UUID, int GHP, int DHP, bool isCanRemove = true)
    {
        // An unknown land or UUID is ignored silently.
        if (CollectionDic.ContainsKey(landID) && IsHaveCollection(landID, UUID))
        {
            //删除
            var temp = GetCollectionInfo(landID, UUID);
            if (temp != null)
            {
                temp.GHP = GHP;
                temp.DHP = DHP;
                // Removal needs both GHP and DHP at 0 and isCanRemove true; GHP 0 with DHP 2 keeps
                // the entry.
                if (temp.GHP == 0&&isCanRemove&&temp.DHP==0)
                {
                    CollectionDic[landID].Remove(temp);
                }
            }
            else
            {
                Debug.Log("无此项！！");
            }
        }
    }

    private CollectionInfo GetCollectionInfo(string landID, string UUID)
    {
        CollectionInfo temp2 = null;
        var temp = CollectionDic[landID];
        for (int i = 0; i < temp.Count; i++)
        {
            if (UUID == temp[i].UUID)
            {
                temp2 = temp[i];
                break;
            }
        }

        return temp2;
    }
}

public class CollectionInfo
{
    public string UUID;
    public string LandID;
    public string ItemId;
    public Vector3 Pos;
    public int GHP;
    public int DHP;
    public string WaterBuildUUID = string.Empty;
}
