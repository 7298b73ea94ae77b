/*
 * Shows a detail popup for one backpack item and routes its two buttons to backpack actions.
 * InitGoods must run first: it stores the item and owning window, loads the icon atlas, wires the
 * buttons, and fills the icon, name, description and a count or durability line from the item's
 * table row. OnUseClick later reads those stored fields to unequip or use the item, then hides the
 * window's "DesTips" object, while OnCancleClick only hides this popup. The static Instance points
 * to whichever copy ran Awake last.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Vector2 = UnityEngine.Vector2;

public class BackpackTips : MonoBehaviour
{
    private UnityEngine.U2D.SpriteAtlas GoodsAtlas;
    public UnityEngine.UI.Image Icon;
    public UnityEngine.UI.Text nameText;
    public UnityEngine.UI.Text NumText;
    public UnityEngine.UI.Text Content;
    public UnityEngine.UI.Button UseBtn;
    public UnityEngine.UI.Text UseText;
    public UnityEngine.UI.Button CancleBtn;
    public static BackpackTips Instance;
    GoodsType type;
    private Item Item;
    BackpackWindow BackpackWindow;


    void Awake()
    {
        Instance = this;
    }

    public void InitGoods(Item item,BackpackWindow backpackWindow)
    {
        Item = item;
        BackpackWindow = backpackWindow;
        GoodsAtlas = ResourceManager.Load<UnityEngine.U2D.SpriteAtlas>("ItemIcon");
        InitEvent();
        // The table key is the part of goodsId before the first underscore, so "1001_3" looks up
        // "1001"; an id with no underscore is used whole.
        var data = DataGenerateManager<ItemTableGenerate>.GetData(item.goodsId.Split('_')[0]);
        Icon.sprite = GoodsAtlas.GetSprite(data.m_Icon);
        Content.text = GameManager.Instance.GetLanguageByString(data.m_DesId);
        nameText.text = GameManager.Instance.GetLanguageByString(data.m_Tid);
        type = (GoodsType)data.m_Type;
        // An item in use always offers Unload and shows its count, whatever its type.
        if (item.useType == true)
        {
            UseText.text = "Unload";
            NumText.text = string.Format(GameManager.Instance.GetLanguageByString("ItemTips_10002"), item.goodsCount);
        }
        else
        {

        // Any type not listed here leaves UseText and NumText as the previous item set them.
        switch (type)
        {
            case GoodsType.Base:
                    UseText.text = "Use";
                    NumText.text = string.Format(GameManager.Instance.GetLanguageByString("ItemTips_10002"), item.goodsCount);
                break;
            case GoodsType.Food:
                    UseText.text = "Eat";
                    NumText.text = string.Format(GameManager.Instance.GetLanguageByString("ItemTips_10002"), item.goodsCount);
                break;
            case GoodsType.Weapon:
                    UseText.text = "Wear";
                    NumText.text = string.Format(GameManager.Instance.GetLanguageByString("ItemTips_10006"), item.persistence);
                    break;
            case GoodsType.Equip:
                    UseText.text = "Wear";
                    NumText.text = string.Format(GameManager.Instance.GetLanguageByString("ItemTips_10006"), item.persistence); break;
        }
        }
    }

    void OnUseClick()
    {
        GameManager.Instance.ClickButtonSFX();

        // Mirrors the label chosen in InitGoods: in-use items are cancelled, the rest are used.
        if (Item.useType)
            GameManager.Instance.BackpackData.CancleItem(Item.goodsId);
        else
        {
            GameManager.Instance.BackpackData.UseItem(Item.goodsId);
            // Switches on the item's own goodsType, not the table type kept in the type field;
            // equipping loops the idle animation on track 0.
            switch ((GoodsType)Item.goodsType)
            {
                case GoodsType.Weapon:
                case GoodsType.Equip:
                    BackpackWindow.SpineAnimationState.SetAnimation(0, "PLAYER_Idle5", true);
                    break;
            }
        }
        BackpackWindow.GetGameObject("DesTips").gameObject.SetActive(false);
    }

    void OnDisable()
    {
        UseBtn.onClick.RemoveListener(OnUseClick);
    }

    void InitEvent()
    {
        // A listener is added on every InitGoods call and removed in OnDisable, so each time the
        // popup is shown the Use button fires OnUseClick only once, and Cancel OnCancleClick once.
        UseBtn.onClick.RemoveListener(OnUseClick);
        UseBtn.onClick.AddListener(OnUseClick);
        
        CancleBtn.onClick.RemoveListener(OnCancleClick);
        CancleBtn.onClick.AddListener(OnCancleClick);
    }

    void OnCancleClick()
    {
        GameManager.Instance.ClickButtonSFX();
        gameObject.SetActive(false);
    }
}
