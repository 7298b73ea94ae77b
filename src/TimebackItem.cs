/*
 * Draws one selectable item cell with its icon and the combined count held in the backpack and the
 * warehouse; the background marks it as chosen, available or empty. Init must run with a
 * TimebackWindow before any click, because the click handler reads that window. A click highlights
 * this cell, redraws the window's previous curTimebackItem as unchosen, and then records this cell
 * as the current one.
 */
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Debug = Debugger.Debug;

public class TimebackItem : MonoBehaviour, IPointerClickHandler
{
    SpriteAtlas TimeBackIcon;
    SpriteAtlas GoodsAtlas;
    public Image Icon;
    public Image BG;
    public Text numText;
    private TimebackWindow timebackWindow;
    public string itemId;
    private void Awake()
    {
        TimeBackIcon = ResourceManager.Load<SpriteAtlas>("TimeBackIcon");
        GoodsAtlas = ResourceManager.Load<SpriteAtlas>("ItemIcon");
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        BG.sprite = TimeBackIcon.GetSprite("tbg2");
        if (timebackWindow.curTimebackItem != null)
        {
            // The previous selection is redrawn with isChoose false. The window is passed again so
            // the cell stays linked to it.
            timebackWindow.curTimebackItem.Init(timebackWindow.curTimebackItem.itemId,timebackWindow,false);
        }
        timebackWindow.curTimebackItem = this;
    }
    public void Init(string ItemId, TimebackWindow TimebackWindow = null,bool isChoose=false)
    {
        timebackWindow = TimebackWindow;
        itemId = ItemId;
        ItemTableGenerate data = DataGenerateManager<ItemTableGenerate>.GetData(ItemId);
        Icon.sprite = GoodsAtlas.GetSprite(data.m_Icon);
        // Adds the backpack and warehouse counts; for example, 2 in the backpack and 5 in the
        // warehouse shows 7.
        int num = 0;
        if (GameManager.Instance.BackpackData.GetItem(ItemId) != null)
        {
            num += GameManager.Instance.BackpackData.GetItem(ItemId).goodsCount;
        }
        if (GameManager.Instance.WarehouseData.BaseItems.ContainsKey(ItemId))
        {
            num += GameManager.Instance.WarehouseData.BaseItems[ItemId];
        }
        numText.text = num.ToString();
        // The chosen background overrides the count-based one; otherwise a positive count and a
        // zero count each get their own background.
        if (isChoose)
        {
            BG.sprite = TimeBackIcon.GetSprite("tbg2");
        }
        else if (num > 0)
        {
            BG.sprite = TimeBackIcon.GetSprite("tbg3");
        }
        else
        {
            BG.sprite = TimeBackIcon.GetSprite("tbg4");
        }
    }
}
