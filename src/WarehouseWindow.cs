/*
 * Shows the warehouse items of one of four categories as a scrollable grid and lets the player
 * pick a stack, choose an amount in a tips panel, and either move it to the backpack or delete it.
 * OnOpen loads the atlases, subscribes to RefreshItemView and builds the grid once. A category tab
 * click swaps button sprites and parents, then dispatches RefreshItemView, which comes back to
 * OnRefresh to destroy and rebuild every row. The selection (itemID, Index, CurrIconDrag) and the
 * amount bounds (CurrNum, NumMax) are shared between the rows, the tips panel and Confirm.
 * Tutorial steps Task00612, Task00613 and Task00614 are shown by GuideWarehouse and advanced by
 * NextGuide.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;

public class WarehouseWindow : UIWindowBase
{
    private enum BtnType
    {
        BaseBtn = 0,
        FoodBtn,
        EweaponlBtn,
        EquiplBtn
    }
    private SpriteAtlas BtnAtlas;
    private SpriteAtlas ItemAtlas;
    /// <summary>
    /// Stack number of the selected row. The rows built in CreateItem use indices from 0 upward, so
    /// the initial -1 matches no row.
    /// </summary>
    public int Index = -1;
    /// <summary>
    /// Drag component of the selected row. ShowTips, OnClickItem and OnClickConfirm read its
    /// ItemInfo, so they need it to be set.
    /// </summary>
    public WarehouseIconDrag CurrIconDrag;
    /// <summary>
    /// Chooses what OnClickConfirm does: true moves the amount to the backpack, false deletes it.
    /// Set by the Backpack and Delete buttons just before the tips panel opens.
    /// </summary>
    public bool IsToBackpack;
    /// <summary>
    /// The most recently created row, which CreateItem clones for the next row. OnRefresh resets it
    /// to null so a rebuild starts from a freshly created row.
    /// </summary>
    private GameObject ItemOriginal;
    /// <summary>
    /// Warehouse key of the selected row. Together with Index it lets CreateItem find and highlight
    /// the same stack again after a rebuild.
    /// </summary>
    public string itemID = string.Empty;
    /// <summary>
    /// Starts at BaseBtn, the enum's zero value, so the window opens on the base tab. It picks the
    /// dictionary InitItem reads and the NumMax rule in ShowTips.
    /// </summary>
    private BtnType OldBtnType;
    private Image OldBtnImg;
    private RectTransform OldBtnRectTransform;
    /// <summary>
    /// Amount chosen in the tips panel. The handlers keep it between 1 and NumMax.
    /// </summary>
    private int CurrNum;
    private int NumMax;
    /// <summary>
    /// Key-to-count snapshot of the shown category, refilled by every InitItem. UpdateInfo uses it
    /// to decide whether the selected key is still listed.
    /// </summary>
    private Dictionary<string, int> tempDic = new Dictionary<string, int>();
    private List<WarehouseIconDrag> drags = new List<WarehouseIconDrag>();
    public GameObject GuideBG;
    public GameObject Guide;
    public Text TipContent;
    private ListGuildGenerate ListGuide;
    private FGuideData fGuide;
    public override void OnOpen()
    {
        BtnAtlas = ResourceManager.Load<SpriteAtlas>("WarehouseBtnIcon");
        ItemAtlas = ResourceManager.Load<SpriteAtlas>("ItemIcon");
        OldBtnImg = GetImage("BaseBtn");
        OldBtnRectTransform = GetRectTransform("BaseBtn");
        // Removed again in ExitAnim; tab clicks rely on this handler to rebuild the grid.
        GlobalEvent.AddEvent(UIEventType.RefreshItemView, OnRefresh);
        // Asks touch keyboards for digits only, since the amount is parsed with int.TryParse.
        GetInputField("Num").keyboardType = TouchScreenKeyboardType.NumberPad;
        InitItem();
        UpdataVolume();
        InitEvent();
        Translate();
    }

    void Translate()
    {
        GetText("Title").text = GameManager.Instance.GetLanguageByString("Warehouse_10001");
        GetText("TipsTitle").text = GameManager.Instance.GetLanguageByString("Warehouse_10002");
        GetText("CancleText").text = GameManager.Instance.GetLanguageByString("Warehouse_10003");
        GetText("ConfirmText").text = GameManager.Instance.GetLanguageByString("Warehouse_10004");
        GetText("BaseText").text = GameManager.Instance.GetLanguageByString("Backpack_10005");
        GetText("FoodText").text = GameManager.Instance.GetLanguageByString("Backpack_10006");
        GetText("EweaponlText").text = GameManager.Instance.GetLanguageByString("Backpack_10007");
        GetText("EquiplText").text = GameManager.Instance.GetLanguageByString("Backpack_10008");
    }

    private void UpdataVolume()
    {
        GetText("Volume").text = string.Format("{0} / {1}", GameManager.Instance.WarehouseData.UseGirdNum, GameManager.Instance.WarehouseData.GirdNum);
        // Dividing by a float avoids integer division. For example, 30 of 120 cells used gives a
        // fill of 0.25.
        GetImage("BarAmount").fillAmount = GameManager.Instance.WarehouseData.UseGirdNum / (float)GameManager.Instance.WarehouseData.GirdNum;
    }

    private void InitItem()
    {
        // Shows the marker dot of each category whose flag is set. The matching tab click clears
        // both the dot and the flag.
        if (GameManager.Instance.WarehouseData.B_Base)
        {
            GetGameObject("BaseDian").SetActive(true);
        };
        if (GameManager.Instance.WarehouseData.B_Food)
        {
            GetGameObject("FoodDian").SetActive(true);
        };
        if (GameManager.Instance.WarehouseData.B_Equip)
        {
            GetGameObject("EquiplDian").SetActive(true);
        };
        if (GameManager.Instance.WarehouseData.B_Ewrapon)
        {
            GetGameObject("EweaponlDian").SetActive(true);
        };
        // Cleared first because Dictionary.Add throws on a key that is already present.
        tempDic.Clear();
        switch (OldBtnType)
        {
            case BtnType.BaseBtn:
                // Base and food dictionaries map key to count, while equipment and weapon
                // dictionaries map key to Item, whose goodsCount is used as the count.
                foreach (KeyValuePair<string, int> kv in GameManager.Instance.WarehouseData.BaseItems) {
                    tempDic.Add(kv.Key, kv.Value);
                }
                break;
            case BtnType.EquiplBtn:
                foreach (KeyValuePair<string, Item> kv in GameManager.Instance.WarehouseData.EquiplItems) {
                    tempDic.Add(kv.Key, kv.Value.goodsCount);
                }
                break;
            case BtnType.EweaponlBtn:
                foreach (KeyValuePair<string, Item> kv in GameManager.Instance.WarehouseData.EwraponlItems) {
                    tempDic.Add(kv.Key, kv.Value.goodsCount);
                }
                break;
            case BtnType.FoodBtn:
                foreach (KeyValuePair<string, int> kv in GameManager.Instance.WarehouseData.FoodItems) {
                    tempDic.Add(kv.Key, kv.Value);
                }
                break;
        }
        drags.Clear();
        foreach (var key in tempDic.Keys)
        {
            // A key containing an underscore becomes a single row with its full count and index 0,
            // and the item table is looked up with the part before the first underscore, so "A_3"
            // reads entry "A".
            string[] dicKey = Regex.Split(key, "_");
            if (dicKey.Length > 1)
            {
                ItemTableGenerate itemInfo = DataGenerateManager<ItemTableGenerate>.GetData(dicKey[0]);
                int num = tempDic[key];
                CreateItem(itemInfo, num, key, 0);
            }
            else
            {
                ItemTableGenerate itemInfo = DataGenerateManager<ItemTableGenerate>.GetData(key);
                int num = tempDic[key];
                int totalCount = 0;
                // Splits the count into full stacks plus a remainder. For a count of 25 with
                // m_StackMax 10, this gives rows of 10 (index 0), 10 (index 1) and 5 (index 2). A
                // count of 20 gives only the two full rows.
                for (; totalCount < num / itemInfo.m_StackMax; totalCount++)
                {
                    CreateItem(itemInfo, itemInfo.m_StackMax, key, totalCount);
                }
                if (num % itemInfo.m_StackMax > 0)
                {
                    CreateItem(itemInfo, num % itemInfo.m_StackMax, key, totalCount);
                }
            }
        }
    }

    /// <summary>
    /// Adds one row under Content, showing count num, and registers it in drags. Rows after the
    /// first are clones of the previous row, so scale and highlight are set explicitly instead of
    /// being inherited.
    /// </summary>
    private void CreateItem(ItemTableGenerate itemInfo, int num, string id, int index)
    {
        if (!ItemOriginal)
            ItemOriginal = GameObjectManager.CreateGameObject("WarehouseInfo", GetGameObject("Content"));
        else
            ItemOriginal = GameObject.Instantiate(ItemOriginal, GetRectTransform("Content"));

        // Resets the scale, which a clone would otherwise copy from the row it was made from.
        ItemOriginal.GetComponent<RectTransform>().localScale = Vector3.one;
        WarehouseIconDrag itemDrag = ItemOriginal.GetComponent<WarehouseIconDrag>();
        itemDrag.id = id;
        itemDrag.Index = index;

        // Restores the highlight when this row's key and stack index match the stored selection,
        // and also makes CurrIconDrag point at the new row object.
        if (itemID == id && Index == index)
        {
            CurrIconDrag = itemDrag;
            CurrIconDrag.BG.SetActive(true);
        }
        else
        {
            itemDrag.BG.SetActive(false);
        }
        // For keys that boxData reports as a case during the Halloween mode, the icon name gets
        // "1" appended, so icon "Box" loads sprite "Box1".
        if (GameManager.Instance.isHalloween && GameManager.Instance.boxData.isCase(id))
        {
            itemDrag.Init(this, ItemAtlas.GetSprite(string.Format("{0}1", itemInfo.m_Icon)), num.ToString(), itemInfo, GetScrollRect("ScrollView"), id);
        }
        else
        {
            itemDrag.Init(this, ItemAtlas.GetSprite(itemInfo.m_Icon), num.ToString(), itemInfo, GetScrollRect("ScrollView"), id);
        }
        drags.Add(itemDrag);
    }

    private void InitEvent()
    {
        AddOnClickListener("Close", OnCloseClick);
        AddOnClickListener("Upgrade", OnUpgradeClick);
        AddOnClickListener("BaseBtn", OnBaseBtnClick);
        AddOnClickListener("FoodBtn", OnFoodBtnClick);
        AddOnClickListener("EweaponlBtn", OnEweaponlBtnClick);
        AddOnClickListener("EquiplBtn", OnEquiplBtnClick);
        AddOnClickListener("Sub", OnClickSub);
        AddOnClickListener("SubMin", OnClickSubMin);
        AddOnClickListener("Add", OnClickAdd);
        AddOnClickListener("AddMax", OnClickAddMax);
        AddOnClickListener("Cancle", OnClickCancle);
        AddOnClickListener("Confirm", OnClickConfirm);
        AddOnClickListener("Backpack", OnClickBackpack);
        AddOnClickListener("Delete", OnClickDelete);
        // Both subscriptions are removed in ExitAnim.
        GlobalEvent.AddEvent(GuideWindowName.WarehouseWindow, GuideWarehouse);
        GlobalEvent.AddEvent(UIEventType.CloseGameUI, CloseGameUI);
    }

    private void CloseGameUI(params object[] args)
    {
        // Closes with the exit animation and destroys the window in the completion callback.
        UIManager.CloseUIWindow(this, true, delegate (UIWindowBase UI, object[] objs)
        {
            UIManager.DestroyUI(this);
        });
    }

    private void OnUpgradeClick(InputUIOnClickEvent e)
    {
        UIManager.OpenUIWindow<WarehouseUpgradeWindow>();
    }
    private void OnCloseClick(InputUIOnClickEvent e)
    {
        // Closing also completes guide step Task00614 when it is the current one. NextGuide runs
        // before the window starts to close.
        GameManager.Instance.CloseWindowSFX();
        GameManager.Instance.Begin = true;
        if (!GameManager.Instance.DeathRecordData.IsGuideOver)
        {
            fGuide = GameManager.Instance.GuideData.Task;
            if (fGuide != null && fGuide.CurGuideID == "Task00614")
            {
                NextGuide(fGuide);
            }
        }

        UIManager.CloseUIWindow(this, true, delegate (UIWindowBase UI, object[] objs)
        {
            UIManager.DestroyUI(this);
        });
    }

    /// <summary>
    /// Each tab handler follows the same steps: it clears the tab's marker dot, and only when the
    /// tab changes it resets the old button to its _OFF sprite, gives the new one _ON, moves the
    /// old button under OFF and the new one under ON, stores the new type, and requests a rebuild.
    /// </summary>
    private void OnBaseBtnClick(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        if (GameManager.Instance.WarehouseData.B_Base)
        {
            GetGameObject("BaseDian").SetActive(false);
            GameManager.Instance.WarehouseData.B_Base = false;
        }
        // Clicking the already active tab only plays the sound and clears the dot; the grid is not
        // rebuilt.
        if (OldBtnType != BtnType.BaseBtn)
        {
            string key = string.Empty;
            switch (OldBtnType)
            {
                case BtnType.EquiplBtn:
                    key = "Equipl_OFF";
                    break;
                case BtnType.EweaponlBtn:
                    key = "Eweaponl_OFF";
                    break;
                case BtnType.FoodBtn:
                    key = "Food_OFF";
                    break;
            }
            // Must run before OldBtnImg is reassigned, because it greys out the button that was
            // active.
            OldBtnImg.sprite = BtnAtlas.GetSprite(key);
            OldBtnImg = GetImage("BaseBtn");
            OldBtnImg.sprite = BtnAtlas.GetSprite("Base_ON");
            // Assigning Transform.parent keeps the world position. The old button's transform must
            // be moved before OldBtnRectTransform is overwritten.
            OldBtnRectTransform.parent = GetRectTransform("OFF");
            OldBtnRectTransform = GetRectTransform("BaseBtn");
            OldBtnRectTransform.parent = GetRectTransform("ON");
            OldBtnType = BtnType.BaseBtn;
            // OnRefresh handles this event and rebuilds the grid with the new OldBtnType.
            GlobalEvent.DispatchEvent(UIEventType.RefreshItemView);
        }
    }

    private void OnFoodBtnClick(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        if (GameManager.Instance.WarehouseData.B_Food)
        {
            GetGameObject("FoodDian").SetActive(false);
            GameManager.Instance.WarehouseData.B_Food = false;
        }
        if (OldBtnType != BtnType.FoodBtn)
        {
            string key = string.Empty;
            switch (OldBtnType)
            {
                case BtnType.EquiplBtn:
                    key = "Equipl_OFF";
                    break;
                case BtnType.EweaponlBtn:
                    key = "Eweaponl_OFF";
                    break;
                case BtnType.BaseBtn:
                    key = "Base_OFF";
                    break;
            }
            OldBtnImg.sprite = BtnAtlas.GetSprite(key);
            OldBtnImg = GetImage("FoodBtn");
            OldBtnImg.sprite = BtnAtlas.GetSprite("Food_ON");
            OldBtnRectTransform.parent = GetRectTransform("OFF");
            OldBtnRectTransform = GetRectTransform("FoodBtn");
            OldBtnRectTransform.parent = GetRectTransform("ON");
            OldBtnType = BtnType.FoodBtn;
            GlobalEvent.DispatchEvent(UIEventType.RefreshItemView);
        }
    }

    private void OnEweaponlBtnClick(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        if (GameManager.Instance.WarehouseData.B_Ewrapon)
        {
            GetGameObject("EweaponlDian").SetActive(false);
            GameManager.Instance.WarehouseData.B_Ewrapon = false;
        }
        if (OldBtnType != BtnType.EweaponlBtn)
        {
            string key = string.Empty;
            switch (OldBtnType)
            {
                case BtnType.EquiplBtn:
                    key = "Equipl_OFF";
                    break;
                case BtnType.FoodBtn:
                    key = "Food_OFF";
                    break;
                case BtnType.BaseBtn:
                    key = "Base_OFF";
                    break;
            }
            OldBtnImg.sprite = BtnAtlas.GetSprite(key);
            OldBtnImg = GetImage("EweaponlBtn");
            OldBtnImg.sprite = BtnAtlas.GetSprite("Eweaponl_ON");
            OldBtnRectTransform.parent = GetRectTransform("OFF");
            OldBtnRectTransform = GetRectTransform("EweaponlBtn");
            OldBtnRectTransform.parent = GetRectTransform("ON");
            OldBtnType = BtnType.EweaponlBtn;
            GlobalEvent.DispatchEvent(UIEventType.RefreshItemView);
        }
    }

    private void OnEquiplBtnClick(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        if (GameManager.Instance.WarehouseData.B_Equip)
        {
            GetGameObject("EquiplDian").SetActive(false);
            GameManager.Instance.WarehouseData.B_Equip = false;
        }
        if (OldBtnType != BtnType.EquiplBtn)
        {
            string key = string.Empty;
            switch (OldBtnType)
            {
                case BtnType.EweaponlBtn:
                    key = "Eweaponl_OFF";
                    break;
                case BtnType.FoodBtn:
                    key = "Food_OFF";
                    break;
                case BtnType.BaseBtn:
                    key = "Base_OFF";
                    break;
            }
            OldBtnImg.sprite = BtnAtlas.GetSprite(key);
            OldBtnImg = GetImage("EquiplBtn");
            OldBtnImg.sprite = BtnAtlas.GetSprite("Equipl_ON");
            OldBtnRectTransform.parent = GetRectTransform("OFF");
            OldBtnRectTransform = GetRectTransform("EquiplBtn");
            OldBtnRectTransform.parent = GetRectTransform("ON");
            OldBtnType = BtnType.EquiplBtn;
            GlobalEvent.DispatchEvent(UIEventType.RefreshItemView);
            // Guide step Task00612 is completed by selecting the equipment tab: its marker and tip
            // are hidden and the guide moves to the next step.
            if (!GameManager.Instance.DeathRecordData.IsGuideOver)
            {
                fGuide = GameManager.Instance.GuideData.Task;
                if (fGuide != null && fGuide.CurGuideID == "Task00612")
                {
                    GetRectTransform("EquiplBtn").Find("Guide").gameObject.SetActive(false);
                    TipContent.transform.parent.gameObject.SetActive(false);
                    NextGuide(fGuide);
                }
            }
        }
    }

    private void OnClickBackpack(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        // Nothing happens until a row is selected, because ShowTips and Confirm read the
        // selection.
        if (CurrIconDrag)
        {
            IsToBackpack = true;
            ShowTips();
        }
    }

    private void OnClickDelete(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        if (CurrIconDrag)
        {
            IsToBackpack = false;
            ShowTips();
        }
    }

    /// <summary>
    /// The four amount buttons use _ON/_OFF sprites to show which directions are still possible.
    /// SubMin jumps to 1 and AddMax jumps to NumMax, and both greying out the side that reached its
    /// bound.
    /// </summary>
    private void OnClickSubMin(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        if (CurrNum == 1)
        {
            return;
        }
        CurrNum = 1;
        GetInputField("Num").text = CurrNum.ToString();
        GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_OFF");
        GetImage("SubMin").sprite = BtnAtlas.GetSprite("SubMin_OFF");
        GetImage("Add").sprite = BtnAtlas.GetSprite("Add_ON");
        GetImage("AddMax").sprite = BtnAtlas.GetSprite("AddMax_ON");
    }

    private void OnClickAddMax(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        if (CurrNum == NumMax)
        {
            return;
        };
        CurrNum = NumMax;
        GetInputField("Num").text = CurrNum.ToString();
        GetImage("Add").sprite = BtnAtlas.GetSprite("Add_OFF");
        GetImage("AddMax").sprite = BtnAtlas.GetSprite("AddMax_OFF");
        GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_ON");
        GetImage("SubMin").sprite = BtnAtlas.GetSprite("SubMin_ON");
    }

    private void OnClickSub(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        if (CurrNum == 1)
        {
            return;
        };
        CurrNum--;
        GetInputField("Num").text = CurrNum.ToString();
        // Reaching 1 greys out Sub and SubMin; any other value leaves all four buttons active.
        if (CurrNum == 1)
        {
            GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_OFF");
            GetImage("SubMin").sprite = BtnAtlas.GetSprite("SubMin_OFF");
            GetImage("Add").sprite = BtnAtlas.GetSprite("Add_ON");
            GetImage("AddMax").sprite = BtnAtlas.GetSprite("AddMax_ON");
        }
        else
        {
            GetImage("Add").sprite = BtnAtlas.GetSprite("Add_ON");
            GetImage("AddMax").sprite = BtnAtlas.GetSprite("AddMax_ON");
            GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_ON");
            GetImage("SubMin").sprite = BtnAtlas.GetSprite("SubMin_ON");
        }
    }

    private void OnClickAdd(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        if (CurrNum == NumMax)
        {
            return;
        };
        CurrNum++;
        GetInputField("Num").text = CurrNum.ToString();
        // Reaching NumMax greys out Add and AddMax.
        if (CurrNum == NumMax)
        {
            GetImage("Add").sprite = BtnAtlas.GetSprite("Add_OFF");
            GetImage("AddMax").sprite = BtnAtlas.GetSprite("AddMax_OFF");
            GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_ON");
            GetImage("SubMin").sprite = BtnAtlas.GetSprite("SubMin_ON");
        }
        else
        {
            GetImage("Add").sprite = BtnAtlas.GetSprite("Add_ON");
            GetImage("AddMax").sprite = BtnAtlas.GetSprite("AddMax_ON");
            GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_ON");
            GetImage("SubMin").sprite = BtnAtlas.GetSprite("SubMin_ON");
        }
    }

    private void OnClickCancle(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        HideTips();
    }

    private void OnClickConfirm(InputUIOnClickEvent e)
    {
        // Moving to the backpack plays the normal click sound; deleting plays sound table entry
        // "Sou20307".
        if (IsToBackpack)
        {
            GameManager.Instance.ClickButtonSFX();
        }
        else
        {
            var data = DataGenerateManager<SoundTableGenerate>.GetData("Sou20307");
            AudioPlayManager.PlaySFX2D(data.m_Resource);
        }
        // The amount is parsed again from the input field rather than taken from CurrNum. Text
        // that is not a number, like 0 or less, does nothing at all.
        if (int.TryParse(GetInputField("Num").text, out int num) && num > 0)
        {
            // The selected key, the item's type and the amount go to WarehouseData.RemoveItem.
            // IsToBackpack decides whether the items are moved or deleted.
            GameManager.Instance.WarehouseData.RemoveItem(itemID, CurrIconDrag.ItemInfo.m_Type, num, IsToBackpack);
            UpdateInfo();
            HideTips();
            // During step Task00614 this only hides the marker and tip; the step is advanced later
            // in OnCloseClick.
            if (!GameManager.Instance.DeathRecordData.IsGuideOver)
            {
                fGuide = GameManager.Instance.GuideData.Task;
                if (fGuide != null && fGuide.CurGuideID == "Task00614")
                {
                    GetRectTransform("Confirm").Find("Guide").gameObject.SetActive(false);
                    TipContent.transform.parent.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Clamps typed text to the range 1..NumMax and updates CurrNum and the button sprites. Text
    /// that cannot be parsed is ignored, except when NumMax is 1, where the field is forced to "1".
    /// With NumMax 8, "12" becomes 8, "0" becomes 1, and "5" is kept.
    /// </summary>
    public void OnValueChange()
    {
        int inputNum;
        if (!int.TryParse(GetInputField("Num").text, out inputNum) && NumMax != 1)
        {
            return;
        }
        // Checked before inputNum is used, so an unparsable value is never compared here when
        // NumMax is 1.
        if (NumMax == 1)
        {
            GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_OFF");
            GetImage("SubMin").sprite = BtnAtlas.GetSprite("SubMin_OFF");
            GetImage("Add").sprite = BtnAtlas.GetSprite("Add_OFF");
            GetImage("AddMax").sprite = BtnAtlas.GetSprite("AddMax_OFF");
            GetInputField("Num").text = "1";
            CurrNum = 1;
        }
        else if (inputNum >= NumMax)
        {
            GetInputField("Num").text = NumMax.ToString();
            CurrNum = NumMax;
            GetImage("Add").sprite = BtnAtlas.GetSprite("Add_OFF");
            GetImage("AddMax").sprite = BtnAtlas.GetSprite("AddMax_OFF");
            GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_ON");
            GetImage("SubMin").sprite = BtnAtlas.GetSprite("SubMin_ON");
            Debug.Log("数量过多");
        }
        else if (inputNum <= 1)
        {
            GetInputField("Num").text = "1";
            CurrNum = 1;
            GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_OFF");
            GetImage("SubMin").sprite = BtnAtlas.GetSprite("SubMin_OFF");
            GetImage("Add").sprite = BtnAtlas.GetSprite("Add_ON");
            GetImage("AddMax").sprite = BtnAtlas.GetSprite("AddMax_ON");
        }
        else
        {
            CurrNum = inputNum;
            GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_ON");
            GetImage("SubMin").sprite = BtnAtlas.GetSprite("SubMin_ON");
            GetImage("Add").sprite = BtnAtlas.GetSprite("Add_ON");
            GetImage("AddMax").sprite = BtnAtlas.GetSprite("AddMax_ON");
        }
    }

    /// <summary>
    /// Runs after a confirm. It shows the selected item's name and description if its key is in
    /// tempDic, the snapshot from the latest InitItem, and clears the three texts otherwise.
    /// </summary>
    public void UpdateInfo()
    {
        if (tempDic.ContainsKey(itemID))
        {
            GetText("IconName").text = GameManager.Instance.GetLanguageByString(CurrIconDrag.ItemInfo.m_Tid);
            GetText("Des").text = GameManager.Instance.GetLanguageByString(CurrIconDrag.ItemInfo.m_DesId);
            GetText("MiaoSu").text = string.Empty;
        }
        else
        {
            GetText("IconName").text = string.Empty;
            GetText("Des").text = string.Empty;
            GetText("MiaoSu").text = string.Empty;
        }
    }

    /// <summary>
    /// Fills the info texts from CurrIconDrag, so it must be called after the selection is stored.
    /// </summary>
    public void OnClickItem()
    {
        GetText("IconName").text = GameManager.Instance.GetLanguageByString(CurrIconDrag.ItemInfo.m_Tid);
        GetText("Des").text = GameManager.Instance.GetLanguageByString(CurrIconDrag.ItemInfo.m_DesId);
        GetText("MiaoSu").text = string.Empty;
    }

    /// <summary>
    /// Opens the amount panel with the amount reset to 1. It also completes guide step Task00613
    /// when that step is current.
    /// </summary>
    public void ShowTips()
    {
        CurrNum = 1;
        GetInputField("Num").text = "1";
        GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_OFF");
        GetImage("SubMin").sprite = BtnAtlas.GetSprite("SubMin_OFF");
        GetImage("Add").sprite = BtnAtlas.GetSprite("Add_ON");
        GetImage("AddMax").sprite = BtnAtlas.GetSprite("AddMax_ON");
        // Base and food allow up to the key's total warehouse count, not the size of the clicked
        // stack. A key with 25 items spread over three rows gives NumMax 25. Equipment and weapons
        // are limited to 1. The dictionary indexer requires itemID to be a key of the shown
        // category.
        switch (OldBtnType)
        {
            case BtnType.BaseBtn:
                NumMax = GameManager.Instance.WarehouseData.BaseItems[itemID];
                break;
            case BtnType.EquiplBtn:
                NumMax = 1;
                break;
            case BtnType.EweaponlBtn:
                NumMax = 1;
                break;
            case BtnType.FoodBtn:
                NumMax = GameManager.Instance.WarehouseData.FoodItems[itemID];
                break;
        }
        // With a limit of 1 the amount cannot change, so all four buttons are greyed out.
        if (NumMax == 1)
        {
            GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_OFF");
            GetImage("SubMin").sprite = BtnAtlas.GetSprite("SubMin_OFF");
            GetImage("Add").sprite = BtnAtlas.GetSprite("Add_OFF");
            GetImage("AddMax").sprite = BtnAtlas.GetSprite("AddMax_OFF");
        }
        GetGameObject("Tips").SetActive(true);
        // Scales the panel from its current scale to full size over 0.25 seconds.
        AnimSystem.Scale(GetGameObject("Tips"), GetRectTransform("Tips").localScale, Vector3.one, 0.25f);
        if (!GameManager.Instance.DeathRecordData.IsGuideOver)
        {
            fGuide = GameManager.Instance.GuideData.Task;
            if (fGuide != null && fGuide.CurGuideID == "Task00613")
            {
                // Restores scrolling and removes the markers that GuideWarehouse set for
                // Task00613.
                GetScrollRect("ScrollView").vertical = true;
                GetRectTransform("ScrollView").Find("Guide").gameObject.SetActive(false);
                GetRectTransform("Backpack").Find("Guide").gameObject.SetActive(false);
                NextGuide(fGuide);
            }
        }
    }

    private void HideTips()
    {
        // Shrinks the panel to zero over 0.25 seconds and deactivates it only in the completion
        // callback, so it stays visible while animating.
        AnimSystem.Scale(GetGameObject("Tips"), GetRectTransform("Tips").localScale, Vector3.zero, 0.25f, InterpType.Default, false, RepeatType.Once, -1, 0f, (obj) => {
            GetGameObject("Tips").SetActive(false);
        });
    }

    public void OnRefresh(params object[] args)
    {
        // Cleared first so the first new row is created fresh rather than cloned from a row that
        // is being destroyed.
        ItemOriginal = null;
        // Every child of Content is destroyed; InitItem then rebuilds the rows from the current
        // category and restores the highlight.
        foreach (Transform item in GetRectTransform("Content"))
        {
            Destroy(item.gameObject);
        }
        InitItem();
        UpdataVolume();
    }

    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, object[] objs)
    {
        // The base animation runs as its own coroutine, and this one only waits for the end of the
        // frame instead of waiting for the base animation to finish.
        StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }

    public override IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, object[] objs)
    {
        // Removes the handlers added in OnOpen and InitEvent so a closed window receives no more
        // events.
        GlobalEvent.RemoveEvent(UIEventType.RefreshItemView, OnRefresh);
        GlobalEvent.RemoveEvent(GuideWindowName.WarehouseWindow, GuideWarehouse);
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
        GameManager.Instance.VivoSDK.ShowProb();
        GameManager.Instance.Begin = true;
        StartCoroutine(base.ExitAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Expects exactly two arguments, a ListGuildGenerate and an FGuideData; other argument counts
    /// are ignored. Each known step shows its marker. Task00612 is finished in OnEquiplBtnClick,
    /// Task00613 in ShowTips, and Task00614 in OnCloseClick.
    /// </summary>
    private void GuideWarehouse(params object[] args)
    {
        if (args.Length == 2)
        {
            ListGuide = args[0] as ListGuildGenerate;
            fGuide = args[1] as FGuideData;
            if (fGuide != null && fGuide.CurGuideID == "Task00612")
            {
                GetRectTransform("EquiplBtn").Find("Guide").gameObject.SetActive(true);
                TipContent.text = GameManager.Instance.GetLanguageByString(ListGuide.m_TCId);
                TipContent.transform.parent.gameObject.SetActive(true);
            }
            else if (fGuide != null && fGuide.CurGuideID == "Task00613")
            {
                // Locks scrolling and moves the content back to its anchor so the first row stays
                // where the step's marker expects it.
                GetScrollRect("ScrollView").vertical = false;
                GetRectTransform("Content").anchoredPosition = Vector2.zero;
                GetRectTransform("Backpack").Find("Guide").gameObject.SetActive(true);
                GetRectTransform("ScrollView").Find("Guide").gameObject.SetActive(true);
            }
            else if (fGuide != null && fGuide.CurGuideID == "Task00614")
            {
                GetRectTransform("Confirm").Find("Guide").gameObject.SetActive(true);
                TipContent.text = GameManager.Instance.GetLanguageByString(ListGuide.m_TCId);
                TipContent.transform.parent.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Advances the tutorial by one entry: it looks up NextGuideID, makes that entry's key the
    /// current ID and its next ID the following one, then stores the data with SetNewGuideData. A
    /// null argument does nothing.
    /// </summary>
    private void NextGuide(FGuideData fGuideData)
    {
        if (fGuideData == null)
        {
            return;
        };
        GameManager.Instance.Begin = true;
        ListGuide = DataGenerateManager<ListGuildGenerate>.GetData(fGuideData.NextGuideID);
        fGuideData.CurGuideID = ListGuide.m_key;
        fGuideData.NextGuideID = ListGuide.m_NextID;
        GameManager.Instance.GuideData.SetNewGuideData(fGuideData);
    }
}
