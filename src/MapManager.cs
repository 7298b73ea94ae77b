/*
 * Keeps a static pool of ground tile objects and places them at neighbouring positions, recording
 * each placed tile in the game's map data. Init must run first: it finds or creates the MapManager
 * root, reads the map table ids into s_Maps, pre-builds 100 inactive instances per id and caches
 * the Grid. CreateLand then takes a pooled tile for a random id, places it one tile step from a
 * given position unless that spot is already recorded, and sets its sorting order. InitLand
 * rebuilds a tile from a saved record, and the two conversion methods map between world positions
 * and grid cells using the Grid's cell size.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapManager : MonoBehaviour
{
    /// <summary>
    /// Root object that parents every pooled tile; it is kept across scene loads in play mode and
    /// destroyed by Clear.
    /// </summary>
    private static GameObject s_GridMapManager;
    private static Grid Grid;

    /// <summary>
    /// Map table ids; while the list is empty, CreateLand returns false.
    /// </summary>
    private static List<string> s_Maps = new List<string>();
    /// <summary>
    /// Inactive tile instances per map id. A tile taken by CreateLand or InitLand is removed from
    /// its list, and an empty list is refilled with 100 more.
    /// </summary>
    private static Dictionary<string, List<GameObject>> ObjectPool = new Dictionary<string, List<GameObject>>();

    public static void Init()
    {
        if (!s_GridMapManager)
        {
            s_GridMapManager = GameObject.Find("MapManager");
            if (!s_GridMapManager)
            {
                s_GridMapManager = GameObjectManager.CreateGameObject("MapManager", null);
            }
        }

        if (DataManager.GetIsExistData("MapTable"))
        {
            s_Maps = DataManager.GetData("MapTable").TableIDs;

            //创建对象池
            ObjectPool.Clear();
            foreach (string id in s_Maps)
            {
                MapTableGenerate td = DataGenerateManager<MapTableGenerate>.GetData(id);
                GameObject go = null;
                List<GameObject> gos = new List<GameObject>();
                if (ObjectPool.ContainsKey(id))
                {
                    gos = ObjectPool[id];
                }
                for (int i = 0; i < 100; i++)
                {
                    // Only the first instance of an id comes from the prefab; each later one
                    // clones the previous instance.
                    if (!go)
                    {
                        go = GameObjectManager.CreateGameObject(td.m_PrefabName, s_GridMapManager);
                    }
                    else
                    {
                        go = GameObject.Instantiate(go, s_GridMapManager.transform);
                    }
                    // Pooled tiles share the name Land until placed, when they are renamed to
                    // their generated id.
                    go.name = "Land";
                    go.SetActive(false);
                    gos.Add(go);
                }
                if (ObjectPool.ContainsKey(id))
                {
                    ObjectPool[id] = gos;
                }
                else
                {
                    ObjectPool.Add(id, gos);
                }
            }
        }

        if (s_GridMapManager)
        {
            // Both conversion methods read cellSize from this Grid.
            Grid = s_GridMapManager.GetComponent<Grid>();
        }

        // DontDestroyOnLoad only works in play mode, so calls outside it skip this step.
        if (Application.isPlaying)
            GameObject.DontDestroyOnLoad(s_GridMapManager);
    }

    public static void Clear()
    {
        // Only the root is destroyed; the static pool and s_Maps are left as they are until Init
        // rebuilds them.
        if (s_GridMapManager)
        {
            GameObject.Destroy(s_GridMapManager);
        }
        s_GridMapManager = null;
    }

    /// <summary>
    /// Neighbour directions on the ground plane: U and D move along world z, L and R along world x,
    /// the diagonals combine both, and Origin keeps the given position.
    /// </summary>
    public enum Direction
    {
        U,
        D,
        L,
        R,
        UL,
        UR,
        DL,
        DR,
        Origin
    }

    /// <summary>
    /// 创建地块(参数：当前的坐标，当前对象的大小，方向，)
    /// </summary>
    /// <param name="curPosition">当前的坐标</param>
    /// <param name="curSize">当前对象的大小</param>
    /// <param name="direction">方向</param>
    /// <param name="order"></param>
    /// <returns></returns>
    public static bool CreateLand(Vector3 curPosition, Vector2 curSize, Direction direction, int order)
    {
        // Returns false when there is no map table, when the target position is already recorded,
        // or when no tile could be created.
        bool result = true;

        if (s_Maps.Count == 0)
        {
            result = false;
            return result;
        }

        // Each step is one full tile, half of curSize plus half again. For curSize (2, 2) and U,
        // (0, 0, 0) becomes (0, 0, 2).
        Vector3 newPosition = curPosition;
        switch (direction)
        {
            case Direction.Origin:
                newPosition.x = newPosition.x;
                newPosition.z = newPosition.z;
                break;
            case Direction.U:
                newPosition.z += ((curSize.y / 2) + (curSize.y / 2));
                break;
            case Direction.D:
                newPosition.z -= ((curSize.y / 2) + (curSize.y / 2));
                break;
            case Direction.L:
                newPosition.x -= ((curSize.x / 2) + (curSize.x / 2));
                break;
            case Direction.R:
                newPosition.x += ((curSize.x / 2) + (curSize.x / 2));
                break;
            case Direction.UL:
                newPosition.x -= ((curSize.x / 2) + (curSize.x / 2));
                newPosition.z += ((curSize.y / 2) + (curSize.y / 2));
                break;
            case Direction.UR:
                newPosition.x += ((curSize.x / 2) + (curSize.x / 2));
                newPosition.z += ((curSize.y / 2) + (curSize.y / 2));
                break;
            case Direction.DL:
                newPosition.x -= ((curSize.x / 2) + (curSize.x / 2));
                newPosition.z -= ((curSize.y / 2) + (curSize.y / 2));
                break;
            case Direction.DR:
                newPosition.x += ((curSize.x / 2) + (curSize.x / 2));
                newPosition.z -= ((curSize.y / 2) + (curSize.y / 2));
                break;
        }
        // A position already in the saved land data blocks the placement. Unity's Vector3 equality
        // allows a tiny tolerance, so small float drift along a chain of steps still matches.
        foreach (FLandData data in GameManager.Instance.MapData.LandDatas.Values)
        {
            if (newPosition == data.Pos)
            {
                result = false;
                break;
            }
        }
        if (result == false)
        {
            return result;
        }

        // Random.Range with ints excludes the upper bound, so any index of s_Maps can be drawn;
        // the Origin tile always uses the first id.
        int i = Random.Range(0, s_Maps.Count);
        if (direction == Direction.Origin)
        {
            i = 0;
        }
        string id = s_Maps[i];
        GameObject go = null;
        // Takes the first pooled instance; an id missing from the pool falls through to a direct
        // prefab instance below.
        if (ObjectPool.ContainsKey(id))
        {
            if (ObjectPool[id].Count > 0)
            {
                go = ObjectPool[id][0];
                ObjectPool[id].Remove(go);
            }
            else
            {
                MapTableGenerate data = DataGenerateManager<MapTableGenerate>.GetData(id);

                // The refill repeats Init's cloning for this one id, then hands out the first new
                // instance.
                for (int m = 0; m < 100; m++)
                {
                    if (!go)
                    {
                        go = GameObjectManager.CreateGameObject(data.m_PrefabName, s_GridMapManager);
                    }
                    else
                    {
                        go = GameObject.Instantiate(go, s_GridMapManager.transform);
                    }
                    go.name = "Land";
                    go.SetActive(false);
                    ObjectPool[id].Add(go);
                }
                go = ObjectPool[id][0];
                ObjectPool[id].Remove(go);
            }
        }
        if (!go)
        {
            MapTableGenerate data = DataGenerateManager<MapTableGenerate>.GetData(id);
            go = GameObjectManager.CreateGameObject(data.m_PrefabName, s_GridMapManager);
        }

        //把地块信息保存
        if (!go)
        {
            Debug.LogError("创建地图失败!!!!!!!!!!");
            result = false;
            return result;
        }
        long id2 = IdGenerater.GenerateId();
        go.SetActive(true);
        Land land = go.GetComponent<Land>();
        land.UUID = id2;
        land.PreLandID = id;
        land.IsExplore = false;

        // newSize equals curSize, so this switch moves curPosition to the same spot as newPosition
        // and also sets the sorting order for the direction.
        Vector2 newSize = curSize;
        switch (direction)
        {
            case Direction.Origin:
                curPosition.x = curPosition.x;
                curPosition.z = curPosition.z;
                land.order = order;
                land.SpriteRenderer.sortingOrder = land.order;
                break;
            case Direction.U:
                curPosition.z += ((newSize.y / 2) + (curSize.y / 2));
                // Each direction shifts order by its own amount before GetLandOrder folds it back.
                // For order 0, U gives 3, which becomes -6.
                land.order = GetLandOrder(order + 3);
                land.SpriteRenderer.sortingOrder = land.order;
                break;
            case Direction.D:
                curPosition.z -= ((newSize.y / 2) + (curSize.y / 2));
                land.order = GetLandOrder(order - 3);
                land.SpriteRenderer.sortingOrder = land.order;
                break;
            case Direction.L:
                curPosition.x -= ((newSize.x / 2) + (curSize.x / 2));
                land.order = GetLandOrder(order + 1);
                land.SpriteRenderer.sortingOrder = land.order;
                break;
            case Direction.R:
                curPosition.x += ((newSize.x / 2) + (curSize.x / 2));
                land.order = GetLandOrder(order - 1);
                land.SpriteRenderer.sortingOrder = land.order;
                break;
            case Direction.UL:
                curPosition.x -= ((newSize.x / 2) + (curSize.x / 2));
                curPosition.z += ((newSize.y / 2) + (curSize.y / 2));
                land.order = GetLandOrder(order + 4);
                land.SpriteRenderer.sortingOrder = land.order;
                break;
            case Direction.UR:
                curPosition.x += ((newSize.x / 2) + (curSize.x / 2));
                curPosition.z += ((newSize.y / 2) + (curSize.y / 2));
                land.order = GetLandOrder(order + 2);
                land.SpriteRenderer.sortingOrder = land.order;
                break;
            case Direction.DL:
                curPosition.x -= ((newSize.x / 2) + (curSize.x / 2));
                curPosition.z -= ((newSize.y / 2) + (curSize.y / 2));
                land.order = GetLandOrder(order - 2);
                land.SpriteRenderer.sortingOrder = land.order;
                break;
            case Direction.DR:
                curPosition.x += ((newSize.x / 2) + (curSize.x / 2));
                curPosition.z -= ((newSize.y / 2) + (curSize.y / 2));
                land.order = GetLandOrder(order - 4);
                land.SpriteRenderer.sortingOrder = land.order;
                break;
        }
        land.SetPos(curPosition);

        land.InitLand();
        go.name = id2.ToString();

        // The record stores the folded order, which InitLand later applies unchanged.
        GameManager.Instance.MapData.UpDataValue(new FLandData
        {
            UUID = id2,
            Pos = curPosition,
            LandID = id,
            IsExplore = false,
            Order = land.order
        });

        return result;
    }

    /// <summary>
    /// 获取当前它的顺序
    /// </summary>
    /// <param name="order"></param>
    /// <returns></returns>
    private static int GetLandOrder(int order)
    {
        // Folds a shifted order back by 9: non-negative values drop by 9, values of -10 or less
        // rise by 9, and -9 to -1 stay as they are. For example, 3 becomes -6, -11 becomes -2, and
        // -4 stays -4.
        int curOrder = 0;
        if (order >= 0)
        {
            curOrder = order - 9;
        }
        else if (order <= -10)
        {
            curOrder = order + 9;
        }
        else
        {
            curOrder = order;
        }
        return curOrder;
    }

    /// <summary>
    /// 初始化创建地图
    /// </summary>
    /// <param name="fLand"></param>
    public static void InitLand(FLandData fLand)
    {
        // Rebuilds a tile from a saved record with the same pool handling as CreateLand. It sets
        // the transform directly and uses the stored order as is, without GetLandOrder or the
        // occupancy check.
        GameObject go = null;
        if (ObjectPool.ContainsKey(fLand.LandID))
        {
            if (ObjectPool[fLand.LandID].Count > 0)
            {
                go = ObjectPool[fLand.LandID][0];
                ObjectPool[fLand.LandID].Remove(go);
            }
            else
            {
                MapTableGenerate data = DataGenerateManager<MapTableGenerate>.GetData(fLand.LandID);
                for (int m = 0; m < 100; m++)
                {
                    if (!go)
                    {
                        go = GameObjectManager.CreateGameObject(data.m_PrefabName, s_GridMapManager);
                    }
                    else
                    {
                        go = GameObject.Instantiate(go, s_GridMapManager.transform);
                    }
                    go.name = "Land";
                    go.SetActive(false);
                    ObjectPool[fLand.LandID].Add(go);
                }
                go = ObjectPool[fLand.LandID][0];
                ObjectPool[fLand.LandID].Remove(go);
            }
        }
        if (!go)
        {
            MapTableGenerate data = DataGenerateManager<MapTableGenerate>.GetData(fLand.LandID);
            go = GameObjectManager.CreateGameObject(data.m_PrefabName, s_GridMapManager);
        }

        //把地块信息保存
        go.SetActive(true);
        go.transform.position = fLand.Pos;
        Land land = go.GetComponent<Land>();
        land.UUID = fLand.UUID;
        land.PreLandID = fLand.LandID;
        land.IsExplore = fLand.IsExplore;
        land.SpriteRenderer.sortingOrder = fLand.Order;
        land.InitLand();
        go.name = fLand.UUID.ToString();
    }

    /// <summary>
    /// 网格坐标转世界坐标
    /// </summary>
    public static Vector3 TilemapPosToWorldPos(Vector3Int position)
    {
        // Returns the centre of a cell, with grid y mapped to world z. For cell size (2, 2), cell
        // (1, -1) gives (3, 0, -1).
        Vector3 worldPos = Vector3.zero;
        worldPos.x = Grid.cellSize.x / 2 + position.x * Grid.cellSize.x;
        worldPos.y = 0;
        worldPos.z = Grid.cellSize.y / 2 + position.y * Grid.cellSize.y;
        return worldPos;
    }

    /// <summary>
    /// 世界坐标转网格坐标
    /// </summary>
    public static Vector3Int WorldPosToTilemapPos(Vector3 position)
    {
        // The int cast truncates toward zero, so a negative remainder moves the cell down by one,
        // which rounds down as floor does. With cell width 2, x = -1 gives 0 and then -1; x = -2
        // gives -1 with remainder 0 and stays -1.
        Vector3Int gridPos = Vector3Int.zero;
        gridPos.x = (int)(position.x / Grid.cellSize.x);
        gridPos.y = (int)(position.z / Grid.cellSize.y);
        if (position.x % Grid.cellSize.x < 0)
        {
            gridPos.x -= 1;
        }
        if (position.z % Grid.cellSize.y < 0)
        {
            gridPos.y -= 1;
        }
        return gridPos;
    }
}
