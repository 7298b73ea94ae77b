/*
 * Drives a wandering native or visiting NPC character. Start picks a front and a back Spine
 * skeleton child, starts the NavMeshAgent and, when a table key is set, loads its NPC row and
 * chooses a first move by NPC type. Update handles arrival pauses, re-wandering and tap-driven
 * speech bubbles. The RefreshState coroutine ticks on GameManager's delay and counts down wander
 * time, the despawn delay and the item drop cooldown. TrunDir shows either the back skeleton or a
 * mirrored front skeleton from the heading, and walk or idle animations go to whichever skeleton
 * is active, so facing must be set first.
 */
using System.Collections;
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AboriginalNatives : MonoBehaviour
{
    private SkeletonAnimation SkeletonAnimation;
    private Spine.AnimationState m_spineAnimationState;
    private SkeletonAnimation m_BackskeletonAnimation;
    private Spine.AnimationState m_BackspineAnimationState;
    private NavMeshAgent agent;
    /// <summary>
    /// Ground position captured in Start for keyed characters after y is flattened; ResetPosition
    /// walks back here.
    /// </summary>
    private Vector3 InitPosition;
    /// <summary>
    /// RefreshState ticks left before SetStateByType. It is loaded from m_WanderTime and counted
    /// down only once the guide is over. It is acted on only when it is exactly 0, so it fires once
    /// and then keeps going negative.
    /// </summary>
    private int wanderTime = 1; //停留时间   
    private bool IsRecruit;
    /// <summary>
    /// Current walk destination, which Update's arrival check measures against. It stays
    /// Vector3.zero until GetTargrt or TowardsO2 finds one.
    /// </summary>
    private Vector3 target;
    /// <summary>
    /// Id from IdGenerater that also becomes the GameObject name and is sent with the toggle create
    /// and destroy events.
    /// </summary>
    private long UUID;
    public GameObject NativeToggle;
    /// <summary>
    /// NPC表key
    /// </summary>
    public string key;
    public NPCTableGenerate npcTable;
    /// <summary>
    /// RefreshState ticks left once isDestory is set. It is 0 unless ResetPosition has set it to 5.
    /// </summary>
    private int destoryTime;
    /// <summary>
    /// Drop cooldown in RefreshState ticks, seeded from the table row and reset to it after each
    /// post-guide drop.
    /// </summary>
    private int m_DropCD;
    /// <summary>
    /// Set to 1 only for keyless characters, so their first tick reaches 0 and calls RandomPosition
    /// once. Keyed characters start at 0 and go negative, skipping that call.
    /// </summary>
    private int radomTime;
    public GameObject normalObj;
    private GameObject backObj;
    /// <summary>
    /// Set by SetStateByType for an unrecruited aboriginal to start the destoryTime countdown.
    /// </summary>
    private bool isDestory;

    void Start()
    {

        // Camp NPCs pick a fixed pair of child skeleton names by the object's name. Others expect
        // children named after the GameObject itself, so this lookup must run before the name is
        // replaced by the UUID below.
        if (gameObject.CompareTag("CampNPC"))
        {
            if (name == "Camp-natives")
            {
                normalObj = transform.Find("ANP100030").gameObject;
                backObj = transform.Find("ANP100030_Back").gameObject;
            }
            else
            {
                normalObj = transform.Find("ANP100031").gameObject;
                backObj = transform.Find("ANP100031_Back").gameObject;
            }
        }
        else
        {
            normalObj = transform.Find(name).gameObject;
            backObj = transform.Find(name + "_Back").gameObject;
        }
        SkeletonAnimation = normalObj.GetComponent<SkeletonAnimation>();
        m_spineAnimationState = SkeletonAnimation.state;
        m_BackskeletonAnimation = backObj.GetComponent<SkeletonAnimation>();
        m_BackspineAnimationState = m_BackskeletonAnimation.state;
        // The toggle's position anchors the speech bubble sent from Update.
        NativeToggle = Utils.FindRecursively(transform, "toggle").gameObject;
        agent = gameObject.GetComponent<NavMeshAgent>();
        agent.enabled = true;
        agent.speed = 1f;
        // Pins the character to y 0, the same height used when spawning its dropped items.
        transform.position = new Vector3(transform.position.x, 0, transform.position.z);
     
        if (!string.IsNullOrEmpty(key))
        {
            // A keyed character takes its wander time and drop cooldown from its NPC table row and
            // gets a fresh UUID as its name. GetAnimaByType then picks the first move by NPC type.
            npcTable = DataGenerateManager<NPCTableGenerate>.GetData(key);
            wanderTime = npcTable.m_WanderTime;
            m_DropCD = npcTable.m_DropCD;
            InitPosition = transform.position;
            UUID = IdGenerater.GenerateId();
            name = UUID.ToString();
            agent.isStopped = false;
            GetAnimaByType();
          
        }
        else
        {
            // Without a key npcTable stays null, so RefreshState skips the NPC-time, drop and
            // SetStateByType work and the character only wanders.
            radomTime = 1;
            GetTargrt();
        }
        // Runs after GetAnimaByType, so a back view chosen there by TrunDir is replaced by the
        // front skeleton until the next facing change.
        normalObj.SetActive(true);
        backObj.SetActive(false);

        // The coroutine keeps looping while the object stays active.
        StartCoroutine(RefreshState());
    }
    void GetAnimaByType()
    {

        // NPC and SpecialNPC count a received guest and wander to a building position. Aboriginal
        // walks to a random O2range object and asks the UI for its toggle.
        switch ((NPCType)npcTable.m_NpcType)
        {
            case NPCType.NPC:
            case NPCType.SpecialNPC:
                GameManager.Instance.PlayerData.ReceiveGuest++;
                RandomPosition();
              
                break;
            case NPCType.Aboriginal:
                
                TowardsO2();
                InitToggle();

                break;
        }
    }

    public void InitToggle()
    {
        // The UUID lets the UI match this toggle with the later DestoryNativeToggle event.
        GlobalEvent.DispatchEvent(UIEventType.CreateNativeToggle, UUID, (NPCType)npcTable.m_NpcType);
    }
    private void TowardsO2()
    {
        // Picks one O2range-tagged object at random as the destination; with none found, the
        // target and path stay unchanged.
        GameObject[] goObj =
            GameObject.FindGameObjectsWithTag("O2range");
        if (goObj.Length > 0)
        {
            var m_Obj = goObj[UnityEngine.Random.Range(0, goObj.Length)];
            if (normalObj.activeSelf)
            {
                m_spineAnimationState.SetAnimation(0, normalObj.name + "_Walk", true);
            }
            else
            {
                m_BackspineAnimationState.SetAnimation(0, backObj.name + "_Walk", true);
            }
            target = m_Obj.transform.position;
            agent.SetDestination(target);
        }
    }
    /// <summary>
    /// 待机
    /// </summary>
    public void Stand()
    {
        // Forces the front skeleton, idles it and clears the agent's path, so it stays put until a
        // new destination is set.
        normalObj.gameObject.SetActive(true);
        backObj.SetActive(false);
        m_spineAnimationState.SetAnimation(0, normalObj.name + "_Idle", true);
        agent.isStopped = true;
        agent.ResetPath();

    }

    /// <summary>
    /// 随机位置
    /// </summary>
    public void RandomPosition()
    {
        // Re-targets to a building position and turns before queueing the walk, so AddAnimation
        // goes to the skeleton TrunDir just made visible. The walk is queued after the current
        // track entry instead of replacing it.
        agent.isStopped = false;

        GetTargrt();
        agent.SetDestination(target);
        TrunDir((target - transform.position).normalized);
        if (normalObj.activeSelf)//根据朝向选择
        {
            m_spineAnimationState.AddAnimation(0, normalObj.name + "_Walk", true, 0f);
        }
        else
        {
            m_BackspineAnimationState.AddAnimation(0, backObj.name + "_Walk", true, 0f);
        }
    }
    /// <summary>
    /// 获取目标位置
    /// </summary>
    private void GetTargrt()
    {
        // When GetBuildPos returns null the old target is kept, so the agent walks to it again.
        FBuildData bulidpos = GameManager.Instance.BuildData.GetBuildPos();
        if (bulidpos != null)
        {
            Vector3 pos = bulidpos.Pos;
            target = pos;
        }
    }
    public void ResetPosition()
    {
        // Walks back to InitPosition and arms the exit. wanderTime 1 makes the next guide-over
        // tick reach 0 and call SetStateByType. destoryTime 5 then gives an unrecruited aboriginal
        // six ticks, counting that one, before removal.
        agent.isStopped = false;
        target = InitPosition;
        agent.SetDestination(target);
        TrunDir((target - transform.position).normalized);
        if (normalObj.activeSelf)
        {
            m_spineAnimationState.SetAnimation(0, normalObj.name + "_Walk", true);
        }
        else
        {
            m_BackspineAnimationState.SetAnimation(0, backObj.name + "_Walk", true);
        }
        wanderTime = 1;
        destoryTime = 5;
    }
    /// <summary>
    /// 朝向控制
    /// </summary>
    /// <param name="dir"></param>
    private void TrunDir(Vector3 dir)
    {
        //反方向
        if ((dir.x >= -0.7f || dir.x <= 0.7f) && dir.z >= 0.7f)
        {
            // The x test in the first condition holds for every value, so any heading with z of at
            // least 0.7 shows the back skeleton; for example, (0.6, 0, 0.8) lands here.
            normalObj.SetActive(false);
            backObj.SetActive(true);
        }
        else if (dir.x <= -0.7f && (dir.z >= -0.7f || dir.z <= 0.7f))
        {
            normalObj.SetActive(true);
            backObj.SetActive(false);
            // Every other heading shows the front skeleton, and the remaining branches reduce to
            // ScaleX 1 for negative x and -1 otherwise. For example, (-0.5, 0, -0.86) gets 1 and
            // (0.3, 0, -0.95) gets -1.
            SkeletonAnimation.skeleton.ScaleX = 1;
        }
        else if (dir.x >= 0.7f && (dir.z >= -0.7f || dir.z <= 0.7f))
        {
            normalObj.SetActive(true);
            backObj.SetActive(false);
            SkeletonAnimation.skeleton.ScaleX = -1;
        }
        else if (dir.x < 0)
        {
            normalObj.SetActive(true);
            backObj.SetActive(false);
            SkeletonAnimation.skeleton.ScaleX = 1;
        }
        else
        {
            normalObj.SetActive(true);
            backObj.SetActive(false);
            SkeletonAnimation.skeleton.ScaleX = -1;
        }
    }

    IEnumerator RefreshState()
    {
        while (gameObject.activeSelf)
        {
            // Each pass waits GameManager's delay, so every counter below counts in these ticks.
            yield return GameManager.Instance.delay;
            radomTime--;
            if (radomTime == 0)
            {
                agent.isStopped = false;
                RandomPosition();
            }
            // Wander time runs down only after the guide is finished; before then the character
            // never leaves on its own.
            if (GameManager.Instance.DeathRecordData.IsGuideOver)
            {//引导完成判断
                wanderTime--;
            }

            if (npcTable != null)
            {
                // Rows of type 1 or 2 tick the player's shared NPCTime down by one per tick,
                // stopping at 0.
                if (npcTable.m_NpcType == 1 || npcTable.m_NpcType == 2)
                {
                    if (GameManager.Instance.PlayerData.NPCTime > 0)
                    {
                        GameManager.Instance.PlayerData.NPCTime--;
                    }
                }
            }
            if (wanderTime == 0)
            {//停留结束
                SetStateByType();
            }
            if (isDestory)
            {
                destoryTime--;
                // Destroyed on the tick destoryTime goes below 0. DestoryNativeToggle is sent with
                // the UUID so the UI can drop the matching toggle.
                if (destoryTime < 0)
                {
                    Destroy(gameObject);
                    GlobalEvent.DispatchEvent(UIEventType.DestoryNativeToggle, UUID);
                }

            }
            // Items drop only for rows whose m_DropID is not "0".
            if (npcTable!=null&&npcTable.m_DropID != "0")
            {
                m_DropCD--;
                if (!GameManager.Instance.DeathRecordData.IsGuideOver)
                {
                    // During the guide the cooldown is not reset after a drop. Once it falls below
                    // 15, a drop happens every tick until the guide step below pushes it to
                    // 100000.
                    if (m_DropCD < 15)
                    {
                        normalObj.SetActive(true);
                        backObj.SetActive(false);
                        // One NPC key skips the skill animation but still drops items.
                        if (npcTable.m_key!= "ANP100019") 
                        {
                            m_spineAnimationState.SetAnimation(0, normalObj.name + "_Skill", true);
                            m_spineAnimationState.AddAnimation(0, normalObj.name + "_Idle", true, 0f);
                        }
                         
                        DropTableGenerate dropTable = DataGenerateManager<DropTableGenerate>.GetData(npcTable.m_DropID);
                        for (int i = 0; i < dropTable.m_DropItem.Length; i++)
                        {
                            // The chance per item is in units of 1/10000: a roll of 0 to 9999 is
                            // compared with m_DropPro. For example, 2500 passes on 2501 of 10000
                            // rolls.
                            bool IsDrop = UnityEngine.Random.Range(0, 10000) <= dropTable.m_DropPro[i] ? true : false;
                            if (IsDrop)
                            {
                                // m_DropNum holds "min_max". For example, "2_5" becomes
                                // Random.Range(2, 6), which gives 2 to 5 items because the int
                                // upper bound is exclusive.
                                int count = UnityEngine.Random.Range(int.Parse(dropTable.m_DropNum[i].Split('_')[0]), int.Parse(dropTable.m_DropNum[i].Split('_')[1]) + 1);
                                GameManager.Instance.CreateItem(dropTable.m_DropItem[i], new Vector3(transform.position.x, 0, transform.position.z), count);
                                if (!GameManager.Instance.DeathRecordData.IsGuideOver)
                                {
                                    FGuideData fGuideData = GameManager.Instance.GuideData.Task;
                                    if (fGuideData != null)
                                    {
                                        // At guide step Task00809 a successful drop advances the
                                        // guide to the next ListGuild row. It also sets the
                                        // cooldown to 100000 ticks, which ends the per-tick drops.
                                        if (fGuideData.CurGuideID == "Task00809")
                                        {
                                            m_DropCD = 100000;
                                            ListGuildGenerate list = DataGenerateManager<ListGuildGenerate>.GetData(fGuideData.NextGuideID);
                                            fGuideData.CurGuideID = list.m_key;
                                            fGuideData.NextGuideID = list.m_NextID;
                                            GameManager.Instance.GuideData.SetNewGuideData(fGuideData);
                                        }
                                    }
                                }


                            }


                        }
                        // Picks a work line and restarts the 1 second bubble timer. Update shows
                        // it only if isclick was set by an earlier tap.
                        dialogueKey = npcTable.m_WorkDialogue[UnityEngine.Random.Range(0, npcTable.m_WorkDialogue.Length)];
                        timer = 1f;
                    }
                }
                else
                {
                    // After the guide, a drop fires when the cooldown goes below 0, and the
                    // cooldown is reset to the table value. For example, m_DropCD 30 counts down
                    // to -1 and drops on the 31st tick.
                    if (m_DropCD < 0)
                    {
                        normalObj.SetActive(true);
                        backObj.SetActive(false);
                        if (npcTable.m_key != "ANP100019")
                        {
                            m_spineAnimationState.SetAnimation(0, normalObj.name + "_Skill", true);
                            m_spineAnimationState.AddAnimation(0, normalObj.name + "_Idle", true, 0f);
                        }
                        m_DropCD = npcTable.m_DropCD;
                        DropTableGenerate dropTable = DataGenerateManager<DropTableGenerate>.GetData(npcTable.m_DropID);
                        for (int i = 0; i < dropTable.m_DropItem.Length; i++)
                        {
                            bool IsDrop = UnityEngine.Random.Range(0, 10000) <= dropTable.m_DropPro[i] ? true : false;
                            if (IsDrop)
                            {
                                int count = UnityEngine.Random.Range(int.Parse(dropTable.m_DropNum[i].Split('_')[0]), int.Parse(dropTable.m_DropNum[i].Split('_')[1]) + 1);
                                GameManager.Instance.CreateItem(dropTable.m_DropItem[i], new Vector3(transform.position.x, 0, transform.position.z), count);
                            }
                        }
                        dialogueKey = npcTable.m_WorkDialogue[UnityEngine.Random.Range(0, npcTable.m_WorkDialogue.Length)];
                        timer = 1f;
                    }
                }
                  
            }
          

        }
        StopCoroutine(RefreshState());
    }

    public void SetStateByType()
    {
        // Keyless characters have no row, so nothing happens for them.
        if (npcTable != null)
        {
            switch ((NPCType)npcTable.m_NpcType)
            {
                // A visiting NPC clears the player's NPC buff, id and time, hides its bubble,
                // clears isHaveNatives and leaves at once.
                case NPCType.NPC:
                case NPCType.SpecialNPC:
                    GameManager.Instance.PlayerData.NPCBuffID = string.Empty;
                    GameManager.Instance.PlayerData.NPCID = string.Empty;
                    GameManager.Instance.PlayerData.NPCTime = 0;
                    GlobalEvent.DispatchEvent(UIEventType.HiddleNativeDialogue);
                    GameManager.Instance.PlayerData.isHaveNatives = false;
                    GlobalEvent.DispatchEvent(UIEventType.RefreshIsCreateNPC);
                    Destroy(this.gameObject);
                    break;
                case NPCType.Aboriginal:
                    // An unrecruited aboriginal clears isHaveNatives and is removed later by the
                    // isDestory countdown in RefreshState.
                    if (!IsRecruit)
                    {
                        GameManager.Instance.PlayerData.isHaveNatives = false;
                        GlobalEvent.DispatchEvent(UIEventType.RefreshIsCreateNative);
                        isDestory = true;

                    }
                    break;
                default:
                    break;
            }
        }
    }
    public bool DestoryObj()
    {
        // At full population this shows the Warning_10006 text and returns false, keeping the
        // character. Otherwise it records the front skeleton name as the player's native, adds one
        // to population and idlers, grants one Amg101001 and removes the character.
        if (GameManager.Instance.PlayerData.Population >= GameManager.Instance.PlayerData.MaxPopulation)
        {
            UIManager.OpenUIWindow("WarningWindow", (UI, objs) =>
            {
                var window = UI as WarningWindow;
                if (window)
                {
                    window.Content.text= GameManager.Instance.GetLanguageByString("Warning_10006");
                }
            });

            return false;

        }
        else
        {
            GameManager.Instance.PlayerData.native = normalObj.name;
            GameManager.Instance.PlayerData.Population++;
            GameManager.Instance.PlayerData.IdlerNumber++;
            GameManager.Instance.SpecialResourceData.AddSpecialResource("Amg101001",1);
            Destroy(gameObject);
            return true;

        }
       
    }
    private string dialogueKey;
    private float timer;
    private bool isclick;
    /// <summary>
    /// 自动移动的时间
    /// </summary>
    private float protolTime;
    private bool istarget;
    private void Update()
    {
        // Re-applies the fixed 45 degree tilt every frame, so agent turning does not rotate the
        // sprite.
        transform.eulerAngles = new Vector3(45, 0, 0);
        if (!istarget)
        {
            // Within 1 unit of the target the agent stops, shows the front idle and waits 2 to 5
            // seconds, since Random.Range with ints excludes 6.
            if (Vector3.Distance(transform.position, target) < 1f)
            {
                istarget = true;
                protolTime = UnityEngine.Random.Range(2, 6);
                agent.isStopped = true;
                normalObj.gameObject.SetActive(true);
                backObj.gameObject.SetActive(false);
                m_spineAnimationState.SetAnimation(0, normalObj.name + "_Idle", true);


            }
        }
        else
        {
            protolTime -= Time.deltaTime;
            if (protolTime <= 0)
            {
                // Only NPC or CampNPC tagged objects pick a new spot; others stay idle at their
                // target.
                if (gameObject.CompareTag("NPC") || gameObject.CompareTag("CampNPC"))//CampNPC  NPC
                {
                    istarget = false;
                    RandomPosition();
                }
            }
        }


        if (Input.GetMouseButtonDown(0))
        {
            // A tap on an object tagged NPC opens the dialogue only for the instance that was
            // tapped.
            foreach (var item in RaycastAll())
            {
                if (item.transform.CompareTag("NPC") && item.transform.IsChildOf(transform))
                {
                    isclick = true;
                    timer = 1f;

                    if (npcTable != null)
                    {
                        dialogueKey = npcTable.m_WanderDialogue[UnityEngine.Random.Range(0, npcTable.m_WanderDialogue.Length)];
                    }
                }
            }
        }
        if (isclick)
        {
            timer -= Time.deltaTime;
            // While the timer is positive the bubble event is sent every frame, so it follows the
            // toggle position; a key of "0" or an empty key shows nothing.
            if (timer > 0)
            {
                if (dialogueKey != "0" && !string.IsNullOrEmpty(dialogueKey))
                {
                    GlobalEvent.DispatchEvent(UIEventType.ShowNativeDialogue, NativeToggle.transform.position, dialogueKey);

                }

            }
            else
            {
                // Fires once when the timer runs out; a tap or a work line sets the key again.
                if (dialogueKey != null)
                {
                    GlobalEvent.DispatchEvent(UIEventType.HiddleNativeDialogue);
                    dialogueKey = null;
                }

            }
        }
    }
    #region 事件监听
    /// <summary>
    /// 获取点击的所有
    /// </summary>
    /// <returns></returns>
    RaycastHit[] RaycastAll()
    {
        // Uses touch 0 when there is one, otherwise the mouse position.
        Ray ray = Camera.main.ScreenPointToRay(Input.touchCount > 0 ? new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0) : Input.mousePosition);
        RaycastHit[] hit = Physics.RaycastAll(ray);
        return hit;
    }
    RaycastHit Raycast()
    {
        Ray ray = Camera.main.ScreenPointToRay(new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0));
        RaycastHit hit;
        Physics.Raycast(ray, out hit);
        return hit;
    }
    static UICallBack pl;
    private bool isOnUI = false;
    /// <summary>
    /// 检测是否点击到UI
    /// </summary>
    /// <returns></returns>
    bool CheckUiObject()
    {
        isOnUI = false;
        if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) ||
           (Input.touchCount > 0 && (Input.GetTouch(0).phase == TouchPhase.Began ||
            Input.GetTouch(1).phase == TouchPhase.Began)))
        {
            if (Input.touchCount > 0) //移动端
            {
                if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                {
                    isOnUI = true;
                    return isOnUI;
                }
            }
            else//电脑端
            {
                isOnUI = false;
            }
        }
        RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
        if (hit.collider != null && hit.collider.gameObject.tag == "Build")
        {
            isOnUI = true;
        }
        return isOnUI;
    }

    #endregion
}
