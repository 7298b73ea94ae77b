/*
 * Runs a shop window with a sell mode and a buy mode, and in buy mode two category tabs that
 * switch between an item page and a currency page. Both modes go through RefreshShopItem, which
 * rebuilds ItemList from the backpack (sellable items) or from the shop dictionary (items whose
 * type is not 402), then reuses the pooled GoodsItem rows in Items and clones new rows only when
 * the list outgrows the pool. The tab fields OldBtnImg, OldBtnRectTransform and OldBtnType record
 * the highlighted tab, so the next tab click can restore its sprite and move it back under "OFF".
 * OnOpen seeds these fields before any tab handler reads them, and OnEnable/OnDisable attach the
 * refresh handlers to GlobalEvent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;

public class ShopWindow : UIWindowBase
{
    /// <summary>
    /// Pool of row components, index-aligned with ItemList. Rows beyond ItemList.Count are hidden,
    /// not destroyed.
    /// </summary>
    private List<GoodsItem> Items = new List<GoodsItem>(); //所有物品列表
    /// <summary>
    /// Cleared and rebuilt on every RefreshShopItem call.
    /// </summary>
    private List<Item> ItemList = new List<Item>();
    /// <summary>
    /// Filled by InitMoneyItem with type-402 items, matched by index to Moneys.
    /// </summary>
    private List<Item> MoneyList = new List<Item>();
    /// <summary>
    /// RefreshShopItem compares its goodsId against each rebuilt row to decide which row is drawn
    /// as chosen.
    /// </summary>
    public GoodsItem CurGoodsItem; //当前选中的物品
    /// <summary>
    /// Currency rows; each one receives the MoneyList entry at the same index.
    /// </summary>
    public List<GoodsItem> Moneys = new List<GoodsItem>();
    public SpriteAtlas ShopAtlas;
    /// <summary>
    /// Image of the highlighted tab. It is given its inactive sprite when a different tab is
    /// chosen.
    /// </summary>
    private Image OldBtnImg;//旧的按钮图片
    private RectTransform OldBtnRectTransform;//旧的父对象
    private GoodsType OldBtnType = GoodsType.Base;//旧的按钮

    public override void OnOpen()
    {
        // The window opens in sell mode (true), so the list starts with sellable backpack items.
        RefreshShopItem(true);
        // Seeds the tab state with Base as the active tab. OnResetBase and OnFoodBtnClick
        // dereference these fields.
        OldBtnImg = GetImage("BaseBtn");
        OldBtnRectTransform = GetRectTransform("BaseBtn");
        OldBtnType = GoodsType.Base;
        AddOnClickListener("Close", OnCloseClick);
        AddOnClickListener("BaseBtn", OnBaseBtnClick);
        AddOnClickListener("FoodBtn", OnFoodBtnClick);
        AddOnClickListener("SellBtn", OnSellBtnClick);
        AddOnClickListener("BuyBtn", OnBuyBtnClick);
        // The ON/OFF tab containers are hidden in sell mode. OnBuyBtnClick shows them.
        GetGameObject("ON").SetActive(false);
        GetGameObject("OFF").SetActive(false);
        GetText("AllPriceText").text = GameManager.Instance.PlayerData.Gold.ToString();

        GetText("AllPrice").text = GameManager.Instance.GetLanguageByString("Buy_10001");
        GetText("MoneyAllPrice").text = GameManager.Instance.GetLanguageByString("Buy_10001");
        GetText("price").text = GameManager.Instance.GetLanguageByString("Buy_10002");// "铜钱";
        GetText("MoneyPrice").text = GameManager.Instance.GetLanguageByString("Buy_10002");
        GetText("HBText").text = GameManager.Instance.GetLanguageByString("Buy_10003");// "货币";
        GetText("DJText").text = GameManager.Instance.GetLanguageByString("Buy_10004");// "点金";
        GetText("BuyText").text = GameManager.Instance.GetLanguageByString("BuildTips_10009"); // 购买
        GetText("MoneyBuyText").text = GameManager.Instance.GetLanguageByString("BuildTips_10009"); // 购买
        // The two colour tags mark the active mode and swap between the buy and sell buttons in
        // OnBuyBtnClick and OnSellBtnClick.
        GetText("BuyBtnText").text = string.Format("<color=#CDBFA8>{0}</color>", GameManager.Instance.GetLanguageByString("BuildTips_10009")); // 购买
        GetText("SellBtnText").text = string.Format("<color=#E2DDB0>{0}</color>", GameManager.Instance.GetLanguageByString("BuildTips_10008")); // 出售
        GetText("CurText").text = GameManager.Instance.GetLanguageByString("Sell_10001");
        // Shows used backpack slots over total slots.
        GetText("BackpackNum").text = string.Format("{0}/{1}", GameManager.Instance.BackpackData.SelfChequerCount, GameManager.Instance.BackpackData.AllChequerCount);
        // Replaces the value set for "price" above, so the label matches the sell mode the window
        // opens in.
        GetText("price").text = GameManager.Instance.GetLanguageByString("Sell_10002");
        // Resets the info panel for sell mode only if it is already showing.
        if (ShopItemInfo.Instance != null && ShopItemInfo.Instance.gameObject.activeSelf)
        {
            ShopItemInfo.Instance.InitPage(true);
        }
    }

    //出售按钮
    private void OnSellBtnClick(InputUIOnClickEvent inputEvent)
    {
        // Sell mode hides the tab containers and shows the backpack slot count instead.
        GetGameObject("ON").SetActive(false);
        GetGameObject("OFF").SetActive(false);
        GetGameObject("ItemPage").SetActive(true);
        GetGameObject("MoneyPage").SetActive(false);
        GetGameObject("BackpackNum").SetActive(true);
        GetGameObject("CurText").SetActive(true);
        // Suffix-1 sprites mark sell mode; OnBuyBtnClick switches both buttons to the suffix-2
        // pair.
        GetImage("SellBtn").sprite = ShopAtlas.GetSprite("shopli1");
        GetImage("BuyBtn").sprite = ShopAtlas.GetSprite("shopri1");
        GetText("BuyBtnText").text = string.Format("<color=#CDBFA8>{0}</color>", GameManager.Instance.GetLanguageByString("BuildTips_10009")); // 购买
        GetText("SellBtnText").text = string.Format("<color=#E2DDB0>{0}</color>", GameManager.Instance.GetLanguageByString("BuildTips_10008")); // 出售
        // Both branches reset the panel with InitPage(true) and then InitPage(). The else branch
        // first activates the panel object.
        if (ShopItemInfo.Instance != null && ShopItemInfo.Instance.gameObject.activeSelf)
        {
            ShopItemInfo.Instance.InitPage(true);
            ShopItemInfo.Instance.InitPage();
        }
        else
        {
            ShopItemInfo.Instance.gameObject.SetActive(true);
            ShopItemInfo.Instance.InitPage(true);
            ShopItemInfo.Instance.InitPage();
        }
        // The row list is rebuilt from the backpack after the info panel has been reset.
        RefreshShopItem(true);
        GetText("price").text = GameManager.Instance.GetLanguageByString("Sell_10002");
        GetText("CurText").text = GameManager.Instance.GetLanguageByString("Sell_10001");
        GetText("BackpackNum").text = string.Format("{0}/{1}", GameManager.Instance.BackpackData.SelfChequerCount, GameManager.Instance.BackpackData.AllChequerCount);
    }

    //购入按钮
    private void OnBuyBtnClick(InputUIOnClickEvent inputEvent)
    {
        // RefreshShopItem's buy branch never sets the empty-list tip, so it is hidden here.
        GetGameObject("BuyTipsText").SetActive(false);
        GetGameObject("ON").SetActive(true);
        GetGameObject("OFF").SetActive(true);
        GetGameObject("ItemPage").SetActive(true);
        GetGameObject("MoneyPage").SetActive(false);
        GetGameObject("BackpackNum").SetActive(false);
        GetGameObject("CurText").SetActive(false);
        GetImage("SellBtn").sprite = ShopAtlas.GetSprite("shopli2");
        GetImage("BuyBtn").sprite = ShopAtlas.GetSprite("shopri2");
        GetText("BuyBtnText").text = string.Format("<color=#E2DDB0>{0}</color>", GameManager.Instance.GetLanguageByString("BuildTips_10009")); // 购买
        GetText("SellBtnText").text = string.Format("<color=#CDBFA8>{0}</color>", GameManager.Instance.GetLanguageByString("BuildTips_10008")); // 出售
        // Lists shop goods; the info panel is then initialised, and re-initialised with false if
        // it is active.
        RefreshShopItem(false);
        ShopItemInfo.Instance.InitPage();
        GetText("price").text = GameManager.Instance.GetLanguageByString("Buy_10002");// "铜钱";
        if (ShopItemInfo.Instance!=null&&ShopItemInfo.Instance.gameObject.activeSelf)
        {
            ShopItemInfo.Instance.InitPage(false);
        }
        // Returns to the Base tab. If Base is already active, OnResetBase does nothing and the
        // item page set above stays.
        OnResetBase();
    }

    /// <summary>
    /// 点击出售区域按钮
    /// </summary>
    /// <param name="inputEvent"></param>
    private void OnBaseBtnClick(InputUIOnClickEvent inputEvent)
    {
        GameManager.Instance.ClickButtonSFX();
        OnResetBase();
    }

    /// <summary>
    /// Switches the highlight to the Base tab only when another tab is active. The previous tab
    /// gets its inactive sprite and its RectTransform is moved under "OFF", while BaseBtn gets its
    /// active sprite and is moved under "ON". So ON and OFF always hold the active and the inactive
    /// tab.
    /// </summary>
    private void OnResetBase()
    {
        if (OldBtnType != GoodsType.Base)
        {
            string oldpath = string.Empty;
            // Only the Food tab is mapped to an inactive sprite here.
            switch (OldBtnType)
            {
                case GoodsType.Food:
                    oldpath = "shopsbqb2";
                    break;
                default:
                    break;
            }
            OldBtnImg.sprite = ShopAtlas.GetSprite(oldpath);
            OldBtnImg = GetImage("BaseBtn");
            OldBtnImg.sprite = ShopAtlas.GetSprite("shopsdj2");
            OldBtnRectTransform.parent = GetRectTransform("OFF");
            OldBtnRectTransform = GetRectTransform("BaseBtn");
            OldBtnRectTransform.parent = GetRectTransform("ON");
            GetGameObject("ItemPage").gameObject.SetActive(true);
            GetGameObject("MoneyPage").gameObject.SetActive(false);
            GetGameObject("ShopItemInfo").gameObject.SetActive(true);
            GetGameObject("MoneyItemInfo").gameObject.SetActive(false);
            GetText("AllPriceText").text = GameManager.Instance.PlayerData.Gold.ToString();
            // Always refreshes in buy mode, since the tabs are only visible while buying.
            RefreshShopItem(false);
            if (CurGoodsItem != null)
            {
                // Only the chosen mark is hidden. CurGoodsItem is kept, so the next refresh can
                // still mark the row with the same goodsId.
                CurGoodsItem.Choose.SetActive(false);
            }
            if (ShopItemInfo.Instance != null && ShopItemInfo.Instance.gameObject.activeSelf)
            {
                ShopItemInfo.Instance.InitPage();//进入二级窗口
            }
            OldBtnType = GoodsType.Base;
        }
    }

    /// <summary>
    /// 点击点金区域按钮
    /// </summary>
    /// <param name="inputEvent"></param>
    private void OnFoodBtnClick(InputUIOnClickEvent inputEvent)
    {
        GameManager.Instance.ClickButtonSFX();
        // Mirrors OnResetBase for the currency tab. It swaps the tab sprites and parents, shows
        // the currency page and its info panel, shows the Diamond balance instead of Gold, and
        // fills rows with InitMoneyItem instead of RefreshShopItem.
        if (OldBtnType != GoodsType.Food)
        {
            string oldpath = string.Empty;
            switch (OldBtnType)
            {
                case GoodsType.Base:
                    oldpath = "shopsdj1";
                    break;
                default:
                    break;
            }
            OldBtnImg.sprite = ShopAtlas.GetSprite(oldpath);
            OldBtnImg = GetImage("FoodBtn");
            OldBtnImg.sprite = ShopAtlas.GetSprite("shopsbqb1");
            OldBtnRectTransform.parent = GetRectTransform("OFF");
            OldBtnRectTransform = GetRectTransform("FoodBtn");
            OldBtnRectTransform.parent = GetRectTransform("ON");
            GetGameObject("ItemPage").gameObject.SetActive(false);
            GetGameObject("ShopItemInfo").gameObject.SetActive(false);
            GetGameObject("MoneyPage").gameObject.SetActive(true);
            GetGameObject("MoneyItemInfo").gameObject.SetActive(true);
            GetText("MoneyAllPriceText").text = GameManager.Instance.PlayerData.Diamond.ToString();
            InitMoneyItem();
            if (CurGoodsItem != null)
            {
                CurGoodsItem.Choose.SetActive(false);//把当前的清空
            }
            if (MoneyItemInfo.Instance != null && MoneyItemInfo.Instance.gameObject.activeSelf)
            {
                MoneyItemInfo.Instance.InitPage();//进入二级窗口
            }
            OldBtnType = GoodsType.Food;
        }
    }

    /// <summary>
    /// 隐藏商品列表
    /// </summary>
    private void HideShopItem()
    {
        // Hides every pooled row. RefreshShopItem then reactivates only as many as the new list
        // needs.
        for (int i = 0; i < Items.Count; i++)
        {
            Items[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Subscribes while enabled. OnDisable removes the same two handlers.
    /// </summary>
    private void OnEnable()
    {
        GlobalEvent.AddEvent(UIEventType.RefreshShopItem, RefreshShopItem);
        GlobalEvent.AddEvent(UIEventType.RefreshShopTips, RefreshShopTips);
    }

    /// <summary>
    /// 刷新商品列表
    /// </summary>
    /// <param name="args"></param>
    private void RefreshShopItem(params object[] args)
    {
        // Hiding first keeps leftover rows from a longer previous list out of view.
        HideShopItem();
        ItemList.Clear();
        // args[0] must be a bool: true lists sellable backpack items, false lists shop goods.
        // Every GlobalEvent sender must follow this.
        if ((bool)args[0])//卖
        {
            //遍历背包物品
            for (int i = 0; i < GameManager.Instance.BackpackData.itemList.Count; i++)
            {
                // Only the part of goodsId before the first '_' is used as the table key; for
                // example, "1001_3" looks up "1001".
                ItemTableGenerate itemData = DataGenerateManager<ItemTableGenerate>.GetData(GameManager.Instance.BackpackData.itemList[i].goodsId.Split('_')[0]);
                // Items count as sellable only when m_IsSell equals 1.
                if (itemData.m_IsSell == 1)
                {
                    ItemList.Add(GameManager.Instance.BackpackData.itemList[i]);
                }
            }
            if (ItemList.Count == 0)
            {
                GetGameObject("BuyTipsText").SetActive(true);
                GetText("BuyTipsText").text = GameManager.Instance.GetLanguageByString("Shop_10002");  //你没有可出售的物品
            }
            else
            {
                GetGameObject("BuyTipsText").SetActive(false);
            }
        }
        else//买
        {
            //遍历商店商品
            foreach (var item in GameManager.Instance.shopData.ShopDic)
            {
                ItemTableGenerate itemData = DataGenerateManager<ItemTableGenerate>.GetData(item.Key);
                // Type-402 items are left to the currency page built by InitMoneyItem. For other
                // items, the dictionary value becomes the row's count.
                if(itemData.m_ItemType!= 402 )
                {
                    Item itemm = new Item();
                    itemm.goodsId = item.Key;
                    itemm.goodsCount = item.Value;
                    ItemList.Add(itemm);
                }
            }
        }
        for (int i = 0; i < ItemList.Count; i++)
        {
            Item tmp = ItemList[i];
            // Example: with 3 pooled rows and 5 list entries, indices 0–2 reuse rows, and indices
            // 3 and 4 clone the "GoodsInfo" template under "Content".
            if (i + 1 > Items.Count)//补充物品
            {
                GameObject item = GameObjectManager.CreateGameObject(GetGameObject("GoodsInfo"), GetGameObject("Content"));
                // Resets the scale after the clone is parented under Content.
                item.GetComponent<RectTransform>().localScale = Vector3.one;
                // Newly created rows are always initialised as not chosen.
                item.GetComponent<GoodsItem>().Init(tmp, GetScrollRect("ScrollView"),false,this);
                Items.Add(item.GetComponent<GoodsItem>());
            }
            else//刷新
            {
                Items[i].gameObject.SetActive(true);
                // 判断当前 GoodsItem 是否为当前选中的物品，如果是，则标记为当前物品
                if (CurGoodsItem != null)
                {
                    // Matching is by goodsId rather than index, so the highlight follows the item
                    // if its position in the list changes.
                    if (CurGoodsItem.Item.goodsId == tmp.goodsId)
                    {
                        Items[i].GetComponent<GoodsItem>().Init(tmp, GetScrollRect("ScrollView"),true,this);//设置当前商品
                    }
                    else
                    {
                        Items[i].GetComponent<GoodsItem>().Init(tmp, GetScrollRect("ScrollView"),false,this);
                    }
                }
                else
                {
                    Items[i].GetComponent<GoodsItem>().Init(tmp, GetScrollRect("ScrollView"),false,this);
                }
            }
        }
    }

    /// <summary>
    /// 刷新商品列表
    /// </summary>
    public void InitMoneyItem()
    {
        //遍历商店商品
        foreach (var item in DataGenerateManager<ItemTableGenerate>.GetAllData())
        {
            // Collects every table entry of type 402, using its stack maximum as the displayed
            // count.
            if (item.Value.m_ItemType == 402)
            {
                Item itemm = new Item();
                itemm.goodsId = item.Key;
                itemm.goodsCount = item.Value.m_StackMax ;
                MoneyList.Add(itemm);
            }
        }
        // Moneys[i] reads MoneyList[i], so MoneyList needs at least Moneys.Count entries. These
        // rows get no scroll rect.
        for (int i = 0; i < Moneys.Count; i++)
        {
            Moneys[i].GetComponent<GoodsItem>().Init(MoneyList[i],null,false,this);//设置当前商品
        }
    }

    private void OnDisable()
    {
        GlobalEvent.RemoveEvent(UIEventType.RefreshShopItem, RefreshShopItem);
        GlobalEvent.RemoveEvent(UIEventType.RefreshShopTips, RefreshShopTips);
    }

    private void OnCloseClick(InputUIOnClickEvent information)
    {
        // Plays the hide animation, then destroys the window in the completion callback.
        UIManager.CloseUIWindow<ShopWindow>(is_play_hide_anim: true, (task, obj) =>
        {
            UIManager.DestroyUI(this);
        });
    }

    /// <summary>
    /// args[0] must be the tip string. Each call starts its own coroutine.
    /// </summary>
    public void RefreshShopTips(params object[] args)
    {
        StartCoroutine(ShowText((string)args[0]));
    }
    /// <summary>
    /// Shows the Tips panel with the text, waits GameManager.Instance.delay, then hides the panel.
    /// </summary>
    IEnumerator ShowText(string TipsText)
    {
        GetGameObject("Tips").SetActive(true);
        GetText("TipsText").text = TipsText;
        yield return GameManager.Instance.delay;
        GetGameObject("Tips").SetActive(false);

        StopCoroutine(ShowText(TipsText));
    }
}
