/*
 * Runs one game session as a scene singleton that owns every per-save data object, spawns the
 * world's objects and drives two timed loops over the saved state. LoadInitData builds fresh data
 * objects and starts the loops. StartClear stops both loops, destroys what the last session
 * created and reloads the death-record and archive-name data. StartGame then fetches the spawn
 * pools, creates the parent objects and reads DeathRecordData, so that object must already exist.
 * The spawn methods hang their objects under those parents, and the Objs list lets StartClear
 * destroy the parents together with their children. BuildWorking applies building consumption and
 * output every 8 seconds. SelfMotioCooking advances auto-cooking every second. Both loops do their
 * work only while Begin is true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;
using System.Linq;
using System;
using fastJSON;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ThinkingAnalytics;
using DG.Tweening;
using Thinking;
using Actions;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Backing field for Instance; the getter fills it with a scene search the first time it is
    /// read while still null.
    /// </summary>
    private static GameManager instance;
    [HideInInspector]
    public VivoSDK VivoSDK;
    [HideInInspector]
    public Text VivoText;
    [HideInInspector]
    public int VivoProb = 3;
    [HideInInspector]
    public int VideoTime;
    [HideInInspector]
    public bool IsPlayVideo;
    [HideInInspector]
    public ADVideoMode ADVideoMode;

    [HideInInspector]
    public string InitEnd = string.Empty;
    [HideInInspector]
    public bool IsFirst;


    public Light[] DirectionalLight;
    public GameObject RainyParticle;

    public bool IsOpenArchiveWindow;
    [HideInInspector]
    public string ArchiveName;
    [HideInInspector]
    public string GameModeName;
    [HideInInspector]
    public string GameMode;
    [HideInInspector]
    public Vector3 BuildOldPos;
    [HideInInspector]
    public bool IsPlace;
    [HideInInspector]
    public BuildInfo Buildinfo;
    [HideInInspector]
    public GameObject BuildTipsParent;

    [HideInInspector]
    public WindowType WindowType;
    /// <summary>
    /// Both coroutines check this flag on every pass. Setting it false pauses production, the
    /// oxygen drain and cooking without stopping the coroutines, and BuildWorking still sends the
    /// HP warning events while paused.
    /// </summary>
    [HideInInspector]
    public bool Begin { get; set; } = true;

    #region 战斗环节的数据
    [HideInInspector]
    public List<GameObject> PlayerPaoPaos = new List<GameObject>();
    [HideInInspector]
    public List<AudioSource> SpecialAudioSource = new List<AudioSource>();
    /// <summary>
    /// Holds inactive "Feng" objects for CreateFeng to reuse. StartGame fills it with 3 only when
    /// it is empty, and CreateFeng takes from index 0 and removes what it takes.
    /// </summary>
    [HideInInspector]
    public List<GameObject> SpecialPool = new List<GameObject>();
    /// <summary>
    /// Never assigned in this class. ShowO2range and HideO2range iterate it, so a list must be set
    /// before either runs.
    /// </summary>
    [HideInInspector]
    public List<GameObject> O2Builds;
    #endregion
    /// <summary>
    /// Root objects created for the current session: the six parents from StartGame and the player.
    /// StartClear destroys every one, which also destroys everything parented under them.
    /// </summary>
    List<GameObject> Objs = new List<GameObject>();
    [HideInInspector]
    public Player player;
    [HideInInspector]
    public FightLand fightLand;
    [HideInInspector]
    public ETCJoystick Joystick;
    [HideInInspector]
    public GameObject JoystickObj;
    [HideInInspector]
    public MainUiWindow MainUiWindow;
    [HideInInspector]
    public Camera UICamera;
    GameObject gridParent;
    public GameObject buildParent, waterParent;
    GameObject itemParent, specialParent;
    public GameObject collectionParent;
    public GameObject mantisParent;
    [HideInInspector]
    public GameObject aboriginalNativesParent;
    public bool IsResidentStation;
    /// <summary>
    /// These wait objects are kept and reused so the loops allocate no new wait each pass.
    /// SelfMotioCooking waits on delay (1 s) and BuildWorking waits on WaitFor (8 s).
    /// </summary>
    public WaitForSeconds delay = new WaitForSeconds(1);
    public WaitForSeconds WaitFor = new WaitForSeconds(8);
    /// <summary>
    /// Looked up by pool name in StartGame; CreateMonster and CreateCollectionItem spawn from them,
    /// so StartGame must run before either.
    /// </summary>
    private SpawnPool pool_Collection, pool_Monster;
    public bool isHalloween;
    GameObject renwu3Obj;
    /// <summary>
    /// Passed to CollectionItem.InitItemInfo for every spawned collection item.
    /// </summary>
    public UnityEngine.U2D.SpriteAtlas ResCollectionAtlas;
    /// <summary>
    /// Building sprites are looked up in this atlas by each building's model name.
    /// </summary>
    public UnityEngine.U2D.SpriteAtlas ResBuildAtlas;
    /// <summary>
    /// 正常材质
    /// </summary>
    public Material ZhengChangMaterial;
    /// <summary>
    /// 虚化材质
    /// </summary>
    public Material XuHuaMaterial;

    /// <summary>
    /// Lazy singleton accessor. The setter lets another object replace the cached instance
    /// directly.
    /// </summary>
    public static GameManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<GameManager>();
            }
            return instance;
        }
        set
        {
            instance = value;
        }
    }
    [HideInInspector]
    public PlayerData PlayerData { get; set; }
    [HideInInspector]
    public MonsterData MonsterData { get; set; }
    [HideInInspector]
    public MapData MapData { get; set; }
    [HideInInspector]
    public BuildData BuildData { get; set; }
    [HideInInspector]
    public AirShipData AirShipData { get; set; }
    [HideInInspector]
    public WarehouseData WarehouseData { get; set; }
    [HideInInspector]
    public BackpackData BackpackData { get; set; }
    [HideInInspector]
    public CookData CookData { get; set; }
    [HideInInspector]
    public CollectionData CollectionData { get; set; }
    [HideInInspector]
    public ScienceData ScienceData { get; set; }
    [HideInInspector]
    public BuildListData BuildListData { get; set; }
    [HideInInspector]
    public FightData FightData { get; set; }
    [HideInInspector]
    public GoodsData GoodsData { get; set; }
    [HideInInspector]
    public SpecialResourceData SpecialResourceData { get; set; }
    [HideInInspector]
    public DeathRecordData DeathRecordData { get; set; }
    [HideInInspector]
    public ArchiveNameData ArchiveNameData { get; set; }
    [HideInInspector]
    public GuideData GuideData { get; set; }
    [HideInInspector]
    public ManData ManData { get; set; }
    [HideInInspector]
    public GameBuffData BuffData { get; set; }
    [HideInInspector]
    public TimeBackData timebackData { get; set; }

    //基地水
    [HideInInspector]
    public WaterData waterData { get; set; }
    [HideInInspector]
    public ShopData shopData { get; set; }

    //盲盒
    [HideInInspector]
    public BoxData boxData { get; set; }

    [HideInInspector]
    public GameObject CurrBuild { get; set; }
    [HideInInspector]
    public bool IsBuildMove { get; set; }

    /// <summary>
    /// Keyed icon entries whose GameObjects StartClear destroys before it empties the dictionary.
    /// </summary>
    [HideInInspector]
    public Dictionary<string, BuildIconDrag> BuildList = new Dictionary<string, BuildIconDrag>();
    /// <summary>
    /// Prepares the scene for a session. It fetches the "Collection" and "Monster" pools, creates
    /// fresh parent objects and finds UICamera and FightLand by object name. Each Find must
    /// succeed, or the GetComponent call that follows throws.
    /// </summary>
    public void StartGame()
    {
        pool_Collection = PoolManager.Pools["Collection"];
        pool_Monster = PoolManager.Pools["Monster"];
        gridParent = new GameObject("GridParent");
        Objs.Add(gridParent);
        buildParent = new GameObject("BuildParent");
        // Only the building parent carries a Build component; the other parents are plain empty
        // objects.
        buildParent.AddComponent<Build>();
        Objs.Add(buildParent);
        waterParent = new GameObject("WaterParent");
        Objs.Add(waterParent);
        itemParent = new GameObject("ItemParent");
        Objs.Add(itemParent);
        aboriginalNativesParent = new GameObject("AboriginalNativesParent");
        Objs.Add(aboriginalNativesParent);
        specialParent = new GameObject("SpecialParent");
        Objs.Add(specialParent);
        IsBuildMove = false;
        UICamera = GameObject.Find("UICamera").GetComponent<Camera>();
        fightLand = GameObject.Find("FightLand").GetComponent<FightLand>();
        // While the guide is unfinished, collection items and mantises stay hidden by switching
        // off their parents. CreateMonster and CreateCollectionItem still spawn under them,
        // because they only check that the parent exists.
        if (!DeathRecordData.IsGuideOver)
        {
            collectionParent.SetActive(false);
            mantisParent.SetActive(false);
        }
        // The count check stops repeat calls from growing the pool past 3 when StartClear has not
        // emptied it in between.
        if (SpecialPool.Count == 0)
        {
            for (int i = 0; i < 3; i++)
            {
                GameObject go = GameObjectManager.CreateGameObject("Feng", specialParent);
                go.SetActive(false);
                SpecialPool.Add(go);
            }
        }
    }


    /// <summary>
    /// StopCoroutine with a string only stops coroutines started with the matching string overload,
    /// which is how LoadInitData starts both loops. Stopping them first keeps them from touching
    /// data while it is replaced.
    /// </summary>
    public void StartClear()
    {
        StopCoroutine("BuildWorking");
        StopCoroutine("SelfMotioCooking");
        PlayerPaoPaos.Clear();
        SpecialAudioSource.Clear();
        SpecialPool.Clear();

        // Unity's overloaded bool test skips entries whose GameObject has already been destroyed.
        foreach (var item in BuildList)
        {
            if (item.Value.gameObject)
            {
                Destroy(item.Value.gameObject);
            }
        }
        BuildList.Clear();
        // Destroying a parent also destroys its children, so buildings, items, natives and grid
        // tiles under these parents go with it.
        foreach (var item in Objs)
        {
            if (item)
            {
                Destroy(item);
            }
        }
        Objs.Clear();
        player = null;
        // The tutorial collection item cached by CreateCollectionItem is switched off and
        // forgotten, so the next session starts with no reference to it.
        if (renwu3Obj)
        {
            renwu3Obj.SetActive(false);
            renwu3Obj = null;
        }

        // Unlike the data objects in LoadInitData, these two carry over across sessions. They are
        // reloaded in place when they exist and created otherwise, so StartGame and SaveData find
        // them non-null.
        if(DeathRecordData != null)
        {
            DeathRecordData.LoadData();
        }
        else
        {
            DeathRecordData = new DeathRecordData();
        }

        if(ArchiveNameData != null)
        {
            ArchiveNameData.LoadData();
        }
        else
        {
            ArchiveNameData = new ArchiveNameData();
        }
    }
    /// <summary>
    /// Replaces every per-save data object except DeathRecordData and ArchiveNameData, then starts
    /// both loops by name. Each call starts another copy of each loop, so StartClear must stop them
    /// before this runs again.
    /// </summary>
    public void LoadInitData()
    {
        GuideData = new GuideData();
        PlayerData = new PlayerData();
        GoodsData = new GoodsData();
        BuffData = new GameBuffData();
        timebackData = new TimeBackData();
        AirShipData = new AirShipData();
        SpecialResourceData = new SpecialResourceData();
        BuildListData = new BuildListData();
        FightData = new FightData();
        WarehouseData = new WarehouseData();
        MapData = new MapData();
        BackpackData = new BackpackData();
        CookData = new CookData();
        CollectionData = new CollectionData();
        ScienceData = new ScienceData();
        MonsterData = new MonsterData();
        BuildData = new BuildData();
        ManData = new ManData();
        waterData = new WaterData();
        shopData = new ShopData();
        boxData = new BoxData();
        StartCoroutine("BuildWorking");
        StartCoroutine("SelfMotioCooking");
    }
    /// <summary>
    /// Writes each data object in turn. Every one must be non-null, so LoadInitData and StartClear
    /// must both have run. The archive-name list is written through SaveRecord instead of SaveData.
    /// </summary>
    public void SaveData()
    {
        GoodsData.SaveData();
        ManData.SaveData();
        BuffData.SaveData();
        SpecialResourceData.SaveData();
        PlayerData.SaveData();
        timebackData.SaveData();
        MapData.SaveData();
        BuildData.SaveData();
        AirShipData.SaveData();
        WarehouseData.SaveData();
        BackpackData.SaveData();
        CookData.SaveData();
        CollectionData.SaveData();
        ScienceData.SaveData();
        BuildListData.SaveData();
        MonsterData.SaveData();
        GuideData.SaveData();
        ArchiveNameData.SaveRecord();
        waterData.SaveData();
        shopData.SaveData();
        boxData.SaveData();
    }

    /// <summary>
    /// 清除存档
    /// </summary>
    public void CleanRecord()
    {
        if(ArchiveNameData.ArchiveNames.Contains(ArchiveName))
        {
            ArchiveNameData.ArchiveNames.Remove(ArchiveName);
        }

        GuideData.CleanRecord();
        ArchiveNameData.SaveRecord();
        MapData.CleanRecord();
        waterData.CleanRecord();
        GoodsData.CleanRecord();
        timebackData.CleanRecord();
        ManData.CleanRecord();
        BuffData.CleanRecord();
        BuildData.CleanRecord();
        shopData.CleanRecord();
        PlayerData.CleanRecord();
        BackpackData.CleanRecord();
        WarehouseData.CleanRecord();
        CookData.CleanRecord();
        AirShipData.CleanRecord();
        CollectionData.CleanRecord();
        ScienceData.CleanRecord();
        BuildListData.CleanRecord();
        SpecialResourceData.CleanRecord();
        MonsterData.CleanRecord();
        boxData.CleanRecord();
        PlayerPrefs.SetString(GameModeName, "None");
        PlayerPrefs.SetInt(ArchiveName, -1);
    }

    /// <summary>
    /// Spawns the player at the position stored in PlayerData and keeps it in player, which
    /// ShowGrid and CreateFeng read. Adding it to Objs lets StartClear destroy it.
    /// </summary>
    public void CreatePlayer()
    {
        Vector3 testPos = PlayerData.MapPos;
        GameObject go = GameObjectManager.CreateGameObject("Player", null);
        go.tag = "Player";
        player = go.GetComponent<Player>();
        go.transform.position = testPos;
        Objs.Add(go);
    }
    [HideInInspector]
    public Dictionary<string, Engonus> EngonusDic = new Dictionary<string, Engonus>();
    /// <summary>
    /// Creates two Engonus walkers that share one guide row and guide data. They start at x = -20
    /// (z = 5 and z = -1) with end points near the origin, and Lai is called only after every field
    /// is set. They are not added to Objs, so StartClear does not destroy them.
    /// </summary>
    public void CreateEngonus(ListGuildGenerate ListGuide, FGuideData fGuide)
    {
        EngonusDic.Clear();
        GameObject engonusObj = GameObjectManager.CreateGameObject("Engonus", null);
        engonusObj.transform.position = new Vector3(-20, 0, 5);
        Engonus engonus = engonusObj.GetComponent<Engonus>();
        engonus.StartPos = engonusObj.transform.position;
        engonus.EndPos = new Vector3(-2f, 0f, -2f);
        engonus.ListGuide = ListGuide;
        engonus.fGuide = fGuide;
        engonus.Lai();
        // Dictionary.Add throws on a repeated key; clearing at the top of the method lets it run
        // more than once.
        EngonusDic.Add("土著A", engonus);


        GameObject engonusObj1 = GameObjectManager.CreateGameObject("Engonus", null);
        engonusObj1.transform.position = new Vector3(-20, 0, -1);
        Engonus engonus1 = engonusObj1.GetComponent<Engonus>();
        engonus1.StartPos = engonusObj1.transform.position;
        engonus1.EndPos = new Vector3(-3f, 0f, -3f);
        engonus1.ListGuide = ListGuide;
        engonus1.fGuide = fGuide;
        engonus1.Lai();
        EngonusDic.Add("土著B", engonus1);
    }

    /// <summary>
    /// 将螳螂信息加载在本地
    /// </summary>
    /// <param name="MonsterId"></param>
    /// <param name="testPos"></param>
    /// <param name="UUID"></param>
    public void CreateMonster(string MonsterId, Vector3 testPos, string UUID = null, Dictionary<string, Monster> Monsters = null, MonsterState monsterState = MonsterState.Patrol, string landId = "Land10000")
    {
        // Returns quietly when there is no mantis parent, for example before StartGame has created
        // the scene parents.
        if (!mantisParent)
        {
            return;
        }
        MonsterTableGenerate itemData = DataGenerateManager<MonsterTableGenerate>.GetData(MonsterId);
        Transform trm = pool_Monster.Spawn(itemData.m_PrefabName);
        trm.transform.position = testPos;
        trm.name = itemData.m_PrefabName;
        // UUID "1" marks a special monster: it goes under itemParent instead of mantisParent and
        // is not given a parsed UUID.
        if (UUID == "1")
        {
            trm.parent = itemParent.transform;
        }
        else
        {
            trm.parent = mantisParent.transform;
        }
        Monster monster = trm.gameObject.GetComponent<Monster>();
        monster.enabled = true;
        if (UUID != "1")
        {
            // Convert.ToInt64 turns the default null into 0 and throws FormatException on
            // non-numeric text, so "12345" becomes 12345L and a missing UUID becomes 0.
            monster.UUID = Convert.ToInt64(UUID);
        }
        monster.m_nMonsterID = MonsterId;
        monster.Init();
        // State and land ID are assigned after Init, so these arguments are what the monster holds
        // when the method returns.
        monster.currentState = monsterState;
        monster.m_LandID = landId;
        // The key is the monster's UUID as text. Dictionary.Add throws if that key is already in
        // the caller's dictionary, and for UUID "1" the key is whatever UUID the pooled monster
        // already held.
        Monsters?.Add(monster.UUID.ToString(), monster);
    }

    /// <summary>
    /// 部落原始人创建方法1
    /// </summary>
    /// <param name="key"></param>
    /// <param name="testPos"></param>
    /// <param name="WanderType"></param>
    public void CreateAboriginal(string key, Vector3 testPos, int WanderType = 0)
    {
        if (!aboriginalNativesParent)
        {
            return;
        }

        NPCTableGenerate itemData = DataGenerateManager<NPCTableGenerate>.GetData(key);
        GameObjectManager.CreateGameObjectByPoolAsync(itemData.m_Preform, (obj) =>
        {
            obj.transform.position = testPos;
            AboriginalNatives aboriginal = obj.AddComponent<AboriginalNatives>();
            aboriginal.key = key;
        }, aboriginalNativesParent);

    }

    /// <summary>
    /// 部落原始人创建方法2
    /// </summary>
    /// <param name="testPos"></param>
    public void CreateAboriginal(Vector3 testPos)
    {
        if (!aboriginalNativesParent)
        {
            return;
        }

        string result = PlayerData.native == "ANP100030" ? "Camp-natives" : "Camp-natives1";

        if (PlayerData.native == null)
        {
            // Integer Random.Range excludes its upper bound, so this yields 0 or 1.
            result = UnityEngine.Random.Range(0, 2) == 0 ? "Camp-natives" : "Camp-natives1";
        }
        else
        {
            result = PlayerData.native == "ANP100030" ? "Camp-natives" : "Camp-natives1";
        }


        GameObjectManager.CreateGameObjectByPoolAsync(result, (obj) =>
        {
            obj.transform.position = testPos;
            AboriginalNatives aboriginal = obj.AddComponent<AboriginalNatives>();
        }, aboriginalNativesParent);

    }

    /// <summary>
    /// 创建采集物
    /// </summary>
    /// <param name="info"></param>
    /// <param name="collections"></param>
    public void CreateCollectionItem(CollectionInfo info, Dictionary<string, CollectionItem> collections = null)
    {
        if (!collectionParent)
        {
            return;
        }

        CollectionTableGenerate itemData = DataGenerateManager<CollectionTableGenerate>.GetData(info.ItemId);
        Transform transColl = pool_Collection.Spawn(itemData.m_SourcesCol);

        if (info.UUID == "1")
        {
            // The window callback captures transColl, so the hint points at this spawned instance
            // even if the window opens later.
            UIManager.OpenUIWindow("HintCollectionWindow", (UI, objs) =>
            {
                HintCollectionWindow h = UI as HintCollectionWindow;
                if (h)
                {
                    h.TipsObj = transColl.Find("Tips").gameObject;
                    h.OnOpen();
                }
            });
            renwu3Obj = transColl.gameObject;

            transColl.parent = itemParent.transform;
        }
        transColl.GetComponent<CollectionItem>().InitItemInfo(info, ResCollectionAtlas);
        transColl.transform.position = info.Pos;
        // Table type 2 is turned 90 degrees about X; every other type is tilted 45 degrees.
        if (itemData.m_Type != 2)
            transColl.localEulerAngles = new Vector3(45, 0, 0);
        else
            transColl.localEulerAngles = new Vector3(90, 0, 0);

        if (info.UUID != "1")
            transColl.transform.parent = collectionParent.transform;

        // Items are registered only when the UUID is new, so a repeated UUID leaves the first
        // entry in place.
        if (collections != null)
        {
            if (!collections.ContainsKey(info.UUID))
            {
                collections.Add(info.UUID, transColl.GetComponent<CollectionItem>());
            }
        }
    }

    /// <summary>
    /// 生成物品方法
    /// </summary>
    /// <param name="itemId">物品ID</param>
    /// <param name="testPos">生成位置</param>
    /// <param name="count">物品数量</param>
    public void CreateItem(string itemId, Vector3 testPos, int count = 1)
    {
        if (!itemParent) //如果spawnItems没有赋值给他
        {
            return;
        }

        GameObjectManager.CreateGameObjectByPoolAsync("TestItem", (obj) =>
        {
            long id = IdGenerater.GenerateId();
            obj.GetComponent<ItemInfo>().UUID = id;
            obj.name = id.ToString();
            obj.GetComponent<ItemInfo>().InitItemInfo(itemId, count);
            // Only this item ID has its scale reset to one; every other item keeps the pooled
            // prefab's scale.
            if (itemId == "Amg401000")
                obj.transform.localScale = Vector3.one;
            obj.transform.position = testPos;
        }, itemParent);

    }
    /// <summary>
    /// 创建建筑列表里的建筑
    /// </summary>
    /// <param name="buildId"></param>
    /// <param name="IsInit"></param>
    public void CreateBuildFromShop(string buildId, bool IsInit = false, FBuildData buildData = null)
    {
        if (!buildParent || buildId == null)
        {
            return;
        }

        BuildTableGenerate buildTable = DataGenerateManager<BuildTableGenerate>.GetData(buildId);
        if (!IsInit)
        {
            // Runs before the new building exists, so only the buildings already on the map are
            // ghosted, while the one being placed keeps its normal material.
            BuildSetXuHuaMaterial();
            GameObject go = GameObjectManager.CreateGameObject(buildTable.m_ModelName, buildParent);
            go.tag = "Build";
            go.GetComponent<SpriteRenderer>().sprite = ResBuildAtlas.GetSprite(buildTable.m_ModelName);
            BuildInfo info = go.GetComponent<BuildInfo>();
            info.BuildID = buildId;
            info.RangeCode.IsChecked = true;
            info.BuildTable = buildTable;
            info.UUID = IdGenerater.GenerateId();
            info.Station = 0;
            info.ObstacleObj.SetActive(false);
            info.IsNew = true;
            info.PitchOn(true);
            // Table type 3 buildings begin with RangeCode.IsLayDown false.
            if (buildTable.m_Type == 3)
            {
                info.RangeCode.IsLayDown = false;
            }
            // A kinematic rigidbody with no gravity lets the moving building report physics
            // contacts without being pushed or falling.
            Rigidbody rb = go.AddComponent<Rigidbody>();
            rb.useGravity = false;
            rb.isKinematic = true;
            // IsBuildMove, CurrBuild and Buildinfo together mark the building now being dragged
            // for placement.
            IsBuildMove = true;
            CurrBuild = go;
            Buildinfo = info;
            GlobalEvent.DispatchEvent(UIEventType.HideBuildScrollView);
            UIManager.OpenUIWindow<PlaceWindow>();
            // ShowGrid reads player.transform, so a player must already exist when placement
            // starts.
            ShowGrid();
            go.name = info.UUID.ToString();
        }
        else
        {
            GameObjectManager.CreateGameObjectByPoolAsync(buildTable.m_ModelName, (obj) =>
            {
                obj.tag = "Build";
                // This one building key uses a sprite name that differs from its model name.
                if(buildTable.m_key == "Arc100012")
                    obj.GetComponent<SpriteRenderer>().sprite = ResBuildAtlas.GetSprite("ARC1000121");
                else
                    obj.GetComponent<SpriteRenderer>().sprite = ResBuildAtlas.GetSprite(buildTable.m_ModelName);
                BuildInfo info = obj.GetComponent<BuildInfo>();
                info.BuildID = buildId;
                info.RangeCode.IsChecked = true;
                info.BuildTable = buildTable;
                if (info.O2Obj)
                {
                    info.O2Obj.GetComponent<BoxCollider>().enabled = true;
                }
                info.BuildData = buildData;
                // Reusing the saved UUID keeps the building's identity across loads, and BuildData
                // indexes it under that same UUID.
                info.UUID = buildData.UUID;//这个是 建筑ID
                info.OldO2UUID = buildData.OldO2UUID;
                info.Station = buildData.Station;
                info.IsNew = false;
                obj.transform.position = buildData.Pos;
                info.PitchOn(false);
                BuildData.AndBuildInfo(buildData.UUID.ToString(), info);//这个是 建筑ID
                obj.name = info.UUID.ToString();
                Buildinfo = info;
            }, buildParent);
        }
    }

    /// <summary>
    /// 水源生成代码
    /// </summary>
    /// <param name="waterItem"></param>
    public GameObject CreateBuildFromShop(WaterItem waterItem = null, int index = 0)
    {
        if (!waterParent)
        {
            return null;
        }

        GameObject WaterAir = GameObjectManager.CreateGameObject("WaterAir", waterParent);
        WaterAir.GetComponent<WaterAir>().Init(waterItem);
        WaterAir.name = waterItem.UUID.ToString();
        return WaterAir;
    }
    /// <summary>
    /// 将地图建筑立绘设置为虚化材质
    /// </summary>
    public void BuildSetXuHuaMaterial()
    {
        foreach (Transform trans in buildParent.transform)
        {
            SpriteRenderer sr = trans.GetComponent<SpriteRenderer>();
            if (sr)
            {
                sr.material = XuHuaMaterial;
            }

            Transform skeleton = trans.Find("Animation");
            if (skeleton)
            {
                // An "Animation" child is assumed to carry a SkeletonAnimation; one without it
                // would throw here.
                skeleton.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.A = 95f / 255f;
            }

            BuildInfo info = trans.GetComponent<BuildInfo>();
            if (info)
            {
                info.RangeCode.IsChecked = false;
            }

            Rigidbody rb = trans.GetComponent<Rigidbody>();
            if (!rb)
            {
                rb = trans.gameObject.AddComponent<Rigidbody>();
            }
            rb.useGravity = false;
            rb.isKinematic = true;
        }
    }
    /// <summary>
    /// 将地图建筑立绘设置为正常材质
    /// </summary>
    public void BuildSetZhengChangMaterial()
    {
        foreach (Transform trans in buildParent.transform)
        {
            SpriteRenderer sr = trans.GetComponent<SpriteRenderer>();
            if (sr)
            {
                sr.material = ZhengChangMaterial;
            }

            Transform skeleton = trans.Find("Animation");
            if (skeleton)
            {
                skeleton.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.A = 1f;
            }
            BuildInfo info = trans.GetComponent<BuildInfo>();
            if (info)
            {
                info.RangeCode.IsChecked = false;
            }

            if (trans.GetComponent<Rigidbody>())
            {
                Destroy(trans.GetComponent<Rigidbody>());
            }
        }
    }


    /// <summary>
    /// 飞船生成  
    /// </summary>
    /// <param name="pos"></param>
    public void CreateFeiChuan(Vector3 pos)
    {
        if (!buildParent)
        {
            return;
        }
        //飞船生成
        GameObjectManager.CreateGameObjectByPoolAsync("FeiChuan", (obj) =>
        {
            obj.transform.position = pos;
        }, buildParent, true);
        GameObjectManager.CreateGameObjectByPoolAsync("FuHuo", (obj) =>
        {
            pos.x = -4.5f;
            pos.z = 0.5f;
            obj.transform.position = pos;
        }, buildParent, true);
        //墓碑
        GameObjectManager.CreateGameObjectByPoolAsync("Tombstone", (obj) =>
        {
            pos.x = 32f;
            pos.z = 0f;
            obj.transform.position = pos;
        }, buildParent, true);

        // While time-back is not active, one Amg101011 item is dropped at (33.5, 0, -1.5), 1.5
        // units along x from the tombstone.
        if (!this.PlayerData.isActiveTimeBack)
        {
            GameObjectManager.CreateGameObjectByPoolAsync("TestItem", (obj) =>
            {
                long id = IdGenerater.GenerateId();
                obj.GetComponent<ItemInfo>().UUID = id;
                obj.name = id.ToString();
                obj.GetComponent<ItemInfo>().InitItemInfo("Amg101011", 1);
                obj.transform.position = new Vector3(33.5f, 0f, -1.5f);
            }, itemParent, true);
        }
    }
    /// <summary>
    /// 生成地面格子，建筑距离判断用
    /// </summary>
    /// <param name="pos"></param>
    private void DrawGrid(Vector2 pos)
    {
        GameObject go = GameObjectManager.CreateGameObject("Grid", gridParent);
        go.name = pos.ToString();
        go.transform.position = new Vector3(pos.x, 0.1f, pos.y);
        go.GetComponent<SpriteRenderer>().sortingOrder = 1;
    }
    /// <summary>
    /// 地面格子显示
    /// </summary>
    public void ShowGrid()
    {
        Vector3Int index = MapManager.WorldPosToTilemapPos(player.transform.position);
        Vector3 pos = MapManager.TilemapPosToWorldPos(index);
        Vector2 StartPos = Vector2.zero;
        StartPos.x = pos.x;
        StartPos.y = pos.z;
        DrawGrid(StartPos);
        for (int i = 1; i < 34; i++)
        {
            DrawGrid(new Vector2(StartPos.x + i, StartPos.y));
            DrawGrid(new Vector2(StartPos.x - i, StartPos.y));
            DrawGrid(new Vector2(StartPos.x, StartPos.y + i));
            DrawGrid(new Vector2(StartPos.x, StartPos.y - i));
            for (int j = 1; j < 26; j++)
            {
                DrawGrid(new Vector2(StartPos.x + i, StartPos.y + j));
                DrawGrid(new Vector2(StartPos.x - i, StartPos.y - j));
                DrawGrid(new Vector2(StartPos.x + i, StartPos.y - j));
                DrawGrid(new Vector2(StartPos.x - i, StartPos.y + j));
            }
        }
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so destroying children while iterating the
    /// transform does not upset the loop.
    /// </summary>
    public void HideGrid()
    {
        if (gridParent)
        {
            foreach (Transform trans in gridParent.transform)
            {
                Destroy(trans.gameObject);
            }
        }
    }

    /// <summary>
    /// 产O2范围显示用
    /// </summary>
    public void ShowO2range()
    {
        foreach (var item in O2Builds)
        {
            if (item)
            {
                item.GetComponent<SpriteRenderer>().enabled = true;
            }
        }
    }

    public void HideO2range()
    {
        foreach (var item in O2Builds)
        {
            if (item)
            {
                item.GetComponent<SpriteRenderer>().enabled = false;
            }
        }
    }
    /// <summary>
    /// 创建原始部落原住民
    /// </summary>
    public void CreateNatives(string key)
    {
        if (this.PlayerData == null)
            return;

        if (this.PlayerData.Population > this.PlayerData.MaxPopulation)
            return;

        NPCTableGenerate NPCData = DataGenerateManager<NPCTableGenerate>.GetData(key);
        switch ((NPCType)NPCData.m_NpcType)
        {
            // Ordinary and special NPCs appear beside the O2range object. Only the first one,
            // while NPCID is empty, is recorded with its wander time and buff, and a buff of
            // effect type 108 gets one immediate roll.
            case NPCType.NPC:
            case NPCType.SpecialNPC:
                CreateAboriginal(key, GetVector3(), NPCData.m_NpcType);
                if (String.IsNullOrEmpty(this.PlayerData.NPCID))
                {
                    this.PlayerData.NPCID = NPCData.m_key;
                    this.PlayerData.NPCTime = NPCData.m_WanderTime;
                    if (NPCData.m_BuffID != "0")
                    {
                        this.PlayerData.NPCBuffID = NPCData.m_BuffID;

                        BuffTableGenerate NPCBuff = DataGenerateManager<BuffTableGenerate>.GetData(this.PlayerData.NPCBuffID);
                        if( NPCBuff.m_EffectType[0] == 108 )
                        {
                            // Integer range 0..9999, so param1[0] reads as a chance in
                            // ten-thousandths: 2500 succeeds when the roll is below 2500, i.e.
                            // 25%.
                            int rate = UnityEngine.Random.Range(0, 10000);
                            if(rate < NPCBuff.m_effectParam1[0])
                            {
                                // A share of the current Amg101001 amount, truncated. With 40 and
                                // param1[1] = 1500: 40 × 1500 / 10000 = 6.
                                int addNum = (int)(SpecialResourceData.GetValue("Amg101001") * NPCBuff.m_effectParam1[1] / 10000.0f);
                                if (NPCBuff.m_IsNative == 0)
                                {
                                    SpecialResourceData.AddSpecialResource("Amg101001", addNum);
                                    this.PlayerData.Population += addNum;
                                    this.PlayerData.IdlerNumber+= addNum;
                                }
                                else
                                {
                                    // Removal happens only when enough idlers exist, so
                                    // IdlerNumber and Population cannot drop below zero through
                                    // this path.
                                    if(this.PlayerData.IdlerNumber >= addNum)
                                    {
                                        SpecialResourceData.AddSpecialResource("Amg101001", -addNum);
                                        this.PlayerData.Population -= addNum;
                                        this.PlayerData.IdlerNumber -= addNum;
                                    }
                                }
                            }
                        }
                    }
                }
                break;
            case NPCType.Aboriginal:
                this.PlayerData.isHaveNatives = true;
                // Integer Random.Range excludes the upper bound, so x and z are whole numbers from
                // -20 to 19.
                CreateAboriginal(key, new Vector3(UnityEngine.Random.Range(-20, 20), 0, UnityEngine.Random.Range(-20, 20)), NPCData.m_NpcType);
                break;
        }
    }
    /// <summary>
    /// 获取原始土著出现位置
    /// </summary>
    /// <returns></returns>
    private Vector3 GetVector3()
    {
        // Requires an object tagged "O2range"; without one, FindGameObjectWithTag returns null and
        // the .transform access throws.
        Vector3 Aboriginalpos = GameObject.FindGameObjectWithTag("O2range").transform.position;
        // 介于 -1 和 1 之间的随机浮点数（包括 -1 和 1）
        return new Vector3(Aboriginalpos.x + UnityEngine.Random.Range(-1f, 1f), 0f, Aboriginalpos.z + UnityEngine.Random.Range(-1f, 1f));
    }


    /// <summary>
    /// Places a Feng at a random point 50 to 54 units from the player, at a scale between 0.5 and
    /// 1, and hands it the player's position as its center. A pooled object is reused when one is
    /// left; otherwise a new one is created, and that one is never added to the pool.
    /// </summary>
    public void CreateFeng()
    {
        if (player)
        {
            //角度 距离 大小  xyz
            float distance = UnityEngine.Random.Range(50, 55);
            float Angle = UnityEngine.Random.Range(0, 360);
            float Scale = UnityEngine.Random.Range(0.5f, 1f);
            // Mathf.Cos and Sin read Angle as radians, so the point still lies on a circle of that
            // radius around the player.
            float xPos = Mathf.Cos(Angle) * distance;
            float zPos = Mathf.Sin(Angle) * distance;
            Vector3 dir = player.transform.position + new Vector3(xPos, 0, zPos);
            if (SpecialPool.Count == 0)
            {
                GameObject go = GameObjectManager.CreateGameObject("Feng", specialParent);
                go.transform.localScale = Vector3.one * Scale;
                go.GetComponent<Feng>().SetCenterPos(dir, player.transform.position);
            }
            else
            {
                GameObject go = SpecialPool[0];
                go.transform.localScale = Vector3.one * Scale;
                go.GetComponent<Feng>().SetCenterPos(dir, player.transform.position);
                if (SpecialPool.Contains(go))
                {
                    SpecialPool.Remove(go);
                }
            }
        }
    }

    /// <summary>
    /// 生成敬请期待
    /// </summary>
    public void Expectation()
    {
        UIManager.OpenUIWindow("WarningWindow", (UI, objs) =>
        {
            WarningWindow window = UI as WarningWindow;
            if (window)
            {
                window.Content.text = GameManager.Instance.GetLanguageByString("Warning_10005");
            }
        });

    }

    #region 语言切换方法
    /// <summary>
    /// Returns the text for key in the language stored under the PlayerPrefs key "LanguageType",
    /// with every double quote removed. An unknown language value gives a fixed message, and a row
    /// whose m_key is null is treated as a missing key, with the key appended to the reply.
    /// </summary>
    public string GetLanguageByString(string key)
    {
        TranslateTableGenerate data = DataGenerateManager<TranslateTableGenerate>.GetData(key);
        if (data.m_key != null)
        {
            if (PlayerPrefs.GetInt("LanguageType") == (int)LanguageType.Chinese)
            {
                return data.m_Chinese.Replace("\"", String.Empty);
            }
            else if (PlayerPrefs.GetInt("LanguageType") == (int)LanguageType.Fanti)
            {
                return data.m_ComplexFont.Replace("\"", String.Empty);
            }
            else if (PlayerPrefs.GetInt("LanguageType") == (int)LanguageType.English)
            {
                return data.m_English.Replace("\"", String.Empty);
            }
            else
            {
                return "没有这类语种";
            }
        }
        else
        {
            return "没有翻译Key:" + key;
        }
    }

    /// <summary>
    /// Same lookup as GetLanguageByString, but each "|" also becomes a line break, so "A|B" becomes
    /// two lines.
    /// </summary>
    public string GetLanguageByEnter(string key)
    {
        TranslateTableGenerate data = DataGenerateManager<TranslateTableGenerate>.GetData(key);
        if (data.m_key != null)
        {
            if (PlayerPrefs.GetInt("LanguageType") == (int)LanguageType.Chinese)
            {
                return data.m_Chinese.Replace("\"", String.Empty).Replace("|", "\n");
            }
            else if (PlayerPrefs.GetInt("LanguageType") == (int)LanguageType.Fanti)
            {
                return data.m_ComplexFont.Replace("\"", String.Empty).Replace("|", "\n");
            }
            else if (PlayerPrefs.GetInt("LanguageType") == (int)LanguageType.English)
            {
                return data.m_English.Replace("\"", String.Empty).Replace("|", "\n");
            }
            else
            {
                return "没有这类语种";
            }
        }
        else
        {
            return "没有翻译Key:" + key;
        }
    }

    #endregion
    /// <summary>
    /// 按键音
    /// </summary>
    public void ClickButtonSFX()
    {
        // Button click sound: the clip comes from sound table row "Sou20201" and plays as a 2D
        // effect.
        SoundTableGenerate soundData = DataGenerateManager<SoundTableGenerate>.GetData("Sou20201");
        AudioPlayManager.PlaySFX2D(soundData.m_Resource, 1f);
    }

    /// <summary>
    /// 关闭窗口音效
    /// </summary>
    public void CloseWindowSFX()
    {
        // Window close sound from sound table row "Sou20202".
        SoundTableGenerate soundData = DataGenerateManager<SoundTableGenerate>.GetData("Sou20202");
        AudioPlayManager.PlaySFX2D(soundData.m_Resource, 1f);
    }


    /// <summary>
    /// 水源建筑重生方法
    /// </summary>
    /// <param name="BuildUUid"></param>
    public void WaterRebirth(string BuildUUid, string buildId)
    {
        //建筑数据
        BuildTableGenerate BuildData = DataGenerateManager<BuildTableGenerate>.GetData(buildId);
        //建筑信息
        if (this.BuildData.BuildInfos.ContainsKey(BuildUUid))
        {
            // From here on, BuildData alone means the local table row, which hides the property,
            // while this.BuildData is the data object.
            BuildInfo buildInfo = this.BuildData.BuildInfos[BuildUUid];
            if (buildInfo.BuildData.Station > 0)
            {
                GameManager.Instance.PlayerData.IdlerNumber += buildInfo.BuildData.Station;
            }

            foreach(var item in buildInfo.O2RangeObjs)
            {
                BuildInfo temp = item.transform.parent.GetComponent<BuildInfo>();
                // The indexer throws KeyNotFoundException if the owning building has no HaveBuilds
                // entry.
                List<string> tempList_1 = GameManager.Instance.BuildData.HaveBuilds[temp.UUID.ToString()];
                if(tempList_1.Contains(BuildUUid))
                {
                    tempList_1.Remove(BuildUUid);
                    GameManager.Instance.BuildData.HaveBuilds[temp.UUID.ToString()] = tempList_1;
                }
            }

            //判断建筑是否还存在，防止连续点击报错
            if (buildInfo.gameObject)
            {
                Destroy(buildInfo.gameObject);
            }
            //建筑信息清除
            this.BuildData.RemoveKey(BuildUUid);
            this.BuildData.BuildInfos.Remove(BuildUUid);
            //建筑列表数量
            FBuildListData fb = BuildListData.BuildList[BuildData.m_MainID];
            fb.CurNumber--;
            BuildListData.SetValue(fb);
        }
        //采集物信息
        if (this.BuildData.CollectionItems.ContainsKey(BuildUUid))
        {
            CollectionItem collectionItem = this.BuildData.CollectionItems[BuildUUid];
            if (collectionItem.gameObject)
            {
                collectionItem.gameObject.SetActive(true);
            }
            this.BuildData.CollectionItems.Remove(BuildUUid);
        }
    }

    /// <summary>
    /// Every 8 seconds, each saved building that has all its consumption in stock and is either
    /// table Type2 1 or staffed pays its consumption once and earns its output. The population then
    /// drains oxygen. Last, the HP warning turns on when oxygen, electricity or water is at or
    /// below zero.
    /// </summary>
    IEnumerator BuildWorking()
    {
        while (true)
        {
            if (Begin == true)
            {
                // Count is read again on each pass and ElementAt walks the dictionary from its
                // start for each index, so buildings are handled in the dictionary's enumeration
                // order.
                for (int i = 0; i < this.BuildData.BuidDatas.Count; i++)
                {
                    FBuildData tempData = this.BuildData.BuidDatas.ElementAt(i).Value;

                    // A building with no consumption entries, or only "0" entries, passes the
                    // check.
                    bool IsWorking = true;
                    if (tempData.BuildID != null)
                    {
                        BuildTableGenerate tableData = DataGenerateManager<BuildTableGenerate>.GetData(tempData.BuildID);

                        foreach (string iconIndex in tableData.m_Consume)
                        {
                            if (iconIndex != "0")
                            {
                                // Entries are stored as "key,amount", possibly wrapped in quotes.
                                // "Amg101003,5" splits into the key and 5, and a missing comma
                                // would make index 1 throw.
                                string[] tempStr = iconIndex.Replace("\"", string.Empty).Split(',');

                                IsWorking = IsConsume(tempStr[0], int.Parse(tempStr[1]));
                                if (IsWorking == false)
                                {
                                    break;
                                }
                            }
                        }

                        //消耗满足，开始生产，否则不生产
                        if (IsWorking)
                        {
                            //立绘建筑减去消耗  站岗建筑不在生产和消耗
                            if (tableData.m_Type2 == 1 || tempData.Station > 0)
                            {
                                foreach (string iconIndex in tableData.m_Consume)
                                {
                                    if (iconIndex != "0")
                                    {
                                        string[] tempStr = iconIndex.Replace("\"", string.Empty).Split(',');

                                        // Consumption is taken at the table amount once per tick,
                                        // while output below is multiplied by 8.
                                        Consume(tempStr[0], int.Parse(tempStr[1]));
                                    }
                                }

                                foreach (string iconIndex in tableData.m_Output)
                                {
                                    if (iconIndex != "0")
                                    {
                                        string[] tempStr = iconIndex.Replace("\"", string.Empty).Split(',');
                                        // Water output is credited only for table type 3
                                        // buildings, and the amount credited is what
                                        // BuildData.CollectWater returns for eight times the table
                                        // amount. Water entries on any other type add nothing.
                                        if (tempStr[0] == "Amg101004")
                                        {
                                            if (tableData.m_Type == 3)
                                            {
                                                Output(tempStr[0], this.BuildData.CollectWater(tableData.m_key, int.Parse(tempStr[1]) * 8)); //这里是八倍
                                            }
                                        }
                                        else
                                        {
                                            // "Amg101003,5" credits 40 per tick before any buff
                                            // adjustment in ElectricAdd.
                                            Output(tempStr[0], int.Parse(tempStr[1]) * 8);
                                        }
                                    }
                                }
                            }

                        }
                    }
                }
                // Each tick drains Amg101002 by the Amg101001 amount. With Buff20004 the drain is
                // scaled in integer math: 30 × 5000 / 10000 = 15.
                if (GameManager.Instance.PlayerData.NPCBuffID == "Buff20004")
                {
                    BuffTableGenerate data = DataGenerateManager<BuffTableGenerate>.GetData("Buff20004");
                    this.SpecialResourceData.AddSpecialResource("Amg101002", -this.SpecialResourceData.GetValue("Amg101001") * data.m_effectParam1[0] / 10000);
                }
                else {
                    this.SpecialResourceData.AddSpecialResource("Amg101002", -this.SpecialResourceData.GetValue("Amg101001"));
                }
            }

            // Checked on every tick, even while Begin is false, so the warning follows the current
            // values.
            if (this.SpecialResourceData.GetValue("Amg101002") <= 0 ||
                this.SpecialResourceData.GetValue("Amg101003") <= 0 ||
                this.SpecialResourceData.GetValue("Amg101004") <= 0)
            {
                GlobalEvent.DispatchEvent(UIEventType.ShowHPWarning);
            }
            else {
                GlobalEvent.DispatchEvent(UIEventType.HideHPWarning);
            }

            yield return WaitFor;
        }
    }

    /// <summary>
    /// 是否消耗
    /// </summary>
    /// <param name="key">key</param>
    /// <param name="num">num</param>
    private bool IsConsume(string key, int num)
    {
        bool IsWorking = true;
        switch (key)
        {
            case "Amg101001":
            case "Amg101002":
            case "Amg101003":
            case "Amg101004":
            case "Amg101010":
                IsWorking = this.SpecialResourceData.IsSatisfy(key, num);
                break;
            default:
                if (this.WarehouseData.GetItemNum(key) < num)
                {
                    IsWorking = false;
                }
                break;
        }
        return IsWorking;
    }

    /// <summary>
    /// 消耗
    /// </summary>
    /// <param name="key">key</param>
    /// <param name="num">num</param>
    private void Consume(string key, int num)
    {
        switch (key)
        {
            case "Amg101002":
                O2Add(key, num, false);
                break;
            case "Amg101003":
                ElectricAdd(key, num, false);
                break;
            case "Amg101004":
                WaterAdd(key, num, false);
                break;
            case "Amg101010":
                this.SpecialResourceData.AddSpecialResource(key, -num);
                break;
            default:
                this.WarehouseData.SubItem(key, num);
                break;
        }
    }

    /// <summary>
    /// 输出
    /// </summary>
    /// <param name="key"></param>
    /// <param name="num"></param>
    private void Output(string key, int num)
    {
        //雷达特殊处理
        if(key == "Arc100042")
        {
            return;
        }

        switch (key)
        {
            case "Amg101002":
                O2Add(key, num, true);
                break;
            case "Amg101003":
                ElectricAdd(key, num, true);
                break;
            case "Amg101004":
                WaterAdd(key, num, true);
                break;
            case "Amg101010":
                this.SpecialResourceData.AddSpecialResource(key, num);
                break;
            default:
                ItemTableGenerate itemData = DataGenerateManager<ItemTableGenerate>.GetData(key);
                this.WarehouseData.AddItem(key, itemData.m_Type, num);
                break;
        }
    }

    /// <summary>
    /// 氧气  
    /// </summary>
    /// <param name="key"></param>
    /// <param name="num"></param>
    /// <param name="isOutput"></param>
    /// <returns></returns>
    private bool O2Add(string key, int num, bool isOutput)
    {
        if (!String.IsNullOrEmpty(GameManager.Instance.PlayerData.NPCBuffID))
        {
            BuffTableGenerate buff = DataGenerateManager<BuffTableGenerate>.GetData(this.PlayerData.NPCBuffID);
            if (this.PlayerData.NPCBuffID == "Buff20002" || this.PlayerData.NPCBuffID == "Buff20011")
            {
                if (buff.m_IsNative == 0)
                {
                    num += (int)(num * (buff.m_effectParam1[0] / 10000f));
                }
                else
                {
                    num -= (int)(num * (buff.m_effectParam1[0] / 10000f));
                }
            }
        }

        if (isOutput)
        {
            this.SpecialResourceData.AddSpecialResource(key, num);
        }
        else
        {
            this.SpecialResourceData.AddSpecialResource(key, -num);
        }
        return true;
    }

    /// <summary>
    /// Same pattern as O2Add for water; only Buff20011 or Buff20007 changes the amount.
    /// </summary>
    private bool WaterAdd(string key, int num, bool isOutPut)
    {
        if (!String.IsNullOrEmpty(GameManager.Instance.PlayerData.NPCBuffID))
        {
            BuffTableGenerate buff = DataGenerateManager<BuffTableGenerate>.GetData(GameManager.Instance.PlayerData.NPCBuffID);
            if (this.PlayerData.NPCBuffID == "Buff20011" || this.PlayerData.NPCBuffID == "Buff20007")
            {
                if (buff.m_IsNative == 0)
                {
                    num += (int)(num * (buff.m_effectParam1[0] / 10000f));
                }
                else
                {
                    num -= (int)(num * (buff.m_effectParam1[0] / 10000f));
                }
            }
        }

        if (isOutPut)
        {
            this.SpecialResourceData.AddSpecialResource(key, num);
        }
        else
        {
            this.SpecialResourceData.AddSpecialResource(key, -num);
        }
        return true;
    }

    /// <summary>
    /// Same pattern for electricity; only Buff20003 or Buff20011 changes it, so Buff20011 alters
    /// all three resources.
    /// </summary>
    public bool ElectricAdd(string key, int num, bool isOutPut)
    {
        if (!String.IsNullOrEmpty(GameManager.Instance.PlayerData.NPCBuffID))
        {
            BuffTableGenerate buff = DataGenerateManager<BuffTableGenerate>.GetData(GameManager.Instance.PlayerData.NPCBuffID);
            if (this.PlayerData.NPCBuffID == "Buff20003" || this.PlayerData.NPCBuffID == "Buff20011")
            {
                if (buff.m_IsNative == 0)
                {
                    num += (int)(num * (buff.m_effectParam1[0] / 10000f));
                }
                else
                {
                    num -= (int)(num * (buff.m_effectParam1[0] / 10000f));
                }
            }
        }
        if (isOutPut)
        {
            this.SpecialResourceData.AddSpecialResource(key, num);
        }
        else
        {
            this.SpecialResourceData.AddSpecialResource(key, -num);
        }
        return true;
    }

    /// <summary>
    /// Every second, each auto-cook entry whose scheduled time has been reached is processed. If
    /// all materials are on hand they are used and the next time is scheduled; otherwise
    /// auto-cooking stops for that entry and its time resets to 0.
    /// </summary>
    IEnumerator SelfMotioCooking()
    {
        while (true)
        {
            if (Begin == true)
            {
                if (this.CookData != null)
                {
                    for (int i = 0; i < CookData.Cooks.Count; i++)
                    {
                        FCookData tempData = this.CookData.Cooks.ElementAt(i).Value;
                        if (tempData.IsSelfMotion)
                        {
                            if (this.PlayerData.GameTime >= tempData.Times)
                            {
                                tempData.OutputNum++;
                                //先询问物资是否充足
                                CookTableGenerate tableData = DataGenerateManager<CookTableGenerate>.GetData(tempData.CookID);

                                bool IsWorking = true;
                                foreach (string FoodMaterialIndex in tableData.m_FoodMaterial)
                                {
                                    if (FoodMaterialIndex != "0")
                                    {
                                        string[] tempStr = FoodMaterialIndex.Replace("\"", string.Empty).Split(',');
                                        ItemTableGenerate tempData2 = DataGenerateManager<ItemTableGenerate>.GetData(tempStr[0]);
                                        int Element = 0;
                                        // Item type -1 marks a special resource. Amg101001 counts
                                        // idle workers rather than a stored value; other items
                                        // count backpack plus warehouse stock.
                                        if (tempData2.m_Type == -1)
                                        {
                                            if(tempStr[0] != "Amg101001")
                                            {
                                                Element = GameManager.Instance.SpecialResourceData.GetValue(tempStr[0]);
                                            }
                                            else
                                            {
                                                Element = GameManager.Instance.PlayerData.IdlerNumber;
                                            }
                                        }
                                        else
                                        {
                                            if (GameManager.Instance.BackpackData.GetItem(tempStr[0]) != null)
                                            {
                                                Element += GameManager.Instance.BackpackData.GetItem(tempStr[0]).goodsCount;
                                            }
                                            Element += GameManager.Instance.WarehouseData.GetItemNum(tempStr[0]);
                                        }
                                        // The first short material ends the check, so nothing is
                                        // used unless every material is there.
                                        if (Element < int.Parse(tempStr[1]))
                                        {
                                            IsWorking = false;
                                            break;
                                        }
                                    }
                                }

                                if (IsWorking)
                                {
                                    string[] FoodMaterials = tableData.m_FoodMaterial;
                                    int length = FoodMaterials.Length;
                                    foreach (string FoodMaterialIndex in tableData.m_FoodMaterial)
                                    {
                                        if (FoodMaterialIndex != "0")
                                        {
                                            string[] tempStr = FoodMaterialIndex.Replace("\"", string.Empty).Split(',');
                                            int number = int.Parse(tempStr[1]);
                                            ItemTableGenerate itemData = DataGenerateManager<ItemTableGenerate>.GetData(tempStr[0]);
                                            if (itemData.m_Type == -1)
                                            {
                                                if (tempStr[0] != "Amg101001")
                                                {
                                                    GameManager.Instance.SpecialResourceData.RemoveSpecialResource(tempStr[0], number);
                                                }
                                                else
                                                {
                                                    GameManager.Instance.PlayerData.IdlerNumber -= number;
                                                    // For Amg101001, Population is lowered by the
                                                    // amount used.
                                                    GameManager.Instance.PlayerData.Population -= number;
                                                }
                                            }
                                            else
                                            {
                                                if (GameManager.Instance.BackpackData.GetItem(tempStr[0]) != null)
                                                {
                                                    int count = GameManager.Instance.BackpackData.GetItem(tempStr[0]).goodsCount;
                                                    // The backpack is used first and the warehouse pays
                                                    // the rest: needing 5 with 3 in the backpack uses
                                                    // those 3 and takes 2 from the warehouse.
                                                    if (count >= number)
                                                    {
                                                        GameManager.Instance.BackpackData.UseItem(tempStr[0], number);
                                                        number = 0;
                                                    }
                                                    else
                                                    {
                                                        number -= count;
                                                        GameManager.Instance.BackpackData.UseItem(tempStr[0], count);
                                                    }
                                                }
                                                if (number != 0)
                                                {
                                                    this.WarehouseData.SubItem(tempStr[0], number);
                                                }
                                            }
                                        }
                                    }

                                    // The next time advances by CookTime from the old scheduled
                                    // time, not from GameTime, so a lagging entry catches up one
                                    // cook per second. With Times 100, CookTime 30 and GameTime
                                    // 200, cooks happen for 100, 130, 160 and 190, and the entry
                                    // then waits for 220.
                                    tempData.Times += tempData.CookTime;
                                }
                                else
                                {
                                    tempData.IsSelfMotion = false;
                                    tempData.Times = 0;
                                }
                            }
                        }
                    }
                }
            }
            // The shared 1-second wait from the instance, reused on every pass.
            yield return GameManager.Instance.delay;
        }
    }
}
