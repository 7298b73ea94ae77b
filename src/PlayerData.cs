/*
 * Holds the player's state for one archive: stats, resources, day and season, light and oxygen,
 * equipment, population and NPC fields. Each value is persisted under its own key through
 * RecordManager. The constructor calls LoadData, which reads each value with a default taken from
 * player table row "1", a constant or a literal; SaveData writes the values back under the same
 * keys. Many setters clamp the value and broadcast a UIEventType through GlobalEvent so the UI can
 * refresh, and some broadcast only when the value actually changes. LoadData assigns some backing
 * fields directly, which skips clamping and events, and passes others through setters, which fires
 * them.
 */
using UnityEngine;

public class PlayerData
{
    /// <summary>
    /// The record name is the archive name plus this type's name, fixed in the constructor. Every
    /// load, save and clean call uses it.
    /// </summary>
    private readonly string dataName;

    public bool isFirstComeInGame = true;
    public bool IsAlive = true;
    private int gameTime;
    public GameMode GameMode { get; set; }

    /// <summary>游戏天数</summary>
    public int GameTime
    {
        get
        {
            return gameTime;
        }
        set
        {
            gameTime = value;
            // RefreshDay fires only when the new value is a multiple of 30: 60 and 90 fire it, 61
            // does not, and 0 also qualifies. LoadData writes gameTime directly, so loading never
            // fires it.
            if (gameTime % 30 == 0)
            {
                GlobalEvent.DispatchEvent(UIEventType.RefreshDay);
            }
        }
    }

    private GameDayState currGameDayState;
    private Season currSeason;
    private float gold;
    private float diamond;
    public int MonsterCounterattackTime;
    //死亡原因

    public DiedCause DiedCause;

    //怪物反击时间间隔
    public int MonsterCounterattackIntervalTime;

    //是否反击
    public bool isCounterattack;

    public int NpcRefreshDay = 1;
    public int NativesRefreshDay = 1;
    public bool isActiveTimeBack = false;

    //是否存在原住居邻居
    public bool isHaveNatives = false;
    public int maxDayNormalLandPosCount;
    public int maxNightNormalLandPosCount;
    /// <summary>游戏当前天</summary>
    public GameDayState CurrGameDayState
    {
        get
        {
            return currGameDayState;
        }
        set
        {
            // The event fires only on a real change; assigning the current state again dispatches
            // nothing.
            if (currGameDayState != value)
            {
                currGameDayState = value;
                GlobalEvent.DispatchEvent(UIEventType.RefreshDayState);
            }

        }
    }
    /// <summary>游戏当前季节</summary>
    public Season CurrSeason
    {
        get
        {
            return currSeason;
        }
        set
        {
            // Uses the same change check and the same RefreshDayState event as CurrGameDayState,
            // so day-state and season changes trigger one kind of UI refresh. LoadData writes
            // currSeason directly, so loading a season fires nothing.
            if (currSeason != value)
            {
                currSeason = value;
                GlobalEvent.DispatchEvent(UIEventType.RefreshDayState);
            }

        }

    }
    /// <summary>金币</summary>
    public float Gold
    {
        get
        {
            return gold;
        }
        // Unlike the day state, RefreshGold is dispatched on every assignment, even when the value
        // is unchanged.
        set
        {
            gold = value;
            GlobalEvent.DispatchEvent(UIEventType.RefreshGold);
        }
    }
    /// <summary>钻石</summary>
    public float Diamond
    {
        get
        {
            return diamond;
        }
        // Like Gold, this dispatches on every assignment. LoadData writes the diamond field
        // directly.
        set
        {
            diamond = value;
            GlobalEvent.DispatchEvent(UIEventType.RefreshDiamond);

        }
    }
    /// <summary>玩家表ID</summary>
    public string TableID { get; set; }

    /// <summary>HP上限</summary>
    public int MaxHP { get; set; }
    /// <summary>HP</summary>
    private float hp;
    public float HP
    {
        get
        {
            return hp;
        }
        set
        {
            // The value is clamped into 0..MaxHP, so MaxHP should be set before HP: with MaxHP
            // 100, setting 120 stores 100 and setting -5 stores 0. LoadData assigns hp directly,
            // so a saved value is not clamped and no event is fired.
            if (value > MaxHP)
            {
                value = MaxHP;
            }
            if (value < 0)
            {
                value = 0;
            }
            hp = value;
        }
    }

    /// <summary>DEF基础</summary>
    public int BaseDef;
    /// <summary>
    /// The current DEF is saved and loaded on its own. BaseDef is not saved; LoadData always
    /// refills it from the player table.
    /// </summary>
    private float def;
    /// <summary>DEF</summary>
    public float DEF
    {
        get
        {
            return def;
        }
        set
        {

            def = value;
        }
    }
    /// <summary>ATK基础</summary>
    public int BaseAtk;
    /// <summary>
    /// The current ATK is saved separately from BaseAtk, which LoadData always refills from the
    /// player table.
    /// </summary>
    private float atk;
    /// <summary>ATK</summary>
    public float ATK
    {
        get
        {
            return atk;
        }
        set
        {

            atk = value;
        }
    }
    /// <summary> 免疫力上限 </summary>
    public int MaxImmunity { get; set; }

    private float immunity;
    /// <summary> 免疫力 </summary>
    public float Immunity
    {
        get
        {
            return immunity;
        }
        set
        {
            // Only the upper bound is enforced: with MaxImmunity 50, setting 80 stores 50, while
            // negative values are stored as given. RefreshImmunity fires on every assignment.
            if (value > MaxImmunity)
            {
                value = MaxImmunity;
            }
            immunity = value;
            GlobalEvent.DispatchEvent(UIEventType.RefreshImmunity);

        }
    }

    /// <summary> 饱食度上限 </summary>
    public int MaxHungerValue { get; set; }

    private float hungerValue;
    /// <summary> 饱食度 </summary>
    public float HungerValue
    {
        get
        {
            return hungerValue;
        }
        set
        {
            // Applies the same upper-only clamp as Immunity, against MaxHungerValue, and
            // dispatches RefreshHungerValue on every assignment.
            if (value > MaxHungerValue)
            {
                value = MaxHungerValue;
            }
            hungerValue = value;
            GlobalEvent.DispatchEvent(UIEventType.RefreshHungerValue);

        }
    }
    private string collectionTipsText;

    public string CollectionTipsText
    {
        get
        {
            return collectionTipsText;
        }
        set
        {
            collectionTipsText = value;
            GlobalEvent.DispatchEvent(UIEventType.RefreshCollectionTips);
        }
    }


    /// <summary> 指挥力上限 </summary>
    public int MaxCommandValue { get; set; }

    private int commandValue;
    /// <summary> 指挥力 </summary>
    public int CommandValue
    {
        get
        {
            return commandValue;
        }
        set
        {
            // Applies an upper-only clamp against MaxCommandValue; with a maximum of 0, any
            // positive value becomes 0.
            if (value > MaxCommandValue)
            {
                value = MaxCommandValue;
            }
            commandValue = value;
            GlobalEvent.DispatchEvent(UIEventType.RefreshCommandValue);

        }
    }

    /// <summary>氧气储存上限</summary>
    public float MaxO2 { get; set; }

    /// <summary>已有氧气上限</summary>
    public int MaxHavO2 { get; set; }
    /// <summary>
    /// This public field backs CurO2, so writing it directly skips the lower clamp below.
    /// </summary>
    public int curO2;
    private int o2;
    /// <summary>氧气</summary>
    public int CurO2
    {
        get
        {
            return curO2;
        }
        set
        {
            // Only the lower bound is applied: negative values become 0. Nothing here caps the
            // value against MaxHavO2 or MaxO2.
            if (value < 0)
            {
                value = 0;
            }
            curO2 = value;
        }
    }

    public int O2
    {
        get
        {
            return o2;
        }
        set
        {
            // O2 is stored without any limit, and RefreshO2 fires on every assignment.
            o2 = value;
            GlobalEvent.DispatchEvent(UIEventType.RefreshO2);

        }
    }

    public string CurO2UUID;
    public string CurLightUUID;
    /// <summary>当前装备的防具</summary>
    public Item CurEquipItem;
    /// <summary>当前装备的武器</summary>
    public Item CurWeaponItem;
    /// <summary>人口的上限值</summary>
    public int MaxPopulation { get; set; }
    int population;
    /// <summary>人口</summary>
    public int Population
    {
        get
        {
            return population;
        }
        set
        {
            population = value;
            // Build items are refreshed only while a main window is present; otherwise the value
            // is stored with no refresh. LoadData goes through this setter, so a load also
            // refreshes them when the window exists.
            if (GameManager.Instance.MainUiWindow)
            {
                GameManager.Instance.MainUiWindow.InitBuildItem();

            }
        }
    }

    //建筑接待的贵宾
    private int receiveGuest;
    //今日领取的数量
    public int ReceiveGuest
    {
        get
        {
            return receiveGuest;
        }
        set
        {
            receiveGuest = value;
        }
    }

    /// <summary>闲置人口</summary>
    int idlerNumber;
    public int IdlerNumber
    {
        get
        {
            return idlerNumber;
        }
        set
        {
            // RefreshPeople fires on every assignment, whether or not the value changed.
            idlerNumber = value;
            GlobalEvent.DispatchEvent(UIEventType.RefreshPeople);
        }
    }

    //NPC的BufferID
    public string NPCBuffID;
    //NPC ID
    public string NPCID;

    //NPC时间
    private int npcTime;
    public int NPCTime
    {
        get
        {
            return npcTime;
        }
        set
        {
            // RefreshNPCTime fires only when the value actually changes.
            if (npcTime != value)
            {
                npcTime = value;
                GlobalEvent.DispatchEvent(UIEventType.RefreshNPCTime);

            }
        }
    }


    /// <summary>移动速度</summary>
    public float MoveSpeed { get; set; }

    /// <summary>攻击速度</summary>
    public float ATKSpeed { get; set; }

    /// <summary>攻击距离</summary>
    public int AttackDis { get; set; }

    /// <summary>攻击(附加)</summary>
    public int AttackAddition { get; set; }

    /// <summary>防御(附加)</summary>
    public int DefenseAddition { get; set; }

    public bool IsAtArea()
    {
        bool ret = false;
        // Returns true inside an oxygen range (InO2Range > 0) or while the light still has time
        // left (lightTime > 0). For example, InO2Range 0 with lightTime 3 gives true.
        if(InO2Range > 0 || lightTime>0)
        {
            ret = true;
        }
        return ret;

    }
    /// <summary>氧气范围值</summary>
    int inO2Range;
    public int InO2Range
    {
        get
        {
            return inO2Range;
        }
        set
        {
            // The event fires only on change. LoadData never assigns InO2Range, so it starts at 0
            // on every load.
            if (inO2Range != value)
            {
                inO2Range = value;
                GlobalEvent.DispatchEvent(UIEventType.RefreshPlayerPerproty);

            }
        }
    }
    /// <summary>
    /// This field is loaded from the "curInO2Range" key, while SaveData writes InO2Range under that
    /// same key.
    /// </summary>
    public int curInO2Range;

    public int BroadcastMan;

    public Vector3 MapPos;
    /// <summary>灯光开关</summary>
    bool isOpenLight;
    public bool IsOpenLight
    {
        get
        {
            return isOpenLight;
        }
        set
        {
            // RefreshPlayerLight fires only when the switch actually flips.
            if (isOpenLight != value)
            {
                isOpenLight = value;
                GlobalEvent.DispatchEvent(UIEventType.RefreshPlayerLight);
            }
        }
    }
    
	
    /// <summary>灯光开时间 </summary>
    private int lightTime;
    public int LightTime
    {
        get
        {
            return lightTime;
        }
        set
        {
            // Zero and negative requests both store 0, so LightTime never goes below 0: 5 stores 5
            // and -2 stores 0. No event is dispatched.
            if (lightTime != value)
            {
                if (value > 0)
                {
                    lightTime = value;
                }
                else
                {
                    lightTime = 0;
                }
            }
        }
    }
    public int curReviveEnergy;
    public int curLightTime;
    /// <summary> 战斗值(区域指挥力) </summary>
    private float energyValue;
    public float EnergyValue
    {
        get
        {
            return energyValue;
        }
        set
        {
            // RefreshFightValue fires only when the value changes.
            if (energyValue != value)
            {
                energyValue = value;
                GlobalEvent.DispatchEvent(UIEventType.RefreshFightValue);
            }
        }
    }

    public string man1Key;
    public string man2Key;
    public string native;
    /// <summary>
    /// This is not part of the saved record, so every new instance starts at 5.
    /// </summary>
    public float LightDis = 5;

    public PlayerData()
    {
        // GameManager.Instance must already carry the archive name, because the record name is
        // fixed here and LoadData runs immediately.
        dataName = GameManager.Instance.ArchiveName + this.GetType();
        LoadData();
    }
    public void LoadData()
    {
        // Player table row "1" supplies the fresh-archive defaults and the fixed stats set below,
        // regardless of the TableID that is loaded.
        PlayerTableGenerate playerTable = DataGenerateManager<PlayerTableGenerate>.GetData("1");
        gameTime = RecordManager.GetIntRecord(dataName, "GameTime", 0);
        TableID = RecordManager.GetStringRecord(dataName, "TableID", "1");
        man1Key = RecordManager.GetStringRecord(dataName, "man1Key", string.Empty);
        man2Key = RecordManager.GetStringRecord(dataName, "man2Key", string.Empty);
        MaxHP = RecordManager.GetIntRecord(dataName, "MaxHP", playerTable.m_HP);
        // HP is read directly into its backing field; if nothing is saved, it starts at the
        // table's full HP value.
        hp = RecordManager.GetFloatRecord(dataName, "HP", playerTable.m_HP);
        def = RecordManager.GetFloatRecord(dataName, "DEF", playerTable.m_DEF);
        atk = RecordManager.GetFloatRecord(dataName, "ATK", playerTable.m_ATK);
        MaxImmunity = RecordManager.GetIntRecord(dataName, "MaxImmunity", playerTable.m_MaxImmunity);
        curInO2Range = RecordManager.GetIntRecord(dataName, "curInO2Range", 0);
        immunity = RecordManager.GetFloatRecord(dataName, "Immunity", playerTable.m_MaxImmunity);
        MaxHungerValue = RecordManager.GetIntRecord(dataName, "MaxHungerValue", playerTable.m_feedDegree);
        // The default hunger value is the note of constant Con0030 parsed as an int; int.Parse
        // throws if that note is not numeric.
        hungerValue = RecordManager.GetFloatRecord(dataName, "HungerValue", int.Parse(DataGenerateManager<ConstTableGenerate>.GetData("Con0030").m_Note));
        MaxCommandValue = RecordManager.GetIntRecord(dataName, "MaxCommandValue", playerTable.m_MaxCommandValue);
        commandValue = RecordManager.GetIntRecord(dataName, "CommandValue", 0);
        MaxHavO2 = RecordManager.GetIntRecord(dataName, "MaxHavO2", 0);
        // From O2 through IdlerNumber, values pass through their setters, so loading dispatches
        // their UI events and the CurO2 clamp applies.
        O2 = RecordManager.GetIntRecord(dataName, "O2", 0);
        CurO2 = RecordManager.GetIntRecord(dataName, "CurO2", 0);
        MaxPopulation = RecordManager.GetIntRecord(dataName, "MaxPopulation", 0);
        Population = RecordManager.GetIntRecord(dataName, "Population", 0);
        IdlerNumber = RecordManager.GetIntRecord(dataName, "IdlerNumber", 0);
        NpcRefreshDay = RecordManager.GetIntRecord(dataName, "NpcRefreshDay", 1);
        NativesRefreshDay = RecordManager.GetIntRecord(dataName, "NativesRefreshDay", 1);
        BroadcastMan = RecordManager.GetIntRecord(dataName, "BroadcastMan", 0);
        // This goes through the setter, so RefreshDayState fires on load only if the saved state
        // differs from the field's initial enum value.
        CurrGameDayState = RecordManager.GetTRecord(dataName, "GameDayState", GameDayState.Day);
        DiedCause = RecordManager.GetTRecord(dataName, "DiedCause", DiedCause.Normal);
        currSeason = RecordManager.GetTRecord(dataName, "Season", Season.Monsoon);
        // The default is the field's own current value, which is 0 on a new instance. CurO2UUID
        // and IsOpenLight below follow the same pattern, falling back to null and false.
        curReviveEnergy = RecordManager.GetIntRecord(dataName, "curReviveEnergy", curReviveEnergy);
        LightTime = RecordManager.GetTRecord(dataName, "LightTime", 0);
        curLightTime = RecordManager.GetTRecord(dataName, "curLightTime", 0);
        CurLightUUID = RecordManager.GetStringRecord(dataName, "CurLightUUID", string.Empty);
        IsOpenLight = RecordManager.GetBoolRecord(dataName, "IsOpenLight", IsOpenLight);
        EnergyValue = RecordManager.GetTRecord(dataName, "EnergyValue", 0);
        // A new Item is used when nothing is saved for either slot.
        CurEquipItem = RecordManager.GetTRecord(dataName, "CurEquipItem", new Item());
        CurWeaponItem = RecordManager.GetTRecord(dataName, "CurWeaponItem", new Item());
        // A fresh archive places the player at (0, 0, -2).
        MapPos = RecordManager.GetVector3Record(dataName, "MapPos", new Vector3(0, 0, -2));
        CurO2UUID = RecordManager.GetStringRecord(dataName, "CurO2UUID", CurO2UUID);
        ReceiveGuest = RecordManager.GetIntRecord(dataName, "ReceiveGuest", 0);
        NPCID = RecordManager.GetStringRecord(dataName, "NPCID", string.Empty);
        NPCBuffID = RecordManager.GetStringRecord(dataName, "NPCBuffID", string.Empty);
        NPCTime = RecordManager.GetIntRecord(dataName, "NPCTime", 0);
        // Gold and diamond are written to their fields directly, so loading them dispatches no
        // refresh events.
        gold = RecordManager.GetIntRecord(dataName, "Gold", 0);
        diamond = RecordManager.GetIntRecord(dataName, "Diamond", 0);

        isFirstComeInGame = RecordManager.GetBoolRecord(dataName, "isFirstComeInGame", true);
        isActiveTimeBack = RecordManager.GetBoolRecord(dataName, "isActiveTimeBack", false);
        isHaveNatives = RecordManager.GetBoolRecord(dataName, "isHaveNatives", false);
        maxDayNormalLandPosCount = RecordManager.GetIntRecord(dataName, "maxDayNormalLandPosCount", 0);
        maxNightNormalLandPosCount = RecordManager.GetIntRecord(dataName, "maxNightNormalLandPosCount", 0);
        // Speeds, attack distance, base stats and MaxO2 are never saved; each load takes them from
        // the player table.
        MoveSpeed = playerTable.m_moveSpeed;
        ATKSpeed = playerTable.m_ATKSpeed;
        AttackDis = playerTable.m_AttackDis;

        BaseAtk = playerTable.m_ATK;
        BaseDef = playerTable.m_DEF;
        MaxO2 = playerTable.m_MaxO2;

        // The mode is taken from GameManager's string on each load and is not saved: exactly
        // "Story" selects Story, and anything else selects Survival.
        if (GameManager.Instance.GameMode == "Story")
            GameMode = GameMode.Story;
        else
            GameMode = GameMode.Survival;



        // If an equipped item has persistence 0 or less but still has a goodsId, its table
        // properties are applied to the backpack. The equipment table id is the text before the
        // first underscore of goodsId. GameManager.Instance.BackpackData must already exist at
        // this point.
        if (CurEquipItem.persistence <= 0 && CurEquipItem.goodsId != null)
        {
            RefPerproty(CurEquipItem.goodsId.Split('_')[0]);
        }
        if (CurWeaponItem.persistence <= 0 && CurWeaponItem.goodsId != null)
        {
            RefPerproty(CurWeaponItem.goodsId.Split('_')[0]);
        }

    }
    /// <summary>
    /// Adds each m_BaseType[i] with the value int.Parse(m_BaseNum[i]), so m_BaseNum must be at
    /// least as long as m_BaseType. For example, types [a, b] with nums ["3", "5"] add 3 to a and 5
    /// to b.
    /// </summary>
    void RefPerproty(string id)
    {
        EquipTableGenerate temp = DataGenerateManager<EquipTableGenerate>.GetData(id);
        for (int i = 0; i < temp.m_BaseType.Length; i++)
        {
            GameManager.Instance.BackpackData.AddPerproty(temp.m_BaseType[i], int.Parse(temp.m_BaseNum[i]));
        }
    }
    public void SaveData()
    {
        // Writes under the same keys LoadData reads. If a key is renamed in only one of the two
        // methods, the next load silently falls back to its default.
        RecordManager.SaveRecord(dataName, "GameTime", gameTime);
        RecordManager.SaveRecord(dataName, "TableID", TableID);
        RecordManager.SaveRecord(dataName, "MaxHP", MaxHP);
        RecordManager.SaveRecord(dataName, "HP", hp);
        RecordManager.SaveRecord(dataName, "DEF", def);
        RecordManager.SaveRecord(dataName, "ATK", atk);
        RecordManager.SaveRecord(dataName, "MaxImmunity", MaxImmunity);
        RecordManager.SaveRecord(dataName, "Immunity", immunity);
        RecordManager.SaveRecord(dataName, "MaxHungerValue", MaxHungerValue);
        RecordManager.SaveRecord(dataName, "HungerValue", hungerValue);
        RecordManager.SaveRecord(dataName, "MaxCommandValue", MaxCommandValue);
        RecordManager.SaveRecord(dataName, "CommandValue", commandValue);
        RecordManager.SaveRecord(dataName, "curReviveEnergy", curReviveEnergy);
        RecordManager.SaveRecord(dataName, "MaxHavO2", MaxHavO2);
        RecordManager.SaveRecord(dataName, "O2", O2);
        RecordManager.SaveRecord(dataName, "CurO2", CurO2);
        RecordManager.SaveRecord(dataName, "MaxPopulation", MaxPopulation);
        RecordManager.SaveRecord(dataName, "Population", population);
        RecordManager.SaveRecord(dataName, "IdlerNumber", IdlerNumber);
        RecordManager.SaveRecord(dataName, "GameDayState", currGameDayState);
        RecordManager.SaveRecord(dataName, "Season", currSeason);
        RecordManager.SaveRecord(dataName, "LightTime", LightTime);
        RecordManager.SaveRecord(dataName, "curLightTime", curLightTime);
        RecordManager.SaveRecord(dataName, "IsOpenLight", isOpenLight);
        RecordManager.SaveRecord(dataName, "EnergyValue", EnergyValue);
        RecordManager.SaveRecord(dataName, "MapPos", MapPos);
        RecordManager.SaveRecord(dataName, "CurO2UUID", CurO2UUID);
        RecordManager.SaveRecord(dataName, "CurLightUUID", CurLightUUID);
        RecordManager.SaveRecord(dataName, "NpcRefreshDay", NpcRefreshDay);
        RecordManager.SaveRecord(dataName, "NativesRefreshDay", NativesRefreshDay);
        RecordManager.SaveRecord(dataName, "BroadcastMan", BroadcastMan);
        RecordManager.SaveRecord(dataName, "CurEquipItem", CurEquipItem);
        RecordManager.SaveRecord(dataName, "CurWeaponItem", CurWeaponItem);
        RecordManager.SaveRecord(dataName, "ReceiveGuest", ReceiveGuest);
        RecordManager.SaveRecord(dataName, "DiedCause", DiedCause);
        RecordManager.SaveRecord(dataName, "man1Key", man1Key);
        RecordManager.SaveRecord(dataName, "man2Key", man2Key);
        RecordManager.SaveRecord(dataName, "curInO2Range", InO2Range);
        RecordManager.SaveRecord(dataName, "NPCID", NPCID);
        RecordManager.SaveRecord(dataName, "NPCBuffID", NPCBuffID);
        RecordManager.SaveRecord(dataName, "NPCTime", NPCTime);
        RecordManager.SaveRecord(dataName, "Gold", Gold);
        RecordManager.SaveRecord(dataName, "Diamond", Diamond);
        RecordManager.SaveRecord(dataName, "isFirstComeInGame", isFirstComeInGame);
        RecordManager.SaveRecord(dataName, "isActiveTimeBack", isActiveTimeBack);
        RecordManager.SaveRecord(dataName, "isHaveNatives", isHaveNatives);
        RecordManager.SaveRecord(dataName, "maxDayNormalLandPosCount", maxDayNormalLandPosCount);
        RecordManager.SaveRecord(dataName, "maxNightNormalLandPosCount", maxNightNormalLandPosCount);
    }
    /// <summary>清除数据</summary>
    public void CleanRecord()
    {
        // Only the stored record is removed; in-memory fields keep their values until LoadData
        // runs again.
        RecordManager.CleanRecord(dataName);
    }
}
