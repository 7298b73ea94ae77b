/*
 * Keeps goods entries for the current archive keyed by GoodsID, using a key list plus one record
 * per key. LoadData reads the key list and then each entry. SaveData rebuilds the list from the
 * dictionary before writing every entry.
 */
using System.Collections.Generic;
using System.Linq;

public class FGoodsData
{
    public string GoodsID;
    public string Type;
    public int Multiple;
    public int Number;
}

public class GoodsData
{
    private readonly string dataName;

    public GoodsData()
    {
        dataName = GameManager.Instance.ArchiveName + GetType();
        LoadData();
    }

    private List<string> GoodsDicKey { get; set; }

    public Dictionary<string, FGoodsData> GoodsDic { get; private set; }

    public void LoadData()
    {
        GoodsDic = new Dictionary<string, FGoodsData>();
        GoodsDicKey = RecordManager.GetTRecord(dataName, "GoodsDicKey", new List<string>());
        // A duplicate key in the saved list makes Add throw.
        foreach (var key in GoodsDicKey)
        {
            GoodsDic.Add(key, RecordManager.GetTRecord(dataName, key, new FGoodsData()));
        }
    }

    public void SaveData()
    {
        GoodsDicKey = GoodsDic.Keys.ToList();
        RecordManager.SaveRecord(dataName, "GoodsDicKey", GoodsDicKey);
        foreach (var key in GoodsDic.Keys)
        {
            RecordManager.SaveRecord(dataName, key, GoodsDic[key]);
        }
    }

    public void CleanRecord()
    {
        RecordManager.CleanRecord(dataName);
    }

    public void SetValue(FGoodsData other)
    {
        // A repeated GoodsID replaces the earlier entry whole; nothing is written until SaveData.
        if (GoodsDic.ContainsKey(other.GoodsID))
        {
            GoodsDic[other.GoodsID] = other;
        }
        else
        {
            GoodsDic.Add(other.GoodsID, other);
        }
    }
}
