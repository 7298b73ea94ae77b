/*
 * Moves a water bubble through a cycle of states stored in its WaterItem and saves every change
 * through waterData. At state 0 it hangs empty on its building. It then sits full at state 1 and
 * swims empty by NavMeshAgent to a random point on the map edge at state 2. At state 3 it waits
 * hidden at another edge point, and at state 4 it swims back to the building that owns it. ToWater
 * puts it back at state 1 and grants a resource. Each state change goes through ChangeState, which
 * switches the full and empty visuals and parents the bubble to its building or to the shared
 * waterParent.
 */
using UnityEngine;
using UnityEngine.AI;
/// <summary>
/// 海水气泡
/// </summary>
public class WaterAir : MonoBehaviour
{
    public WaterItem waterItem;

    private GameObject empty;
    private GameObject full;

    private Vector3 target;
    public NavMeshAgent navMeshAgent;
    /// <summary>
    /// One-second delay from Start before the agent can first be enabled.
    /// </summary>
    private float time;
    /// <summary>
    /// True once a path has been set for the current travel state; it is cleared when entering
    /// states 2 or 4, so each new leg gets a fresh destination.
    /// </summary>
    private bool isMesh;

    private void Awake()
    {
        full = transform.Find("man").gameObject;
        empty = transform.Find("kong").gameObject;
    }

    private void Start()
    {
        time = 1.0f;
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    /// <param name="water"></param>
    public void Init(WaterItem water)
    {
        waterItem = water;
        if (GameManager.Instance.waterData != null)
            GameManager.Instance.waterData.UpDataValue(waterItem);

        // The local target is copied from saved data, so a bubble restored mid-trip keeps heading
        // to the same point.
        target = waterItem.target;
        ChangeState(waterItem);
    }

    /// <summary>
    /// 根据不同状态加载不同图片
    /// </summary>
    private void ChangeState(WaterItem waterItem)
    {
        switch (waterItem.State)
        {
            case 0://刚从建筑物生成
                EnableCom(waterItem.pos);
                full.gameObject.SetActive(false);
                empty.gameObject.SetActive(true);
                transform.localPosition = waterItem.pos;
                break;
            case 1://静止有水
                EnableCom(waterItem.pos);
                full.gameObject.SetActive(true);
                empty.gameObject.SetActive(false);
                transform.localPosition = waterItem.pos;

                break;
            case 2://无水时前往新位置
                empty.gameObject.SetActive(true);
                full.gameObject.SetActive(false);
                break;
            case 3://静止无水
                empty.gameObject.SetActive(false);
                full.gameObject.SetActive(false);
                // The hidden bubble is moved straight to a new random edge point and its old path
                // is dropped. Target is then zeroed so the timer check in Update can start the
                // next leg.
                GetPos();
                transform.position = target;
                if (navMeshAgent.hasPath)
                {
                    navMeshAgent.ResetPath();
                    navMeshAgent.path.ClearCorners();
                }
                target = Vector3.zero;
                break;
            case 4://无水时前往建筑物
                full.gameObject.SetActive(true);
                empty.gameObject.SetActive(false);
                break;
        }
    }

    private void Update()
    {
        // Bubbles resting at the building stay flat, and every other state is tilted 45 degrees on
        // x.
        if (waterItem.State == 1 || waterItem.State == 0)
        {
            transform.localEulerAngles = new Vector3(0, 0, 0);
        }
        else
        {
            transform.localEulerAngles = new Vector3(45, 0, 0);
        }
        time -= Time.deltaTime;
        // Waits for the startup delay and then starts navigation once per travel leg, only in
        // states 2 and 4.
        if (time < 0 && !isMesh)
        {
            if (waterItem.State == 2 || waterItem.State == 4)
            {
                isMesh = true;
                navMeshAgent.enabled = true;
                navMeshAgent.SetDestination(waterItem.target);
            }
        }

        waterItem.SurplusTime -= Time.deltaTime;
        // Arriving within one unit of the edge point moves 2 to 3, and the wait time comes from
        // constant Con0037.
        if (waterItem.State == 2 && Vector3.Distance(transform.position, target) <= 1)//前往目的地后开始计时
        {
            waterItem.State++;
            target = Vector3.zero;
            waterItem.SurplusTime = int.Parse(DataGenerateManager<ConstTableGenerate>.GetData("Con0037").m_Note);
            GameManager.Instance.waterData.UpDataValue(waterItem);
            ChangeState(waterItem);
        }
        // The timer only advances the state once target is zero, so travel states wait for arrival
        // or for ToWater. From state 4 it wraps to 1; from 0, 1 or 3 it adds one.
        if (waterItem.SurplusTime <= 0 && target == Vector3.zero)//计时结束去下一个目的地
        {
            if (waterItem.State == 4)
            {
                waterItem.State = 1;
            }
            else
            {
                waterItem.State++;
            }
            if (waterItem.State == 2)//3转2 寻找新的目的地
            {

                isMesh = false;
                GetPos();
                ResetCom();
                waterItem.target = target;
            }
            else if (waterItem.State == 4)//转4 下一个目的地为提取器
            {
                isMesh = false;
                // The building position is looked up by BelongUUID and stored in both the local
                // and saved target.
                waterItem.target = target = GameManager.Instance.BuildData.GetBuildPos(waterItem.BelongUUID);
            }
            GameManager.Instance.waterData.UpDataValue(waterItem);
            ChangeState(waterItem);
        }
    }

    private void GetPos()
    {
        int a = Random.Range(0, 2);
        if (a == 0)
        {
            // Picks a point on the edge of a 67 by 50 rectangle. Branch one puts x at ±33.5 with
            // an integer z from -25 to 24, since the int Range excludes its max. Branch two puts z
            // at ±25 with a float x.
            target = new Vector3(Random.Range(0, 2) == 0 ? 33.5f : -33.5f, 0f, Random.Range(-25, 25));
        }
        else
        {
            target = new Vector3(Random.Range(-33.5f, 33.5f), 0f, Random.Range(0, 2) == 0 ? -25f : 25f);
        }
    }

    /// <summary>
    /// 销毁、卸载寻路组件
    /// </summary>
    public void EnableCom(Vector3 pos)
    {
        navMeshAgent.enabled = false;
        if (GameManager.Instance.BuildData != null)
        {
            // Without BuildData or a matching parent the bubble is not reparented here;
            // ChangeState then only sets localPosition under the current parent.
            var parent = GameManager.Instance.BuildData.GetParent(waterItem.BelongUUID);//通过UUID查找对应的建筑进行挂载
            if (parent != null)
            {
                transform.parent = parent.transform;
                // Adds this bubble to waterList once.
                if (!parent.waterList.Contains(gameObject))
                    parent.waterList.Add(gameObject);//挂载的同时添加进建筑物内的列表中
                transform.localPosition = pos;
                transform.localScale = Vector3.one;
            }
        }


    }

    /// <summary>
    /// 重置寻路组件
    /// </summary>
    public void ResetCom()
    {
        // Detached from the building before travel, so the agent moves it in the shared water
        // parent's space.
        transform.SetParent(GameManager.Instance.waterParent.transform);
        navMeshAgent.enabled=true;
    }

    /// <summary>
    /// 恢复水后重置寻路目的地
    /// </summary>
    public void ToWater(Vector3 pos)
    {
        waterItem.State = 1;
        // The resource amount and the new wait time both come from constant-table notes parsed as
        // integers; a non-numeric note throws.
        int k = int.Parse( DataGenerateManager<ConstTableGenerate>.GetData("Con0039").m_Note);
        GameManager.Instance.SpecialResourceData.AddSpecialResource("Amg101004", k);
        waterItem.pos = pos;
        waterItem.SurplusTime = int.Parse(DataGenerateManager<ConstTableGenerate>.GetData("Con0038").m_Note);
        target = Vector3.zero;
        transform.localScale=Vector3.one;
        waterItem.target = Vector3.zero;
        ChangeState(waterItem);
        GameManager.Instance.waterData.UpDataValue(waterItem);
    }
}
