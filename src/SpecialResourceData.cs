using QuanotorFramework;
using System.Collections.Generic;
/// <summary>
/// 特殊资源数据
/// </summary>
public class SpecialResourceData
{
    private readonly string dataName;

    public SpecialResourceData()
    {
        // The record key is the save name followed by the type name, so each save slot keeps its
        // own copy of this data.
        dataName = GameManager.Instance.ArchiveName + GetType().ToString();//存档名字
        LoadData();//读取数据
    }

    //首先把文件中存储的数据全部拿到，保存到dic中，之后的数值对比修改都在这个dic里进行
    private Dictionary<string, int> items { get; set; }

    public void LoadData()
    {
        items = RecordManager.GetTRecord<Dictionary<string, int>>(dataName, "SpecialResource", new Dictionary<string, int>());
    }

    public void SaveData()
    {
        RecordManager.SaveRecord<Dictionary<string, int>>(dataName, "SpecialResource", items);
    }

    public void CleanRecord()
    {
        RecordManager.CleanRecord(dataName);
    }

    /// <summary>
    /// 增减资源数据
    /// </summary>
    /// <param name="itemID">资源key</param>
    /// <param name="count">+/-</param>
    public void AddSpecialResource(string itemID, int count)
    {
        // A new key is stored exactly as given, even when the count is negative; only existing
        // entries are clamped at zero.
        if(!items.ContainsKey(itemID))
        {
            items.Add(itemID, count);
        }
        else
        {
            items[itemID] += count;
            if(items[itemID]<0)
            {
                items[itemID] = 0;
            }
        }
    }
    /// <summary>
    /// 删除资源
    /// </summary>
    /// <param name="itemID">资源key</param>
    /// <param name="count">数值</param>
    public void RemoveSpecialResource(string itemID, int count)
    {
            // The key must already exist. The entry is dropped only when it lands exactly on zero,
            // so overshooting leaves a negative count.
            items[itemID] -= count;
            if(items[itemID] == 0)
            {
                items.Remove(itemID);
            }
    }

    /// <summary>
    /// 判断是否满足条件
    /// </summary>
    /// <param name="itemID">资源key</param>
    /// <param name="count">数量</param>
    /// <returns></returns>
    public bool IsSatisfy(string itemID, int count)
    {
        bool bResult = false;
        foreach(var item in items)
        {
            if(itemID == item.Key)
            {
                // Holding at least count returns true; a missing key returns false.
                bResult = item.Value >= count ? true : false;
                break;
            }
        }
        return bResult;
    }

    /// <summary>
    /// 根据id设置资源数目
    /// </summary>
    public void SetValue(string itemID, int count)
    {
        if (!items.ContainsKey(itemID))
        {
            items.Add(itemID, count);
        }
        else
        {
            // This overwrites an existing count with the given value.
            items[itemID] = count;
        }
    }

    /// <summary>
    /// 根据id获取资源数目
    /// </summary>
    public int GetValue(string itemID)
    {
        int value = 0;
        if (items.ContainsKey(itemID))
        {
            value = items[itemID];
        }
        return value;
    }
}
