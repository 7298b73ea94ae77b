/*
 * Shows one production entry of a building window and runs its timed jobs. Init reads the entry's
 * table row (CookTable) and its saved FCookData, then works out whether the entry is unlocked. It
 * lists the required materials (or the idler count in LRXW), shows the output stock and sets the
 * execute and auto buttons. Last, it starts the Cooking or SelfCooking coroutine that matches the
 * saved state. SetValueByType passes control to a per-building method chosen by
 * GameManager.Instance.WindowType; that method sets the execute label and colour and fills up to
 * three HungerValueBG attribute slots. OnExecuteClick and OnSelfClick either collect finished
 * output or spend materials and write a new end time to Timer and the shared FCookData, and nearly
 * every path ends with CookingWindow.RefreshCookingInfo. Timer holds an absolute end time that is
 * compared with PlayerData.GameTime, and 0 means no job.
 */
using Debugger;
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
/// <summary>
/// One row widget inside CookingWindow; its view references are set in the Inspector, and Init must
/// run before any click handler because they all read CookTable.
/// </summary>
public class CookingInfo : MonoBehaviour
{
    [SerializeField]
    private Image Icon;
    [SerializeField]
    public GameObject Content;
    [SerializeField]
    private GameObject RequiredConditions;
    [SerializeField]
    private GameObject AttributeConditions;
    [SerializeField]
    public Image Execute;
    [SerializeField]
    private Text ExecuteText;
    [SerializeField]
    private Image SelfImg;
    [SerializeField]
    private Text SelfText;
    public GameObject ONBtn;
    [SerializeField]
    private GameObject TimeBG;
    [SerializeField]
    private Text Time;
    [SerializeField]
    private Image TimeAmount;
    [SerializeField]
    private Text Output;
    [SerializeField]
    private Text Name;
    [SerializeField]
    private GameObject Harvest;
    [SerializeField]
    private GameObject HarvestContent;
    [SerializeField]
    private RectTransform BodyObj;
    /// <summary>
    /// Attribute slots filled by the per-building methods; they index up to position 2, so at least
    /// three entries are needed for outputs whose data fills three slots.
    /// </summary>
    [SerializeField]
    private List<HungerValueBG> HungerValueBGs = new List<HungerValueBG>();
    /// <summary>
    /// Loaded on the first Init of this instance and reused by every later Init and by the state
    /// methods that swap button sprites.
    /// </summary>
    private SpriteAtlas ItemIcon;
    private SpriteAtlas CookIcon;
    /// <summary>
    /// Target sizeDelta.y for the expanded state used by OnONClick; OFF below is the collapsed
    /// target used by OnOFFClick.
    /// </summary>
    private float ON = 339;
    private float OFF = 154;
    /// <summary>
    /// Cached RectTransform size; Vector2.zero means not captured yet, so the first expand or
    /// collapse reads the real size once and later calls only change its y.
    /// </summary>
    private Vector2 sizeDelta = Vector2.zero;
    /// <summary>
    /// Template cloned for each required material in Init; InitHuntersCabins overwrites it with the
    /// output rows it creates, and Init's material loop does not run in LRXW.
    /// </summary>
    public GameObject Original;
    /// <summary>
    /// Table row for the id passed to Init; the click handlers use m_key to reach the same saved
    /// entry in GameManager.Instance.CookData.Cooks.
    /// </summary>
    public CookTableGenerate CookTable;
    /// <summary>
    /// Saved entry for this id, assigned in Init only after the m_IsOpen check, so a closed entry
    /// returns before this is set.
    /// </summary>
    private FCookData CookData;
    /// <summary>
    /// Absolute game time at which the manual job ends: 0 = idle, greater than PlayerData.GameTime
    /// = running, otherwise finished and ready to collect.
    /// </summary>
    private int Timer;

    public CookingWindow CookingWindow;
    private string CookId;
    private string ExecuteStr = string.Empty;
    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="cooking">料理界面脚本</param>
    /// <param name="cookId">数据ID</param>
    /// <param name="isUnLock">是否已解锁</param>
    public void Init(CookingWindow cooking, string cookId, bool isUnLock = true)
    {
        // Lazy atlas load: a row that is re-initialised by RefreshCookingInfo keeps the atlases it
        // already holds.
        if (ItemIcon == null)
        {
            ItemIcon = ResourceManager.Load<SpriteAtlas>("ItemIcon");
        }
        if (CookIcon == null)
        {
            CookIcon = ResourceManager.Load<SpriteAtlas>("CookIcon");
        }
        // Cleared when any material row reports a shortfall, or in LRXW when there are too few
        // idlers; only the manual branch at the end reads it, to disable both buttons.
        bool meetRequirements = true;//满足数据
        CookingWindow = cooking;
        // Timer copies the saved end time of this id; the Cooks dictionary must already hold an
        // entry for cookId or the indexer throws.
        Timer = GameManager.Instance.CookData.Cooks[cookId].Times;//设置定时器数据
        CookTable = DataGenerateManager<CookTableGenerate>.GetData(cookId);
        Name.text = GameManager.Instance.GetLanguageByString(CookTable.m_TID);//设置名称

        GameManager.Instance.Begin = true;
        // A locked entry still unlocks when m_LockType[0] is "1" and any id in m_LockNum is a
        // studied science, or when it is "2" and any listed item has warehouse stock above 0; one
        // match is enough, and other lock types stay locked.
        if (isUnLock == false)
        {
            if (CookTable.m_LockType[0] == "1")//科技
            {
                foreach (string item in CookTable.m_LockNum)
                {
                    if (GameManager.Instance.ScienceData.StudyScienceIDs.Contains(item))
                    {
                        isUnLock = true;//解锁
                        break;
                    }
                }
            }
            else if (CookTable.m_LockType[0] == "2")//材料
            {
                foreach (string item in CookTable.m_LockNum)
                {
                    if (GameManager.Instance.WarehouseData.GetItemNum(item) > 0)
                    {
                        isUnLock = true;//解锁
                        break;
                    }
                }
            }
        }
        // Every window type except LRXW rebuilds the material list; LRXW shows only an idler count
        // in the Output text.
        if (GameManager.Instance.WindowType != WindowType.LRXW)
        {
            //所需条件消耗(材料id,数量)
            //清空所有子物体
            foreach (Transform item in Content.transform)
            {
                // Destroy is deferred to the end of the frame, so the old rows stay as children
                // until then while the new clones are added after them.
                Destroy(item.gameObject);
            }
            //设置需要的材料
            foreach (var item in CookTable.m_FoodMaterial)
            {
                // A "0" entry is a placeholder and gets no row.
                if (item != "0")
                {
                    GameObject obj = Instantiate(Original, Content.transform);
                    obj.SetActive(true);
                    // Each entry has its quote characters removed and is split on commas into
                    // [item id, required count]; for example "A,3" gives id A and 3 needed.
                    string[] itemNum = item.Replace("\"", string.Empty).Split(',');
                    ItemTableGenerate itemTable = DataGenerateManager<ItemTableGenerate>.GetData(itemNum[0]);
                    int itemCount = 0;
                    // Items of type -1 count from SpecialResourceData, except Amg101001, whose
                    // available count is PlayerData.IdlerNumber; the start handlers spend it from
                    // the same places.
                    if (itemTable.m_Type == -1)//资源类型
                    {
                        if(itemNum[0] != "Amg101001")
                        {
                            itemCount = GameManager.Instance.SpecialResourceData.GetValue(itemNum[0]);//资源里的数量
                        }
                        else
                        {
                            itemCount = GameManager.Instance.PlayerData.IdlerNumber;
                        }

                    }
                    else
                    {
                        //背包数量
                        if (GameManager.Instance.BackpackData.GetItem(itemNum[0]) != null)
                        {
                            // Available stock is the backpack count (only when the backpack holds
                            // the item) plus the warehouse count, which matches how the start
                            // handlers spend backpack first and then warehouse.
                            itemCount += GameManager.Instance.BackpackData.GetItemCount(itemNum[0]);
                        }
                        //仓库数量
                        itemCount += GameManager.Instance.WarehouseData.GetItemNum(itemNum[0]);//仓库里的数量
                    }


                    // SetValuer builds the row from the available and needed counts; a true return
                    // marks this material as short and disables starting further down.
                    if (obj.GetComponent<CookingInfo1>().SetValuer(CookingWindow, itemTable, ItemIcon.GetSprite(itemTable.m_Icon), itemCount, int.Parse(itemNum[1])))
                    {
                        meetRequirements = false;//不满足数量
                    }
                }
            }
        }
        else
        {
            // In LRXW, m_FoodMaterial[0] is a plain integer of idlers needed. For example, needing
            // 3 with IdlerNumber 2 makes the entry unmet and formats text key 10002 with 2 and 3.
            if (CookTable.m_FoodMaterial.Length > 0)
            {
                if (int.Parse(CookTable.m_FoodMaterial[0]) > GameManager.Instance.PlayerData.IdlerNumber)
                {
                    meetRequirements = false;
                }
                string textContent = string.Empty;
                if (meetRequirements)
                {
                    textContent = string.Format(GameManager.Instance.GetLanguageByString("CookingInfo_10001"), GameManager.Instance.PlayerData.IdlerNumber, int.Parse(CookTable.m_FoodMaterial[0]));
                }
                else
                {
                    textContent = string.Format(GameManager.Instance.GetLanguageByString("CookingInfo_10002"), GameManager.Instance.PlayerData.IdlerNumber, int.Parse(CookTable.m_FoodMaterial[0]));
                }
                Output.text = textContent;
            }
            else
            {
                // No idler requirement: the output text is cleared.
                Output.text = string.Format(string.Empty);
            }
        }
        if (GameManager.Instance.WindowType != WindowType.LRXW)
        {
            //输出物信息
            if (CookTable.m_OutputNum.Length == 1)
            {
                // Only single-output entries show current stock, and a "0" output shows nothing;
                // entries with several output counts hide the Output text instead.
                if (CookTable.m_Output[0] != "0")
                {
                    //物品的Id表里索引(索引)
                    string[] itemNum = CookTable.m_Output[0].Replace("\"", string.Empty).Split(',');
                    ItemTableGenerate itemTable = DataGenerateManager<ItemTableGenerate>.GetData(itemNum[0]);
                    int itemCount = 0;
                    if (itemTable.m_Type == -1)//资源类型
                    {
                        itemCount = GameManager.Instance.SpecialResourceData.GetValue(itemNum[0]);//资源里的数量
                    }
                    else
                    {
                        if (GameManager.Instance.BackpackData.GetItem(itemNum[0]) != null)
                        {
                            // Stock shown is the backpack goodsCount plus the warehouse count, or
                            // the special-resource value for type -1.
                            itemCount += GameManager.Instance.BackpackData.GetItem(itemNum[0]).goodsCount;//背包数量
                        }
                        itemCount += GameManager.Instance.WarehouseData.GetItemNum(itemNum[0]);//仓库数量
                    }
                    Output.text = string.Format(GameManager.Instance.GetLanguageByString("CookingInfo_10003"), itemCount);
                }
            }
            else
            {
                Output.transform.gameObject.SetActive(false);
            }
        }
        //图标
        #region 图标显示
        if (CookTable.m_IsOpen == 0)
        {
            // A closed entry (m_IsOpen 0) shows the lock icon and marker and a disabled button,
            // then returns, so CookData, the auto text and both coroutines are left untouched.
            Icon.sprite = ItemIcon.GetSprite("Lock");
            Icon.rectTransform.Find("WeiKaiQi").gameObject.SetActive(true);
            Execute.sprite = CookIcon.GetSprite("Begin_OFF");
            Execute.GetComponent<Button>().enabled = false;
            ExecuteText.text = GameManager.Instance.GetLanguageByString("CookingInfo_10004");//未开启
            return;
        }
        // Open entries hide the marker, which may still be active from an earlier Init on a pooled
        // row.
        Icon.rectTransform.Find("WeiKaiQi").gameObject.SetActive(false);
        // isUnLock now includes the result of the lock check above; it only sets the default
        // enabled or disabled look, and the later branches may override it.
        if (isUnLock)
        {
            Icon.sprite = ItemIcon.GetSprite(CookTable.m_Icon);

            //判断是否是黄色还是绿色的按钮
            Execute.sprite = CookIcon.GetSprite("Begin_ON2");
            Execute.GetComponent<Button>().enabled = true;
            Execute.gameObject.SetActive(true);
            SelfImg.sprite = CookIcon.GetSprite("Begin_ON");
            SelfImg.GetComponent<Button>().enabled = true;
        }
        else
        {
            Icon.sprite = ItemIcon.GetSprite("Lock");
            Execute.sprite = CookIcon.GetSprite("Begin_OFF");
            Execute.GetComponent<Button>().enabled = false;
            Execute.gameObject.SetActive(true);
            SelfImg.sprite = CookIcon.GetSprite("Begin_OFF");
            SelfImg.GetComponent<Button>().enabled = false;
        }
        #endregion

        // The saved entry is read again here; it is the same object the click handlers change, so
        // changes made there show on the next Init.
        CookData = GameManager.Instance.CookData.Cooks[cookId];
        // Automatic mode applies while auto production runs or finished batches are stored;
        // Execute stays disabled so manual and automatic jobs never run together.
        if (CookData.IsSelfMotion || CookData.OutputNum > 0)//自动制造
        {
            // Times non-zero means an automatic job is in progress; Times 0 with OutputNum above 0
            // means stored batches wait for collection, shown with an empty bar.
            if (CookData.Times != 0)//正在制造
            {
                SelfText.text = GameManager.Instance.GetLanguageByString("CookingInfo_10005");
            }
            else if (CookData.OutputNum > 0)
            {
                SelfText.text = GameManager.Instance.GetLanguageByString("CookingInfo_10006");
                Time.text = string.Format(GameManager.Instance.GetLanguageByString("CookingInfo_10008"), CookTable.m_CookTime);
                TimeAmount.fillAmount = 0;
            }
            Execute.sprite = CookIcon.GetSprite("Begin_OFF");
            Execute.GetComponent<Button>().enabled = false;
            if (CookData.IsSelfMotion)
            {
                // Stopping by name first keeps repeated Init calls on the same row from stacking
                // loops; only coroutines started by string name can be stopped this way in Unity.
                StopCoroutine("SelfCooking");
                StartCoroutine("SelfCooking");
            }
        }
        else
        {//手动制造
            SelfText.text = GameManager.Instance.GetLanguageByString("CookingInfo_10007");//开始制造（长按）
            // A shortfall disables both buttons even if the entry is unlocked.
            if (meetRequirements == false)
            {
                Execute.sprite = CookIcon.GetSprite("Begin_OFF");
                Execute.GetComponent<Button>().enabled = false;
                Execute.gameObject.SetActive(true);
                SelfImg.sprite = CookIcon.GetSprite("Begin_OFF");
                SelfImg.GetComponent<Button>().enabled = false;
            }
            // A running manual job disables the auto button even when the materials are enough.
            if (CookData.Times != 0)
            {
                SelfImg.sprite = CookIcon.GetSprite("Begin_OFF");
                SelfImg.GetComponent<Button>().enabled = false;
            }
            // Must run after the enable states above, because each per-building method reads
            // Execute's Button.enabled to pick the label colour.
            SetValueByType();
            // Idle: the text shows the full cook time and the bar is empty.
            if (Timer == 0)
            {
                //设置时间进度条
                Time.text = string.Format(GameManager.Instance.GetLanguageByString("CookingInfo_10008"), CookTable.m_CookTime);
                TimeAmount.fillAmount = 0;
            }
            else if (Timer > GameManager.Instance.PlayerData.GameTime)
            {
                // Still running: the coroutine refreshes the text and bar every delay tick until
                // the end time passes.
                StopCoroutine("Cooking");
                StartCoroutine("Cooking");
            }else
            {
                // Already finished when the window opens: full bar, and the guide step for this
                // entry advances here as it does when the coroutine sees the job finish.
                Time.text = GameManager.Instance.GetLanguageByString("CookingInfo_10009");
                TimeAmount.fillAmount = 1;
                if (GameManager.Instance.DeathRecordData.IsGuideOver == false)
                {
                    // Guide advance: the row for NextGuideID supplies the new current and next
                    // ids, which are stored with SetNewGuideData; the condition matches only guide
                    // Task00609 on entry Mic10109.
                    FGuideData Task = GameManager.Instance.GuideData.Task;
                    if (Task != null && Task.CurGuideID == "Task00609" && CookTable.m_key == "Mic10109")
                    {
                        var itemdata = DataGenerateManager<ListGuildGenerate>.GetData(Task.NextGuideID);
                        Task.CurGuideID = itemdata.m_key;
                        Task.NextGuideID = itemdata.m_NextID;
                        GameManager.Instance.GuideData.SetNewGuideData(Task);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Polls once per GameManager.Instance.delay until the job ends. For example, with m_CookTime
    /// 60, Timer 1000 and GameTime 970, the text shows 30 and the bar is 1 - 30/60 = 0.5.
    /// </summary>
    IEnumerator Cooking()
    {
        while (true)
        {
            if (Timer <= GameManager.Instance.PlayerData.GameTime)
            {
                Time.text = GameManager.Instance.GetLanguageByString("CookingInfo_10009");
                TimeAmount.fillAmount = 1;
                //设置状态
                SetValueByType();
                // Stops this coroutine by name; the guide check below still runs in this same pass
                // before the yield.
                CloseCooking();
                if (GameManager.Instance.DeathRecordData.IsGuideOver == false)
                {
                    FGuideData Task = GameManager.Instance.GuideData.Task;
                    if (Task != null && Task.CurGuideID == "Task00609" && CookTable.m_key == "Mic10109")
                    {
                        var itemdata = DataGenerateManager<ListGuildGenerate>.GetData(Task.NextGuideID);
                        Task.CurGuideID = itemdata.m_key;
                        Task.NextGuideID = itemdata.m_NextID;
                        GameManager.Instance.GuideData.SetNewGuideData(Task);
                    }
                }
            }
            else
            {
                Time.text = string.Format(GameManager.Instance.GetLanguageByString("CookingInfo_10010"), Timer - GameManager.Instance.PlayerData.GameTime);
                // The cast to float keeps the division from truncating; with integer division the
                // bar would only jump between 0 and 1.
                TimeAmount.fillAmount = 1 - (float)(Timer - GameManager.Instance.PlayerData.GameTime) / CookTable.m_CookTime;
            }
            yield return GameManager.Instance.delay;
        }
    }
    public void CloseCooking()
    {
        StopCoroutine("Cooking");
    }

    /// <summary>
    /// Loop for automatic production: while the flag stays set it refreshes the whole window once
    /// Timer lies strictly behind the game time, and otherwise draws progress from CookData.Times.
    /// </summary>
    IEnumerator SelfCooking()
    {
        while (true)
        {
            if (CookData.IsSelfMotion)
            {
                if (Timer < GameManager.Instance.PlayerData.GameTime)//自动制造
                {
                    // RefreshCookingInfo rebuilds the window, and this row's Init then reads the
                    // new saved state.
                    CookingWindow.RefreshCookingInfo();
                }
                else
                {
                    Time.text = string.Format(string.Empty);
                    // Progress uses CookData.Times rather than Timer, with the same formula as
                    // Cooking; the time text is cleared in automatic mode.
                    TimeAmount.fillAmount = 1 - (float)(CookData.Times - GameManager.Instance.PlayerData.GameTime) / CookTable.m_CookTime;
                }
            }
            else
            {
                CookingWindow.RefreshCookingInfo();
                // The flag was cleared elsewhere, so the loop refreshes once and stops.
                CloseSelfCooking();
            }
            yield return GameManager.Instance.delay;
        }
    }
    public void CloseSelfCooking()
    {
        StopCoroutine("SelfCooking");
    }
    /// <summary>
    /// 根据游戏状态分类，料理界面状态
    /// </summary>
    private void SetValueByType()
    {
        // Window types without a case do nothing, which leaves the execute label as Init set it.
        switch (GameManager.Instance.WindowType)
        {
            case WindowType.DL:
                InitForge();
                break;
            case WindowType.LRXW:
                InitHuntersCabins();
                break;
            case WindowType.GJT:
                InitZZZF();
                break;
            case WindowType.YWS:
                InitClinic();
                break;
            case WindowType.YLFSS:
                InitMRR();
                break;
            case WindowType.PRT:
                InitCooking();
                break;
            case WindowType.ZZH:
                InitPlantingBox();
                break;
            case WindowType.PYS:
                InitCultureRoom();
                break;
            case WindowType.WQK:
                InitWeapon();
                break;
            case WindowType.ZBK:
                InitEquip();
                break;
            case WindowType.XLY:
                InitTrainingCamp();
                break;
        }
    }

    #region 各个工厂状态设置
    /// <summary>
    /// Sets the execute label for three states: idle (brown text when the button is enabled, grey
    /// when not), finished, and running. It then shows the first output's attributes.
    /// </summary>
    private void InitForge()//铸造工坊
    {
        if (Timer == 0)//是否开始
        {
            if (Execute.GetComponent<Button>().enabled)
            {
                ExecuteText.text = string.Format("<color=#773800>{0}</color>", GameManager.Instance.GetLanguageByString("CookingInfo_10011"));//开始
                ExecuteText.GetComponent<Outline>().effectColor = new Color32(251, 215, 180, 255);
            }
            else
            {
                ExecuteText.text = string.Format("<color=#3F3F3F>{0}</color>", GameManager.Instance.GetLanguageByString("CookingInfo_10011"));//开始
                ExecuteText.GetComponent<Outline>().effectColor = new Color32(219,219,219,255);
            }
        }
        else if (Timer <= GameManager.Instance.PlayerData.GameTime)//是否完成
        {
            ExecuteText.text = string.Format("<color=#F2FF69>{0}</color>", GameManager.Instance.GetLanguageByString("CookingInfo_10006"));//完成
            ExecuteText.GetComponent<Outline>().effectColor = new Color32(65, 66, 18, 255);
            // A finished job swaps in the End_ON sprite and re-enables the button even if Init
            // disabled it, so the result can be collected.
            Execute.sprite = CookIcon.GetSprite("End_ON");
            Execute.GetComponent<Button>().enabled = true;
            Execute.gameObject.SetActive(true);
        }
        else
        {
            ExecuteText.text = GameManager.Instance.GetLanguageByString("CookingInfo_10012");//生产中
            // While running, the execute button is hidden, so OnExecuteClick cannot start a second
            // job.
            Execute.gameObject.SetActive(false);
        }
        // Hides every slot and then shows the panel two levels above AttributeConditions before
        // filling the slots for the first output's item.
        if (CookTable.m_Output.Length > 0)
        {
            foreach (HungerValueBG hungerValue in HungerValueBGs)
            {
                hungerValue.gameObject.SetActive(false);
            }
            AttributeConditions.transform.parent.parent.gameObject.SetActive(true);
            string[] items = CookTable.m_Output[0].Replace("\"", string.Empty).Split(',');
            ItemTableGenerate itemTable = DataGenerateManager<ItemTableGenerate>.GetData(items[0]);
            // m_UseNum is split on '|' into "type,value" pairs; only types 1 to 7 fill slots.
            string[] type = itemTable.m_UseType.Replace("\"",string.Empty).Split('|');
            string[] numbers = itemTable.m_UseNum.Replace("\"",string.Empty).Split('|');
            for(int i = 0; i < numbers.Length; i++)
            {
                string[] equipDetails = numbers[i].Replace("\"", string.Empty).Split(',');
                if (equipDetails[0] == "1" || equipDetails[0] == "2" || equipDetails[0] == "3" || equipDetails[0] == "4" || equipDetails[0] == "5" || equipDetails[0] == "6" || equipDetails[0] == "7")
                {
                    // Slot position equals the pair's position i. For example, "1,20|9,5|3,10"
                    // fills slot 0 with type 1 and slot 2 with type 3, skips type 9, and leaves
                    // slot 1 hidden.
                    if(i < 3)
                    {
                        HungerValueBGs[i].Info(equipDetails[0], equipDetails[1]);
                        HungerValueBGs[i].gameObject.SetActive(true);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Shows a Harvest heading and hides the material panel. Instead of attributes it lists each
    /// output with its m_OutputNum count, using the hunting labels for the three states.
    /// </summary>
    private void InitHuntersCabins()//猎人小屋
    {
        Harvest.SetActive(true);
        Harvest.GetComponent<Text>().text = GameManager.Instance.GetLanguageByString("CookingInfo_10025");//产物
        Content.transform.parent.parent.gameObject.SetActive(false);
        if (Timer == 0)//是否开始
        {
            if (Execute.GetComponent<Button>().enabled)
            {
                ExecuteText.text = string.Format("<color=#773800>{0}</color>", GameManager.Instance.GetLanguageByString("CookingInfo_10013"));//狩猎
                ExecuteText.GetComponent<Outline>().effectColor = new Color32(251, 215, 180, 255);
            }
            else
            {
                ExecuteText.text = string.Format("<color=#3F3F3F>{0}</color>", GameManager.Instance.GetLanguageByString("CookingInfo_10013"));//狩猎
                ExecuteText.GetComponent<Outline>().effectColor = new Color32(219, 219, 219, 255);
            }
        }
        else if (Timer <= GameManager.Instance.PlayerData.GameTime)//是否完成
        {
            ExecuteText.text = string.Format("<color=#F2FF69>{0}</color>", GameManager.Instance.GetLanguageByString("CookingInfo_10006"));//完成
            ExecuteText.GetComponent<Outline>().effectColor = new Color32(65, 66, 18, 255);
            Execute.sprite = CookIcon.GetSprite("End_ON");
            Execute.GetComponent<Button>().enabled = true;
            Execute.gameObject.SetActive(true);
        }
        else
        {
            ExecuteText.text = GameManager.Instance.GetLanguageByString("CookingInfo_10014");//狩猎中
            Execute.gameObject.SetActive(false);
        }
        //清空所有子物体
        foreach (Transform item in HarvestContent.transform)
        {
            Destroy(item.gameObject);
        }
        // Cleared so the first output row is created from the "CookingInfo1" resource; each later
        // row clones the previous one.
        Original = null;
        //清空所有子物体
        foreach (Transform item in HarvestContent.transform)
        {
            Destroy(item.gameObject);
        }
        //设置产出的材料
        for (int i = 0; i < CookTable.m_Output.Length; i++)
        {
            string item = CookTable.m_Output[i];
            if (item != "0")//物品
            {
                if (Original == null)
                {
                    // The new row is created under HarvestContent, just like the clones made in
                    // the branch below.
                    Original = GameObjectManager.CreateGameObject("CookingInfo1", HarvestContent);
                }
                else
                {
                    Original = Instantiate(Original, HarvestContent.transform);
                }
                // Forces unit scale on every output row.
                Original.GetComponent<RectTransform>().localScale = Vector3.one;
                ItemTableGenerate itemTable = DataGenerateManager<ItemTableGenerate>.GetData(item);
                // Takes the per-output count from m_OutputNum at the same index, so m_Output and
                // m_OutputNum are read as parallel arrays.
                Original.GetComponent<CookingInfo1>().SetValuer(CookingWindow, itemTable, ItemIcon.GetSprite(itemTable.m_Icon), CookTable.m_OutputNum[i]);
            }
        }
    }
    /// <summary>
    /// Same three label states as InitForge. The slot counter here advances only for accepted
    /// pairs, so slots fill without gaps, and use types 404 and 405 add one more slot.
    /// </summary>
    private void InitZZZF()//铸造作坊
    {
        if (Timer == 0)//是否开始
        {
            if (Execute.GetComponent<Button>().enabled)
            {
                ExecuteText.text = string.Format("<color=#773800>{0}</color>", GameManager.Instance.GetLanguageByString("CookingInfo_10015"));//铸造
                ExecuteText.GetComponent<Outline>().effectColor = new Color32(251, 215, 180, 255);
            }
            else
            {
                ExecuteText.text = string.Format("<color=#3F3F3F>{0}</color>", GameManager.Instance.GetLanguageByString("CookingInfo_10015"));//铸造
                ExecuteText.GetComponent<Outline>().effectColor = new Color32(219, 219, 219, 255);
            }
        }
        else if (Timer <= GameManager.Instance.PlayerData.GameTime)//是否完成
        {
            ExecuteText.text = string.Format("<color=#F2FF69>{0}</color>", GameManager.Instance.GetLanguageByString("CookingInfo_10006"));//完成
            ExecuteText.GetComponent<Outline>().effectColor = new Color32(65, 66, 18, 255);
            Execute.sprite = CookIcon.GetSprite("End_ON");
            Execute.GetComponent<Button>().enabled = true;
            Execute.gameObject.SetActive(true);
        }
        else
        {
            ExecuteText.text = GameManager.Instance.GetLanguageByString("CookingInfo_10016");//生产中
            Execute.gameObject.SetActive(false);
        }
        if (CookTable.m_Output.Length > 0)
        {
            foreach (HungerValueBG hungerValue in HungerValueBGs)
            {
                hungerValue.gameObject.SetActive(false);
            }
            AttributeConditions.transform.parent.parent.gameObject.SetActive(true);
            string[] items = CookTable.m_Output[0].Replace("\"", string.Empty).Split(',');
            ItemTableGenerate itemTable = DataGenerateManager<ItemTableGenerate>.GetData(items[0]);
            string[] type = itemTable.m_UseType.Replace("\"", string.Empty).Split('|');
            string[] numbers = itemTable.m_UseNum.Replace("\"", string.Empty).Split('|');
            // For example, "1,20|9,5|3,10" fills slots 0 and 1 here, and index ends at 2.
            int index = 0;
            for (int i = 0; i < numbers.Length; i++)
            {
                string[] equipDetails = numbers[i].Replace("\"", string.Empty).Split(',');
                if (equipDetails[0] == "1" || equipDetails[0] == "2" || equipDetails[0] == "3" || equipDetails[0] == "4" || equipDetails[0] == "5" || equipDetails[0] == "6" || equipDetails[0] == "7")
                {
                    if (index < 3)
                    {
                        HungerValueBGs[index].Info(equipDetails[0], equipDetails[1]);
                        HungerValueBGs[index].gameObject.SetActive(true);
                    }
                    index++;
                }
            }
            // The whole m_UseType and m_UseNum strings go into the next free slot, if index is
            // still below 3.
            if(itemTable.m_UseType == "404" || itemTable.m_UseType == "405")
            {
                if (index < 3)
                {
                    HungerValueBGs[index].Info(itemTable.m_UseType, itemTable.m_UseNum);
                    HungerValueBGs[index].gameObject.SetActive(true);
                }
            }
        }
    }
    /// <summary>
    /// Same layout and positional slot filling as InitForge, with this building's in-progress label
    /// key.
    /// </summary>
    private void InitClinic()//诊疗室
    {
        if (Timer == 0)//是否开始
        {
            if (Execute.GetComponent<Button>().enabled)
            {
                ExecuteText.text = string.Format("<color=#773800>{0}</color>", GameManager.Instance.GetLanguageByString("CookingInfo_10015"));//铸造
                ExecuteText.GetComponent<Outline>().effectColor = new Color32(251, 215, 180, 255);
            }
            else
            {
                ExecuteText.text = string.Format("<color=#3F3F3F>{0}</color>", GameManager.Instance.GetLanguageByString("CookingInfo_10015"));//铸造
                ExecuteText.GetComponent<Outline>().effectColor = new Color32(219, 219, 219, 255);
            }
        }
        else if (Timer <= GameManager.Instance.PlayerData.GameTime)//是否完成
        {
            ExecuteText.text = string.Format("<color=#F2FF69>{0}</color>", GameManager.Instance.GetLanguageByString("CookingInfo_10006"));//完成
            ExecuteText.GetComponent<Outline>().effectColor = new Color32(65, 66, 18, 255);
            Execute.sprite = CookIcon.GetSprite("End_ON");
            Execute.GetComponent<Button>().enabled = true;
            Execute.gameObject.SetActive(true);
        }
        else
        {
            ExecuteText.text = GameManager.Instance.GetLanguageByString("CookingInfo_10016");//生产中
            Execute.gameObject.SetActive(false);
        }
        if (CookTable.m_Output.Length > 0)
        {
            foreach (HungerValueBG hungerValue in HungerValueBGs)
            {
                hungerValue.gameObject.SetActive(false);
            }
            AttributeConditions.transform.parent.parent.gameObject.SetActive(true);
            string[] items = CookTable.m_Output[0].Replace("\"", string.Empty).Split(',');
            ItemTableGenerate itemTable = DataGenerateManager<ItemTableGenerate>.GetData(items[0]);
            string[] type = itemTable.m_UseType.Replace("\"", string.Empty).Split('|');
            string[] numbers = itemTable.m_UseNum.Replace("\"", string.Empty).Split('|');
            for (int i = 0; i < numbers.Length; i++)
            {
                string[] equipDetails = numbers[i].Replace("\"", string.Empty).Split(',');
                if (equipDetails[0] == "1" || equipDetails[0] == "2" || equipDetails[0] == "3" || equipDetails[0] == "4" || equipDetails[0] == "5" || equipDetails[0] == "6" || equipDetails[0] == "7")
                {
                    if (i < 3)
                    {
                        HungerValueBGs[i].Info(equipDetails[0], equipDetails[1]);
                        HungerValueBGs[i].gameObject.SetActive(true);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Same as InitClinic apart from the building: positional slots for types 1 to 7 from the first
    /// output.
    /// </summary>
    private void InitMRR()//炼药室
    {
        if (Timer == 0)//是否开始
        {
            if (Execute.GetComponent<Button>().enabled)
            {
                ExecuteText.text = string.Format("<color=#773800>{0}</color>", GameManager.Instance.GetLanguageByString("CookingInfo_10015"));//铸造
                ExecuteText.GetComponent<Outline>().effectColor = new Color32(251, 215, 180, 255);
            }
            else
            {
                ExecuteText.text = string.Format("<color=#3F3F3F>{0}</color>", GameManager.Instance.GetLanguageByString("CookingInfo_10015"));//铸造
                ExecuteText.GetComponent<Outline>().effectColor = new Color32(219, 219, 219, 255);
            }
        }
        else if (Timer <= GameManager.Instance.PlayerData.GameTime)//是否完成
        {
            ExecuteText.text = string.Format("<color=#F2FF69>{0}</color>", GameManager.Instance.GetLanguageByString("CookingInfo_10006"));//完成
            ExecuteText.GetComponent<Outline>().effectColor = new Color32(65, 66, 18, 255);
            Execute.sprite = CookIcon.GetSprite("End_ON");
            Execute.GetComponent<Button>().enabled = true;
            Execute.gameObject.SetActive(true);
        }
        else
        {
            ExecuteText.text = GameManager.Instance.GetLanguageByString("CookingInfo_10016");//生产中
            Execute.gameObject.SetActive(false);
        }
        if (CookTable.m_Output.Length > 0)
        {
            foreach (HungerValueBG hungerValue in HungerValueBGs)
            {
                hungerValue.gameObject.SetActive(false);
            }
            AttributeConditions.transform.parent.parent.gameObject.SetActive(true);
            string[] items = CookTable.m_Output[0].Replace("\"", string.Empty).Split(',');
            ItemTableGenerate itemTable = DataGenerateManager<ItemTableGenerate>.GetData(items[0]);
            string[] type = itemTable.m_UseType.Replace("\"", string.Empty).Split('|');
            string[] numbers = itemTable.m_UseNum.Replace("\"", string.Empty).Split('|');
            for (int i = 0; i < numbers.Length; i++)
            {
                string[] equipDetails = numbers[i].Replace("\"", string.Empty).Split(',');
                if (equipDetails[0] == "1" || equipDetails[0] == "2" || equipDetails[0] == "3" || equipDetails[0] == "4" || equipDetails[0] == "5" || equipDetails[0] == "6" || equipDetails[0] == "7")
                {
                    if (i < 3)
                    {
                        HungerValueBGs[i].Info(equipDetails[0], equipDetails[1]);
                        HungerValueBGs[i].gameObject.SetActive(true);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Same pattern with the kitchen label keys 10017 and 10018; slot positions follow the position
    /// of each pair in m_UseNum.
    /// </summary>
    private void InitCooking()//厨房
    {
        if (Timer == 0)//是否开始
        {
            if (Execute.GetComponent<Button>().enabled)
            {
                ExecuteText.text = string.Format("<color=#773800>{0}</color>", GameManager.Instance.GetLanguageByString("CookingInfo_10017"));//制作
                ExecuteText.GetComponent<Outline>().effectColor = new Color32(251, 215, 180, 255);
            }
            else
            {
                ExecuteText.text = string.Format("<color=#3F3F3F>{0}</color>", GameManager.Instance.GetLanguageByString("CookingInfo_10017"));//制作
                ExecuteText.GetComponent<Outline>().effectColor = new Color32(219, 219, 219, 255);
            }
        }
        else if (Timer <= GameManager.Instance.PlayerData.GameTime)//是否完成
        {
            ExecuteText.text = string.Format("<color=#F2FF69>{0}</color>", GameManager.Instance.GetLanguageByString("CookingInfo_10006"));//完成
            ExecuteText.GetComponent<Outline>().effectColor = new Color32(65, 66, 18, 255);
            Execute.sprite = CookIcon.GetSprite("End_ON");
            Execute.GetComponent<Button>().enabled = true;
            Execute.gameObject.SetActive(true);
        }
        else
        {
            ExecuteText.text = GameManager.Instance.GetLanguageByString("CookingInfo_10018");//生产中
            Execute.gameObject.SetActive(false);
        }
        if (CookTable.m_Output.Length > 0)
        {
            foreach (HungerValueBG hungerValue in HungerValueBGs)
            {
                hungerValue.gameObject.SetActive(false);
            }
            AttributeConditions.transform.parent.parent.gameObject.SetActive(true);
            string[] items = CookTable.m_Output[0].Replace("\"", string.Empty).Split(',');
            ItemTableGenerate itemTable = DataGenerateManager<ItemTableGenerate>.GetData(items[0]);
            string[] type = itemTable.m_UseType.Replace("\"", string.Empty).Split('|');
            string[] numbers = itemTable.m_UseNum.Replace("\"", string.Empty).Split('|');
            for (int i = 0; i < numbers.Length; i++)
            {
                string[] equipDetails = numbers[i].Replace("\"", string.Empty).Split(',');
                if (equipDetails[0] == "1" || equipDetails[0] == "2" || equipDetails[0] == "3" || equipDetails[0] == "4" || equipDetails[0] == "5" || equipDetails[0] == "6" || equipDetails[0] == "7")
                {
                    if (i < 3)
                    {
                        HungerValueBGs[i].Info(equipDetails[0], equipDetails[1]);
                        HungerValueBGs[i].gameObject.SetActive(true);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Same flow as InitForge, but the labels are literal strings passed without
    /// GetLanguageByString, so they show the same text in every language.
    /// </summary>
    private void InitPlantingBox()//种植盒
    {
        if (Timer == 0)//是否开始
        {
            if (Execute.GetComponent<Button>().enabled)
            {
                ExecuteText.text = "<color=#773800>开始种植</color>";
                ExecuteText.GetComponent<Outline>().effectColor = new Color32(251, 215, 180, 255);
            }
            else
            {
                ExecuteText.text = "<color=#3F3F3F>开始种植</color>";
                ExecuteText.GetComponent<Outline>().effectColor = new Color32(219, 219, 219, 255);
            }
        }
        else if (Timer <= GameManager.Instance.PlayerData.GameTime)//是否完成
        {
            ExecuteText.text = string.Format("<color=#F2FF69>{0}</color>", "拾取");//完成
            ExecuteText.GetComponent<Outline>().effectColor = new Color32(65, 66, 18, 255);
            Execute.sprite = CookIcon.GetSprite("End_ON");
            Execute.GetComponent<Button>().enabled = true;
            Execute.gameObject.SetActive(true);
        }
        else
        {
            ExecuteText.text = "种植中";
            Execute.gameObject.SetActive(false);
        }
        if (CookTable.m_Output.Length > 0)
        {
            foreach (HungerValueBG hungerValue in HungerValueBGs)
            {
                hungerValue.gameObject.SetActive(false);
            }
            AttributeConditions.transform.parent.parent.gameObject.SetActive(true);
            string[] items = CookTable.m_Output[0].Replace("\"", string.Empty).Split(',');
            ItemTableGenerate itemTable = DataGenerateManager<ItemTableGenerate>.GetData(items[0]);
            string[] type = itemTable.m_UseType.Replace("\"", string.Empty).Split('|');
            string[] numbers = itemTable.m_UseNum.Replace("\"", string.Empty).Split('|');
            for (int i = 0; i < numbers.Length; i++)
            {
                string[] equipDetails = numbers[i].Replace("\"", string.Empty).Split(',');
                if (equipDetails[0] == "1" || equipDetails[0] == "2" || equipDetails[0] == "3" || equipDetails[0] == "4" || equipDetails[0] == "5" || equipDetails[0] == "6" || equipDetails[0] == "7")
                {
                    if (i < 3)
                    {
                        HungerValueBGs[i].Info(equipDetails[0], equipDetails[1]);
                        HungerValueBGs[i].gameObject.SetActive(true);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Same flow with keys 10021 and 10022; the attribute slots use the pair's position as in
    /// InitForge.
    /// </summary>
    private void InitCultureRoom()//培育室
    {
        if (Timer == 0)//是否开始
        {
            if (Execute.GetComponent<Button>().enabled)
            {
                ExecuteText.text = string.Format("<color=#773800>{0}</color>", GameManager.Instance.GetLanguageByString("CookingInfo_10021"));//养成
                ExecuteText.GetComponent<Outline>().effectColor = new Color32(251, 215, 180, 255);
            }
            else
            {
                ExecuteText.text = string.Format("<color=#3F3F3F>{0}</color>", GameManager.Instance.GetLanguageByString("CookingInfo_10021"));//养成
                ExecuteText.GetComponent<Outline>().effectColor = new Color32(219, 219, 219, 255);
            }
        }
        else if (Timer <= GameManager.Instance.PlayerData.GameTime)//是否完成
        {
            ExecuteText.text = string.Format("<color=#F2FF69>{0}</color>", GameManager.Instance.GetLanguageByString("CookingInfo_10006"));//完成
            ExecuteText.GetComponent<Outline>().effectColor = new Color32(65, 66, 18, 255);
            Execute.sprite = CookIcon.GetSprite("End_ON");
            Execute.GetComponent<Button>().enabled = true;
            Execute.gameObject.SetActive(true);
        }
        else
        {
            ExecuteText.text = GameManager.Instance.GetLanguageByString("CookingInfo_10022");//生产中
            Execute.gameObject.SetActive(false);
        }
        if (CookTable.m_Output.Length > 0)
        {
            foreach (HungerValueBG hungerValue in HungerValueBGs)
            {
                hungerValue.gameObject.SetActive(false);
            }
            AttributeConditions.transform.parent.parent.gameObject.SetActive(true);
            string[] items = CookTable.m_Output[0].Replace("\"", string.Empty).Split(',');
            ItemTableGenerate itemTable = DataGenerateManager<ItemTableGenerate>.GetData(items[0]);
            string[] type = itemTable.m_UseType.Replace("\"", string.Empty).Split('|');
            string[] numbers = itemTable.m_UseNum.Replace("\"", string.Empty).Split('|');
            for (int i = 0; i < numbers.Length; i++)
            {
                string[] equipDetails = numbers[i].Replace("\"", string.Empty).Split(',');
                if (equipDetails[0] == "1" || equipDetails[0] == "2" || equipDetails[0] == "3" || equipDetails[0] == "4" || equipDetails[0] == "5" || equipDetails[0] == "6" || equipDetails[0] == "7")
                {
                    if (i < 3)
                    {
                        HungerValueBGs[i].Info(equipDetails[0], equipDetails[1]);
                        HungerValueBGs[i].gameObject.SetActive(true);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Fills slots without gaps from m_UseNum. For use types 401 to 403 it then appends each
    /// non-zero m_BaseNum with the m_BaseType at the same position from the EquipTableGenerate row
    /// with the same id, until three slots are used.
    /// </summary>
    private void InitWeapon()//武器库
    {
        if (Timer == 0)//是否开始
        {
            if (Execute.GetComponent<Button>().enabled)
            {
                ExecuteText.text = string.Format("<color=#773800>{0}</color>", GameManager.Instance.GetLanguageByString("CookingInfo_10015"));//铸造
                ExecuteText.GetComponent<Outline>().effectColor = new Color32(251, 215, 180, 255);
            }
            else
            {
                ExecuteText.text = string.Format("<color=#3F3F3F>{0}</color>", GameManager.Instance.GetLanguageByString("CookingInfo_10015"));//铸造
                ExecuteText.GetComponent<Outline>().effectColor = new Color32(219, 219, 219, 255);
            }
        }
        else if (Timer <= GameManager.Instance.PlayerData.GameTime)//是否完成
        {
            ExecuteText.text = string.Format("<color=#F2FF69>{0}</color>", GameManager.Instance.GetLanguageByString("CookingInfo_10006"));//完成
            ExecuteText.GetComponent<Outline>().effectColor = new Color32(65, 66, 18, 255);
            Execute.sprite = CookIcon.GetSprite("End_ON");
            Execute.GetComponent<Button>().enabled = true;
            Execute.gameObject.SetActive(true);
        }
        else
        {
            ExecuteText.text = GameManager.Instance.GetLanguageByString("CookingInfo_10016");//生产中
            Execute.gameObject.SetActive(false);
        }
        if (CookTable.m_Output.Length > 0)
        {
            foreach (HungerValueBG hungerValue in HungerValueBGs)
            {
                hungerValue.gameObject.SetActive(false);
            }
            AttributeConditions.transform.parent.parent.gameObject.SetActive(true);

                string[] items = CookTable.m_Output[0].Replace("\"", string.Empty).Split(',');
                ItemTableGenerate itemTable = DataGenerateManager<ItemTableGenerate>.GetData(items[0]);
                string[] type = itemTable.m_UseType.Replace("\"", string.Empty).Split('|');
                string[] numbers = itemTable.m_UseNum.Replace("\"", string.Empty).Split('|');
                int index = 0;
            for (int i = 0; i < numbers.Length; i++)
            {
                string[] equipDetails = numbers[i].Replace("\"", string.Empty).Split(',');
                if (equipDetails[0] == "1" || equipDetails[0] == "2" || equipDetails[0] == "3" || equipDetails[0] == "4" || equipDetails[0] == "5" || equipDetails[0] == "6" || equipDetails[0] == "7")
                {
                    if (index < 3)
                    {
                        HungerValueBGs[index].Info(equipDetails[0], equipDetails[1]);
                        HungerValueBGs[index].gameObject.SetActive(true);
                    }
                    index++;
                }
            }
            // Writes the output's use type to the Unity console each time this runs.
            UnityEngine.Debug.Log(itemTable.m_UseType);
            if (itemTable.m_UseType == "401" || itemTable.m_UseType == "402" || itemTable.m_UseType == "403")
            {
                // The equipment row is looked up with the same id as the item row.
                EquipTableGenerate detailsTable = DataGenerateManager<EquipTableGenerate>.GetData(items[0]);
                for (int i = 0; i < detailsTable.m_BaseNum.Length; i++)
                {
                    if (detailsTable.m_BaseNum[i] != "0")
                    {
                        if (index < 3)
                        {
                            HungerValueBGs[index].Info(detailsTable.m_BaseType[i], detailsTable.m_BaseNum[i]);
                            HungerValueBGs[index].gameObject.SetActive(true);
                        }
                        index++;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Same as InitWeapon without the console log: contiguous slots from use pairs, then non-zero
    /// equipment base stats.
    /// </summary>
    private void InitEquip()//装备库
    {
        if (Timer == 0)//是否开始
        {
            if (Execute.GetComponent<Button>().enabled)
            {
                ExecuteText.text = string.Format("<color=#773800>{0}</color>", GameManager.Instance.GetLanguageByString("CookingInfo_10015"));//铸造
                ExecuteText.GetComponent<Outline>().effectColor = new Color32(251, 215, 180, 255);
            }
            else
            {
                ExecuteText.text = string.Format("<color=#3F3F3F>{0}</color>", GameManager.Instance.GetLanguageByString("CookingInfo_10015"));//铸造
                ExecuteText.GetComponent<Outline>().effectColor = new Color32(219, 219, 219, 255);
            }
        }
        else if (Timer <= GameManager.Instance.PlayerData.GameTime)//是否完成
        {
            ExecuteText.text = string.Format("<color=#F2FF69>{0}</color>", GameManager.Instance.GetLanguageByString("CookingInfo_10006"));//完成
            ExecuteText.GetComponent<Outline>().effectColor = new Color32(65, 66, 18, 255);
            Execute.sprite = CookIcon.GetSprite("End_ON");
            Execute.GetComponent<Button>().enabled = true;
            Execute.gameObject.SetActive(true);
        }
        else
        {
            ExecuteText.text = GameManager.Instance.GetLanguageByString("CookingInfo_10016");//生产中
            Execute.gameObject.SetActive(false);
        }
        if (CookTable.m_Output.Length > 0)
        {
            foreach (HungerValueBG hungerValue in HungerValueBGs)
            {
                hungerValue.gameObject.SetActive(false);
            }
            AttributeConditions.transform.parent.parent.gameObject.SetActive(true);
            string[] items = CookTable.m_Output[0].Replace("\"", string.Empty).Split(',');
            ItemTableGenerate itemTable = DataGenerateManager<ItemTableGenerate>.GetData(items[0]);
            string[] type = itemTable.m_UseType.Replace("\"", string.Empty).Split('|');
            string[] numbers = itemTable.m_UseNum.Replace("\"", string.Empty).Split('|');
            int index = 0;
            for (int i = 0; i < numbers.Length; i++)
            {
                string[] equipDetails = numbers[i].Replace("\"", string.Empty).Split(',');
                if (equipDetails[0] == "1" || equipDetails[0] == "2" || equipDetails[0] == "3" || equipDetails[0] == "4" || equipDetails[0] == "5" || equipDetails[0] == "6" || equipDetails[0] == "7")
                {
                    if (index < 3)
                    {
                        HungerValueBGs[index].Info(equipDetails[0], equipDetails[1]);
                        HungerValueBGs[index].gameObject.SetActive(true);
                    }
                    index++;
                }
            }
            if (itemTable.m_UseType == "401" || itemTable.m_UseType == "402" || itemTable.m_UseType == "403")
            {
                EquipTableGenerate detailsTable = DataGenerateManager<EquipTableGenerate>.GetData(items[0]);
                for (int i = 0; i < detailsTable.m_BaseNum.Length; i++)
                {
                    if (detailsTable.m_BaseNum[i] != "0")
                    {
                        if (index < 3)
                        {
                            HungerValueBGs[index].Info(detailsTable.m_BaseType[i], detailsTable.m_BaseNum[i]);
                            HungerValueBGs[index].gameObject.SetActive(true);
                        }
                        index++;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Only sets the execute label for the three states; no attribute slots are touched, so any
    /// shown before stay as they were.
    /// </summary>
    private void InitTrainingCamp()//训练营
    {
        if (Timer == 0)//是否开始
        {
            if (Execute.GetComponent<Button>().enabled)
            {
                ExecuteText.text = string.Format("<color=#773800>{0}</color>", GameManager.Instance.GetLanguageByString("CookingInfo_10019"));//训练
                ExecuteText.GetComponent<Outline>().effectColor = new Color32(251, 215, 180, 255);
            }
            else
            {
                ExecuteText.text = string.Format("<color=#3F3F3F>{0}</color>", GameManager.Instance.GetLanguageByString("CookingInfo_10019"));//训练
                ExecuteText.GetComponent<Outline>().effectColor = new Color32(219, 219, 219, 255);
            }
        }
        else if (Timer <= GameManager.Instance.PlayerData.GameTime)//是否完成
        {
            ExecuteText.text = string.Format("<color=#F2FF69>{0}</color>", GameManager.Instance.GetLanguageByString("CookingInfo_10006"));//完成
            ExecuteText.GetComponent<Outline>().effectColor = new Color32(65, 66, 18, 255);
            Execute.sprite = CookIcon.GetSprite("End_ON");
            Execute.GetComponent<Button>().enabled = true;
            Execute.gameObject.SetActive(true);
        }
        else
        {
            ExecuteText.text = GameManager.Instance.GetLanguageByString("CookingInfo_10020");//生产中
            Execute.gameObject.SetActive(false);
        }
    }
    #endregion

    //展开
    public void OnONClick()
    {
        // Captures the size once, then animates from the current size to height ON over 0.25
        // seconds; the body becomes visible (scale 1) only when the animation completes.
        if (sizeDelta == Vector2.zero)
        {
            sizeDelta = GetComponent<RectTransform>().sizeDelta;
        }
        ONBtn.SetActive(false);//打开隐藏

        sizeDelta.y = ON;//目标位置
        AnimSystem.UguiSizeDelta(gameObject, GetComponent<RectTransform>().sizeDelta, sizeDelta, 0.25f, 0, InterpType.Default, false, RepeatType.Once, -1, (obj) =>
        {
            BodyObj.localScale = Vector3.one;
        });
        if (GameManager.Instance.DeathRecordData.IsGuideOver == false)
        {
            FGuideData Task = GameManager.Instance.GuideData.Task;
            // Guide step Task00501 on entry Mic10109 advances when the row is expanded, and its
            // arrow on ONBtn is hidden.
            if (Task != null && Task.CurGuideID == "Task00501" && CookTable.m_key == "Mic10109")
            {
                ONBtn.transform.Find("Guide").gameObject.SetActive(false);
                var itemdata = DataGenerateManager<ListGuildGenerate>.GetData(Task.NextGuideID);
                Task.CurGuideID = itemdata.m_key;
                Task.NextGuideID = itemdata.m_NextID;
                GameManager.Instance.GuideData.SetNewGuideData(Task);
            }
        }
    }
    //收缩
    public void OnOFFClick()
    {
        // ONBtn shows at once, but the body is hidden by scaling it to zero only after the shrink
        // animation ends.
        if (sizeDelta == Vector2.zero)
        {
            sizeDelta = GetComponent<RectTransform>().sizeDelta;
        }
        ONBtn.SetActive(true);//打开隐藏
        sizeDelta.y = OFF;//目标位置
        AnimSystem.UguiSizeDelta(gameObject, GetComponent<RectTransform>().sizeDelta, sizeDelta, 0.25f, 0, InterpType.Default, false, RepeatType.Once, -1, (obj) =>
        {
            BodyObj.localScale = Vector3.zero;
        });
    }
    //条件是否满足
    public void OnExecuteClick()
    {
        // Collect branch: a job exists and its end time has passed; any other state, including
        // idle, falls through to spending materials and starting a job.
        if (Timer != 0 && Timer <= GameManager.Instance.PlayerData.GameTime)
        {
            GameManager.Instance.ClickButtonSFX();
            // A single output is granted in full. Type -1 goes to ManData.SetValue; other items
            // need warehouse room. For example, 48 used of 50 with 3 produced gives 51 > 50, so a
            // warning opens and Timer stays unchanged for a retry.
            if (CookTable.m_Output.Length == 1)
            {
                ItemTableGenerate itemTable = DataGenerateManager<ItemTableGenerate>.GetData(CookTable.m_Output[0]);
                if (itemTable.m_Type == -1)
                {
                    GameManager.Instance.ManData.SetValue(CookTable.m_Output[0], CookTable.m_OutputNum[0]);
                    // Resetting both Timer and the saved Times makes the next Init show this entry
                    // as idle.
                    Timer = 0;
                    GameManager.Instance.CookData.Cooks[CookTable.m_key].Times = Timer;
                    CookingWindow.RefreshCookingInfo();
                }
                else if (GameManager.Instance.WarehouseData.UseGirdNum + CookTable.m_OutputNum[0] <= GameManager.Instance.WarehouseData.GirdNum)//判断仓库容量
                {
                    GUIData.AddNotifyData(string.Format(GameManager.Instance.GetLanguageByString("CookingInfo_10023"),
                        GameManager.Instance.GetLanguageByString(itemTable.m_Tid), CookTable.m_OutputNum[0]));
                    GameManager.Instance.WarehouseData.AddItem(itemTable.m_key, itemTable.m_Type, CookTable.m_OutputNum[0]);
                    Timer = 0;
                    GameManager.Instance.CookData.Cooks[CookTable.m_key].Times = Timer;
                    CookingWindow.RefreshCookingInfo();
                    // For guide Task00610 on entry Mic10109, the hint text parent and the arrow on
                    // Execute are hidden after a successful collect.
                    FGuideData Task = GameManager.Instance.GuideData.Task;
                    if (GameManager.Instance.DeathRecordData.IsGuideOver == false)
                    {
                        if (Task != null && Task.CurGuideID == "Task00610" && CookTable.m_key == "Mic10109")
                        {
                            //隐藏引导箭头
                            CookingWindow.GetRectTransform("TiShiText").parent.gameObject.SetActive(false);
                            Execute.transform.Find("Guide").gameObject.SetActive(false);
                        }
                    }
                }
                else//显示容量已满的提示窗口
                {
                    UIManager.OpenUIWindow("WarningWindow", (UI, objs) =>
                    {
                        WarningWindow warning = UI as WarningWindow;
                        if (warning)
                        {
                            warning.Content.text = GameManager.Instance.GetLanguageByString("CookingInfo_10024");
                        }
                    });
                }
            }
            else//两种物品
            {
                // Several outputs: each one rolls on its own with chance m_OutputPro[i]/10000; for
                // example 2500 gives 25%. listCount adds up the counts of the winning outputs.
                int listCount = 0;
                Dictionary<string, int> list = new Dictionary<string, int>();
                for (int i = 0; i < CookTable.m_OutputPro.Length; i++)
                {
                    float random = Random.Range(0f, 1f);
                    if (random <= CookTable.m_OutputPro[i] / 10000f)
                    {
                        listCount += CookTable.m_OutputNum[i];
                        list.Add(CookTable.m_Output[i], CookTable.m_OutputNum[i]);
                    }
                }
                // The space check covers the combined count. If it fails, this roll is discarded
                // and nothing is added, and the next click rolls again.
                if (GameManager.Instance.WarehouseData.UseGirdNum + listCount <= GameManager.Instance.WarehouseData.GirdNum)
                {
                    foreach (string item in list.Keys)
                    {
                        ItemTableGenerate itemTable = DataGenerateManager<ItemTableGenerate>.GetData(item);
                        GameManager.Instance.WarehouseData.AddItem(itemTable.m_key, itemTable.m_Type, list[item]);
                        GUIData.AddNotifyData(string.Format(GameManager.Instance.GetLanguageByString("CookingInfo_10023"), GameManager.Instance.GetLanguageByString(itemTable.m_Tid), list[item]));
                    }
                    // LRXW gives back the idlers taken at start, using the same m_FoodMaterial[0]
                    // amount.
                    if (GameManager.Instance.WindowType == WindowType.LRXW)
                    {
                        if (CookTable.m_FoodMaterial.Length > 0)
                        {
                            GameManager.Instance.PlayerData.IdlerNumber += int.Parse(CookTable.m_FoodMaterial[0]);
                        }
                    }
                    Timer = 0;
                    GameManager.Instance.CookData.Cooks[CookTable.m_key].Times = Timer;
                    CookingWindow.RefreshCookingInfo();
                }
                else//显示容量已满的提示窗口
                {
                    UIManager.OpenUIWindow("WarningWindow", (UI, objs) =>
                    {
                        WarningWindow warning = UI as WarningWindow;
                        if (warning)
                        {
                            warning.Content.text = GameManager.Instance.GetLanguageByString("CookingInfo_10024");
                        }
                    });
                }
            }
        }
        else//减少所需的材料数量，开启定时器
        {
            // Start branch: outside LRXW it plays sound Sou20306 and spends each material with the
            // same id rules used for counting in Init.
            GameManager.Instance.ClickButtonSFX();
            if (GameManager.Instance.WindowType != WindowType.LRXW)
            {
                SoundTableGenerate soundTable = DataGenerateManager<SoundTableGenerate>.GetData("Sou20306");
                AudioPlayManager.PlaySFX2D(soundTable.m_Resource);
                //消耗材料(消耗)
                foreach (var item in CookTable.m_FoodMaterial)
                {
                    if (item != "0")
                    {
                        string[] itemNum = item.Replace("\"", string.Empty).Split(',');
                        int num = int.Parse(itemNum[1]);
                        if (DataGenerateManager<ItemTableGenerate>.GetData(itemNum[0]).m_Type == -1)
                        {
                            if (itemNum[0] != "Amg101001")
                            {
                                // Resources of type -1 go through RemoveSpecialResource; Amg101001
                                // is taken from IdlerNumber instead.
                                GameManager.Instance.SpecialResourceData.RemoveSpecialResource(itemNum[0], num);
                            }
                            else
                            {
                                GameManager.Instance.PlayerData.IdlerNumber -= num;
                            }
                        }
                        else
                        {
                            if (GameManager.Instance.BackpackData.GetItem(itemNum[0]) != null)
                            {
                                int count = GameManager.Instance.BackpackData.GetItem(itemNum[0]).goodsCount;
                                // Items are taken from the backpack first and the rest from the
                                // warehouse. For example, needing 5 with 3 in the backpack uses
                                // those 3, then 2 from the warehouse.
                                if (count >= num)//物品堆里的数量满足
                                {
                                    GameManager.Instance.BackpackData.UseItem(itemNum[0], num);
                                    num = 0;
                                }
                                else//被全部使用了还缺少的数量
                                {
                                    num -= count;
                                    GameManager.Instance.BackpackData.UseItem(itemNum[0], count);
                                }
                            }
                            if (num != 0)
                            {
                                GameManager.Instance.WarehouseData.SubItem(itemNum[0], num);
                            }
                        }
                    }
                }
                if (GameManager.Instance.DeathRecordData.IsGuideOver == false)
                {
                    FGuideData Task = GameManager.Instance.GuideData.Task;
                    if (Task != null && Task.CurGuideID == "Task00609" && CookTable.m_key == "Mic10109")
                    {
                        // During guide Task00609 on entry Mic10109, the arrow on Execute is hidden
                        // after the start.
                        Execute.transform.Find("Guide").gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                GameManager.Instance.ClickButtonSFX();
                if (CookTable.m_FoodMaterial.Length > 0)
                {
                    // LRXW takes the required idlers, which the collect branch returns.
                    GameManager.Instance.PlayerData.IdlerNumber -= int.Parse(CookTable.m_FoodMaterial[0]);
                }
            }
            FCookData cook = GameManager.Instance.CookData.Cooks[CookTable.m_key];
            // End time = now + m_CookTime, for example 1000 + 60 = 1060. Clearing OutputNum and
            // the auto flag keeps the saved entry in manual mode.
            Timer = GameManager.Instance.PlayerData.GameTime + CookTable.m_CookTime;
            cook.Times = Timer;
            cook.OutputNum = 0;
            cook.IsSelfMotion = false;
            CookingWindow.RefreshCookingInfo();
        }
    }
    //自动制造
    public void OnSelfClick()
    {
        // Three cases. If auto is off and batches are stored, collect them; if auto is running,
        // stop it; otherwise spend materials once and start automatic production.
        GameManager.Instance.ClickButtonSFX();
        FCookData cook = GameManager.Instance.CookData.Cooks[CookTable.m_key];
        if (cook.IsSelfMotion == false && cook.OutputNum > 0)
        {
            //领取
            if (CookTable.m_Output.Length == 1)
            {
                ItemTableGenerate itemTable = DataGenerateManager<ItemTableGenerate>.GetData(CookTable.m_Output[0]);
                if (itemTable.m_Type == -1)
                {
                    // Stored batches multiply the yield; for example OutputNum 2 with
                    // m_OutputNum[0] 3 grants 6.
                    GameManager.Instance.ManData.SetValue(CookTable.m_Output[0], CookTable.m_OutputNum[0] * cook.OutputNum);
                    cook.Times = 0;
                    cook.OutputNum = 0;
                    CookingWindow.RefreshCookingInfo();
                }
                else if (GameManager.Instance.WarehouseData.UseGirdNum + CookTable.m_OutputNum[0] * cook.OutputNum <= GameManager.Instance.WarehouseData.GirdNum)//判断仓库容量
                {
                    GUIData.AddNotifyData(string.Format(GameManager.Instance.GetLanguageByString("CookingInfo_10023"),
                        GameManager.Instance.GetLanguageByString(itemTable.m_Tid), CookTable.m_OutputNum[0] * cook.OutputNum));
                    GameManager.Instance.WarehouseData.AddItem(itemTable.m_key, itemTable.m_Type, CookTable.m_OutputNum[0] * cook.OutputNum);
                    cook.Times = 0;
                    cook.OutputNum = 0;
                    CookingWindow.RefreshCookingInfo();
                }
                else//显示容量已满的提示窗口
                {
                    UIManager.OpenUIWindow("WarningWindow", (UI, objs) =>
                    {
                        WarningWindow warning = UI as WarningWindow;
                        if (warning)
                        {
                            warning.Content.text = GameManager.Instance.GetLanguageByString("CookingInfo_10024");
                        }
                    });
                }
            }
            else//两种物品
            {
                int listCount = 0;
                Dictionary<string, int> list = new Dictionary<string, int>();
                // Only positions whose m_LockNum science is studied get a roll; the loop walks
                // m_LockNum's length and reads m_OutputPro, m_Output and m_OutputNum at the same
                // index.
                for (int i = 0; i < CookTable.m_LockNum.Length; i++)
                {
                    //判断科技是否解锁
                    if (GameManager.Instance.ScienceData.StudyScienceIDs.Contains(CookTable.m_LockNum[i]))
                    {
                        float random = Random.Range(0f, 1f);
                        if (random <= CookTable.m_OutputPro[i] / 10000f)
                        {
                            listCount += CookTable.m_OutputNum[i];
                            list.Add(CookTable.m_Output[i], CookTable.m_OutputNum[i]);
                        }
                    }
                }
                // One roll applies to every stored batch, so both the space check and the grants
                // multiply the rolled counts by OutputNum.
                if (GameManager.Instance.WarehouseData.UseGirdNum + listCount * cook.OutputNum <= GameManager.Instance.WarehouseData.GirdNum)
                {
                    foreach (string item in list.Keys)
                    {
                        ItemTableGenerate itemTable = DataGenerateManager<ItemTableGenerate>.GetData(item);
                        GameManager.Instance.WarehouseData.AddItem(itemTable.m_key, itemTable.m_Type, list[item] * cook.OutputNum);
                        GUIData.AddNotifyData(string.Format(GameManager.Instance.GetLanguageByString("CookingInfo_10023"), GameManager.Instance.GetLanguageByString(DataGenerateManager<ItemTableGenerate>.GetData(itemTable.m_key).m_Tid), list[item] * cook.OutputNum));
                    }
                    cook.Times = 0;
                    cook.OutputNum = 0;
                    CookingWindow.RefreshCookingInfo();
                }
                else//显示容量已满的提示窗口
                {
                    UIManager.OpenUIWindow("WarningWindow", (UI, objs) =>
                    {
                        WarningWindow warning = UI as WarningWindow;
                        if (warning)
                        {
                            warning.Content.text = GameManager.Instance.GetLanguageByString("CookingInfo_10024");
                        }
                    });
                }
            }

        }
        else//减少所需的材料数量，开启定时器
        {
            if (cook.IsSelfMotion)
            {
                // Stopping auto clears the end time and flag and ends the loop; OutputNum is kept,
                // so stored batches can still be collected.
                cook.Times = 0;
                cook.IsSelfMotion = false;
                CloseSelfCooking();
                CookingWindow.RefreshCookingInfo();
            }
            else
            {
                //消耗材料(消耗)
                foreach (var item in CookTable.m_FoodMaterial)
                {
                    // Materials are spent once, with the same resource, idler,
                    // backpack-then-warehouse order as the manual start.
                    if (item != "0")
                    {
                        string[] itemNum = item.Replace("\"", string.Empty).Split(',');
                        int num = int.Parse(itemNum[1]);
                        if (DataGenerateManager<ItemTableGenerate>.GetData(itemNum[0]).m_Type == -1)
                        {
                            if (itemNum[0] != "Amg101001")
                            {
                                GameManager.Instance.SpecialResourceData.RemoveSpecialResource(itemNum[0], num);
                            }                                
                            else
                            {
                                GameManager.Instance.PlayerData.IdlerNumber -= num;
                            }
                        }
                        else
                        {
                            if (GameManager.Instance.BackpackData.GetItem(itemNum[0]) != null)
                            {
                                int count = GameManager.Instance.BackpackData.GetItem(itemNum[0]).goodsCount;
                                if (count >= num)//物品堆里的数量满足
                                {
                                    GameManager.Instance.BackpackData.UseItem(itemNum[0], num);
                                    num = 0;
                                }
                                else//被全部使用了还缺少的数量
                                {
                                    num -= count;
                                    GameManager.Instance.BackpackData.UseItem(itemNum[0], count);
                                }
                            }
                            if (num != 0)
                            {
                                GameManager.Instance.WarehouseData.SubItem(itemNum[0], num);
                            }
                        }
                    }
                }
                // The automatic end time uses the saved entry's CookTime rather than the table's
                // m_CookTime; SelfCooking, started by the next Init, watches it.
                cook.Times = GameManager.Instance.PlayerData.GameTime + cook.CookTime;
                cook.OutputNum = 0;
                cook.IsSelfMotion = true;
                CookingWindow.RefreshCookingInfo();
            }
        }
    }
}
