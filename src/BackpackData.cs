/*
 * Holds one save's inventory as Item entries keyed by goodsId, plus a capacity and a derived count
 * of held units. Stackable base and food entries merge under their table key, while weapons,
 * equipment and most box items get one entry per unit under a key of the form
 * tableKey_generatedId, so table lookups split keys on '_'. Each change ends with
 * InitBackpackData, which rebuilds the stacked itemList and the used count, followed by UI refresh
 * events. Using, equipping and buff items change PlayerData through AddPerproty, and moves to or
 * from storage go through WarehouseData.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class BackpackData
{
    private readonly string dataName;
    /// <summary>
    /// Entries keyed by goodsId; InitBackpackData recounts from this dictionary, so it is what
    /// capacity checks rest on.
    /// </summary>
    private Dictionary<string, Item> items
    {
        get;
        set;
    }
    /// <summary>
    /// Display list rebuilt from items by InitBackpackData, splitting each entry into stacks no
    /// larger than its m_StackMax; edits made directly to it are lost on the next rebuild.
    /// </summary>
    public List<Item> itemList = new List<Item>();
    public bool isFull = false;

    /// <summary>
    /// Capacity in units, recorded with the save; its default is parsed from the m_Note of constant
    /// row Con0028.
    /// </summary>
    private int allChequerCount;
    /// <summary>
    /// Total units held across all entries (not stacks), recomputed by InitBackpackData and never
    /// recorded.
    /// </summary>
    private int selfChequerCount;

    public int AllChequerCount
    {
        get
        {
            return allChequerCount;
        }
    }

    public int SelfChequerCount
    {
        get
        {
            return selfChequerCount;
        }
        
    }

    public BackpackData()
    {
        dataName = GameManager.Instance.ArchiveName + GetType();

        LoadData();
    }

    public void LoadData()
    {
        items = RecordManager.GetTRecord(dataName, "Item",new Dictionary<string, Item>());
        allChequerCount = RecordManager.GetIntRecord(dataName, "AllChequerCount", int.Parse(DataGenerateManager<ConstTableGenerate>.GetData("Con0028").m_Note));
        // Must follow the load so selfChequerCount and itemList match the loaded entries, since
        // neither is recorded.
        InitBackpackData();
    }

    /// <summary> 保存数据 </summary>
    public void SaveData()
    {
        RecordManager.SaveRecord(dataName, "Item", items);
        RecordManager.SaveRecord(dataName, "AllChequerCount", allChequerCount);
    }

    /// <summary> 清空数据 </summary>
    public void CleanRecord() 
    {
        // Only the dictionary is emptied; itemList and selfChequerCount keep their values until
        // InitBackpackData runs again.
        items.Clear();
        RecordManager.CleanRecord(dataName);
    }

    public Dictionary<string,Item> Items()
    {
        return items;
    }

    public void AddItem()
    {
    }

    //添加到背包
    public bool AddItem(string id,int num,bool isWareMove = false,Item otherItem = null)
    {
        // The table row is found by the part before the first '_', so a plain key and a generated
        // key_id resolve to the same row.
        var key = id.Split('_')[0];
        var itemTable = DataGenerateManager<ItemTableGenerate>.GetData(key) as ItemTableGenerate;
        var isSuccess = false;

        // Rows with m_Type -1 skip the capacity check and go to SpecialResourceData; they never
        // enter items.
        if (itemTable.m_Type == -1)
        {
            isSuccess = true;
            GameManager.Instance.SpecialResourceData.AddSpecialResource(id, num);
        }
        else
        {
            // Capacity counts units, not stacks: with 18 of 20 used, adding 3 gives 21 > 20 and is
            // refused, while adding 2 fits exactly. The player is set idle and its pickup flag
            // cleared, and the message box is opened only if it is not already showing.
            if (selfChequerCount + num > allChequerCount)
            {
                GameManager.Instance.player.PlayerIdle();
                GameManager.Instance.player.IsPickup = false;
                if (MessageBoxWindow.Instance == null || !MessageBoxWindow.Instance.gameObject.activeSelf)
                {
                    UIManager.OpenUIWindow("MessageBoxWindow", (x, y) =>
                    {
                        MessageBoxWindow.ShowMessagePage(GameManager.Instance.GetLanguageByString("MessageBox_10003"), null, string.Empty, null, string.Empty, false, false, null, null);
                    });
                }
                return false;
            }
            // This key reports success once the capacity check passes but is not stored.
            if (id == "Amg101011")
            {
                return true;
            }

            GlobalEvent.DispatchEvent(UIEventType.RefreshBackpackDot);
            // An entry under the exact key just gains count; weapons, equipment and non-move box
            // items use generated keys, so this branch mainly merges plain base and food entries.
            if (items.ContainsKey(id))
            {
                items[id].goodsCount += num;
                isSuccess = true;
            }
            else if (!items.ContainsKey(id))
            {
                switch ((GoodsType)itemTable.m_Type)
                {
                    case GoodsType.Base:
                    case GoodsType.Food:
                        var item = new Item();
                        item.goodsCount = num;
                        item.goodsType = itemTable.m_Type;
                        item.useType = false;
                        item.itemType = itemTable.m_ItemType;

                        // Box items: on a warehouse move the given key is kept and the timer comes
                        // from boxData; otherwise the per-type limit in boxData is checked, a
                        // unique key is generated, the timer starts at m_StackMax, and the same
                        // Item object is also added to BoxItems.
                        if (GameManager.Instance.boxData.isBox(item))
                        {
                            if (isWareMove)
                            {
                                item.goodsId = id;
                                item.time = GameManager.Instance.boxData.getBoxTime(item.goodsId);
                                isSuccess = true;
                            }
                            else
                            {
                                if (GameManager.Instance.boxData.isYeatMax(item.itemType))
                                {
                                    GameManager.Instance.player.PlayerIdle();
                                    GameManager.Instance.player.IsPickup = false;
                                    if (MessageBoxWindow.Instance == null || !MessageBoxWindow.Instance.gameObject.activeSelf)
                                    {
                                        UIManager.OpenUIWindow("MessageBoxWindow", (x, y) =>
                                        {
                                            MessageBoxWindow.ShowMessagePage(GameManager.Instance.GetLanguageByString("MessageBox_10007"), null, string.Empty, null, string.Empty, false, false, null, null);
                                        });
                                    }
                                    return false;
                                }
                                item.goodsId = string.Format("{0}_{1}", id, IdGenerater.GenerateId());
                                item.time = itemTable.m_StackMax;
                                GameManager.Instance.boxData.BoxItems.Add(item);
                                isSuccess = true;
                            }
                        }
                        else 
                        {
                            item.goodsId = id;
                            isSuccess = true;
                        }
                        // Reached by every base/food path that did not return, with goodsId set by
                        // the branch above.
                        items.Add(item.goodsId, item);
                        break;
                    case GoodsType.Weapon:
                    case GoodsType.Equip:
                        // One entry per unit is created, or the handed-over Item reused, so
                        // success is reported whatever num is.
                        InitSpecialItem(id, itemTable.m_Type, itemTable.m_ItemType,num,isWareMove,otherItem);
                        isSuccess = true;
                        break;
                }
            }
        }

        // These guide side effects run after any add that passed the capacity checks, special
        // resources included.
        if (itemTable.m_key == "Amg401000")
        {
            GameManager.Instance.GuideData.IsHaveBox = true;
        }
        if (!GameManager.Instance.DeathRecordData.IsGuideOver)
        {
            var curGuideData = GameManager.Instance.GuideData.Task;
            // Step Task00505 advances only when this particular item is added, while Task00811
            // advances on any add; advancing copies the next row's key and NextID into the current
            // task and stores it.
            if (curGuideData != null && curGuideData.CurGuideID == "Task00505" && itemTable.m_key == "Amg301004")
            {
                var nextGuide = DataGenerateManager<ListGuildGenerate>.GetData(curGuideData.NextGuideID) as ListGuildGenerate;
                curGuideData.CurGuideID = nextGuide.m_key;
                curGuideData.NextGuideID = nextGuide.m_NextID;
                GameManager.Instance.GuideData.SetNewGuideData(curGuideData);
            }
            else if (curGuideData != null && curGuideData.CurGuideID == "Task00811")
            {
                var nextGuild = DataGenerateManager<ListGuildGenerate>.GetData(curGuideData.NextGuideID) as ListGuildGenerate;
                curGuideData.CurGuideID = nextGuild.m_key;
                curGuideData.NextGuideID = nextGuild.m_NextID;
                GameManager.Instance.GuideData.SetNewGuideData(curGuideData);
            }
        }
        // Rebuilt before the refresh events so views read the updated list and count.
        InitBackpackData();
        GlobalEvent.DispatchEvent(UIEventType.RefreshItemView);
        if (GameManager.Instance.MainUiWindow)
        {
            GameManager.Instance.MainUiWindow.InitBuildItem();
        }
        return isSuccess;
    }

    /// <summary>
    /// Creates count separate entries with goodsCount 1 and unique keys, or stores a handed-over
    /// Item unchanged under id. Each stored entry then passes through Light and O2 with +1 so light
    /// time and the oxygen tank account for it.
    /// </summary>
    private void InitSpecialItem(string id,int type,int itemType,int count,bool isWareMove,Item otherItem = null)
    {
        if (otherItem == null)
        {
            for (int j = 0; j < count; j++)
            {
                var item = new Item();
                item.goodsId = string.Format("{0}_{1}", id, IdGenerater.GenerateId());
                item.goodsType = type;
                item.goodsCount = 1;
                item.itemType = itemType;
                item.useType = false;

                var equipGenerate = DataGenerateManager<EquipTableGenerate>.GetData(id.Split('_')[0]) as EquipTableGenerate;

                // m_DurDecay is read as two comma-separated integers after quotes are stripped: a
                // value of 30,5 gives persistenceTime 30 and persistenceReduce 5.
                if (!string.IsNullOrEmpty(equipGenerate.m_DurDecay))
                {
                    item.persistence = equipGenerate.m_Durability;
                    item.persistenceTime =
                        Convert.ToInt32(equipGenerate.m_DurDecay.Replace("\"", string.Empty).Split(',')[0]);
                    item.persistenceReduce =
                        Convert.ToInt32(equipGenerate.m_DurDecay.Replace("\"", string.Empty).Split(',')[1]);
                }

                // For the keys handled by Light and O2 the timer starts at m_UseNum parsed as an
                // integer; other keys keep time 0.
                if (id.Split('_')[0] == "Amg303010" || id.Split('_')[0] == "Amg303011" || id.Split('_')[0] == "Amg303012")
                {
                    var itemTable = DataGenerateManager<ItemTableGenerate>.GetData(id.Split('_')[0]) as ItemTableGenerate;
                    item.time = int.Parse(itemTable.m_UseNum);
                }

                if (id.Split('_')[0] == "Amg303000" || id.Split('_')[0] == "Amg303007" || id.Split('_')[0] == "Amg303008" || id.Split('_')[0] == "Amg303009")
                {
                    var itemTable = DataGenerateManager<ItemTableGenerate>.GetData(id.Split('_')[0]) as ItemTableGenerate;
                    item.time = int.Parse(itemTable.m_UseNum);
                }

                items.Add(item.goodsId, item);

                Light(item.goodsId, 1);
                O2(item.goodsId, 1);
            }

        }
        else
        {
            // A moved Item keeps its own count, timer and durability; id must not already be a
            // key, or Dictionary.Add throws.
            items.Add(id, otherItem);

            Light(id, 1);
            O2(id, 1);
        }
    }

    //使用道具（消耗类道具）
    public void UseItem(string id,int num)
    {
        // GetItem matches by table key and returns the first matching entry, so when several
        // entries share a table key only that one is reduced and num is not spread across the
        // others.
        var item = GetItem(id);
        if (item != null)
        {
            item.goodsCount -= num;
            if (item.goodsCount <= 0)
            {
                items.Remove(item.goodsId);
            }

            InitBackpackData();
            GlobalEvent.DispatchEvent(UIEventType.RefreshItemView);
            if (GameManager.Instance.MainUiWindow)
            {
                GameManager.Instance.MainUiWindow.InitBuildItem();
            }
        }
    }

    //使用道具，装备类道具，使用他们的功能
    public void UseItem(string id)
    {
        // Requires the exact entry key. The entry is consumed or equipped first, then every use
        // type in m_UseType is applied in order, each with the m_UseNum part at the same index.
        if (items.ContainsKey(id))
        {
            var str = id.Split('_')[0];
            var item = DataGenerateManager<ItemTableGenerate>.GetData(str) as ItemTableGenerate;

            string[] useType = item.m_UseType.Split('|');
            // Quotes are stripped and both strings split on '|' in step: types 301|302 with nums
            // 1,20|7,5 add 20 to HungerValue and 5 to HP.
            string[] useNum = item.m_UseNum.Replace("\"", string.Empty).Split('|');
            
            switch ((GoodsType)item.m_Type)
            {
                case GoodsType.Base:
                case GoodsType.Food:
                    // A stacking buff item with at least two use types is consumed only if
                    // IsCanUse allows another stack; otherwise the method returns before any
                    // effect or refresh.
                    if (useType.Length > 1 && useType[0] == "307")
                    {
                        if (IsCanUse(useNum[0]))
                        {
                            items[id].goodsCount--;
                            if (items[id].goodsCount == 0)
                            {
                                items.Remove(id);
                            }
                        }
                        else
                        {
                            Debug.Log("不能叠加");
                            return;
                        }
                    }
                    else
                    {
                        items[id].goodsCount--;
                        if (items[id].goodsCount == 0)
                        {
                            items.Remove(id);
                        }
                    }
                        break;
                case GoodsType.Weapon:
                    // The current weapon is unequipped first through CancleItem, which subtracts
                    // its base stats, so two weapons' stats never add up; an empty Item stands for
                    // no weapon, hence the goodsId check.
                    if(!string.IsNullOrEmpty(GameManager.Instance.PlayerData.CurWeaponItem.goodsId))
                    {
                        CancleItem(GameManager.Instance.PlayerData.CurWeaponItem.goodsId);
                    }
                    items[id].useType = true;
                    GameManager.Instance.PlayerData.CurWeaponItem = items[id];
                    GlobalEvent.DispatchEvent(UIEventType.RefreshATK);
                    break;
                case GoodsType.Equip:
                    //使用装备
                    if (!string.IsNullOrEmpty(GameManager.Instance.PlayerData.CurEquipItem.goodsId))
                    {
                        CancleItem(GameManager.Instance.PlayerData.CurEquipItem.goodsId);
                    }
                    items[id].useType = true;
                    GameManager.Instance.PlayerData.CurEquipItem = items[id];
                    GlobalEvent.DispatchEvent(UIEventType.RefreshDEF);
                    break;
                default:
                    break;
            }
            //使用道具
            for (int i = 0; i < useType.Length; i++)
            {
                switch (useType[i])
                {
                    //回复
                    case "301":
                    case "302":
                        // The parameter t,v is passed to AddPerproty as stat type t and amount v.
                        AddPerproty(useNum[i].Split(',')[0], Convert.ToInt32(useNum[i].Split(',')[1]));
                        break;
                    //buff
                    case "307":
                        var buff = DataGenerateManager<BuffTableGenerate>.GetData(useNum[i]) as BuffTableGenerate;

                        // An active buff of the same id only has its time extended (bounded by
                        // AddBuffTime) and its instant effect is not applied again; a new buff
                        // applies its first effect once, added when m_IsNative is 0 and subtracted
                        // otherwise, and RemoveBuff later applies the opposite sign.
                        if (IsHaveBuff(useNum[i]))
                        {
                            AddBuffTime(buff.m_key,((int)buff.m_PersistTime));
                        }
                        else
                        {
                            GameManager.Instance.player.buffList.Add(new buff(buff));

                            // 触发瞬发BUFF
                            if (buff.m_IsNative == 0)
                            {
                                AddPerproty(buff.m_EffectType[0].ToString(), buff.m_effectParam1[0]);
                            }
                            else
                            {
                                AddPerproty(buff.m_EffectType[0].ToString(), -buff.m_effectParam1[0]);
                            }
                        }
                        break;
                    case "401":
                    case "402":
                    case "403":
                        // Each m_BaseType/m_BaseNum pair is added here and subtracted again by
                        // CancleItem using the same pairs.
                        var equipTable = DataGenerateManager<EquipTableGenerate>.GetData(id.Split('_')[0]) as EquipTableGenerate;

                        if (equipTable.m_BaseType.Length > 0)
                        {
                            for (int j = 0; j < equipTable.m_BaseType.Length; j++)
                            {
                                AddPerproty(equipTable.m_BaseType[j], Convert.ToInt32(equipTable.m_BaseNum[j]));
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            InitBackpackData();
            GlobalEvent.DispatchEvent(UIEventType.RefreshItemView);
            if (GameManager.Instance.MainUiWindow)
            {
                GameManager.Instance.MainUiWindow.InitBuildItem();
            }
        }
    }

    //是否含有buff
    public bool IsHaveBuff(string buffId)
    {
        // Scans the player's buff list for an exact id match.
        bool val = false;
        for (int i = 0; i < GameManager.Instance.player.buffList.Count; i++)
        {
            if (buffId == GameManager.Instance.player.buffList[i].buffId)
            {
                val = true;
            }
        }

        return val;
    }

    /// <summary>
    /// Refuses a further stack when the remaining time plus one full duration would exceed duration
    /// × maxCount. With m_PersistTime 60 and maxCount 3, buffTime 120 gives 180, not above 180, so
    /// it may stack; buffTime 130 gives 190 and is refused.
    /// </summary>
    public bool IsCanUse(string buffId)
    {
        bool val = true;
        var buffTable = DataGenerateManager<BuffTableGenerate>.GetData(buffId) as BuffTableGenerate;
        for (int i = 0; i < GameManager.Instance.player.buffList.Count; i++)
        {
            if (buffId == GameManager.Instance.player.buffList[i].buffId)
            {
                if (GameManager.Instance.player.buffList[i].buffTime + buffTable.m_PersistTime >
                    buffTable.m_PersistTime * GameManager.Instance.player.buffList[i].maxCount)
                {
                    val = false;
                    break;
                }
            }
        }

        return val;
    }

    /// <summary>
    /// Same bound as IsCanUse but with the given time: with time 60, maxCount 3 and buffTime 100,
    /// 160 ≤ 180 so it becomes 160; at buffTime 130 the scan stops and nothing changes.
    /// </summary>
    public void AddBuffTime(string buffId, int time)
    {
        for (int i = 0; i < GameManager.Instance.player.buffList.Count; i++)
        {
            if (buffId == GameManager.Instance.player.buffList[i].buffId)
            {
                if (GameManager.Instance.player.buffList[i].buffTime + time > time * GameManager.Instance.player.buffList[i].maxCount)
                {
                    break;
                }
                else
                {
                    GameManager.Instance.player.buffList[i].buffTime += time;
                }
            }
        }
    }

    /// <summary>
    /// Removes the buff and undoes the instant effect applied when it was added, with the opposite
    /// sign; buffs whose m_AddType is 2 are removed without that reversal.
    /// </summary>
    public void RemoveBuff(buff buff)
    {
        GameManager.Instance.player.buffList.Remove(buff);
        var buffTable = DataGenerateManager<BuffTableGenerate>.GetData(buff.buffId) as BuffTableGenerate;
        if(buffTable.m_AddType == 2)
        {
            return;
        }
        if (buffTable.m_IsNative == 0)
        {
            AddPerproty(buffTable.m_EffectType[0].ToString(), -buffTable.m_effectParam1[0]);
        }
        else
        {
            AddPerproty(buffTable.m_EffectType[0].ToString(), buffTable.m_effectParam1[0]);
        }
    }

    //扔下道具
    public bool RemoveItem(string key,int count,bool isToWareHouse =false)
    {
        // Drops or moves count units of the exact entry key. On a warehouse move the warehouse is
        // filled first, and the backpack gives up the units only after it accepts.
        bool isSuccess = false;
        if (string.IsNullOrEmpty(key))
        {
            return false;
        }
        int type = (DataGenerateManager<ItemTableGenerate>.GetData(key.Split('_')[0]) as ItemTableGenerate).m_Type;
        if(isToWareHouse)
        {
            // A warehouse move is refused with a warning when InO2Range is not positive and the
            // player is more than 10 units from the world origin.
            if (GameManager.Instance.PlayerData.InO2Range <= 0)
            {
                if (GameManager.Instance.player.transform.position.magnitude > 10)
                {
                    UIManager.OpenUIWindow("WarningWindow", (x, y) =>
                    {
                        WarningWindow warningWindow = x as WarningWindow;
                        if (warningWindow)
                        {
                          warningWindow.Content.text = GameManager.Instance.GetLanguageByString("Warning_10007");;
                        }
                    });
                    return false;
                }
            }
           
            // items[key] is handed over so weapon and equipment entries keep their Item state;
            // base and food use only the count.
            isSuccess = GameManager.Instance.WarehouseData.AddItem(key, type, count, items[key]);
            // A full warehouse has already rolled the add back, so the item stays here.
            if (!isSuccess)
            {
                return false;
            }
        }
        else
        {
            isSuccess = true;
        }
        // Light and O2 run before the entry is reduced because they read items[key].time; removing
        // the current oxygen item inside O2 deletes the entry, and then the block below is
        // skipped.
        Light(key, -count);
        O2(key, -count);

        if (items.ContainsKey(key))
        {
            switch (type)
            {
                case (int)GoodsType.Base:
                case (int)GoodsType.Food:
                    // A box item leaves BoxItems only when dropped; on a warehouse move it stays
                    // listed there.
                    if (GameManager.Instance.boxData.isBox(items[key])&&isContainkey(key) != -1 && !isToWareHouse)
                    {
                        GameManager.Instance.boxData.BoxItems.RemoveAt(isContainkey(key));
                    }
                       
                    items[key].goodsCount-=count;
                    if (items[key].goodsCount == 0)
                    {
                        items.Remove(key);
                    }
                    break;
                case (int)GoodsType.Weapon:
                case (int)GoodsType.Equip:
                    // Weapon and equipment entries hold one unit each: a warehouse move removes
                    // the entry whatever count is given, while a drop reduces it by one.
                    if (isToWareHouse)
                    {
                        if (items.ContainsKey(key))
                        {
                            items.Remove(key);
                        }
                    }
                    else
                    {
                        items[key].goodsCount--;
                        if (items[key].goodsCount == 0)
                        {
                            items.Remove(key);
                        }
                    }
                    break;
            }
            InitBackpackData();
            GlobalEvent.DispatchEvent(UIEventType.RefreshItemView);
            if (GameManager.Instance.MainUiWindow)
            {
                GameManager.Instance.MainUiWindow.InitBuildItem();
            }
        }
        return isSuccess;
    }

    //返回序号
    private int isContainkey(string key)
    {
        // Returns the index of the last BoxItems entry with this goodsId, or -1 if there is none.
        int intkey = -1;
        for (int i = 0; i < GameManager.Instance.boxData.BoxItems.Count; i++)
        {
            if (key == GameManager.Instance.boxData.BoxItems[i].goodsId)
            {
                intkey = i;
            }
        }
        return intkey;
    }
    //增加属性
    public void AddPerproty(string type,int value)
    {
        // Types 1–4 and 7 add value directly to hunger, immunity, ATK, DEF and HP; types 5 and 6
        // scale ATK or DEF by value in ten-thousandths; other types do nothing.
        switch (type)
        {
            case "1":
                GameManager.Instance.PlayerData.HungerValue += value;
                break;
            case "2":
                GameManager.Instance.PlayerData.Immunity += value;
                break;
            case "3":
                GameManager.Instance.PlayerData.ATK += value;
                break;
            case "4":
                GameManager.Instance.PlayerData.DEF += value;
                break;
            case "5":
                // A positive value multiplies by 1 + value/10000 and a negative one divides by 1 -
                // value/10000, so the two cancel: ATK 100 with 500 becomes 105, and 105 with -500
                // becomes 105 / 1.05 = 100. Results are rounded to two decimals.
                if (value >= 0)
                {
                    GameManager.Instance.PlayerData.ATK += (float)Math.Round(GameManager.Instance.PlayerData.ATK * (value / 10000f),2);
                }
                else
                {
                    GameManager.Instance.PlayerData.ATK = (float)Math.Round(GameManager.Instance.PlayerData.ATK / (1 - value / 10000f), 2);
                }
                break;
            case "6":
                if (value >= 0)
                {
                    GameManager.Instance.PlayerData.DEF += (float)Math.Round(GameManager.Instance.PlayerData.DEF * (value / 10000f), 2);
                }
                else
                {
                    GameManager.Instance.PlayerData.DEF = (float)Math.Round(GameManager.Instance.PlayerData.DEF / (1 - value / 10000f), 2);
                }
                break;
            case "7":
                GameManager.Instance.PlayerData.HP += value;
                // An HP change also dispatches RefreshHP with DiedCause.Trap as its argument.
                GlobalEvent.DispatchEvent(UIEventType.RefreshHP, DiedCause.Trap);
                break;
            case "109":
                Debug.Log("还没写");
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Reverses UseItem's equipment stats by applying the same 401–403 base stat pairs with negated
    /// values, then clears the equipped flag.
    /// </summary>
    public void CancleItem(string id)
    {
        if (items.ContainsKey(id))
        {
            var str = id.Split('_')[0];
            var item = DataGenerateManager<ItemTableGenerate>.GetData(str) as ItemTableGenerate;

            string[] useType = item.m_UseType.Split('|');
            string[] useNum = item.m_UseNum.Split('|');
            for (int i = 0; i < useType.Length; i++)
            {
                switch (useType[i])
                {
                    case "401":
                    case "402":
                    case "403":
                        var equipTable = DataGenerateManager<EquipTableGenerate>.GetData(id.Split('_')[0]) as EquipTableGenerate;

                        if (equipTable.m_BaseType.Length > 0)
                        {
                            for (int j = 0; j < equipTable.m_BaseType.Length; j++)
                            {
                                AddPerproty(equipTable.m_BaseType[j], -Convert.ToInt32(equipTable.m_BaseNum[j]));
                            }
                        }
                        break;
                    default:
                        break;

                }
            }
            items[id].useType = false;

            if(items[id].goodsType == (int)GoodsType.Weapon)
            {
                // The current weapon or equipment ends as an empty Item rather than null, so the
                // goodsId checks in UseItem can read it.
                GameManager.Instance.PlayerData.CurWeaponItem = null;
                GameManager.Instance.PlayerData.CurWeaponItem = new Item();
                GlobalEvent.DispatchEvent(UIEventType.RefreshATK);
            }
            else if(items[id].goodsType == (int)GoodsType.Equip)
            {
                GameManager.Instance.PlayerData.CurEquipItem = null;
                GameManager.Instance.PlayerData.CurEquipItem = new Item();
                GlobalEvent.DispatchEvent(UIEventType.RefreshDEF);
            }
            InitBackpackData();
            GlobalEvent.DispatchEvent(UIEventType.RefreshItemView);
        }
    }

    //放入仓库
    public void MovedToWarehouse(string id,int num)
    {
        // Units leave the backpack only after WarehouseData.AddItem reports success, and Light and
        // O2 run before the count drops for the same reason as in RemoveItem.
        if (items.ContainsKey(id))
        {

            if(GameManager.Instance.WarehouseData.AddItem(id, 1, num, items[id]))
            {
                Light(id, -num);
                O2(id, -num);
                if (items.ContainsKey(id))
                {
                    items[id].goodsCount -= num;
                    if (items[id].goodsCount == 0)
                    {
                        items.Remove(id);
                    }
                }
                InitBackpackData();
                GlobalEvent.DispatchEvent(UIEventType.RefreshItemView);
                if (GameManager.Instance.MainUiWindow)
                {
                    GameManager.Instance.MainUiWindow.InitBuildItem();
                }
            }
        }
    }

    public List<Item> GetItemListByType(int type)
    {
        List<Item> typeItems = new List<Item>();
        // Filters the stacked itemList, so results reflect the last InitBackpackData and a large
        // entry appears as several stacks.
        for (int i = 0; i < itemList.Count; i++)
        {
            if (itemList[i].goodsType == type)
            {
                typeItems.Add(itemList[i]);
            }
        }

        return typeItems;
    }

    #region 
    public void InitBackpackData()
    {
        // Splits each entry into full stacks of m_StackMax plus one remainder stack: 25 units with
        // m_StackMax 10 give stacks of 10, 10 and 5. Every stack copies the entry's goodsId, so
        // stacks of one entry share a key. m_StackMax must be positive.
        itemList.Clear();
        selfChequerCount = 0;
        foreach (var i in Items())
        {
            var itemMax = DataGenerateManager<ItemTableGenerate>.GetData(i.Key.Split('_')[0]) as ItemTableGenerate;
            int maxCount = itemMax.m_StackMax;
            int count = i.Value.goodsCount;
            for (int j = 0; j < count / maxCount; j++)
            {
                Item item = new Item();
                item.goodsId = i.Value.goodsId;
                item.goodsType = i.Value.goodsType;
                item.goodsCount = maxCount;
                item.useType = i.Value.useType;
                item.itemType = i.Value.itemType;
                item.persistence = i.Value.persistence;
                item.persistenceTime = i.Value.persistenceTime;
                item.persistenceReduce = i.Value.persistenceReduce;
                itemList.Add(item);
            }
            if (count % maxCount != 0)
            {
                Item item = new Item();
                item.goodsType = i.Value.goodsType;
                item.goodsId = i.Value.goodsId;
                item.goodsCount = count % maxCount;
                item.useType = i.Value.useType;
                item.itemType = i.Value.itemType;
                item.persistence = i.Value.persistence;
                item.persistenceTime = i.Value.persistenceTime;
                item.persistenceReduce = i.Value.persistenceReduce;
                itemList.Add(item);
            }
            // The used count adds units, so the 25 above count as 25 toward AllChequerCount, not
            // 3.
            selfChequerCount += count;
        }
        // Sorted by goodsType, then itemType, both descending.
        string[] goodsType = new string[2] { "goodsType", "itemType" };
        bool[] descending = new bool[2] { true, true };
        itemList = Utils.MultySortByFields(itemList, goodsType, descending);
    }
    #endregion
    #region 检测背包是否未满
    /// <summary>
    /// Full means used units have reached capacity; equal counts as full.
    /// </summary>
    public bool GetItemIsFull()
    {
        bool isFull;
        if (SelfChequerCount < AllChequerCount)
        {
            isFull = false;
        }
        else
        {
            isFull = true;
        }
        return isFull;
    }

    #endregion
    #region
    /// <summary>
    /// Only when curLightTime has run out does the light entry with the lowest number in characters
    /// 3–8 of its key (Amg303010 before Amg303012) become current and load its stored time;
    /// otherwise nothing changes.
    /// </summary>
    public void UseLight()
    {
        List<Item> lights = new List<Item>();
        foreach (var i in items)
        {
            if (i.Value.goodsId.Split('_')[0] == "Amg303010" || i.Value.goodsId.Split('_')[0] == "Amg303011" || i.Value.goodsId.Split('_')[0] == "Amg303012")
            {
                lights.Add(i.Value);
            }
        }

        if (lights.Count > 0 && GameManager.Instance.PlayerData.curLightTime <= 0)
        {
            lights.Sort((Item a, Item b) => int.Parse(a.goodsId.Substring(3, 6)) - int.Parse(b.goodsId.Substring(3, 6)));
            GameManager.Instance.PlayerData.CurLightUUID = lights[0].goodsId;
            GameManager.Instance.PlayerData.curLightTime = lights[0].time;
        }
    }

    /// <summary>
    /// For the light keys only, adds items[key].time × count to LightTime: adding an entry with
    /// time 300 adds 300, and removing it with -1 takes 300 off. RefreshPlayerLight is sent for
    /// these keys even when the entry is missing.
    /// </summary>
    void Light(string key, int count)
    {
        var itemMax = DataGenerateManager<ItemTableGenerate>.GetData(key.Split('_')[0]) as ItemTableGenerate;

        if (key.Split('_')[0] == "Amg303010" || key.Split('_')[0] == "Amg303011" || key.Split('_')[0] == "Amg303012")
        {
            // On removal of the burning light its remaining time is written back into its item
            // and the current timer is cleared, before that time is taken off LightTime.
            if (count < 0 && key == GameManager.Instance.PlayerData.CurLightUUID)
            {
                if (items.ContainsKey(GameManager.Instance.PlayerData.CurLightUUID) )
                {
                    items[GameManager.Instance.PlayerData.CurLightUUID].time = GameManager.Instance.PlayerData.curLightTime;
                    GameManager.Instance.PlayerData.curLightTime = 0;
                }
            }
            if (items.ContainsKey(key))
            {
                GameManager.Instance.PlayerData.LightTime += items[key].time * count;
            }
            GlobalEvent.DispatchEvent(UIEventType.RefreshPlayerLight);
        }
    }
    //装备氧气道具
    public bool UseO2()
    {
        // Entries are sorted as in UseLight. One is loaded only when CurO2 is not positive:
        // MaxHavO2 comes from its m_UseNum and both CurO2 and O2 from its stored time. With no
        // oxygen items CurO2UUID is cleared; with items but a tank still running it returns false
        // and changes nothing.
        bool isSuccess = false;
        List<Item> O2s = new List<Item>();
        foreach (var i in items)
        {
            if (i.Value.goodsId.Split('_')[0] == "Amg303007" || i.Value.goodsId.Split('_')[0] == "Amg303008" || i.Value.goodsId.Split('_')[0] == "Amg303009" || i.Value.goodsId.Split('_')[0] == "Amg303000")
            {
                O2s.Add(i.Value);
            }
        }
        O2s.Sort((Item a, Item b) => int.Parse(a.goodsId.Substring(3, 6)) - int.Parse(b.goodsId.Substring(3, 6)));
        if (O2s.Count > 0 && GameManager.Instance.PlayerData.CurO2 <= 0)
        {
            var itemMax = DataGenerateManager<ItemTableGenerate>.GetData(O2s[0].goodsId.Split('_')[0]) as ItemTableGenerate;

            GameManager.Instance.PlayerData.CurO2UUID = O2s[0].goodsId;

            GameManager.Instance.PlayerData.MaxHavO2 = int.Parse(itemMax.m_UseNum);
            GameManager.Instance.PlayerData.CurO2 = O2s[0].time;
            GameManager.Instance.PlayerData.O2 = O2s[0].time;

            isSuccess = true;
        }
        else if (O2s.Count == 0)
        {
            isSuccess = false;
            GameManager.Instance.PlayerData.CurO2UUID = null;
            Debug.Log("没有氧气道具");
        }
        return isSuccess;
    }

    /// <summary>
    /// Adding an oxygen item while the tank is empty loads one at once through UseO2. Removing the
    /// current one writes the remaining CurO2 back, empties the tank, deletes the entry whatever
    /// count is, rebuilds the list and loads the next one; all of this needs the entry still
    /// present.
    /// </summary>
    void O2(string key, int count)
    {
        var itemMax = DataGenerateManager<ItemTableGenerate>.GetData(key.Split('_')[0]) as ItemTableGenerate;

        if (key.Split('_')[0] == "Amg303000" || key.Split('_')[0] == "Amg303007" || key.Split('_')[0] == "Amg303008" || key.Split('_')[0] == "Amg303009")
        {
            if (items.ContainsKey(key))
            {
                if (count > 0 && GameManager.Instance.PlayerData.CurO2 <= 0)
                {
                    UseO2();
                }
                if (count < 0 && GameManager.Instance.PlayerData.CurO2UUID == key)
                {
                    if (items.ContainsKey(GameManager.Instance.PlayerData.CurO2UUID))
                    {
                        items[GameManager.Instance.PlayerData.CurO2UUID].time = GameManager.Instance.PlayerData.CurO2;
                        GameManager.Instance.PlayerData.CurO2 = 0;
                        GameManager.Instance.PlayerData.MaxHavO2 = 0;
                        GameManager.Instance.PlayerData.O2 = 0;
                        items.Remove(GameManager.Instance.PlayerData.CurO2UUID);
                        InitBackpackData();
                        GlobalEvent.DispatchEvent(UIEventType.RefreshItemView);
                        if (GameManager.Instance.MainUiWindow)
                        {
                            GameManager.Instance.MainUiWindow.InitBuildItem();
                        }
                        UseO2();
                    }
                }
            }
            GlobalEvent.DispatchEvent(UIEventType.RefreshO2);
        }
    }
    #endregion


    /// <summary>
    /// Matches on the table key before '_' and returns the first entry in dictionary order, or
    /// null.
    /// </summary>
    public Item GetItem(string id)
    {
        Item item = null;
        foreach (var i in items)
        {
            if (i.Value.goodsId.Split('_')[0] == id)
            {
                item = i.Value;
                break;
            }
        }
        return item;
    }

    /// <summary>
    /// Sums goodsCount over every entry sharing the table key, so three separately keyed weapons of
    /// one row give 3.
    /// </summary>
    public int GetItemCount(string id)
    {
        int count = 0;
        foreach (var i in items)
        {
            if (i.Value.goodsId.Split('_')[0] == id)
            {
                count += i.Value.goodsCount;
            }
        }
        return count;
    }

    /// <summary>
    /// Replaces an entry only when its goodsId already exists; unknown items are ignored, not
    /// added.
    /// </summary>
    public void UpdateValue(Item Item)
    {
        if (items.ContainsKey(Item.goodsId))
        {
            items[Item.goodsId] = Item;
        }
    }
}

/// <summary>
/// One inventory entry, used by both the backpack and the warehouse; goodsCount is the units in
/// this entry, many for merged base and food entries and 1 for weapons and equipment.
/// </summary>
public class Item
{
    public string goodsId;
    public int goodsType;
    public int goodsCount = 1;
    /// <summary>
    /// True while this entry is the equipped weapon or equipment; set in UseItem and cleared in
    /// CancleItem.
    /// </summary>
    public bool useType;
    public int itemType;
    public int persistence;  //耐久度
    public int time;          //计时 毫秒
    public int persistenceTime; //减持续时间触发时间
    public int persistenceReduce;//减持续值
}

/// <summary>
/// Runtime copy of a buff table row kept in the player's buffList. buffTime starts at m_PersistTime
/// and AddBuffTime extends it up to m_PersistTime × maxCount; deltaTime and spaceTime both start
/// from m_DeltaTime, and isnegativeBuff is true for any non-zero m_IsNative.
/// </summary>
public class buff
{
    public string buffId;
    public int buffTime;
    public int deltaTime;
    public int spaceTime;
    public int effectParam;
    public int maxCount;
    public int perprotyType;
    public bool isnegativeBuff;

    public buff(BuffTableGenerate buffTable)
    {
        buffId = buffTable.m_key;
        buffTime = (int)buffTable.m_PersistTime;
        deltaTime = (int)buffTable.m_DeltaTime;
        spaceTime = (int)buffTable.m_DeltaTime;
        effectParam = buffTable.m_effectParam1[0];
        maxCount = buffTable.m_WarpNum;
        perprotyType = buffTable.m_EffectType[0];
        isnegativeBuff = Convert.ToBoolean(buffTable.m_IsNative);
    }

}
