/*
 * Runs the ship repair window. Each repair slot names a table row of item conditions, and a slot
 * can be repaired once the backpack and the warehouse together hold every required amount. OnOpen
 * hides slots already repaired, marks each remaining one by whether it is affordable, wires the
 * clicks and sets the start button from the ship's overall state. Clicking a slot loads its row
 * into the shared airship field and the isRepair flag through InitItem, and the repair button then
 * reads both to mark the slot repaired and take the items, backpack first. While guide task
 * Task10101 is current, each step moves guide markers and overlays to lead the player from the
 * slot to repair and then to close.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.U2D;
using Random = UnityEngine.Random;


public class FeiChuanWindow : UIWindowBase
{
    /// <summary>
    /// Holds one wrapper per goodsList object, built in Awake. Row a shows the a-th condition of
    /// the open slot.
    /// </summary>
    private List<RepairItem> RepairList = new List<RepairItem>();
    /// <summary>
    /// These texts are filled in order from the pipe-separated FeiChuan_10003 string.
    /// </summary>
    public List<Text> RepairTextList = new List<Text>();
    public ListGuildGenerate ListGuide;
    public FGuideData fGuide;
    public List<GameObject> goodsList;
    public List<GameObject> repairList;
    /// <summary>
    /// A scratch reference, used only while filling RepairList.
    /// </summary>
    private RepairItem repairItem;
    /// <summary>
    /// InitItem sets this for the slot last clicked. It is true only when every condition of that
    /// slot is covered.
    /// </summary>
    private bool isRepair;
    /// <summary>
    /// Name of the last clicked slot object, used as the key into both the airship table and
    /// AirShipData.
    /// </summary>
    private string clickKey;
    private SpriteAtlas spriteAtlas;
    /// <summary>
    /// Holds the last table row loaded. IsCanRepair, InitItem, OnRepairBtnClick and OnGoodItemDown
    /// all read or overwrite it, so it reflects whichever slot was looked up last.
    /// </summary>
    private AirshipGenerate airship;
    private void Awake()
    {
        for (int i = 0; i < goodsList.Count; i++)
        {
            repairItem = new RepairItem(goodsList[i]);
            RepairList.Add(repairItem);
        }
    }
    public override void OnOpen()
    {
        if (GameManager.Instance.GuideData.IsOpen)
        {
            fGuide = GameManager.Instance.GuideData.Task;
            if (fGuide != null && fGuide.CurGuideID == "Task10101")
            {
                GetRectTransform("AirShip01").Find("Guide").gameObject.SetActive(true);
            }
        }
        spriteAtlas = ResourceManager.Load<SpriteAtlas>("FightIcon");
        for (int i = 0; i < repairList.Count; i++)
        {

            // A slot is shown only while AirShipDic holds false for its name, so repaired slots
            // stay hidden; every repairList object's name must be a key in that dictionary.
            repairList[i].SetActive(!GameManager.Instance.AirShipData.AirShipDic[repairList[i].name]);
            // Each visible slot gets one sprite when its conditions are met and another when they
            // are not.
            if (IsCanRepair(i))
            {
                repairList[i].GetComponent<Image>().sprite = spriteAtlas.GetSprite("ovshrr");
            }
            else
            {
                repairList[i].GetComponent<Image>().sprite = spriteAtlas.GetSprite("ovshre");
            }
        }
        InitEvent();
        GetGameObject("Tips").gameObject.SetActive(false);
        GetGameObject("Repair").gameObject.SetActive(false);
        if (GameManager.Instance.AirShipData.GetIsStart())
        {
            GetImage("StartBtn").sprite = spriteAtlas.GetSprite("ovbug2");
            // With raycastTarget false the image ignores clicks, so the start button responds only
            // once GetIsStart is true.
            GetImage("StartBtn").raycastTarget = true;
        }
        else
        {
            GetImage("StartBtn").sprite = spriteAtlas.GetSprite("ovbgg5");
            GetImage("StartBtn").raycastTarget = false;
        }
        Translate();
        GameManager.Instance.VivoSDK.ShowProb();
    }
    private void Translate()
    {
        string TextString = GameManager.Instance.GetLanguageByString("FeiChuan_10003");
        // The number of pieces must not exceed RepairTextList.Count, or the loop indexes past the
        // list.
        string[] TextList = TextString.Split('|');
        for (int i = 0; i < TextList.Length; i++)
        {
           RepairTextList[i].text=TextList[i];
        }
        GetText("DesText").text = GameManager.Instance.GetLanguageByString("FeiChuan_10001");
        GetText("StartText").text = GameManager.Instance.GetLanguageByString("FeiChuan_10002");
        GetText("RepairText").text = GameManager.Instance.GetLanguageByString("FeiChuan_10004");
        GetText("RepairBtnText").text = GameManager.Instance.GetLanguageByString("FeiChuan_10005");
        GetText("TipsText").text = GameManager.Instance.GetLanguageByString("FeiChuan_10006");
    }
    /// <summary>
    /// Each condition has its quotes stripped and splits on commas into an item id and a needed
    /// count, so id,5 needs 5. The amount held is the backpack count plus the warehouse count. The
    /// loop returns false at the first shortfall, and a row with no conditions also returns false.
    /// isRepair here is a local, so the field is left untouched.
    /// </summary>
    private bool IsCanRepair(int index)
    {
        bool isRepair = false;
        string key = repairList[index].name;
        airship = DataGenerateManager<AirshipGenerate>.GetData(key);
        for (int a = 0; a < airship.m_Condition.Length; a++)
        {
            string itemId = airship.m_Condition[a].Replace("\"", string.Empty).Split(',')[0];
            int needNum = int.Parse(airship.m_Condition[a].Replace("\"", string.Empty).Split(',')[1]);
            Item item = GameManager.Instance.BackpackData.GetItem(itemId);
            int curNum = 0;
            if (item != null)
            {
                curNum += item.goodsCount;
                curNum += GameManager.Instance.WarehouseData.GetItemNum(itemId);
            }
            else
            {
                curNum = GameManager.Instance.WarehouseData.GetItemNum(itemId);
            }
            if (curNum >= needNum)
            {
                isRepair = true;
            }
            else
            {
                isRepair = false;
                break;
            }
        }
        return isRepair;
    }
    private void InitEvent()
    {
        AddOnClickListener("Close", OnCloseClick);
        AddOnClickListener("StartBtn", OnStartBtnClick);
        AddOnClickListener("CloseBtn", OnCloseRepairClick);
        AddOnClickListener("RepairBtn", OnRepairBtnClick);
        AddOnClickListener("Tips", OnCloseTipsClick);
        for (var i = 0; i < repairList.Count; i++)
        {
            AddOnClickListener(repairList[i].name, OnBtnClick);
        }
        // The matching RemoveEvent call is in ExitAnim.
        GlobalEvent.AddEvent(UIEventType.CloseGameUI, CloseGameUI);
    }

    private void CloseGameUI(params object[] args)
    {
        UIManager.CloseUIWindow(this, true, (UI, objs) =>
        {
            UIManager.DestroyUI(this);
        }, null);
    }

    private void OnCloseTipsClick(InputUIOnClickEvent inputEvent)
    {
        GetGameObject("Tips").gameObject.SetActive(false);
    }

    private void OnRepairBtnClick(InputUIOnClickEvent inputEvent)
    {
        if (isRepair)
        {
            GameManager.Instance.AirShipData.SetValue(clickKey, isRepair);
            GetGameObject("Repair").SetActive(false);
            // The slot index comes from the name after its first seven characters: AirShip01 gives
            // "01", which is 1, minus 1 gives index 0. This means repairList must be ordered by
            // those numbers.
            repairList[int.Parse(clickKey.Substring(7)) - 1].SetActive(false);
            if (GameManager.Instance.AirShipData.GetIsStart())
            {
                GetImage("StartBtn").sprite = spriteAtlas.GetSprite("ovbug2");
                GetImage("StartBtn").raycastTarget = true;
            }
            else
            {
                GetImage("StartBtn").sprite = spriteAtlas.GetSprite("ovbgg5");
                GetImage("StartBtn").raycastTarget = false;
            }
            // Items are taken from the backpack first and the rest from the warehouse. For a need
            // of 5, a backpack holding 7 loses 5 and the warehouse is untouched. A backpack
            // holding 3 loses 3, and the remaining 2 come from the warehouse.
            for (var i = 0; i < airship.m_Condition.Length; i++)
            {
                string[] resource = airship.m_Condition[i].Replace("\"", string.Empty).Split(',');
                int num = int.Parse(resource[1]);
                if (GameManager.Instance.BackpackData.GetItem(resource[0]) != null)
                {
                    var count = GameManager.Instance.BackpackData.GetItem(resource[0]).goodsCount;
                    if (count >= int.Parse(resource[1]))
                    {
                        GameManager.Instance.BackpackData.RemoveItem(resource[0], num);
                        num = 0;
                    }
                    else
                    {
                        num -= count;
                        GameManager.Instance.BackpackData.RemoveItem(resource[0], count);
                    }
                }
                // This also covers items absent from the backpack, where the whole amount comes
                // from the warehouse.
                if (num != 0)
                {
                    GameManager.Instance.WarehouseData.SubItem(resource[0], num);
                }
            }
            if (GameManager.Instance.GuideData.IsOpen)
            {
                fGuide = GameManager.Instance.GuideData.Task;
                if (fGuide != null && fGuide.CurGuideID == "Task10101")
                {
                    // In the guide, after a successful repair the marker leaves the repair button
                    // and points to both close buttons.
                    GetRectTransform("RepairBtn").Find("Guide").gameObject.SetActive(false);
                    GetRectTransform("CloseBtn").Find("Guide").gameObject.SetActive(true);
                    GetRectTransform("Close").Find("Guide").gameObject.SetActive(true);
                    GetGameObject("MainBG").SetActive(true);
                }
            }
        }
        else
        {
            //Tips
            GetGameObject("Tips").gameObject.SetActive(true);

            // When the player cannot afford the repair, the guide moves its marker to the panel's
            // close button and raises the overlay.
            if (GameManager.Instance.GuideData.IsOpen)
            {
                fGuide = GameManager.Instance.GuideData.Task;
                if (fGuide != null && fGuide.CurGuideID == "Task10101")
                {
                    GetRectTransform("RepairBtn").Find("Guide").gameObject.SetActive(false);
                    GetRectTransform("CloseBtn").Find("Guide").gameObject.SetActive(true);
                    GetGameObject("RepairBG").SetActive(true);
                    // SetAsLastSibling draws an object last among its siblings, so this order puts
                    // RepairBG above the rest and CloseBtn above RepairBG.
                    GetRectTransform("RepairBG").SetAsLastSibling();
                    GetRectTransform("CloseBtn").SetAsLastSibling();
                }
            }
        }
    }

    /// <summary>
    /// The index is both a RepairList row and a condition index of the airship row, so this only
    /// matches while InitItem's row is still loaded. It places the tooltip on that row and shows
    /// the localized item name.
    /// </summary>
    public void OnGoodItemDown(int index)
    {
        GetGameObject("goodsTips").gameObject.SetActive(true);
        GetGameObject("goodsTips").transform.position = RepairList[index].gameobject.transform.position;
        string id = airship.m_Condition[index].Replace("\"", string.Empty).Split(',')[0];
        GetText("TipsName").text = GameManager.Instance.GetLanguageByString(DataGenerateManager<ItemTableGenerate>.GetData(id).m_Tid);
    }
    public void OnGoodItemUp(int index)
    {
        GetGameObject("goodsTips").gameObject.SetActive(false);
    }

    private void OnCloseRepairClick(InputUIOnClickEvent inputEvent)
    {
        GetGameObject("Repair").gameObject.SetActive(false);
        // All rows are hidden so that the next slot opens with none left over.
        for (int i = 0; i < RepairList.Count; i++)
        {
            RepairList[i].gameobject.SetActive(false);
        }
        if (GameManager.Instance.GuideData.IsOpen)
        {
            fGuide = GameManager.Instance.GuideData.Task;
            if (fGuide != null && fGuide.CurGuideID == "Task10101")
            {
                GetRectTransform("CloseBtn").Find("Guide").gameObject.SetActive(false);
                GetRectTransform("Close").Find("Guide").gameObject.SetActive(true);
                GetGameObject("RepairBG").SetActive(false);
                GetGameObject("MainBG").SetActive(true);
            }
        }
    }
    private void OnStartBtnClick(InputUIOnClickEvent inputEvent)
    {
        // The game over window opens before this window starts closing.
        UIManager.OpenUIWindow<GameOverWindow>();
        UIManager.CloseUIWindow(this, true, (UI, objs) =>
        {
            UIManager.DestroyUI(this);
        }, null);
    }
    /// <summary>
    /// While the guide task is current, clicks on any slot other than AirShip01 return early and do
    /// nothing.
    /// </summary>
    private void OnBtnClick(InputUIOnClickEvent inputEvent)
    {
        clickKey = inputEvent.m_compName;
        if (GameManager.Instance.GuideData.IsOpen)
        {
            fGuide = GameManager.Instance.GuideData.Task;
            if (fGuide != null && fGuide.CurGuideID == "Task10101")
            {
                if (clickKey != "AirShip01") return;
                GetRectTransform("AirShip01").Find("Guide").gameObject.SetActive(false);
                GetRectTransform("RepairBtn").Find("Guide").gameObject.SetActive(true);
                GetGameObject("RepairBG").SetActive(true);
                GetRectTransform("RepairBG").SetAsLastSibling();
                GetRectTransform("RepairBtn").SetAsLastSibling();
            }
        }
        GetGameObject("Repair").gameObject.SetActive(true);
        // This local row is read only for the slot name; InitItem loads the field used by the
        // repair step.
        AirshipGenerate airship = DataGenerateManager<AirshipGenerate>.GetData(clickKey);
        GetText("NameText").text = GameManager.Instance.GetLanguageByString(airship.m_TNId);
        InitItem(clickKey);
    }

    private void InitItem(string key)
    {
        airship = DataGenerateManager<AirshipGenerate>.GetData(key);
        // Rows left on by an earlier slot go first, so the slot shows only its own conditions.
        for (int a = 0; a < RepairList.Count; a++)
        {
            RepairList[a].gameobject.SetActive(false);
        }
        for (int a = 0; a < airship.m_Condition.Length; a++)
        {
            RepairList[a].gameobject.SetActive(true);
            RepairList[a].InitData(airship.m_Condition[a].Replace("\"", string.Empty).Split(',')[0], int.Parse(airship.m_Condition[a].Replace("\"", string.Empty).Split(',')[1]));
        }
        // isRepair is recomputed with the same rule as IsCanRepair: backpack plus warehouse,
        // stopping at the first shortfall.
        for (int a = 0; a < airship.m_Condition.Length; a++)
        {
            int num = 0;
            if (GameManager.Instance.BackpackData.GetItem(airship.m_Condition[a].Replace("\"", string.Empty).Split(',')[0]) != null)
            {
                num += GameManager.Instance.BackpackData.GetItem(airship.m_Condition[a].Replace("\"", string.Empty).Split(',')[0]).goodsCount;
            }
            num += GameManager.Instance.WarehouseData.GetItemNum(airship.m_Condition[a].Replace("\"", string.Empty).Split(',')[0]);
            if (num >= int.Parse(airship.m_Condition[a].Replace("\"", string.Empty).Split(',')[1]))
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
    private void OnCloseClick(InputUIOnClickEvent e)
    {
        // While the AirShip01 guide marker is showing, closing is blocked, so the guide's first
        // step must be done before leaving.
        if (GetRectTransform("AirShip01").Find("Guide").gameObject.activeSelf)
        {
            return;
        }
        if (GameManager.Instance.GuideData.IsOpen)
        {
            fGuide = GameManager.Instance.GuideData.Task;
            if (fGuide != null && fGuide.CurGuideID == "Task10101")
            {
                GetRectTransform("Close").Find("Guide").gameObject.SetActive(false);
                GetGameObject("MainBG").SetActive(false);
                // The guide advances here: the next row's key becomes the current id, its next id
                // becomes the following one, and the result is stored.
                ListGuide = DataGenerateManager<ListGuildGenerate>.GetData(fGuide.NextGuideID);
                fGuide.CurGuideID = ListGuide.m_key;
                fGuide.NextGuideID = ListGuide.m_NextID;
                GameManager.Instance.GuideData.SetNewGuideData(fGuide);
            }
        }
        GameManager.Instance.CloseWindowSFX();
        // Begin is also set in ExitAnim, so it ends up true whichever path closes the window.
        GameManager.Instance.Begin = true;
        UIManager.CloseUIWindow(this, true, (UI, objs) =>
        {
            UIManager.DestroyUI(this);
        }, null);
    }
    public override void OnRefresh()
    {
    }

    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        // The window fades from alpha 0 to 1 over 0.5 seconds, and the base EnterAnim starts only
        // in the fade's completion callback.
        AnimSystem.UguiAlpha(gameObject, 0, 1, 0.5f, 0f, InterpType.Default, true, false, RepeatType.Once, -1, (obj) =>
        {
            StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        });
        yield return new WaitForEndOfFrame();
    }

    public override IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        GameManager.Instance.Begin = true;
        // The listener is removed before the fade-out, so the window no longer reacts to
        // CloseGameUI while exiting.
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
        AnimSystem.UguiAlpha(gameObject, null, 0, 0.5f, 0f, InterpType.Default, true, false, RepeatType.Once, -1, (obj) =>
        {
            StartCoroutine(base.ExitAnim(animComplete, callBack, objs));
        });
        yield return new WaitForEndOfFrame();
    }
}

/// <summary>
/// Wraps one condition row by finding its Icon image and Num text. InitData sets the icon from the
/// item table and writes held/needed. For example, 3 held of 5 needed shows 3/5, with the held
/// number in the shortfall color.
/// </summary>
public class RepairItem
{
    public GameObject gameobject;
    private Image Icon;
    private Text Value;
    /// <summary>
    /// The atlas is loaded once for each RepairItem when the item is constructed.
    /// </summary>
    private SpriteAtlas ItemIcon= ResourceManager.Load<SpriteAtlas>("ItemIcon");
    public RepairItem(GameObject obj)
    {
        gameobject = obj;
        Icon= Utils.FindBehaviour<Image>(gameobject.transform, "Icon");
        Value= Utils.FindBehaviour<Text>(gameobject.transform,"Num");
    }
    public void InitData(string itemId,int count)
    {
        ItemTableGenerate item = DataGenerateManager<ItemTableGenerate>.GetData(itemId.Replace("\"", string.Empty));
        Icon.sprite= ItemIcon.GetSprite(item.m_Icon);
        Item itemData = GameManager.Instance.BackpackData.GetItem(itemId);
        int curCount = 0;
        // The held count is the backpack count plus the warehouse count, and items missing from
        // the backpack use the warehouse count alone.
        if (itemData != null)
        {
            curCount += itemData.goodsCount;
            curCount += GameManager.Instance.WarehouseData.GetItemNum(itemId);
        }
        else
        {
            curCount = GameManager.Instance.WarehouseData.GetItemNum(itemId);
        }
        if (curCount >= count)
        {
            // Only the held count sits inside the rich-text color tags, and the needed count stays
            // in the default color.
            Value.text = "<color=#608100>"+curCount+"</color>/" + count;
        }
        else
        {
            Value.text = "<color=#B9382C>"+curCount + "</color>/" + count;
        }
    }
}
/// <summary>
/// Plain holder for a monster id and three flags for the fight's start, end and win.
/// </summary>
public class FightData
{
    public string MonsterId;
    public bool isOver;
    public bool isWin;
    public bool isStartFight;
}
