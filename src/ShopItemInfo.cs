/*
 * Drives a shop panel for one selected item. InitData fills it with the item's name, icon, unit
 * price and quantity cap. The quantity buttons keep CurrNum between 1 and NumMax, swap their
 * ON/OFF sprites and update the total price. Buy and sell apply the trade to GameManager's player,
 * backpack and shop data. InitPage(bool) picks the sell or buy layout, and InitData reads that
 * layout when it chooses a price. InitPage() clears the display once the whole quantity has been
 * traded. Instance refers to whichever panel ran Awake last.
 */
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

public class ShopItemInfo : MonoBehaviour
{
    public Text nameText;
    public Text priceText;
    public Text allPriceText;
    public GameObject allPriceObj;
    public Image Icon;
    public InputField Num;
    public Text NumText;
    public Button Sub;
    public Button Add;
    public Button SubMin;
    public Button AddMax;
    public Button SellBtn;
    public Button BuyBtn;
    public Image SubImage;
    public Image AddImage;
    public Image SubMinImage;
    public Image AddMaxImage;
    public Image MoneyImage;
    public Image AllMoneyImage;
    private SpriteAtlas ItemAtlas;
    public SpriteAtlas ShopAtlas;
    private SpriteAtlas BtnAtlas;

    /// <summary>
    /// Chosen quantity; InitData resets it to 1, and the buttons keep it at or above 1 and move it
    /// toward NumMax.
    /// </summary>
    private int CurrNum;
    /// <summary>
    /// Cap passed to InitData; each successful stock purchase lowers it by the amount bought.
    /// </summary>
    private int NumMax;
    /// <summary>
    /// Unit price, taken in InitData from the item's sell gold, buy gold or buy diamond value.
    /// </summary>
    private int price;

    public static ShopItemInfo Instance;

    /// <summary>
    /// Null or empty means nothing is selected, and both buy and sell return early.
    /// </summary>
    private string ItemUUID;
    private string ItemId;
    /// <summary>
    /// Type 402 is bought only with diamonds and turns into gold. It skips the stock and
    /// backpack-space checks.
    /// </summary>
    private int itemType;

    /// <summary>
    /// Stored by InitData; InitPage() reads them to decide which balance to show.
    /// </summary>
    private bool isSell = true;
    private bool isGold = true;

    /// <summary>
    /// Gold granted per unit of a type 402 item; InitData assigns it only for that type, and
    /// NumText displays it.
    /// </summary>
    private int buyGold;

    /// <summary>
    /// The atlases are loaded here so BtnAtlas and ItemAtlas exist before InitData or any button
    /// handler uses them.
    /// </summary>
    void Awake()
    {
        Instance = this;
        ItemAtlas = ResourceManager.Load<SpriteAtlas>("ItemIcon");
        BtnAtlas = ResourceManager.Load<SpriteAtlas>("WarehouseBtnIcon");
    }

    /// <summary>
    /// Each listener is attached only when its button is assigned, so a panel may leave any of them
    /// unset.
    /// </summary>
    void Start()
    {
        if (Sub != null)
        {
            Sub.onClick.AddListener(OnClickSub);
        }

        if (Add != null)
        {
            Add.onClick.AddListener(OnClickAdd);
        }

        if (SubMin != null)
        {
            SubMin.onClick.AddListener(OnClickSubMin);
        }

        if (AddMax != null)
        {
            AddMax.onClick.AddListener(OnClickAddMax);
        }
        if (SellBtn != null)
        {
            SellBtn.onClick.AddListener(OnClickSell);
        }
        if (BuyBtn != null)
        {
            BuyBtn.onClick.AddListener(OnClickBuy);
        }
    }
    /// <summary>
    /// The gold path checks three things in turn: shop stock of at least CurrNum, gold of at least
    /// CurrNum * price, and room in the backpack (SelfChequerCount + CurrNum ≤ AllChequerCount).
    /// Each failed check dispatches its own localized tip. For example, price 50 and CurrNum 3 need
    /// 150 gold.
    /// </summary>
    void OnClickBuy()
    {
        GameManager.Instance.ClickButtonSFX();
        //有Id就买
        if (string.IsNullOrEmpty(ItemUUID))
        {
            Debug.Log("没有选中目标");
            return;
        }

        if (isGold)
        {
            //商店有物品就买
            if (GameManager.Instance.shopData.ShopDic[ItemId] >= CurrNum)
            {
                //剩余金币足够
                if (GameManager.Instance.PlayerData.Gold >= CurrNum * price)
                {
                    if (GameManager.Instance.BackpackData.SelfChequerCount + CurrNum <= GameManager.Instance.BackpackData.AllChequerCount)
                    {
                        GameManager.Instance.BackpackData.AddItem(ItemUUID, CurrNum, false);
                        GameManager.Instance.PlayerData.Gold -= CurrNum * price;
                        if (GameManager.Instance.shopData.ShopDic.ContainsKey(ItemId))
                        {
                            GameManager.Instance.shopData.ShopDic[ItemId] -= CurrNum;
                        }
                        GlobalEvent.DispatchEvent(UIEventType.RefreshShopItem, false);
                        // Buying the whole remaining quantity clears the panel; NumMax then falls
                        // by CurrNum, so buying 5 of 5 leaves 0.
                        if (CurrNum == NumMax)
                        {
                            InitPage();
                        }
                        NumMax -= CurrNum;
                        allPriceText.text = GameManager.Instance.PlayerData.Gold.ToString();
                    }
                    else
                    {
                        GlobalEvent.DispatchEvent(UIEventType.RefreshShopTips, GameManager.Instance.GetLanguageByString("Prompt_10001"));
                    }
                }
                else
                {
                    GlobalEvent.DispatchEvent(UIEventType.RefreshShopTips, GameManager.Instance.GetLanguageByString("Prompt_10003"));
                }
            }
        }
        else
        {
            // A type 402 item passes this check whatever its stock count.
            if (GameManager.Instance.shopData.ShopDic[ItemId] >= CurrNum || itemType == 402)
            {
                //剩余钻石足够
                if (GameManager.Instance.PlayerData.Diamond >= CurrNum * price)
                {
                    // Diamonds become gold. With CurrNum 2, price 10 and buyGold 1000, the player
                    // loses 20 diamonds and gains 2000 gold. Shop stock, NumMax and the backpack
                    // are left unchanged.
                    if (itemType == 402)
                    {
                        GameManager.Instance.PlayerData.Diamond -= CurrNum * price;
                        // buyGold is added once per unit, matching the CurrNum * price diamonds
                        // taken.
                        GameManager.Instance.PlayerData.Gold += buyGold * CurrNum;
                        allPriceText.text = GameManager.Instance.PlayerData.Diamond.ToString();
                    }
                    else if (GameManager.Instance.BackpackData.SelfChequerCount + CurrNum <= GameManager.Instance.BackpackData.AllChequerCount)
                    {
                        GameManager.Instance.BackpackData.AddItem(ItemUUID, CurrNum, false);
                        GameManager.Instance.PlayerData.Diamond -= CurrNum * price;
                        if (GameManager.Instance.shopData.ShopDic.ContainsKey(ItemId))
                        {
                            GameManager.Instance.shopData.ShopDic[ItemId] -= CurrNum;
                        }
                        GlobalEvent.DispatchEvent(UIEventType.RefreshShopItem, false);
                        if (CurrNum == NumMax)
                        {
                            InitPage();
                        }
                        NumMax -= CurrNum;
                        allPriceText.text = GameManager.Instance.PlayerData.Diamond.ToString();
                    }
                    else
                    {
                        GlobalEvent.DispatchEvent(UIEventType.RefreshShopTips, GameManager.Instance.GetLanguageByString("Prompt_10001"));
                    }
                }
                else
                {
                    GlobalEvent.DispatchEvent(UIEventType.RefreshShopTips, GameManager.Instance.GetLanguageByString("Prompt_10002"));
                }
            }
        }
    }
    /// <summary>
    /// Lowers the quantity by one with a floor of 1. Reaching 1 turns the decrease buttons OFF. The
    /// increase buttons are set ON, because the quantity is now below the cap.
    /// </summary>
    void OnClickSub()
    {
        GameManager.Instance.ClickButtonSFX();
        if (CurrNum == 1)
        {
            return;
        }
        CurrNum--;
        Num.text = CurrNum.ToString();
        if (CurrNum == 1)
        {
            SubImage.sprite = BtnAtlas.GetSprite("Sub_OFF");
            SubMinImage.sprite = BtnAtlas.GetSprite("SubMin_OFF");
            AddImage.sprite = BtnAtlas.GetSprite("Add_ON");
            AddMaxImage.sprite = BtnAtlas.GetSprite("AddMax_ON");
        }
        else
        {
            AddImage.sprite = BtnAtlas.GetSprite("Add_ON");
            AddMaxImage.sprite = BtnAtlas.GetSprite("AddMax_ON");

            SubImage.sprite = BtnAtlas.GetSprite("Sub_ON");
            SubMinImage.sprite = BtnAtlas.GetSprite("SubMin_ON");
        }
        priceText.text = (CurrNum * price).ToString();
    }

    /// <summary>
    /// Raises the quantity by one. Reaching the cap turns the increase buttons OFF; for example,
    /// NumMax 3 and CurrNum 2 become 3 with Add and AddMax OFF.
    /// </summary>
    void OnClickAdd()
    {
        GameManager.Instance.ClickButtonSFX();
        // Also holds when a partial buy has left CurrNum above NumMax.
        if (CurrNum >= NumMax)
        {
            return;
        }
        CurrNum++;
        Num.text = CurrNum.ToString();
        if (CurrNum == NumMax)
        {
            AddImage.sprite = BtnAtlas.GetSprite("Add_OFF");
            AddMaxImage.sprite = BtnAtlas.GetSprite("AddMax_OFF");

            SubImage.sprite = BtnAtlas.GetSprite("Sub_ON");
            SubMinImage.sprite = BtnAtlas.GetSprite("SubMin_ON");
        }
        else
        {
            AddImage.sprite = BtnAtlas.GetSprite("Add_ON");
            AddMaxImage.sprite = BtnAtlas.GetSprite("AddMax_ON");

            SubImage.sprite = BtnAtlas.GetSprite("Sub_ON");
            SubMinImage.sprite = BtnAtlas.GetSprite("SubMin_ON");
        }
        priceText.text = (CurrNum * price).ToString();
    }

    /// <summary>
    /// Jumps straight to a quantity of 1 and sets the sprites the same way OnClickSub does on
    /// reaching 1.
    /// </summary>
    void OnClickSubMin()
    {
        GameManager.Instance.ClickButtonSFX();
        if (CurrNum == 1)
        {
            return;
        }
        CurrNum = 1;
        Num.text = CurrNum.ToString();
        SubImage.sprite = BtnAtlas.GetSprite("Sub_OFF");
        SubMinImage.sprite = BtnAtlas.GetSprite("SubMin_OFF");
        AddImage.sprite = BtnAtlas.GetSprite("Add_ON");
        AddMaxImage.sprite = BtnAtlas.GetSprite("AddMax_ON");

        priceText.text = (CurrNum * price).ToString();
    }

    /// <summary>
    /// Jumps to the cap. If a partial buy left CurrNum above NumMax (NumMax 5, buy 3, so NumMax 2
    /// and CurrNum 3), this lowers CurrNum to 2.
    /// </summary>
    void OnClickAddMax()
    {
        GameManager.Instance.ClickButtonSFX();
        if (CurrNum == NumMax)
        {
            return;
        }
        CurrNum = NumMax;
        Num.text = CurrNum.ToString();
        AddImage.sprite = BtnAtlas.GetSprite("Add_OFF");
        AddMaxImage.sprite = BtnAtlas.GetSprite("AddMax_OFF");

        SubImage.sprite = BtnAtlas.GetSprite("Sub_ON");
        SubMinImage.sprite = BtnAtlas.GetSprite("SubMin_ON");

        priceText.text = (CurrNum * price).ToString();
    }

    /// <summary>
    /// The click sound plays only after a selection is confirmed. The sale needs at least CurrNum
    /// of this ItemId in the backpack and otherwise does nothing. It removes the items by UUID and
    /// pays CurrNum * price gold at the sell price. NumMax is not reduced here.
    /// </summary>
    void OnClickSell()
    {
        //有Id就卖
        if (string.IsNullOrEmpty(ItemUUID))
        {
            Debug.Log("没有选中目标");
            return;
        }
        
        GameManager.Instance.ClickButtonSFX();
        if (GameManager.Instance.BackpackData.GetItemCount(ItemId) >= CurrNum)
        {
            GameManager.Instance.BackpackData.RemoveItem(ItemUUID, CurrNum, false);
            GameManager.Instance.PlayerData.Gold += CurrNum * price;
            GlobalEvent.DispatchEvent(UIEventType.RefreshShopItem, true);
            if (CurrNum == NumMax)
            {
                InitPage();
            }
        }
    }

    /// <summary>
    /// Resets the quantity to 1, with the decrease buttons OFF and the increase buttons ON. For
    /// type 402, it looks up the drop table entry named by m_UseNum and parses its first m_DropNum
    /// as buyGold; int.Parse throws if that text is not a number.
    /// </summary>
    public void InitData(ItemTableGenerate itemTable, string itemUUID ,int maxCount, bool isSell = true, bool isGold = true)
    {
        ItemUUID = itemUUID;
        ItemId = itemTable.m_key;
        CurrNum = 1;
        itemType = itemTable.m_ItemType;
        if (nameText != null)
        {
            nameText.text = GameManager.Instance.GetLanguageByString(itemTable.m_Tid);
        }
        Icon.sprite = ItemAtlas.GetSprite(itemTable.m_Icon);

        if (SubImage != null)
        {
            SubImage.sprite = BtnAtlas.GetSprite("Sub_OFF");
        }
        if (SubMinImage != null)
        {
            SubMinImage.sprite = BtnAtlas.GetSprite("SubMin_OFF");
        }
        if (AddImage != null)
        {
            AddImage.sprite = BtnAtlas.GetSprite("Add_ON");
        }
        if (AddMaxImage != null)
        {
            AddMaxImage.sprite = BtnAtlas.GetSprite("AddMax_ON");
        }

        NumMax = maxCount;
        if (itemTable.m_ItemType == 402)
        {
            DropTableGenerate dt = DataGenerateManager<DropTableGenerate>.GetData(itemTable.m_UseNum);
            buyGold = int.Parse(dt.m_DropNum[0]);
        }

        if (Num != null)
        {
            Num.text = CurrNum.ToString();
        }
        if (NumText != null)
        {
            NumText.text = buyGold.ToString();
        }
        this.isSell = isSell;
        this.isGold = isGold;
        // The price follows the sell button's visibility rather than the isSell argument, so
        // InitPage(bool) has to run first. The sell layout shows a sell price and no balance.
        if (SellBtn.gameObject.activeSelf)
        {
            MoneyImage.sprite = ShopAtlas.GetSprite("shopb");
            price = itemTable.m_SellGold;
            priceText.text = (CurrNum * price).ToString();
        }
        else
        {
            // In buy mode, isGold decides both the currency icon and which balance is shown: gold
            // for gold buys, diamonds for diamond buys.
            if (isGold)
            {
                MoneyImage.sprite = ShopAtlas.GetSprite("shopb");
                AllMoneyImage.sprite = ShopAtlas.GetSprite("shopb");

                price = itemTable.m_BuyGold;
                priceText.text = (CurrNum * price).ToString();
                allPriceText.text = GameManager.Instance.PlayerData.Gold.ToString();
            }
            else
            {
                MoneyImage.sprite = ShopAtlas.GetSprite("shopbgz");
                AllMoneyImage.sprite = ShopAtlas.GetSprite("shopbgz");

                price = itemTable.m_BuyDiamond;
                priceText.text = (CurrNum * price).ToString();
                allPriceText.text = GameManager.Instance.PlayerData.Diamond.ToString();
            }
        }
    }

    /// <summary>
    /// Blanks the name, the quantity texts and the price, and puts the "Share_BG1" placeholder in
    /// place of the icon. Only the buy layout refreshes the balance, using the currency stored by
    /// the last InitData.
    /// </summary>
    public void InitPage()
    {
        if (SubImage != null)
        {
            SubImage.sprite = BtnAtlas.GetSprite("Sub_OFF");
        }
        if (SubMinImage != null)
        {
            SubMinImage.sprite = BtnAtlas.GetSprite("SubMin_OFF");
        }
        if (AddImage != null)
        {
            AddImage.sprite = BtnAtlas.GetSprite("Add_ON");
        }
        if (AddMaxImage != null)
        {
            AddMaxImage.sprite = BtnAtlas.GetSprite("AddMax_ON");
        }
        if (nameText != null)
        {
            nameText.text = string.Empty;
        }
        if (Num != null)
        {
            Num.text = 0.ToString();
        }
        if (NumText != null)
        {
            NumText.text = 0.ToString();
        }
        if (Icon != null)
        {
            Icon.sprite = ResourceManager.Load<Sprite>("Share_BG1");
        }
        if (priceText != null)
        {
            priceText.text = 0.ToString();
        }
        MoneyImage.sprite = ShopAtlas.GetSprite("shopb");
        if (!isSell)
        {
            if (isGold)
            {
                allPriceText.text = GameManager.Instance.PlayerData.Gold.ToString();
            }
            else
            {
                allPriceText.text = GameManager.Instance.PlayerData.Diamond.ToString();
            }
        }
    }

    /// <summary>
    /// The sell layout hides the balance and the buy button. The buy layout shows both and starts
    /// with the gold balance, which InitData replaces with diamonds for diamond items.
    /// </summary>
    public void InitPage(bool isSell)
    {
        if (isSell)
        {
            allPriceObj.SetActive(false);
            BuyBtn.gameObject.SetActive(false);
            SellBtn.gameObject.SetActive(true);
        }
        else
        {
            allPriceObj.SetActive(true);
            BuyBtn.gameObject.SetActive(true);
            SellBtn.gameObject.SetActive(false);
            allPriceText.text = GameManager.Instance.PlayerData.Gold.ToString();
        }
    }
}
