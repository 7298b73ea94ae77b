/*
 * Keeps, for each land ID, the list of monsters recorded there, persisted as one dictionary under
 * the "Monster" key. It also holds a list of the last three DayInfo entries, which LoadData and
 * SaveData do not touch. AddMonster creates a land's list on demand and skips duplicate UUIDs;
 * SetUseType removes a monster by UUID. IsHaveMonster and GetCollectionInfo index the dictionary
 * directly, so the land ID must already be a key before they run.
 */
using System.Collections.Generic;
using UnityEngine;
public class MonsterData
{
    private readonly string dataName;
    /// <summary>
    /// Lives only in memory: it is neither loaded nor saved with the monster record.
    /// </summary>
    public List<DayInfo> DayInfoList = new List<DayInfo>();
    public MonsterData()
    {
        dataName = GameManager.Instance.ArchiveName + this.GetType();
        LoadData();
    }
    private Dictionary<string, List<MonsterInfo>> MonsterDic { get; set; }

    public Dictionary<string, List<MonsterInfo>> GetMonsters()
    {
        // Returns the stored dictionary itself, not a copy, so a caller's edits are what SaveData
        // writes.
        return MonsterDic;
    }

    public void AddItem(int day, bool isCanfight)
    {
        DayInfo item = new DayInfo();
        item.dayKey = day;
        item.isFight = isCanfight;
        DayInfoList.Add(item);
        // Caps the list at three entries by dropping the oldest: days 1, 2, 3 followed by
        // AddItem(4) leave 2, 3, 4.
        if (DayInfoList.Count > 3)
            DayInfoList.Remove(DayInfoList[0]);
    }

    public void LoadData()
    {
        MonsterDic = RecordManager.GetTRecord(dataName, "Monster", new Dictionary<string, List<MonsterInfo>>());
    }

    public void SaveData()
    {
        RecordManager.SaveRecord(dataName, "Monster", MonsterDic);
    }

    /// <summary>清除数据</summary>
    public void CleanRecord()
    {
        RecordManager.CleanRecord(dataName);
    }

    /// <summary>设置数据值</summary>
    public void AddMonster(string LandID,MonsterInfo info)
    {
        if (!MonsterDic.ContainsKey(LandID))
        {
            // The land's list is created first so that IsHaveMonster can index it.
            MonsterDic.Add(LandID, new List<MonsterInfo>());
        }
        // A UUID already on this land is skipped, but an info whose UUID is null is always added.
        if (!IsHaveMonster(LandID,info.UUID) || info.UUID == null)
        {

            MonsterDic[LandID].Add(info);
        }
    }
    private bool IsHaveMonster(string LandID, string UUID)
    {
        bool ret = false;
        // Indexing throws KeyNotFoundException when LandID has no entry yet.
        List<MonsterInfo> ss = MonsterDic[LandID];
        for (int i = 0; i < ss.Count; i++)
        {
            if (UUID == ss[i].UUID)
            {
                ret = true;
                break;
            }
        }
        return ret;
    }
    public void SetUseType(string landID, string UUID, int GHP, int DHP,bool isCanRemove = true)
    {
        // Removes the first monster on that land whose UUID matches. The land ID must already be a
        // key in MonsterDic.
        if(IsHaveMonster(landID, UUID))
        {
            MonsterInfo info = GetCollectionInfo(landID, UUID);
            if (info != null)
            {
                MonsterDic[landID].Remove(info);
            }
            else
            {
                Debug.Log("无此项！！");
            }
        }
    }
    private MonsterInfo GetCollectionInfo(string landID, string UUID)
    {
        MonsterInfo isInfo = null;
        List<MonsterInfo> ss = MonsterDic[landID];
        for (int i = 0;i < ss.Count;i++)
        {
            if (UUID == ss[i].UUID)
            {
                isInfo = ss[i];
                break;
            }
        }
        return isInfo;
    }
}

public class MonsterInfo
{
    public string UUID;
    public string LandID;
    public string MonsterId;
    public Vector3 Pos;
    public bool IsBeCover;
}
public class DayInfo
{
    public int dayKey;
    public bool isFight;
}
