/*
 * Keeps one on/off flag for each AirshipGenerate entry whose m_Type is 2, saved under the archive
 * name plus the type name. LoadData falls back to all-false flags when no record exists, SetValue
 * changes only existing flags, and GetIsStart reports whether every flag is set.
 */
using System.Collections.Generic;
/// <summary>
/// 时光倒流投入记录
/// </summary>
public class TimeBackData
{
    private readonly string dataName;

    public TimeBackData()
    {
        dataName = GameManager.Instance.ArchiveName + GetType().ToString();//存档名字
        LoadData();//读取数据
    }

    public Dictionary<string, bool> TimeBackDic { get; private set; }

    public void LoadData()
    {
        // SetDic() runs on every load, because the argument is evaluated before the call whether
        // or not a saved record exists.
        TimeBackDic = RecordManager.GetTRecord<Dictionary<string, bool>>(dataName, "TimeBackDic", SetDic());
    }
    private Dictionary<string, bool> SetDic()
    {
        Dictionary<string, bool> dic = new Dictionary<string, bool>();
        var dicData = DataGenerateManager<AirshipGenerate>.GetAllData();
        foreach (var item in dicData)
        {
            if(item.Value.m_Type ==2)
            {
                dic.Add(item.Key, false);
            }
        }
        return dic;
    }

    public void SaveData()
    {
        RecordManager.SaveRecord<Dictionary<string, bool>>(dataName, "TimeBackDic", TimeBackDic);
    }

    public void CleanRecord()
    {
        RecordManager.CleanRecord(dataName);
    }

    public void SetValue(string key,bool value)
    {
        // Unknown keys are ignored, so flags can only come from SetDic or a saved record.
        if(TimeBackDic.ContainsKey(key))
        {
            TimeBackDic[key] = value;
        }
    }

    public bool GetIsStart()
    {
        bool bResult = false;
        // Returns true only when every flag is true; the first false ends the loop, and an empty
        // dictionary returns false, e.g. {a:true, b:false} gives false.
        foreach(var item in TimeBackDic)
        {
            if(item.Value)
            {
                bResult = true;
            }
            else
            {
                bResult = false;
                break;
            }
        }
        return bResult;
    }
}
