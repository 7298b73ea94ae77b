/*
 * Per-building component holding table data, IDs, lighting, oxygen coverage and filter water
 * slots. Start loads the table row by BuildID, so BuildID must be set first. It then sets HP,
 * calls ResetWater, sets the light by season and day state, and subscribes to light events that
 * DeleteBuildBuff later removes. PitchOn and Hide show and hide all O2range sprites, and Monitor
 * sets RangeCode.IsO2 from the building's footprint. TakeDamage removes the building's data and
 * destroys it once HP reaches 0.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using BehaviorDesigner.Runtime;
using Spine.Unity;
using Debugger;

public class BuildInfo : MonoBehaviour
{
    public BuildTrigger RangeCode;
    public Transform LongPressTF;
    public GameObject ObstacleObj;
    public GameObject O2Obj;//供氧标志
    public GameObject TipsPosObj;
    public GameObject Light;    //灯光
    [HideInInspector]
    public BuildTableGenerate BuildTable;//建筑对象
    [HideInInspector]
    public FBuildData BuildData;
    [HideInInspector]
    public long UUID;
    [HideInInspector]
    public string OldO2UUID;
    [HideInInspector]
    public long O2UUID;//覆盖所属供氧建筑
    [HideInInspector]
    public string BuildID;
    [HideInInspector]
    public int Station;
    [HideInInspector]
    public bool IsNew = false;//是否是新建的筑物
    public CollectionItem CollectionItem;

    //供氧系统
    public List<GameObject> O2RangeObjs = new List<GameObject>();
    public List<GameObject> waterList = new List<GameObject>();

    /// <summary>
    /// Cached by PitchOn and reused by Hide.
    /// </summary>
    private List<GameObject> O2Builds;

    /// <summary>
    /// Copied from the table's m_BuildHP in Start.
    /// </summary>
    private int BuildHp;
    private SkeletonAnimation SkeletonAnimation;

    /// <summary>
    /// Chosen from pos1 to pos4 by level; index i is slot i + 1 in water object names.
    /// </summary>
    public Vector3[] poses;

    /// <summary>
    /// Local slot positions per level; array length equals the level, so a level-n building has n
    /// slots.
    /// </summary>
    Vector3[] pos1 = new Vector3[1] { new Vector3(1.54f, 0.19f, 2f)};
    Vector3[] pos2 = new Vector3[2] { new Vector3(-0.8f, 0.55f, 2f), new Vector3(1.58f, 0.55f, 2f)};
    Vector3[] pos3 = new Vector3[3] { new Vector3(-0.16f, 0.55f, 2f), new Vector3(-1.88f, -0.38f, 2f), new Vector3(1.5f, 0.43f, 2f) };
    Vector3[] pos4 = new Vector3[4] { new Vector3(-1.17f, 0.68f, 2f), new Vector3(0.72f, 0.68f, 2f), new Vector3(-2.43f, -0.25f, 2f), new Vector3(2.33f, -0.22f, 2f) };

    void Start()
    {
        BuildTable = DataGenerateManager<BuildTableGenerate>.GetData(BuildID);
        BuildHp = BuildTable.m_BuildHP;
        ResetWater();

        // Lights are on in PolarNight and off in PolarDay; otherwise they follow the day state.
        if (Light)
        {
            if (GameManager.Instance.PlayerData.CurrSeason == Season.PolarNight)
            {
                LightOn();
            }
            else if (GameManager.Instance.PlayerData.CurrSeason==Season.PolarDay)
            {
                LightOff();
            }
            else
            {
                if (GameManager.Instance.PlayerData.CurrGameDayState == GameDayState.Day)
                {
                    LightOff();
                }
                else
                {
                    LightOn();
                }
            }

            // Subscribed only when a Light exists; DeleteBuildBuff removes both handlers.
            GlobalEvent.AddEvent(BuildLight.ON, LightOn);
            GlobalEvent.AddEvent(BuildLight.OFF, LightOff);
        }
    }

    void LightOn(params object[] args)
    {
        if (Light)
        {
            Light.SetActive(true);
        }
    }

    void LightOff(params object[] args)
    {
        if (Light)
        {
            Light.SetActive(false);
        }
    }

    //激活范围
    public void PitchOn(bool isShow)
    {
        //获取所有有氧范围建筑
        GameManager.Instance.O2Builds = O2Builds = GameObject.FindGameObjectsWithTag("O2range").ToList();
        //显示供氧范围
        if (isShow)
        {
            // The O2range list is refreshed on every call and shared with GameManager. IsO2 is set
            // to true even when isShow is false.
            foreach (GameObject obj in O2Builds)
            {
                obj.GetComponent<SpriteRenderer>().enabled = true;
            }
        }
        RangeCode.IsO2 = true;

    }

    //监听覆盖范围
    public void Monitor()
    {
        // Oxygen suppliers skip the check and keep their current IsO2.
        if (O2Obj)
        {
            return;
        }
        // The building starts as uncovered. A range object with x scale s covers a square of
        // half-width 5·s around its x and z. The footprint corners are inset 0.25 on each side.
        // For example, m_TitleX 2 at x = 10 gives corner x values of 10.75 and 9.25, both inside
        // the range [9, 11] of a range object at x 10 with scale 0.2.
        RangeCode.IsO2 = false;
        bool isTopLeft = false;
        bool isTopRight = false;
        bool isBetweenLeft = false;
        bool isBetweenRight = false;
        foreach (GameObject gameObject in O2RangeObjs)
        {
            if (gameObject)
            {
                var grid = 5 * gameObject.transform.localScale.x;
                var O2TopRightX = gameObject.transform.position.x - grid;
                var O2TopRightZ = gameObject.transform.position.x + grid;
                var O2BottomLeftX = gameObject.transform.position.z - grid;
                var O2BottomLeftZ = gameObject.transform.position.z + grid;
                var buildLeft = transform.position.x + BuildTable.m_TitleX / 2 - 0.25f;
                var buildTop = transform.position.z + BuildTable.m_TitleY / 2 - 0.25f;
                var buildRight = transform.position.x - BuildTable.m_TitleX / 2 + 0.25f;
                var buildBottom = transform.position.z - BuildTable.m_TitleY / 2 + 0.25f;

                if (buildRight >= O2TopRightX && buildRight <= O2TopRightZ && buildTop >= O2BottomLeftX && buildTop <= O2BottomLeftZ)
                {
                    isTopLeft = true;
                }
                if (buildLeft >= O2TopRightX && buildLeft <= O2TopRightZ && buildTop >= O2BottomLeftX && buildTop <= O2BottomLeftZ)
                {
                    isTopRight = true;
                }
                if (buildLeft >= O2TopRightX && buildLeft <= O2TopRightZ && buildBottom >= O2BottomLeftX && buildBottom <= O2BottomLeftZ)
                {
                    isBetweenRight = true;
                }
                if (buildRight >= O2TopRightX && buildRight <= O2TopRightZ && buildBottom >= O2BottomLeftX && buildBottom <= O2BottomLeftZ)
                {
                    isBetweenLeft = true;
                }
            }
        }


        // Each corner may be covered by a different range object; all four must be covered.
        if (isTopLeft && isTopRight && isBetweenRight && isBetweenLeft)
        {
            RangeCode.IsO2 = true;
            return;
        }
    }

    //隐藏所有供氧范围
    public void Hide()
    {
        foreach (GameObject obj in O2Builds)
        {
            if (obj)
            {
                obj.GetComponent<SpriteRenderer>().enabled = false;
            }
        }
    }

    //增加建筑加成
    public void AddBuildBuff()
    {
        if (BuildTable.m_Type == (int)BuildType.ShengHuo)
        {
            // Reads the population from BuildListData keyed by BuildData.BuildID, so BuildData
            // must be set.
            GameManager.Instance.PlayerData.MaxPopulation += GameManager.Instance.BuildListData.BuildList[this.BuildData.BuildID].Population;
        }
    }
    //删除建筑加成
    public void DeleteBuildBuff()
    {
        if (BuildTable.m_Type == (int)BuildType.ShengHuo)
        {
            // Subtracts the table's m_Population, then unsubscribes the light handlers added in
            // Start.
            GameManager.Instance.PlayerData.MaxPopulation -= BuildTable.m_Population;
        }
        GlobalEvent.RemoveEvent(BuildLight.ON, LightOn);
        GlobalEvent.RemoveEvent(BuildLight.OFF, LightOff);
    }

    public void TakeDamage(int attack)
    {

        // Damage counts only while HP is positive. For example, HP 10 with attack 4 goes to 6,
        // then 2, then -2; the building is destroyed and later hits are ignored.
        if (BuildHp > 0)
        {
            BuildHp -= attack;
            if (BuildHp <= 0)
            {
                //摧毁
                GameManager.Instance.BuildData.RemoveKey(this.UUID.ToString());
                DeleteBuildBuff();
                Destroy(this.gameObject);
            }
        }
    }

    //把该范围内的怪物进入撤退状态
    public void ChangeMonsteState()
    {
        //获取光源范围
        Collider[] colliders = Physics.OverlapSphere(transform.position, 0.5f);
        // Each Enemy within 0.5 units that is not in a safe area switches to Retreat, unless
        // IsResidentStation is set. LightDis takes ten times the last such enemy's x scale.
        for (int i = 0; i < colliders.Length; i++)
        {
            if (colliders[i].transform.CompareTag("Enemy") && !colliders[i].gameObject.GetComponent<Monster>().m_IsSafeArea && !GameManager.Instance.IsResidentStation)
            {
                colliders[i].gameObject.GetComponent<Monster>().currentState = MonsterState.Retreat;
                colliders[i].gameObject.GetComponent<Monster>().is_Normal = false;
                GameManager.Instance.PlayerData.LightDis = colliders[i].gameObject.GetComponent<Transform>().localScale.x * 10;
            }
        }
    }

    //更换父级关系
    public void ChangeParent()
    {
        // Water objects are moved under waterParent so they outlive this building, which is
        // destroyed after 0.5 s.
        for (int i = 0; i < waterList.Count; i++)
        {
            waterList[i].transform.parent = GameManager.Instance.waterParent.transform;
        }
        GameObject.Destroy(this.gameObject, 0.5f);
    }

    public void ResetWater()
    {
        // Only XiTong buildings with BuildData set get water slots; a level outside 1 to 4 leaves
        // poses unchanged.
        if (BuildTable.m_Type == (int)BuildType.XiTong && this.BuildData != null)   //滤水器
        {
            if (this.BuildData.LV == 1)
            {
                poses = pos1;
            }
            else if (this.BuildData.LV == 2)
            {
                poses = pos2;
            }
            else if (this.BuildData.LV == 3)
            {
                poses = pos3;
            }
            else if (this.BuildData.LV == 4)
            {
                poses = pos4;
            }

            //遍历子节点
            var list = GameManager.Instance.waterData.GetWaterlist(UUID.ToString());

            if (list.Count>0)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    // Items in state 0 or 1 are parented to this building at the slot numbered in
                    // their name, with scale 1.
                    if (list[i].GetComponent<WaterAir>().waterItem.State == 1 || list[i].GetComponent<WaterAir>().waterItem.State == 0)
                    {
                        var water = GameManager.Instance.waterData.GetGameobj(list[i].name);
                        water.transform.parent = this.transform;
                        water.transform.localPosition = poses[int.Parse(water.name.Substring(15)) - 1];
                        water.transform.localScale = Vector3.one;
                    }
                }
            }

            // When the item count differs from the level, exactly one new item is created per
            // call, in state 0 at slot LV - 1. Its UUID is a generated id followed by the level,
            // and its SurplusTime comes from const Con0036. For example, level 3 with 2 items
            // creates one at poses[2].
            if (list.Count != this.BuildData.LV)
            {
                WaterItem item = new WaterItem();
                item.UUID = string.Format("{0}{1}", IdGenerater.GenerateId(), this.BuildData.LV);
                item.BelongUUID = UUID.ToString();
                item.State = 0;
                item.SurplusTime = int.Parse(DataGenerateManager<ConstTableGenerate>.GetData("Con0036").m_Note);
                item.pos = poses[this.BuildData.LV - 1];
                item.target = Vector3.zero;

                GameObject waterObj = GameManager.Instance.CreateBuildFromShop(item, 0);
                GameManager.Instance.waterData.waterAirList.Add(waterObj);
            }
        }
    }
}
