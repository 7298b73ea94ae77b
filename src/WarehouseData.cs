/*
 * Stores one save's warehouse: base and food items as counts keyed by exact item key, weapon and
 * equipment items as individual Item objects, plus a level, capacity and four flags recorded with
 * the save. AddItem inserts first and then checks capacity in GetUseGirdNum, which undoes an
 * over-capacity add through RemoveItem with isSelf set, while AddItem deletes any keys it
 * generated. RemoveItem toward the backpack deletes from the warehouse only once
 * BackpackData.AddItem accepts the units. Used capacity counts base and food units plus one per
 * weapon or equipment entry.
 */
using System;
using System.Collections.Generic;

public class WarehouseData
{
    private readonly string dataName;
    /// <summary>
    /// Each flag is set to true by AddItem for its category and recorded with the save.
    /// </summary>
    public bool B_Base = false;
    public bool B_Food = false;
    public bool B_Ewrapon = false;
    public bool B_Equip = false;
    public WarehouseData()
    {
        dataName = GameManager.Instance.ArchiveName + GetType().ToString();//存档名字
        LoadData();//读取数据
    }
    /// <summary>
    /// LVID selects the build table row whose m_Population becomes GirdNum on load.
    /// </summary>
    public int LV = 1;
    public string LVID = "Arc100043";
    public Dictionary<string, int> BaseItems { get; private set; }
    public Dictionary<string, int> FoodItems { get; private set; }
    public Dictionary<string, Item> EwraponlItems { get; private set; }
    public Dictionary<string, Item> EquiplItems { get; private set; }

    /// <summary>
    /// Capacity in units.
    /// </summary>
    public int GirdNum { get; private set; }

    /// <summary>
    /// Units in use, as last computed by SetNum or a successful GetUseGirdNum.
    /// </summary>
    public int UseGirdNum { get; private set; }

    public void LoadData()
    {
        LV = RecordManager.GetIntRecord(dataName, "LV", 1);
        LVID = RecordManager.GetStringRecord(dataName, "LVID", "Arc100043");

        BaseItems = RecordManager.GetTRecord<Dictionary<string, int>>(dataName, "BaseItems", new Dictionary<string, int>());
        FoodItems = RecordManager.GetTRecord<Dictionary<string, int>>(dataName, "FoodItems", new Dictionary<string, int>());
        EwraponlItems = RecordManager.GetTRecord<Dictionary<string, Item>>(dataName, "EwraponlItems", new Dictionary<string, Item>());
        EquiplItems = RecordManager.GetTRecord<Dictionary<string, Item>>(dataName, "EquiplItems", new Dictionary<string, Item>());
        // The recorded capacity and its Con0029 default are overwritten below, so at the end of
        // LoadData GirdNum equals m_Population of the LVID row.
        GirdNum = RecordManager.GetIntRecord(dataName, "GirdNum", int.Parse(DataGenerateManager<ConstTableGenerate>.GetData("Con0029").m_Note));
        UseGirdNum = RecordManager.GetIntRecord(dataName, "UseGirdNum", 0);

        B_Base = RecordManager.GetBoolRecord(dataName, "B_Base", false);
        B_Food = RecordManager.GetBoolRecord(dataName, "B_Food", false);
        B_Ewrapon = RecordManager.GetBoolRecord(dataName, "B_Ewrapon", false);
        B_Equip = RecordManager.GetBoolRecord(dataName, "B_Equip", false);

        GirdNum = DataGenerateManager<BuildTableGenerate>.GetData(LVID).m_Population;//初始化读table表
    }

    public void SaveData()
    {
        RecordManager.SaveRecord(dataName, "LV", LV);
        RecordManager.SaveRecord(dataName, "LVID", LVID);

        RecordManager.SaveRecord<Dictionary<string, int>>(dataName, "BaseItems", BaseItems);
        RecordManager.SaveRecord<Dictionary<string, int>>(dataName, "FoodItems", FoodItems);
        RecordManager.SaveRecord<Dictionary<string, Item>>(dataName, "EwraponlItems", EwraponlItems);
        RecordManager.SaveRecord<Dictionary<string, Item>>(dataName, "EquiplItems", EquiplItems);
        RecordManager.SaveRecord(dataName, "GirdNum", GirdNum);
        RecordManager.SaveRecord(dataName, "UseGirdNum", UseGirdNum);

        RecordManager.SaveRecord(dataName, "B_Base", B_Base);
        RecordManager.SaveRecord(dataName, "B_Food", B_Food);
        RecordManager.SaveRecord(dataName, "B_Ewrapon", B_Ewrapon);
        RecordManager.SaveRecord(dataName, "B_Equip", B_Equip);
    }

    public void CleanRecord()
    {
        // The collections are emptied along with the record, but LV, capacity and the flags keep
        // their values until the next LoadData.
        BaseItems.Clear();
        FoodItems.Clear();
        EwraponlItems.Clear();
        EquiplItems.Clear();
        RecordManager.CleanRecord(dataName);
    }

    /// <summary>
    /// Sets rather than adds, and only upward: with 20, AddGirdNum(30) gives 30 and AddGirdNum(10)
    /// leaves 20.
    /// </summary>
    public void AddGirdNum(int num)
    {
        if (num > GirdNum)
        {
            GirdNum = num;
        }
            
    }

    /// <summary>
    /// Subtracts but never goes below zero: 20 minus 25 gives 0, and 20 minus 20 also gives 0.
    /// </summary>
    public void SubGirdNum(int num)
    {
        if (GirdNum > num)
        {
            GirdNum -= num;
        }
            
        else
        {
            GirdNum = 0;
        }
            
    }

    /// <summary>
    /// Recounts used capacity from scratch: base {a: 5} and food {b: 3} with two weapon entries
    /// give 10.
    /// </summary>
    private void SetNum()
    {
        int num = 0;
        foreach (var i in BaseItems.Values)
        {
            num += i;
        }
        foreach (var i in FoodItems.Values)
        {
            num += i;
        }
        num += EwraponlItems.Count;
        num += EquiplItems.Count;
        UseGirdNum = num;
    }

    /// <summary>
    /// Same count as SetNum, compared with GirdNum: at or below capacity it is stored and the build
    /// bar refreshed; above it, num is taken back out of the category named by type without
    /// recounting, and false is returned. With capacity 10 and 9 used, adding 2 base units gives
    /// 11, so they are removed again.
    /// </summary>
    private bool GetUseGirdNum(string id,int type,int num)
    {
        int useNum = 0;
        foreach (var i in BaseItems.Values)
        {
            useNum += i;
        }
        foreach (var i in FoodItems.Values)
        {
            useNum += i;
        }
        useNum += EwraponlItems.Count;
        useNum += EquiplItems.Count;
        if (useNum <= GirdNum)
        {
            UseGirdNum = useNum;
            if (GameManager.Instance.MainUiWindow)
            {
                GameManager.Instance.MainUiWindow.InitBuildItem();
            }
            return true;
        }
        else
        {
            // isToBackpack false skips the transfer and isSelf true skips the recount; weapon and
            // equipment entries are removed only under id itself, so generated keys are cleared by
            // AddItem.
            RemoveItem(id, type, num,false,true);
            return false;
        }
    }



    /// <summary>
    /// 删除建材/食物
    /// </summary>
    /// <param name="id"></param>
    /// <param name="num">数量</param>
    public void SubItem(string id, int num)
    {
        // Reduces a base count, or else a food count, by num without removing the key, then
        // recounts; an unknown id changes nothing but still triggers the recount.
        if (BaseItems.ContainsKey(id))
        {
            BaseItems[id] = BaseItems[id] - num;
            if (GameManager.Instance.MainUiWindow)
            {
                GameManager.Instance.MainUiWindow.InitBuildItem();
            }
        }
        else if (FoodItems.ContainsKey(id))
        {
            FoodItems[id] = FoodItems[id] - num;
            if (GameManager.Instance.MainUiWindow)
            {
                GameManager.Instance.MainUiWindow.InitBuildItem();
            }
        }
        SetNum();
    }



    /// <summary>
    /// 根据key获取道具数量
    /// </summary>
    /// <param name="id">道具ID</param>
    /// <returns></returns>
    public int GetItemNum(string id)
    {
        // Base and food use the exact key; otherwise weapon and equipment entries are summed by
        // the part of their key before '_', so entries key_a and key_b of one row give 2.
        int value = 0;
        if (BaseItems.ContainsKey(id))
        {
            value += BaseItems[id];
        }
        else if (FoodItems.ContainsKey(id))
        {
            value += FoodItems[id];
        }
        else
        {
            
            foreach (var item in EwraponlItems)//武器装备数量统计
            {
                string[] tmid = item.Key.Split('_');
                if (tmid[0] == id)
                {
                    value += item.Value.goodsCount;
                }
            }
            foreach (var item in EquiplItems)
            {
                string[] tmid = item.Key.Split('_');
                if (tmid[0] == id)
                {
                    value += item.Value.goodsCount;
                }
            }
        }
        return value;
    }

    /// <summary>
    /// 检查是否有这个道具
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public bool IsHaveItem(string id)
    {
        // Exact key match for base and food, table-key match for weapons and equipment; each check
        // runs only if the previous found nothing.
        bool bResult = false;
        if (!bResult)
        {
            foreach (string item in BaseItems.Keys)
            {
                if (item == id)
                {
                    bResult = true;
                    break;
                }
            }
        }
        if (!bResult)
        {
            foreach (string item in FoodItems.Keys)
            {
                if (item == id)
                {
                    bResult = true;
                    break;
                }
            }
        }
        if (!bResult)
        {
            foreach (string item in EwraponlItems.Keys)
            {
                string[] tmid = item.Split('_');
                if (tmid[0] == id)
                {
                    bResult = true;
                    break;
                }
            }
        }
        if (!bResult)
        {
            foreach (string item in EquiplItems.Keys)
            {
                string[] tmid = item.Split('_');
                if (tmid[0] == id)
                {
                    bResult = true;
                    break;
                }
            }
        }
        return bResult;
    }
    /// <summary>
    /// 添加道具
    /// </summary>
    /// <param name="id">道具配置表ID</param>
    /// <param name="type">道具类型：建材，食物，武器装备</param>
    /// <param name="num">数量</param>
    public bool AddItem(string id, int type, int num, Item item = null)//item只有在转移到仓库的时候才不为null
    {
        // The category follows the table row's m_Type, not the type argument; type is used only if
        // GetUseGirdNum has to roll the add back.
        ItemTableGenerate itemTableGenerate = DataGenerateManager<ItemTableGenerate>.GetData(id.Split('_')[0]);    
        List<string> addedKeys = new List<string>();
        switch (itemTableGenerate.m_Type)//这里和背包的逻辑没有很大差距，区别在于存的数值是总和，而不是背包那个准确的数量
        {
            case 1:
                if (BaseItems.ContainsKey(id))
                {
                    BaseItems[id] = BaseItems[id] + num;
                }
                else
                {
                    BaseItems.Add(id, num);
                }
                B_Base = true;
                break;
            case 2:
                if (FoodItems.ContainsKey(id))
                {
                    FoodItems[id] = FoodItems[id] + num;
                }
                else
                {
                    FoodItems.Add(id, num);
                }
                B_Food = true;
                break;
            case 3:
                // A carried Item is stored under the caller's key, which from the backpack already
                // holds the generated suffix; that key must not exist yet or Dictionary.Add
                // throws.
                if (item != null)
                {
                    EwraponlItems.Add(id, item);
                }
                else
                {
                    for (int i = 0; i < num; i++)//仓库中的武器装备道具与背包一样，每个单独存放
                    {
                        Item b_item = new Item();
                        // Each new unit gets key_generatedId and, for the light and oxygen keys, a
                        // timer from m_UseNum, matching what the backpack creates, so items can
                        // move either way with their state.
                        b_item.goodsId = $"{id}_{IdGenerater.GenerateId()}";
                        b_item.goodsType = itemTableGenerate.m_Type;
                        b_item.goodsCount = 1;
                        b_item.itemType = itemTableGenerate.m_ItemType;
                        b_item.useType = false;
                        EquipTableGenerate equipTable = DataGenerateManager<EquipTableGenerate>.GetData(id.Split('_')[0]);
                        if (!string.IsNullOrEmpty(equipTable.m_DurDecay))
                        {
                            b_item.persistence = equipTable.m_Durability;
                            // Durability uses the same comma-separated m_DurDecay format as the
                            // backpack, with quotes stripped.
                            b_item.persistenceTime = int.Parse(equipTable.m_DurDecay.Replace("\"", string.Empty).Split(',')[0]);
                            b_item.persistenceReduce = int.Parse(equipTable.m_DurDecay.Replace("\"", string.Empty).Split(',')[1]);
                        }
                        if (id.Split('_')[0] == "Amg303010" || id.Split('_')[0] == "Amg303011" || id.Split('_')[0] == "Amg303012")
                        {
                            b_item.time = int.Parse(itemTableGenerate.m_UseNum);
                        }
                        if (id.Split('_')[0] == "Amg303000" || id.Split('_')[0] == "Amg303007" || id.Split('_')[0] == "Amg303008" || id.Split('_')[0] == "Amg303009")
                        {
                            b_item.time = int.Parse(itemTableGenerate.m_UseNum);
                        }
                        

                        EwraponlItems.Add(b_item.goodsId, b_item);
                        // Generated keys are tracked because the rollback in GetUseGirdNum removes
                        // entries only under id.
                        addedKeys.Add(b_item.goodsId);
                    }
                }
                B_Ewrapon = true;
                break;
            case 4:
                if (item != null)
                {
                    EquiplItems.Add(id, item);
                }
                else
                {
                    for (int i = 0; i < num; i++)
                    {
                        Item b_item = new Item();
                        b_item.goodsId = $"{id}_{IdGenerater.GenerateId()}";
                        b_item.goodsType = itemTableGenerate.m_Type;
                        b_item.goodsCount = 1;
                        b_item.itemType = itemTableGenerate.m_ItemType;
                        b_item.useType = false;
                        EquipTableGenerate equipTable = DataGenerateManager<EquipTableGenerate>.GetData(id.Split('_')[0]);
                        if (!string.IsNullOrEmpty(equipTable.m_DurDecay))
                        {
                            b_item.persistence = equipTable.m_Durability;
                            b_item.persistenceTime = int.Parse(equipTable.m_DurDecay.Replace("\"", string.Empty).Split(',')[0]);
                            b_item.persistenceReduce = int.Parse(equipTable.m_DurDecay.Replace("\"", string.Empty).Split(',')[1]);
                        }
                        if (id.Split('_')[0] == "Amg303010" || id.Split('_')[0] == "Amg303011" || id.Split('_')[0] == "Amg303012")
                        {
                            b_item.time = int.Parse(itemTableGenerate.m_UseNum);
                        }
                        if (id.Split('_')[0] == "Amg303000" || id.Split('_')[0] == "Amg303007" || id.Split('_')[0] == "Amg303008" || id.Split('_')[0] == "Amg303009")
                        {
                            b_item.time = int.Parse(itemTableGenerate.m_UseNum);
                        }
                        EquiplItems.Add(b_item.goodsId, b_item);
                        addedKeys.Add(b_item.goodsId);
                    }
                }
                B_Equip = true;
                break;
        }
        // The blink event is sent before the capacity check, so it also fires on a rejected add.
        GlobalEvent.DispatchEvent(UIEventType.BlinkWarehous);
        bool bAdded = GetUseGirdNum(id,type,num);
        if (!bAdded)
        {
            // Each generated key lives in one dictionary only; Remove on the other finds nothing
            // and changes nothing.
            foreach (string key in addedKeys)
            {
                EwraponlItems.Remove(key);
                EquiplItems.Remove(key);
            }
        }
        return bAdded;
    }

    /// <summary>
    /// 删除道具
    /// </summary>
    /// <param name="id"></param>
    /// <param name="type"></param>
    /// <param name="num"></param>
    public bool RemoveItem(string id, int type, int num,bool isToBackpack=true, bool isSelf=false)
    {
        // Returns whether the units were accepted; warehouse contents change only when they were.
        bool bResult = false;
        if (isToBackpack)//转移至背包
        {
            // Keys containing '_' are individual entries, so their Item is fetched and handed to
            // the backpack with its state; plain keys pass only a count.
            string[] tmid = System.Text.RegularExpressions.Regex.Split(id, "_");
            if (tmid.Length > 1)
            {
                Item item=null;
                // Were a key in both dictionaries, the weapon entry would be the one passed.
                if (EquiplItems.ContainsKey(id))
                {
                    item = EquiplItems[id];
                }
                if (EwraponlItems.ContainsKey(id))
                {
                    item = EwraponlItems[id];
                }
                bResult = GameManager.Instance.BackpackData.AddItem(id, num,true,item);
            }
            else
            {
                bResult = GameManager.Instance.BackpackData.AddItem(id, num, true, null);
            }
        }
        else
        {
            bResult = true;
        }

       

            if (bResult)
            {
                switch (type)
                {
                    case 1:
                        // A base or food count reaching zero or below removes the key: 5 minus 2
                        // leaves 3, and 5 minus 5 removes it.
                        if (BaseItems.ContainsKey(id))
                        {
                            int tmp_num = BaseItems[id] - num;
                            if (tmp_num <= 0)
                            {
                                BaseItems.Remove(id);
                            }
                            else
                            {
                                BaseItems[id] = tmp_num;
                            }
                        }
                        break;
                    case 2:
                        if (FoodItems.ContainsKey(id))
                        {
                            int tmp_num = FoodItems[id] - num;
                            if (tmp_num <= 0)
                            {
                                FoodItems.Remove(id);
                            }
                            else
                            {
                                FoodItems[id] = tmp_num;
                            }
                        }
                        break;
                    case 3:
                        if (EwraponlItems.ContainsKey(id))
                        {
                            EwraponlItems.Remove(id);
                        }
                        break;
                    case 4:
                        if (EquiplItems.ContainsKey(id))
                        {
                            EquiplItems.Remove(id);
                        }
                        break;
                }

                // isSelf is set only by the capacity rollback, which leaves UseGirdNum at its
                // value from before the add.
                if (!isSelf)
                {
                    SetNum();
                    GlobalEvent.DispatchEvent(UIEventType.RefreshItemView);//转移至背包的时候由于建造栏生产界面已经关闭了，所以需要动态刷新

                    if (GameManager.Instance.MainUiWindow)
                    {
                        GameManager.Instance.MainUiWindow.InitBuildItem();
                    }
                }
            

            }
        return bResult;
    }
}
