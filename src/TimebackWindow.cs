/*
 * Runs the repair window: the player spends required goods to repair listed parts, and spends a
 * selected item to raise a stored energy value. OnOpen registers the click handlers, hides parts
 * already marked repaired, picks each part's sprite from IsCanRepair, then fills the item slots
 * and energy bar in Init. Clicking a part runs OnBtnClick and then InitItem, which set the shared
 * airship, clickKey and isRepair fields. OnRepairBtnClick reads those fields, so a part must be
 * clicked before the repair button does anything. Every goods check counts the backpack and the
 * warehouse together, and the backpack is always drawn down first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

/// <summary>
/// 维修界面
/// </summary>
public class TimebackWindow : UIWindowBase
{

    /// <summary>
    /// Slot components that receive the item ids from buildTable's outputs in Init, matched by
    /// index.
    /// </summary>
    public List<TimebackItem> TimebackList;
    /// <summary>
    /// Part buttons; each object's name is the key used for the repair flag, the AirshipGenerate
    /// row and the click listener.
    /// </summary>
    public List<GameObject> PartsList;
    /// <summary>
    /// Requirement slot objects. Index i shows requirement i of the clicked part, so a part must
    /// not have more requirements than this list has entries.
    /// </summary>
    public List<GameObject> GoodsList;
    /// <summary>
    /// RepairItem wrappers built once in Awake, in the same order as GoodsList.
    /// </summary>
    private List<RepairItem> PartItemsList = new List<RepairItem>();

    /// <summary>
    /// Built from the fixed row "Arc100042". Its m_Output entries have the form "id,energy" and
    /// drive both the item slots and the energy gain.
    /// </summary>
    private BuildTableGenerate buildTable;
    private int curEnergy;
    private int maxEnergy;

    /// <summary>
    /// Name of the last clicked part button, set in OnBtnClick.
    /// </summary>
    private string clickKey;
    /// <summary>
    /// True only when the last InitItem check found enough of every requirement; it gates
    /// OnRepairBtnClick.
    /// </summary>
    private bool isRepair = false;

    /// <summary>
    /// Selected stone item; AddStoneClick reads it and refuses to spend anything while it is null.
    /// </summary>
    public TimebackItem curTimebackItem;
    /// <summary>
    /// Shared by IsCanRepair, InitItem, OnGoodItemDown and OnRepairBtnClick. It holds whichever
    /// part was looked up last, so repairs deduct the costs of the part loaded by the latest click.
    /// </summary>
    private AirshipGenerate airship;
    private RepairItem repairItem;
    private SpriteAtlas FightIcon;
    /// <summary>
    /// Wraps each GoodsList object once, so reopening the window reuses the same RepairItem
    /// instances.
    /// </summary>
    void Awake()
    {
        FightIcon = ResourceManager.Load<SpriteAtlas>("FightIcon");
        for (int i = 0; i < GoodsList.Count; i++)
        {
            repairItem = new RepairItem(GoodsList[i]);
            PartItemsList.Add(repairItem);
        }
    }

    void OnEnable() 
    {
        // Clears any selection left from the previous time the window was open.
        curTimebackItem = null;
    }

    public override void OnOpen()
    {

        InitEvent();

        for (int i = 0; i < PartsList.Count; i++)
        {
            // A part's object is shown only while its repair flag is false, so repaired parts stay
            // hidden.
            PartsList[i].SetActive(!GameManager.Instance.timebackData.TimeBackDic[PartsList[i].name]);
            if (IsCanRepair(i))
            {
                PartsList[i].GetComponent<Image>().sprite = FightIcon.GetSprite("ovshrr");
            }
            else
            {
                PartsList[i].GetComponent<Image>().sprite = FightIcon.GetSprite("ovshre");
            }
        }
        // Init runs after the part loop, so the table data and the energy bar are loaded last.
        Init();

        Translate();
        GameManager.Instance.VivoSDK.ShowProb();
    }

    private void Translate()
    {
        GetText("Text").text = GameManager.Instance.GetLanguageByString("Timeback_10001");
        GetText("Text (1)").text = GameManager.Instance.GetLanguageByEnter("Timeback_10002");
        GetText("Text (2)").text = GameManager.Instance.GetLanguageByString("Timeback_10003");
        GetText("AddStoneText").text = GameManager.Instance.GetLanguageByEnter("Timeback_10004");
        GetText("GoodsText").text = GameManager.Instance.GetLanguageByString("Timeback_10005");
        GetText("RepairText").text = GameManager.Instance.GetLanguageByString("Timeback_10006");
        GetText("TipsText").text = GameManager.Instance.GetLanguageByString("Timeback_10007");
    }

    //是否可以修复
    private bool IsCanRepair(int index)
    {
        // Starts false and is set per requirement; a part with no requirements therefore reports
        // false.
        bool isCanRepair = false;
        string key = PartsList[index].name;
        airship = DataGenerateManager<AirshipGenerate>.GetData(key);
        for (int i = 0; i < airship.m_Condition.Length; i++)
        {
            // Each requirement reads like "id,count" once the quotes are stripped, for example
            // "\"A,3\"" gives id A and count 3.
            string goodId = airship.m_Condition[i].Replace("\"", string.Empty).Split(',')[0];
            int goodNum = int.Parse(airship.m_Condition[i].Replace("\"", string.Empty).Split(',')[1]);
            Item item;
            item = GameManager.Instance.BackpackData.GetItem(goodId);
            //warehouse
            int warehouseNum = 0;

            // A missing backpack entry only means the count comes from the warehouse alone. With 2
            // in the backpack and 1 in the warehouse, a need of 3 passes.
            if (item != null)
            {
                warehouseNum += item.goodsCount;
                warehouseNum += GameManager.Instance.WarehouseData.GetItemNum(goodId);
            }
            else
            {
                warehouseNum = GameManager.Instance.WarehouseData.GetItemNum(goodId);
            }

            if (warehouseNum >= goodNum)
            {
                isCanRepair = true;
            }
            else
            {
                isCanRepair = false;
                // The first requirement that falls short decides the result, so later requirements
                // are not checked.
                break;
            }
        }

        return isCanRepair;
    }

    //初始化
    private void Init()
    {
        buildTable = DataGenerateManager<BuildTableGenerate>.GetData("Arc100042");
        GetGameObject("Timeback").SetActive(true);
        for (int i = 0; i < TimebackList.Count; i++)
        {
            // Each slot gets the id field of the output at the same index, so m_Output needs at
            // least as many entries as TimebackList.
            TimebackList[i].Init(buildTable.m_Output[i].Replace("\"", string.Empty).Split(',')[0], this, false);
        }
        // The cap is read from the text note of the constant row "Con0018" and parsed as an
        // integer.
        maxEnergy = int.Parse(DataGenerateManager<ConstTableGenerate>.GetData("Con0018").m_Note);
        curEnergy = GameManager.Instance.PlayerData.curReviveEnergy;
        // Also writes curEnergy back to PlayerData, which it has just been read from.
        RefreshSilder();
    }

    //注册事件
    private void InitEvent()
    {
        // Listeners are added each time the window opens; the part buttons are bound by their
        // object names.
        AddOnClickListener("AddStoneBtn", AddStoneClick);
        AddOnClickListener("CloseBtn", CloseClick);
        AddOnClickListener("CloseGoodBtn", OnCloseRepairClick);
        AddOnClickListener("RepairBtn", OnRepairBtnClick);
        AddOnClickListener("Tips", OnCloseTipsClick);
        for (int i = 0; i < PartsList.Count; i++)
        {
            AddOnClickListener(PartsList[i].name, OnBtnClick);
        }

        //监听
        GlobalEvent.AddEvent(UIEventType.CloseGameUI, CloseGameUI);
    }

    private void OnCloseTipsClick(InputUIOnClickEvent inputEvent)
    {
        GetGameObject("Tips").gameObject.SetActive(false);

    }

    private void OnRepairBtnClick(InputUIOnClickEvent inputEvent)
    {
        if (isRepair)
        {
            // Stores the repaired flag; OnOpen reads this same flag to hide the part the next time
            // the window opens.
            GameManager.Instance.timebackData.SetValue(clickKey, isRepair);
            GetGameObject("Goods").SetActive(false);
            for (int i = 0; i < GoodsList.Count; i++)
            {
                GoodsList[i].SetActive(false);
            }
            // The index is the number after the first seven characters of the key, minus 21. A key
            // ending in "23" hides PartsList[2], so part names must follow that order.
            PartsList[int.Parse(clickKey.Substring(7)) - 21].SetActive(false);

            // The stone button takes clicks only after the timeback state reports started.
            if (GameManager.Instance.timebackData.GetIsStart())
            {
                GetImage("AddStoneBtn").raycastTarget = true;
            }
            else
            {
                GetImage("AddStoneBtn").raycastTarget = false;
            }


            //扣物品数量
            for (int i = 0; i < airship.m_Condition.Length; i++)
            {
                string[] strs = airship.m_Condition[i].Replace("\"", string.Empty).Split(',');
                int num = int.Parse(strs[1]);
                if (GameManager.Instance.BackpackData.GetItem(strs[0])!=null)
                {
                    int backNum = GameManager.Instance.BackpackData.GetItem(strs[0]).goodsCount;
                    // Need 5 with 7 in the backpack removes 5 and leaves the warehouse alone. Need
                    // 5 with 3 removes 3, and the remaining 2 comes from the warehouse.
                    if (backNum >= int.Parse(strs[1]))
                    {
                        GameManager.Instance.BackpackData.RemoveItem(strs[0], num);
                        num = 0;
                    }
                    else
                    {
                        num -= backNum;
                        GameManager.Instance.BackpackData.RemoveItem(strs[0], backNum);
                    }
                }
            
                if (num!=0)
                {
                    GameManager.Instance.WarehouseData.SubItem(strs[0], num);
                }
             
                
            }

            // Reloads the slots and the energy bar after the costs are paid.
            Init();
        }
        else
        {
            // Not enough goods: the tips panel is shown and nothing changes.
            GetGameObject("Tips").gameObject.SetActive(true);
        }

       
    }

    private void CloseGameUI(params object[] args)
    {
        // Closing with a callback that destroys the window once the close finishes.
        UIManager.CloseUIWindow(this, true,
            delegate (UIWindowBase UI, object[] objs) { UIManager.DestroyUI(this); });
    }

    //关闭界面
    private void CloseClick(InputUIOnClickEvent inputEvent)
    {
        GameManager.Instance.CloseWindowSFX();
        UIManager.CloseUIWindow(this, true,
            delegate(UIWindowBase UI, object[] objs) { UIManager.DestroyUI(this);  });
    }

    //添加暗夜石
    private void AddStoneClick(InputUIOnClickEvent inputEvent)
    {
        GameManager.Instance.ClickButtonSFX();
        // The checks run in a fixed order: the feature is not active (MessageBox_10006), timeback
        // has not started (MessageBox_10002), no item is selected (MessageBox_10005), or energy is
        // full (MessageBox_10004). Each message opens only if no message box is already showing.
        if (!GameManager.Instance.PlayerData.isActiveTimeBack)
        {
            if (MessageBoxWindow.Instance == null || !MessageBoxWindow.Instance.gameObject.activeSelf)
            {
                UIManager.OpenUIWindow("MessageBoxWindow",
                    (UI, objs) =>
                    {
                        MessageBoxWindow.ShowMessagePage(GameManager.Instance.GetLanguageByString("MessageBox_10006"), null, string.Empty, null);
                    });
                return;
            }
        }
        else
        {
            if (GameManager.Instance.timebackData.GetIsStart())
            {
                if (curTimebackItem == null)
                {
                    if (MessageBoxWindow.Instance == null || !MessageBoxWindow.Instance.gameObject.activeSelf)
                    {
                        UIManager.OpenUIWindow("MessageBoxWindow",
                            (UI, objs) =>
                            {
                                MessageBoxWindow.ShowMessagePage(GameManager.Instance.GetLanguageByString("MessageBox_10005"), null, string.Empty, null);
                            });
                        return;
                    }
                }
                else
                {
                    // Only the value before adding is compared with the cap. At 110 of 120, an
                    // output worth 20 makes it 130.
                    if (curEnergy >= maxEnergy)
                    {
                        if (MessageBoxWindow.Instance == null || !MessageBoxWindow.Instance.gameObject.activeSelf)
                        {
                            UIManager.OpenUIWindow("MessageBoxWindow",
                                (UI, objs) =>
                                {
                                    MessageBoxWindow.ShowMessagePage(GameManager.Instance.GetLanguageByString("MessageBox_10004"), null, string.Empty, null);
                                });
                            return;
                        }
                    }
                    else
                    {
                        bool isSelectAble = false;
                        // If the backpack entry exists but holds zero, nothing is spent and the
                        // warehouse is not tried.
                        if(GameManager.Instance.BackpackData.GetItem(curTimebackItem.itemId) != null)
                        {
                            int goodsCount = GameManager.Instance.BackpackData.GetItem(curTimebackItem.itemId).goodsCount;
                            if (goodsCount >= 1)
                            {
                                GameManager.Instance.BackpackData.RemoveItem(curTimebackItem.itemId, 1);
                                isSelectAble = true;
                            }
                        }
                        else
                        {
                            // This branch tests whether the warehouse has the key at all, not how
                            // many it holds, before subtracting one.
                            bool isHave = GameManager.Instance.WarehouseData.BaseItems.ContainsKey(curTimebackItem.itemId);
                            if (isHave)
                            {
                                GameManager.Instance.WarehouseData.SubItem(curTimebackItem.itemId, 1);
                                isSelectAble = true;
                            }
                        }
                        if(isSelectAble)
                        {
                            // Adds the energy field of every output whose id matches the
                            // selection, so duplicate ids add more than once.
                            for (int i = 0; i < buildTable.m_Output.Length; i++)
                            {
                                if (curTimebackItem.itemId == buildTable.m_Output[i].Replace("\"", string.Empty).Split(',')[0])
                                {
                                    curEnergy += int.Parse(buildTable.m_Output[i].Replace("\"", string.Empty).Split(',')[1]);
                                }
                            }

                            // Re-initialises the selected slot with the flag set to true.
                            curTimebackItem.Init(curTimebackItem.itemId,this, true);

                            RefreshSilder();
                        }
                    }
                }
            }
            else
            {
                if (MessageBoxWindow.Instance == null || !MessageBoxWindow.Instance.gameObject.activeSelf)
                {
                    UIManager.OpenUIWindow("MessageBoxWindow",
                        (UI, objs) =>
                        {
                            MessageBoxWindow.ShowMessagePage(GameManager.Instance.GetLanguageByString("MessageBox_10002"), null, string.Empty, null);
                        });
                    return;
                }
            }

        }
    }

    private void RefreshSilder()
    {
        // Persists the energy before drawing it. At 30 of 120 the fill is 0.25 and the label reads
        // "30/120".
        GameManager.Instance.PlayerData.curReviveEnergy = curEnergy;
        // Dividing by a float avoids integer division, which would give zero whenever curEnergy is
        // below maxEnergy.
        GetImage("silder").fillAmount = curEnergy / Convert.ToSingle(maxEnergy);
        GetText("Bartext").text = $"{curEnergy}/{maxEnergy}";
    }

    //维修按钮
    private void OnBtnClick(InputUIOnClickEvent inputEvent)
    {
        // The clicked component's name becomes the key for the later repair and its deduction.
        clickKey = inputEvent.m_compName;
        GetGameObject("Goods").gameObject.SetActive(true);
        AirshipGenerate a = DataGenerateManager<AirshipGenerate>.GetData(clickKey);
        GetText("NameText").text = GameManager.Instance.GetLanguageByString(a.m_TNId);
        // Loads the slots and sets isRepair for this part.
        InitItem(clickKey);

    }

    public void OnGoodItemDown(int index)
    {
        GetGameObject("goodsTips").gameObject.SetActive(true);
        // Moves the tip onto the slot at the same index as the requirement.
        GetGameObject("goodsTips").transform.position = PartItemsList[index].gameobject.transform.position;
        // index refers to both PartItemsList and the current airship's requirements, which line up
        // because InitItem fills them in the same order.
        string goodId = airship.m_Condition[index].Replace("\"", string.Empty).Split(',')[0];
        GetText("TipsName").text = GameManager.Instance.GetLanguageByString( DataGenerateManager<ItemTableGenerate>.GetData(goodId).m_Tid);
    }

    public void OnGoodItemUp(int index)
    {
        GetGameObject("goodsTips").gameObject.SetActive(false);

    }
    private void InitItem(string key)
    {
        airship = DataGenerateManager<AirshipGenerate>.GetData(key);
        // Only the first m_Condition.Length slots are shown and filled; slots beyond that keep
        // whatever state they had.
        for (int i = 0; i < airship.m_Condition.Length; i++)
        {
            PartItemsList[i].gameobject.SetActive(true);
            PartItemsList[i].InitData(airship.m_Condition[i].Replace("\"", string.Empty).Split(',')[0], int.Parse(airship.m_Condition[i].Replace("\"", string.Empty).Split(',')[1]));
        }

        // Same all-or-nothing test as IsCanRepair: the backpack and warehouse are added together,
        // and the first shortfall sets isRepair false and stops.
        for (int i = 0; i < airship.m_Condition.Length; i++)
        {
            int haveNum = 0;
            if (GameManager.Instance.BackpackData.GetItem(airship.m_Condition[i].Replace("\"", string.Empty).Split(',')[0])!=null)
            {
                haveNum += GameManager.Instance.BackpackData.GetItem(airship.m_Condition[i].Replace("\"", string.Empty).Split(',')[0]).goodsCount;
            }
            haveNum += GameManager.Instance.WarehouseData.GetItemNum(airship.m_Condition[i].Replace("\"", string.Empty).Split(',')[0]);
            if (haveNum >= int.Parse(airship.m_Condition[i].Replace("\"", string.Empty).Split(',')[1]))
            {
                isRepair = true;
            }
            else
            {
                isRepair = false;
                break;
            }
        }
    }

    private void OnCloseRepairClick(InputUIOnClickEvent inputEvent)
    {
        // Hides every slot so the next part shows only its own requirements.
        for (int i = 0; i < GoodsList.Count; i++)
        {
            GoodsList[i].SetActive(false);
        }
        GetGameObject("Goods").gameObject.SetActive(false);
    }

    //打开界面动画
    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, object[] objs)
    {
        // Fades from transparent to opaque over 0.5 seconds, then runs the base enter animation in
        // the completion callback.
        AnimSystem.UguiAlpha(gameObject, 0, 1, 0.5f, 0, InterpType.Default, true, false, RepeatType.Once, -1,
            delegate (object[] obj) { StartCoroutine(base.EnterAnim(animComplete, callBack, objs)); });
        yield return new WaitForEndOfFrame();
    }

    //关闭界面动画
    public override IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, object[] objs)
    {
        // Unsubscribes before fading out, so a CloseGameUI event during the fade does not close
        // the window twice.
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
        AnimSystem.UguiAlpha(gameObject, null, 0f, 0.5f, 0f, InterpType.Default, true, false, RepeatType.Once, -1,
            delegate (object[] obj) { StartCoroutine(base.ExitAnim(animComplete, callBack, objs)); });
        yield return new WaitForEndOfFrame();
    }
}
