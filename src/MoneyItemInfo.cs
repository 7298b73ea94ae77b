using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

/// <summary>
/// The shop's gold-pack panel (item type 402): shows the chosen pack and buys it with diamonds
/// (BuyDiamond), adding the gold of its drop table row (UseNum, DropNum[0]).
/// </summary>
public class MoneyItemInfo : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, like ShopItemInfo.Instance.
    /// </summary>
    public static MoneyItemInfo Instance;

    public Text nameText;
    public Image Icon;
    public Text goldText;
    public Text priceText;
    public Text allPriceText;
    public Button BuyBtn;

    private ItemTableGenerate itemTable;
    private int gold;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        BuyBtn.onClick.AddListener(OnClickBuy);
    }

    public void InitData(ItemTableGenerate itemTable, string goodsId, int goodsCount)
    {
        this.itemTable = itemTable;
        gold = int.Parse(DataGenerateManager<DropTableGenerate>.GetData(itemTable.m_UseNum).m_DropNum[0]);
        nameText.text = GameManager.Instance.GetLanguageByString(itemTable.m_Tid);
        Icon.sprite = ResourceManager.Load<SpriteAtlas>("ItemIcon").GetSprite(itemTable.m_Icon);
        goldText.text = gold.ToString();
        priceText.text = itemTable.m_BuyDiamond.ToString();
        allPriceText.text = GameManager.Instance.PlayerData.Diamond.ToString();
    }

    /// <summary>
    /// Clears the panel until a pack is chosen.
    /// </summary>
    public void InitPage()
    {
        itemTable = null;
        nameText.text = string.Empty;
        Icon.sprite = ResourceManager.Load<Sprite>("Share_BG1");
        goldText.text = "0";
        priceText.text = "0";
        allPriceText.text = GameManager.Instance.PlayerData.Diamond.ToString();
    }

    private void OnClickBuy()
    {
        GameManager.Instance.ClickButtonSFX();
        if (itemTable == null)
        {
            return;
        }
        if (GameManager.Instance.PlayerData.Diamond >= itemTable.m_BuyDiamond)
        {
            GameManager.Instance.PlayerData.Diamond -= itemTable.m_BuyDiamond;
            GameManager.Instance.PlayerData.Gold += gold;
            allPriceText.text = GameManager.Instance.PlayerData.Diamond.ToString();
        }
        else
        {
            GlobalEvent.DispatchEvent(UIEventType.RefreshShopTips, GameManager.Instance.GetLanguageByString("Prompt_10002"));
        }
    }
}
