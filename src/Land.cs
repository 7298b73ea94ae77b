using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// One map tile: tracks which of its eight neighbours exist, spawns missing ones while it is the
/// current area, and places seasonal collections and day/night monsters inside its own bounds.
/// </summary>
public class Land : MonoBehaviour
{
    public GameObject LandObj;
    public Vector2 Size;//x宽度，z高度

    [HideInInspector]
    public long UUID;//唯一ID

    [HideInInspector]
    public string PreLandID;//表格ID（如缺省地图）

    /// <summary>
    /// Each flag set here means that side needs no new tile; CreateMap only fills sides still
    /// false.
    /// </summary>
    public Direction Dir = new Direction();//相邻地图的状态

    [HideInInspector]
    public bool IsCurrentArea;

    [HideInInspector]
    public bool IsExplore;

    public SpriteRenderer SpriteRenderer;

    public int order;

    public int MaxMonsterPos; //最大怪物数量
    public int CurMonsterPos; //当前怪物数量

    private int curIndex;
    
    /// <summary>
    /// Tiles placed beyond this distance on an axis mark that outer side as filled, so the map
    /// stops growing past plus or minus 1600 in x or z.
    /// </summary>
    private readonly float range = 1600f;

    private float xMin;
    private float xMax;
    private float yMin;
    private float yMax;

    private int curMaxCollection;


    private List<GameObject> items = new List<GameObject>();

    private Dictionary<string, CollectionItem> CollectionDic = new Dictionary<string, CollectionItem>();

    private List<CollectionInfo> collectionInfos = new List<CollectionInfo>();

    private Dictionary<string, Monster> MonsterDic = new Dictionary<string, Monster>();





    // Start is called before the first frame update
    void Start()
    {
        //位置为0代表是缺省地图
        if (transform.position == Vector3.zero)
        {
            InitNormalCollectionData();
        }
        else
        {
            InitAllCollection();
        }
    }

    /// <summary>
    /// 设置合成地图的坐标
    /// </summary>
    public void SetPos(Vector3 vector3)
    {
        transform.position = vector3;

        // Left edge closes the left side and both left diagonals; the other three checks do the
        // same for their own edges.
        if (transform.position.x < -range)
        {
            Dir.Left = true;
            Dir.UpLeft = true;
            Dir.DownLeft = true;
        }
        if (transform.position.x > range)
        {
            Dir.Right = true;
            Dir.UpRight = true;
            Dir.DownRight = true;
        }
        if (transform.position.z < -range)
        {
            Dir.Down = true;
            Dir.DownLeft = true;
            Dir.DownRight = true;
        }


        if (transform.position.z > range)
        {
            Dir.Up = true;
            Dir.UpLeft = true;
            Dir.UpRight = true;
        }

    }

    //检测相邻地图
    public void InitTilemap()
    {

        // Half extents 40 x 1 x 30, so the box spans 80 by 60 on x/z around this tile's centre and
        // reaches only adjacent tiles.
        Collider[] hits = Physics.OverlapBox(transform.position, new Vector3(40, 1, 30));

        foreach (var hit in hits)
        {
            if (hit.transform.CompareTag("Land"))
            {
                Vector2 pos = Vector2.zero;
                pos.x = hit.transform.position.x - transform.position.x;
                pos.y = hit.transform.position.z - transform.position.z;
                // Normalised so the dot products below are the cosines against up and right; a
                // straight neighbour gives about 1 on one axis and 0 on the other.
                pos = pos.normalized;

                // For a diagonal neighbour both dots are near 0.707, which falls in the 0.1 to 0.9
                // bands of the corner cases.
                float up = Vector2.Dot(Vector2.up, pos);
                float right = Vector2.Dot(Vector2.right, pos);

                if (up > 0.9f && (right > -0.1f && right < 0.1f))
                {
                    Dir.Up = true;
                    // The link is set on both tiles so the neighbour will not create a tile back
                    // on top of this one.
                    hit.gameObject.GetComponent<Land>().Dir.Down = true;

                }
                else if (up < -0.9f && (right > -0.1f && right < 0.1f))
                {
                    Dir.Down = true;
                    hit.gameObject.GetComponent<Land>().Dir.Up = true;
                }
                else if ((up > -0.1f && up < 0.1f) && right <- 0.9f)
                {
                    Dir.Left = true;
                    hit.gameObject.GetComponent<Land>().Dir.Right = true;
                }
                else if ((up > -0.1f && up < 0.1f) && right > 0.9f)
                {
                    Dir.Right = true;
                    hit.gameObject.GetComponent<Land>().Dir.Left = true;
                }
                else if ((up > 0.1f && up <0.9f) && (right > -0.9f && right < -0.1f))
                {
                    Dir.UpLeft = true;
                    hit.gameObject.GetComponent<Land>().Dir.DownRight = true;
                }
                else if ((up > 0.1f && up < 0.9f) && (right > 0.1f && right < 0.9f))
                {
                    Dir.UpRight = true;
                    hit.gameObject.GetComponent<Land>().Dir.DownLeft = true;
                }
                else if ((up > -0.9f && up < -0.1f) && (right > -0.9f && right < -0.1f))
                {
                    Dir.DownLeft = true;
                    hit.gameObject.GetComponent<Land>().Dir.UpRight = true;
                }
                else if ((up > -0.9f && up < -0.1f) && (right > 0.1f && right < 0.9f))
                {
                    Dir.DownRight = true;
                    hit.gameObject.GetComponent<Land>().Dir.UpLeft = true;
                }
            }
        }

        // Re-invoking resets a one-second delay, so several InitTilemap calls in a row end in a
        // single CreateMap.
        if (IsCurrentArea)
        {
            CancelInvoke("CreateMap");
            Invoke("CreateMap", 1);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Collections are spawned in batches of at most five every tenth frame to spread the cost
        // over time.
        if (Time.frameCount % 10 != 0)
            return;

        if (curIndex < curMaxCollection)
        {
            var n = 5;
            for (int i = 0; i < n; i++)
            {
                if (curIndex < curMaxCollection)
                {
                    // curIndex always advances, even for out-of-season entries, so each entry is
                    // looked at once per activation.
                    var collection = DataGenerateManager<CollectionTableGenerate>.GetData(collectionInfos[curIndex].ItemId);

                    bool isAtSeason = ColltctionIsAtSeason(collection);

                    if (isAtSeason)
                    {
                        CollectionInfo info = collectionInfos[curIndex];
                        info.Pos = GetCollectionPos();
                        GameManager.Instance.CreateCollectionItem(info, CollectionDic);
                    }
                }
                else
                {
                    break;
                }

                curIndex++;
            }
            
        }

    }


    //更新探索状态
    public void UpdateExplore()
    {   
        // The origin tile updates its saved data and spawns any of its monsters not yet present
        // on every call, not just the first.
        if(transform.position == Vector3.zero)
        {
            IsExplore = true;
            var data2 = GameManager.Instance.MapData.LandDatas[UUID.ToString()];
            data2.IsExplore = true;
            GameManager.Instance.MapData.UpDataValue(data2);
            InitNormalMonster();
        }
        else
        {
            if (!IsExplore)
            {
                IsExplore = true;
                //判断是否源初始化过
                if (LandObj.activeSelf)
                    InitNewMonster();

                var data = GameManager.Instance.MapData.LandDatas[UUID.ToString()];
                data.IsExplore = true;
                GameManager.Instance.MapData.UpDataValue(data);
            }
            else
            {
                // An explored tile re-syncs its monsters with the current day state instead of
                // rolling new ones.
                InitOldMonster(false);
            }
        }
    }

    //地图显示检测
    public void SetValue(bool isActive)
    {
        // Activating restarts the staged spawn in Update; deactivating moves the index to the end
        // so Update stops.
        if (isActive)
        {
            curIndex = 0;
        }
        else
        {
            curIndex = curMaxCollection;
        }
    }


    #region 具体数据处理
    //初始物资
    public void CreateCollection()
    {

        if(transform.position == Vector3.zero)
        {
            InitNormalCollection();
        }
        else
        {
            InitNewCollection();

        }

    }

    //销毁物资
    public void HiddleCollection()
    {
        // Values are copied out before HiddleObj runs so the dictionary is not changed while it is
        // being enumerated.
        List<CollectionItem> keys = new List<CollectionItem>();

        foreach (var item in CollectionDic)
        {
            keys.Add(item.Value);
        }

        for (int i = 0; i < keys.Count; i++)
        {
            keys[i].HiddleObj();
        }

        CollectionDic.Clear();
    }

    #endregion



    /// <summary>
    /// 生成地图
    /// </summary>
    void CreateMap()
    {
        // Each CreateLand result is stored so a side is only tried again if creation returned
        // false.
        if (!Dir.Up)
        {
            Dir.Up = MapManager.CreateLand(transform.position, Size, MapManager.Direction.U, order);
        }
        if (!Dir.Down)
        {
            Dir.Down = MapManager.CreateLand(transform.position, Size, MapManager.Direction.D, order);
        }
        if (!Dir.Left)
        {
            Dir.Left = MapManager.CreateLand(transform.position, Size, MapManager.Direction.L, order);
        }
        if (!Dir.Right)
        {
            Dir.Right = MapManager.CreateLand(transform.position, Size, MapManager.Direction.R, order);
        }
        if (!Dir.UpLeft)
        {
            Dir.UpLeft = MapManager.CreateLand(transform.position, Size, MapManager.Direction.UL, order);
        }
        if (!Dir.UpRight)
        {
            Dir.UpRight = MapManager.CreateLand(transform.position, Size, MapManager.Direction.UR, order);
        }
        if (!Dir.DownLeft)
        {
            Dir.DownLeft = MapManager.CreateLand(transform.position, Size, MapManager.Direction.DL, order);
        }
        if (!Dir.DownRight)
        {
            Dir.DownRight = MapManager.CreateLand(transform.position, Size, MapManager.Direction.DR, order);
        }

        // Cleared so only a later InitTilemap with IsCurrentArea set starts a new expansion.
        IsCurrentArea = false;

    }

    //初始化地图范围和表格ID
    public void InitLand()
    {
        // Size.y is the tile's depth along world z, so these bounds are x/z. Example: x 100 and
        // Size.x 80 give 60 to 140.
        xMin = transform.position.x - Size.x / 2;
        xMax = transform.position.x + Size.x / 2;
        yMin = transform.position.z - Size.y / 2;
        yMax = transform.position.z + Size.y / 2;

        if (transform.position == Vector3.zero)
        {
            // Only the origin tile gets its table id here; other tiles must have PreLandID set
            // before collections are rolled.
            PreLandID = "Land10000";
        }
    }


    #region 物资
    //初始化物资
    //只针对非缺省地图
    private void InitAllCollection()
    {
        // Collection records are rolled once per tile UUID; a tile with saved records keeps them.
        if(GameManager.Instance.CollectionData.GetCollections().ContainsKey(UUID.ToString()))
        {
            return;
        }
        //生成物资表
        foreach (var item in DataGenerateManager<CollectionTableGenerate>.GetAllData())
        {
            int num = 0;
            num = ColltctionAtLandNum(item.Value);
            if (num > 0)
            {
                for (int i = 0; i < num; i++)
                {
                    CollectionInfo info = new CollectionInfo();
                    info.ItemId = item.Value.m_key;
                    info.LandID = UUID.ToString();
                    info.UUID = IdGenerater.GenerateId().ToString();
                    info.GHP = item.Value.m_GHP;
                    info.DHP = item.Value.m_DHP;

                    GameManager.Instance.CollectionData.AddCollection(UUID.ToString(), info);

                }
            }
        }
    }

    public void InitNewCollection()
    {
        if (GameManager.Instance.CollectionData.GetCollections().ContainsKey(UUID.ToString()))
        {
            // Holds the shared saved list, so positions assigned later in Update are written to
            // those entries.
            collectionInfos = GameManager.Instance.CollectionData.GetCollections()[UUID.ToString()];
            curMaxCollection = collectionInfos.Count;
        }
    }

    private void InitOldCollection()
    {
        var list = GameManager.Instance.CollectionData.GetCollections()[UUID.ToString()];
        if (CollectionDic.Count == 0)
        {

            for (int i = 0; i < list.Count; i++)
            {
                var collection = DataGenerateManager<CollectionTableGenerate>.GetData(list[i].ItemId);

                bool isAtSeason = ColltctionIsAtSeason(collection);

                if (isAtSeason)
                {
                    CollectionInfo info = list[i];
                    // A zero position means none has been picked yet; once set, the item comes
                    // back in the same place.
                    if (info.Pos == Vector3.zero)
                    {
                        info.Pos = GetCollectionPos();
                    }
                    GameManager.Instance.CreateCollectionItem(info, CollectionDic);
                }
            }
        }
        else
        {
            //遍歷還是出現
            for (int i = 0; i < list.Count; i++)
            {
                var collection = DataGenerateManager<CollectionTableGenerate>.GetData(list[i].ItemId);

                bool isAtSeason = ColltctionIsAtSeason(collection);

                // Out-of-season items are hidden and dropped; in-season ones are made when they are
                // not already present.
                if (!isAtSeason && CollectionDic.ContainsKey(list[i].UUID))
                {
                    CollectionDic[list[i].UUID].HiddleObj();
                    CollectionDic.Remove(list[i].UUID);
                }
                else if(isAtSeason && !CollectionDic.ContainsKey(list[i].UUID))
                {
                    CollectionInfo info = list[i];
                    if (info.Pos == Vector3.zero)
                    {
                        info.Pos = GetCollectionPos();
                    }
                    GameManager.Instance.CreateCollectionItem(info, CollectionDic);
                }

            }
        }
    }

    //判断物资表季节
    private bool ColltctionIsAtSeason(CollectionTableGenerate collection)
    {
        bool result = false;
        for (int j = 0; j < collection.m_SeasonType.Length; j++)
        {

            // A season entry of 0 means the collection appears in every season.
            if ((int)GameManager.Instance.PlayerData.CurrSeason == collection.m_SeasonType[j] || collection.m_SeasonType[j] == 0)
            {
                result = true;
                break;
            }
        }
        return result;
    }

    //该地图创建物资数量
    private int ColltctionAtLandNum(CollectionTableGenerate collection)
    {
        int num = 0;
        string[] areaID = collection.m_Area;
        string[] areaNum = collection.m_AreaNum;

        // Only the first matching area entry counts; no match gives 0.
        for (int i = 0; i < areaID.Length; i++)
        {
            if(PreLandID == areaID[i])
            {
                num = int.Parse(areaNum[i]);
                break;
            }
        }

        return num;

    }

    //获取掉落地图的位置
    private Vector3 GetCollectionPos()
    {
        Vector3 result = Vector3.zero;

        // Zero is the "unset" marker, so the loop runs until a sampled point is stored.
        while (result == Vector3.zero)
        {
            Vector3 pos = new Vector3(Random.Range(xMin, xMax), 0, Random.Range(yMin, yMax));

            Collider[] colliders = Physics.OverlapSphere(pos, 2f);
            bool blocked = false;

            for (int i = 0; i < colliders.Length; i++)
            {
                if (colliders[i].gameObject.CompareTag("Build")||colliders[i].gameObject.CompareTag("Enemy")||
                    colliders[i].gameObject.CompareTag("Collection"))
                {
                    blocked = true;
                    break;
                }
            }

            if (!blocked)
                result = pos;
        }
        return result;
    }

    public void ClearItems()
    {
       foreach (var item in items)
        {
            if (item)
                Destroy(item);
        }
        items.Clear();
    }

    private void OnDestroy()
    {
        HiddleCollection();
        ClearMonster();

    }
    #endregion


    #region 怪物
    //初始化怪物
    //只针对非缺省地图
    private void InitAllMonster()
    {
        //生成怪物表
        foreach (var item in DataGenerateManager<MonsterTableGenerate>.GetAllData())
        {
            int num = 0;
            num = MonsterAtLandNum(item.Value);
            if (num > 0)
            {
                for (int i = 0; i < num; i++)
                {
                    MonsterInfo monster = new MonsterInfo();
                    monster.UUID = IdGenerater.GenerateId().ToString();
                    monster.MonsterId = item.Value.m_key;
                    monster.LandID = UUID.ToString();
                    GameManager.Instance.MonsterData.AddMonster(UUID.ToString(), monster);
                }
            }
        }
    }

    //该地图创建怪物数量
    private int MonsterAtLandNum(MonsterTableGenerate MonsterTable)
    {
        int num = 0;
        var monsterAreaID = MonsterTable.m_Area;
        if (PreLandID == monsterAreaID)
        {
            // m_AreaNum is "min_max" and inclusive: "2_4" gives 2, 3 or 4 because the upper bound
            // of Random.Range on ints is exclusive.
            num = Random.Range(int.Parse(MonsterTable.m_AreaNum.Split('_')[0]), int.Parse(MonsterTable.m_AreaNum.Split('_')[1]) + 1);
        }
        return num;

    }

    //初始化怪物数据
    public void InitNewMonster()
    {
        InitAllMonster();
        if (!GameManager.Instance.MonsterData.GetMonsters().ContainsKey(UUID.ToString()))
            return;
        // InitAllMonster runs first, so the list read here also holds the records just added.
        var list = GameManager.Instance.MonsterData.GetMonsters()[UUID.ToString()];
        for (int i = 0; i < list.Count; i++)
        {
            var monsterTable = DataGenerateManager<MonsterTableGenerate>.GetData(list[i].MonsterId);

            bool isAtDayState = MonsterIsAtDayState(monsterTable);;

            if (isAtDayState)
            {
                MonsterInfo info = list[i];
                info.IsBeCover = false;
                info.Pos = GetMonsterPos(xMin, xMax, yMin, yMax);//改為隨機位置已即時生成
                // Type 11 monsters stay in place, except key "AMM100105", which patrols like the
                // other types.
                if(monsterTable.m_Type == 11)
                {
                    if(monsterTable.m_key == "AMM100105")
                    {
                        GameManager.Instance.CreateMonster(info.MonsterId, info.Pos, info.UUID, MonsterDic, MonsterState.Patrol, PreLandID);
                    }
                    else
                    {
                        GameManager.Instance.CreateMonster(info.MonsterId, info.Pos, info.UUID, MonsterDic, MonsterState.Stay, PreLandID);
                    }
                }
                else
                {
                    GameManager.Instance.CreateMonster(info.MonsterId, info.Pos, info.UUID, MonsterDic, MonsterState.Patrol, PreLandID);
                }

            }
        }
    }

    public void InitOldMonster(bool isAtNormalLand = true)
    {
        if (!GameManager.Instance.MonsterData.GetMonsters().ContainsKey(UUID.ToString()))
            return;
        var list = GameManager.Instance.MonsterData.GetMonsters()[UUID.ToString()];
        for (int i = 0; i < list.Count; i++)
        {
            var monsterTable = DataGenerateManager<MonsterTableGenerate>.GetData(list[i].MonsterId);

            bool isAtDayState = MonsterIsAtDayState(monsterTable);;

            // The first pass removes monsters that do not match the current day state before the
            // second pass adds the ones that do.
            if (!isAtDayState && MonsterDic.ContainsKey(list[i].UUID))
            {
                MonsterDic[list[i].UUID].HiddleObj();
                MonsterDic.Remove(list[i].UUID);
                CurMonsterPos--;
            }
        }

        for (int i = 0; i < list.Count; i++)
        {
            var monsterTable = DataGenerateManager<MonsterTableGenerate>.GetData(list[i].MonsterId);

            bool isAtDayState = MonsterIsAtDayState(monsterTable);;

            if (isAtDayState && !IsContainKey(list[i]))
            {
                MonsterInfo info = list[i];
                if(info.Pos == Vector3.zero)
                {
                    info.Pos = GetMonsterPos(xMin, xMax, yMin, yMax);
                }
                //判断怪物是否属于被覆盖状态
                if (!info.IsBeCover)
                {
                    CurMonsterPos++;
                    if (monsterTable.m_Type == 11)
                    {
                        if(monsterTable.m_key == "AMM100105")
                        {
                            GameManager.Instance.CreateMonster(info.MonsterId, info.Pos, info.UUID, MonsterDic, MonsterState.Patrol, PreLandID);
                        }
                        else
                        {
                            GameManager.Instance.CreateMonster(info.MonsterId, info.Pos, info.UUID, MonsterDic, MonsterState.Stay, PreLandID);
                        }
                    }
                    else
                    {
                        GameManager.Instance.CreateMonster(info.MonsterId, info.Pos, info.UUID, MonsterDic, MonsterState.Patrol, PreLandID);
                    }

                }
            }
        }
    }

    //获得该生命类型的怪物数量
    private int GetMonsterCount(int lifeType)
    {
        var count = 0;
        var list = GameManager.Instance.MonsterData.GetMonsters()[UUID.ToString()];
        for (int i = 0; i < list.Count; i++)
        {
            var monsterTable = DataGenerateManager<MonsterTableGenerate>.GetData(list[i].MonsterId);

            bool isAtDayState = MonsterIsAtDayState(monsterTable, lifeType);



            if (isAtDayState)
            {
                count++;
            }
        }

        return count;
    }

    //判断该怪物昼夜生命状态 
    private bool MonsterIsAtDayState(MonsterTableGenerate Monster, int lifeTimeType = 0)
    {
        // A lifeTimeType of 0 means use the player's current day state.
        if(lifeTimeType == 0)
        {
            lifeTimeType = (int)GameManager.Instance.PlayerData.CurrGameDayState;
        }

        bool result = false;
        // A table life type of 1 means the monster is present in every day state.
        if (Monster.m_LifeTimeType == lifeTimeType || Monster.m_LifeTimeType == 1)
        {
            result = true;
        }

        return result;
    }

    public bool IsContainKey(MonsterInfo monster)
    {
        bool result = false;

        foreach (var item in MonsterDic)
        {
            // Compared as strings because the saved record's UUID is a string.
            if (item.Value.UUID.ToString() == monster.UUID)
            {
                result = true;
                break;
            }
        }
        return result;
    }

    //清除怪物
    public void ClearMonster()
    {
        List<Monster> keys = new List<Monster>();

        foreach (var item in MonsterDic)
        {
            keys.Add(item.Value);
        }

        for (int i = 0; i < keys.Count; i++)
        {
            keys[i].HiddleObj();
        }

        MonsterDic.Clear();

        CurMonsterPos = 0;

    }

    /// <summary>
    /// 所有怪物切换为追击状态
    /// </summary>
    public void ChangeMonsterState()
    {
        // Affects every Monster in the scene, not only the ones this tile owns.
        var monsterList = FindObjectsOfType<Monster>();
        for (int i = 0; i < monsterList.Length; i++)
        {
            monsterList[i].currentState = MonsterState.Chase;
        }
    }

    //获取怪物生成位置
    private Vector3 GetMonsterPos(float xMin,float xMax,float zMin,float zMax)
    {
        Vector3 pos = Vector3.zero;

        while (pos == Vector3.zero)
        {
            Vector3 result = new Vector3(Random.Range(xMin, xMax), 0, Random.Range(zMin, zMax));

            //获取范围内的碰撞体
            Collider[] overlappedColliders = Physics.OverlapSphere(result, 0.5f);
            bool blocked = false;

            for (int i = 0; i < overlappedColliders.Length; i++)
            {
                if (overlappedColliders[i].gameObject.CompareTag("Build")||
                    overlappedColliders[i].gameObject.CompareTag("Enemy"))
                {
                    blocked = true;
                    break;
                }
            }

            if (!blocked)
                pos = result;
        }
        return pos;
    }

    //检查地图镂空数量
    public void MonsterCoverNum()
    {
        foreach (var item in MonsterDic)
        {
            // Every owned monster whose starting point lies inside an oxygen area lowers the count
            // by one.
            bool isCover = IsAtO2Range(item.Value.initialPosition);
            if (isCover)
            {
                CurMonsterPos--;
            }
        }
    }

    //判断怪物是否在氧气范围内
    private bool IsAtO2Range(Vector3 pos)
    {
        bool result = false;

        GameObject[] o2Ranges = GameObject.FindGameObjectsWithTag("O2range");
        float xMin;
        float xMax;
        float yMin;
        float yMax;

        foreach (GameObject o2range in o2Ranges)
        {
            // Each area is a square with half-width 5 times its x scale; z uses the x scale as
            // well. Scale 2 gives 10 units each way.
            xMin = o2range.transform.position.x - 5 * o2range.transform.localScale.x;
            xMax = o2range.transform.position.x + 5 * o2range.transform.localScale.x;
            yMin = o2range.transform.position.z - 5 * o2range.transform.localScale.x;
            yMax = o2range.transform.position.z + 5 * o2range.transform.localScale.x;
            if ((pos.x >= xMin && pos.x <= xMax) && (pos.z >= yMin && pos.z <= yMax))
            {
                result = true;
                break;
            }
        }

        return result;


    }

    private void InitNormalMonster()
    {
        // Default-map monsters are rolled only while no tile has any saved monster records.
        if (GameManager.Instance.MonsterData.GetMonsters().Count == 0)
        {
            foreach (var item in DataGenerateManager<MonsterTableGenerate>.GetAllData())
            {
                int num = 0;
                num = MonsterAtNormalLandNum(item.Value);
                if (num > 0)
                {
                    for (int i = 0; i < num; i++)
                    {
                        MonsterInfo monster = new MonsterInfo();
                        monster.UUID = IdGenerater.GenerateId().ToString();
                        monster.MonsterId = item.Value.m_key;
                        monster.LandID = UUID.ToString();
                        GameManager.Instance.MonsterData.AddMonster(UUID.ToString(), monster);
                    }
                }
            }
        }

        if (GameManager.Instance.MonsterData.GetMonsters().ContainsKey(UUID.ToString()))
        {
            var list = GameManager.Instance.MonsterData.GetMonsters()[UUID.ToString()];
            for (int i = 0; i < list.Count; i++)
            {
                var monsterTable = DataGenerateManager<MonsterTableGenerate>.GetData(list[i].MonsterId);

                bool isAtDayState = MonsterIsAtDayState(monsterTable);

                if (isAtDayState && !IsContainKey(list[i]))
                {
                    MonsterInfo info = list[i];
                    info.IsBeCover = false;
                    info.Pos = GetNormalMonsterPos();
                    CurMonsterPos++;
                    if (monsterTable.m_Type == 11)
                    {
                        if (monsterTable.m_key == "AMM100105")
                        {
                            GameManager.Instance.CreateMonster(info.MonsterId, info.Pos, info.UUID, MonsterDic, MonsterState.Patrol, PreLandID);
                        }
                        else
                        {
                            GameManager.Instance.CreateMonster(info.MonsterId, info.Pos, info.UUID, MonsterDic, MonsterState.Stay, PreLandID);
                        }
                    }
                    else
                    {
                        GameManager.Instance.CreateMonster(info.MonsterId, info.Pos, info.UUID, MonsterDic, MonsterState.Patrol, PreLandID);
                    }

                }
            }

            if (GameManager.Instance.PlayerData.isFirstComeInGame)
            {
                GameManager.Instance.PlayerData.isFirstComeInGame = false;
                //整理第一次白天夜晚所需的数據
                GameManager.Instance.PlayerData.maxDayNormalLandPosCount = GetMonsterCount(2);
                GameManager.Instance.PlayerData.maxNightNormalLandPosCount = GetMonsterCount(3);
            }
        }
    }

    //该地图创建怪物数量
    private int MonsterAtNormalLandNum(MonsterTableGenerate MonsterTable)
    {
        int num = 0;
        var monsterAreaID = MonsterTable.m_Area;
        if ("Land10000" == monsterAreaID)
        {
            num = Random.Range(int.Parse(MonsterTable.m_AreaNum.Split('_')[0]), int.Parse(MonsterTable.m_AreaNum.Split('_')[1]) + 1);
        }
        return num;

    }

    //获取缺省地图怪物随机坐标
    private Vector3 GetNormalMonsterPos()
    {
        float xMin;
        float xMax;
        float yMin;
        float yMax;
        xMin = transform.position.x - Size.x / 2;
        xMax = transform.position.x + Size.x / 2;
        yMin = transform.position.z - Size.y / 2;
        yMax = transform.position.z + Size.y / 2;

        Vector3 pos = Vector3.zero;

        while (pos == Vector3.zero)
        {
            Vector3 result = new Vector3(Random.Range(xMin, xMax), 0, Random.Range(yMin, yMax));

            //获取范围内的碰撞体
            Collider[] overlappedColliders = Physics.OverlapSphere(result, 0.5f);

            for (int i = 0; i < overlappedColliders.Length; i++)
            {
                if (overlappedColliders[i].gameObject.CompareTag("Build") ||
                    overlappedColliders[i].gameObject.CompareTag("Enemy") ||
                    Vector3.Distance(result,Vector3.zero) < 14f)
                {
                    pos = Vector3.zero;
                    break;
                }
                else
                {
                    pos = result;
                }
            }

            // Also accepts a point found without any collider overlap check.
            if (pos != Vector3.zero)
                break;

        }
        return pos;
    }

    private void InitNormalCollectionData()
    {
        if (GameManager.Instance.CollectionData.GetCollections().ContainsKey(UUID.ToString()))
        {
            return;
        }
        foreach (var item in DataGenerateManager<CollectionTableGenerate>.GetAllData())
        {
            int num = 0;
            num = ColltctionAtNormalLandNum(item.Value);
            if (num > 0)
            {
                for (int i = 0; i < num; i++)
                {
                    CollectionInfo info = new CollectionInfo();
                    info.ItemId = item.Value.m_key;
                    info.LandID = UUID.ToString();
                    info.UUID = IdGenerater.GenerateId().ToString();
                    info.GHP = item.Value.m_GHP;
                    info.DHP = item.Value.m_DHP;

                    GameManager.Instance.CollectionData.AddCollection(UUID.ToString(), info);
                }
            }
        }
    }

    //生成缺省地图物资
    public void InitNormalCollection()
    {
        var list = GameManager.Instance.CollectionData.GetCollections()[UUID.ToString()];
        if (CollectionDic.Count == 0)
        {
            for (int i = 0; i < list.Count; i++)
            {
                var collection = DataGenerateManager<CollectionTableGenerate>.GetData(list[i].ItemId);

                bool isAtSeason = ColltctionIsAtSeason(collection);

                if (isAtSeason)
                {
                    CollectionInfo info = list[i];
                    if (info.Pos == Vector3.zero)
                    {
                        info.Pos = GetNormalCollectionPos();
                    }
                    GameManager.Instance.CreateCollectionItem(info, CollectionDic);
                }
            }
        }
        else
        {
            //遍歷還是出現
            for (int i = 0; i < list.Count; i++)
            {
                var collection = DataGenerateManager<CollectionTableGenerate>.GetData(list[i].ItemId);

                bool isAtSeason = ColltctionIsAtSeason(collection);

                if (!isAtSeason && CollectionDic.ContainsKey(list[i].UUID))
                {
                    CollectionDic[list[i].UUID].HiddleObj();
                    CollectionDic.Remove(list[i].UUID);
                }
                else if (isAtSeason && !CollectionDic.ContainsKey(list[i].UUID))
                {
                    CollectionInfo info = list[i];
                    if (info.Pos == Vector3.zero)
                    {
                        info.Pos = GetNormalCollectionPos();
                    }
                    GameManager.Instance.CreateCollectionItem(info, CollectionDic);
                }

            }
        }
    }

    private Vector3 GetNormalCollectionPos()
    {
        float xMin;
        float xMax;
        float yMin;
        float yMax;
        xMin = transform.position.x - Size.x / 2;
        xMax = transform.position.x + Size.x / 2;
        yMin = transform.position.z - Size.y / 2;
        yMax = transform.position.z + Size.y / 2;

        Vector3 pos = Vector3.zero;

        while (pos == Vector3.zero)
        {
            Vector3 result = new Vector3(Random.Range(xMin, xMax), 0, Random.Range(yMin, yMax));

            Collider[] colliders = Physics.OverlapSphere(result, 2f);

            for (int i = 0; i < colliders.Length; i++)
            {
                if (colliders[i].gameObject.CompareTag("Collection") ||
                    colliders[i].gameObject.CompareTag("Item")||
                    colliders[i].gameObject.CompareTag("Build")||
                    Vector3.Distance(result, Vector3.zero) < 15f)
                {
                    pos = Vector3.zero;
                    break;
                }
                else
                {
                    pos = result;
                }
            }
        }
        return pos;
    }

    //该地图创建物资数量
    private int ColltctionAtNormalLandNum(CollectionTableGenerate collection)
    {
        int num = 0;

        // Only the first area entry is checked for the default map.
        if ("Land10000" == collection.m_Area[0])
        {
            num = int.Parse(collection.m_AreaNum[0]);
        }
        return num;

    }
    #endregion
}
