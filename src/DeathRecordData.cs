/*
 * Stores death history, a guide-finished flag and three daily counters. Unlike the other stores,
 * its record name is the type name with no archive prefix. Loading resets the counters to 10, 3
 * and 3 when the stored day stamp is older than today, and every setter writes its value straight
 * to the record store.
 */
using System;
using System.Collections.Generic;

public class DeathRecord
{
    public int DayNumber;
    public string Death;
    public string Model;
}

public class DeathRecordData
{
    private readonly string dataName;
    public int gameTime;
    public int GoldNum;
    public int ReviveNum;
    public int LightNum;
    public int TodayTime;
    public DeathRecordData()
    {
        dataName = GetType().ToString();
        LoadData();
    }

    public List<DeathRecord> DeathRecords { get; private set; }

    public bool IsGuideOver { get; private set; }

    public void LoadData()
    {
        DeathRecords = RecordManager.GetTRecord(dataName, "DeathRecords", new List<DeathRecord>());
        // The field's current value, 0 at this point, serves as the default.
        gameTime = RecordManager.GetTRecord(dataName, "gameTime", gameTime);
        IsGuideOver = RecordManager.GetBoolRecord(dataName, "IsGuideOver", false);
        GoldNum = RecordManager.GetIntRecord(dataName, "GoldNum", 10);
        ReviveNum = RecordManager.GetIntRecord(dataName, "ReviveNum", 3);
        LightNum = RecordManager.GetIntRecord(dataName, "LightNum", 3);
        TodayTime = RecordManager.GetIntRecord(dataName, "TodayTime", 0);
        // Year followed by two-digit month and day, so a later calendar day always parses to a
        // larger integer.
        string time = String.Format("{0}{1:D2}{2:D2}", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        if (TodayTime< int.Parse(time))
        {
            //第二天了重置数据
            TodayTime = int.Parse(time);
            ReviveNum = 3;
            GoldNum = 10;
            LightNum = 3;
            RecordManager.SaveRecord(dataName, "TodayTime", TodayTime);
            RecordManager.SaveRecord(dataName, "ReviveNum", ReviveNum);
            RecordManager.SaveRecord(dataName, "GoldNum", GoldNum);
            RecordManager.SaveRecord(dataName, "LightNum", LightNum);
        }
    }

    public void SetLightNum(int num)
    {
        LightNum = num;
        RecordManager.SaveRecord(dataName, "LightNum", LightNum);
    }

    public void SetGoldNum(int num)
    {
        GoldNum = num;
        RecordManager.SaveRecord(dataName, "GoldNum", GoldNum);
    }

    public void SetReviveNum(int num)
    {
        ReviveNum=num;
        RecordManager.SaveRecord(dataName, "ReviveNum", ReviveNum);
    }

    public void SetValue(DeathRecord other)
    {
        // Model is overwritten with a fixed label whatever the caller set, and the whole list is
        // rewritten on each add.
        other.Model = "生存";
        DeathRecords.Add(other);
        RecordManager.SaveRecord(dataName, "DeathRecords", DeathRecords);
    }

    public void SaveValue(int time)
    {
        // Only the record is updated; the gameTime field keeps its value until the next LoadData.
        RecordManager.SaveRecord(dataName, "gameTime", time);
    }

    public void SetGuideOver()
    {
        IsGuideOver = true;
        RecordManager.SaveRecord(dataName, "IsGuideOver", IsGuideOver);
    }
}
