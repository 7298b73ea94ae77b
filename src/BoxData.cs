/*
 * Keeps the list of box items for the current archive. The list is loaded from the record store on
 * construction and written back only when SaveData is called. The other methods treat item types
 * 98, 99 and 100 as boxes and query the list.
 */
using System.Collections.Generic;

/// <summary>
/// 箱子存储
/// </summary>
public class BoxData
{
    private readonly string dataName;
    public BoxData()
    {
        dataName = GameManager.Instance.ArchiveName + GetType();
        LoadData();
    }

    public List<Item> BoxItems { get; set; }

    private void LoadData()
    {
        BoxItems = RecordManager.GetTRecord(dataName, "BoxItems", new List<Item>());
    }
    public void SaveData()
    {
        RecordManager.SaveRecord(dataName, "BoxItems", BoxItems);
    }

    public bool isBox(Item item)
    {
        bool t = false;
        if (item.itemType == 98 || item.itemType == 99 || item.itemType == 100)
        {
            t = true;
        }

        return t;
    }


    public bool isCase(string Id)
    {
        // Only the part before the first underscore is looked up, so "A_2" reads table row "A".
        string itemId = Id.Split('_')[0];
        ItemTableGenerate itemTable = DataGenerateManager<ItemTableGenerate>.GetData(itemId);
        bool t = false;
        if (itemTable.m_ItemType == 98 || itemTable.m_ItemType == 99 || itemTable.m_ItemType == 100)
        {
            t = true;
        }

        return t;
    }

    public int getBoxTime(string Id)
    {
        int time = 0;
        // Scans every entry, so with duplicate goodsIds the last match wins; no match gives 0.
        for (int i = 0; i < BoxItems.Count; i++)
        {
            if (Id == BoxItems[i].goodsId)
            {
                time = BoxItems[i].time;
            }
        }

        return time;
    }

    public bool isYeatMax(int type)
    {
        int num = 0;
        for (int i = 0; i < BoxItems.Count; i++)
        {
            if (type == BoxItems[i].itemType)
            {
                num++;
            }
        }

        // True once three or more held items share the given type.
        return num>=3;
    }

    public void CleanRecord()
    {
        RecordManager.CleanRecord(dataName);
    }
}
