/*
 * Shows one backpack or shop entry as a UI cell and turns pointer input into selection, detail
 * panels and drag-to-drop actions. Init fills the icon, count, name, equip marker and an optional
 * countdown from the item's table row, and the cell then reacts to EventSystem callbacks. A press
 * enters Down and starts a 0.25 second hold timer; if the pointer moves more than 60 screen units
 * first, the press falls back to None and drags scroll the list, otherwise the timer spawns a
 * floating icon under the canvas and switches to Drag. Dropping on objects named Warehouse or
 * Delete hands the item to BackpackWindow, and releasing the pointer destroys any floating icon
 * and resets the state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Press-and-hold phase shared by OnPointerDown, YetCreate, OnDrag and OnPointerUp: None forwards
/// drags to the scroll view, Down waits for the hold timer, Drag moves the floating icon.
/// </summary>
public enum OptState
{
    None,
    Down,
    Drag
}

/// <summary>
/// OnPointerClick checks BackpackWindow first and ShopWindow second to decide which window's
/// current selection this cell becomes.
/// </summary>
public class GoodsItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
    public BackpackWindow BackpackWindow;
    public ShopWindow ShopWindow;
    public Image Icon;
    public GameObject EquipIcon;
    public GameObject Choose;
    public Text Num;
    public GameObject Guide;
    /// <summary>
    /// Parent scroll view that receives forwarded drags when no icon is being carried; it comes
    /// from Init and may be null there.
    /// </summary>
    private ScrollRect ScrollRect;
    private OptState OptState;
    private Vector3 BeginOrigin;
    private SpriteAtlas GoodsAtlas;
    /// <summary>
    /// Floating copy of the icon made by CreateIcon; OnEndDrag and OnPointerUp destroy it and clear
    /// this reference.
    /// </summary>
    private GameObject IconObj;
    public Item Item;
    public ItemTableGenerate ItemTable;
    //商品倒计时
    public Text timeText;
    public Text nameText;

    /// <summary>
    /// Drop-target images fetched on first hover in DragIcon, then tinted yellow while hovered and
    /// reset to white on leave or drop.
    /// </summary>
    private Image WarehouseImg;
    private Image DeleteImg;

    private void Awake()
    {
        // Loaded in Awake so the atlas already exists when Init reads sprites from it.
        GoodsAtlas = ResourceManager.Load<SpriteAtlas>("ItemIcon");
    }

    public void Init(Item item, ScrollRect scrollRect = null, bool isChoose = false, ShopWindow shopWindow = null)
    {
        Item = item;
        ShopWindow = shopWindow;
        // Only the part of the id before the first underscore is the table key, so "A_3" and "A"
        // look up the same row.
        ItemTable = DataGenerateManager<ItemTableGenerate>.GetData(Item.goodsId.Split('_')[0]);

        string iconStr = ItemTable.m_Icon;
        // In Halloween mode, box items use a variant sprite whose name is the normal icon name
        // with "1" appended.
        if(GameManager.Instance.isHalloween && GameManager.Instance.boxData.isBox(item))
        {
            Icon.sprite = GoodsAtlas.GetSprite($"{iconStr}1");
        }
        else
        {
            Icon.sprite = GoodsAtlas.GetSprite(iconStr);
        }

        Icon.SetNativeSize();
        // One specific key keeps the sprite's native size; every other icon is forced to 135 by
        // 135.
        if(ItemTable.m_key== "Amg401000")
        {
            Icon.SetNativeSize();
        }
        else
        {
            Icon.rectTransform.sizeDelta = Vector2.one * 135;
        }



        Choose.gameObject.SetActive(isChoose);
        if (Num != null)
        {
            Num.text = $"<color=#fffffe>{item.goodsCount}</color>";
        }

        if (timeText != null)
        {
            // The countdown is shown only for box items with time left, and TimeGo keeps it
            // updated.
            if (GameManager.Instance.boxData.isBox(item) && GameManager.Instance.boxData.getBoxTime(item.goodsId) > 0)
            {
                timeText.gameObject.SetActive(true);
                StartCoroutine("TimeGo");
            }
            else
            {
                timeText.gameObject.SetActive(false);
            }
        }

        if(nameText != null)
        {
            nameText.text = GameManager.Instance.GetLanguageByString(ItemTable.m_Tid);
        }

        // An empty stack is never shown as chosen, even when isChoose was passed as true.
        if (item.goodsCount == 0)
        {
            Choose.gameObject.SetActive(false);
        }

        if (EquipIcon != null)
        {
            // useType marks an equipped item; the same flag stops OnEndDrag from moving or
            // deleting it.
            EquipIcon.SetActive(Item.useType);
        }
        ScrollRect = scrollRect;
    }

    /// <summary>
    /// Runs while the backpack window stays active, waiting GameManager's delay between ticks and
    /// formatting the remaining seconds as hours:minutes:seconds, for example 3725 gives 01:02:05.
    /// At zero the text simply stops updating; once the window is inactive the label is hidden.
    /// </summary>
    private IEnumerator TimeGo()
    {
        while (BackpackWindow.gameObject.activeSelf)
        {
            yield return GameManager.Instance.delay;
            int time = GameManager.Instance.boxData.getBoxTime(Item.goodsId);
            if (time > 0)
            {
                int m = time / 3600;
                int n = (time % 3600) / 60;
                int num = time % 60;
                timeText.text = string.Format("{0:D2}:{1:D2}:{2:D2}", m, n, num);
            }
        }
        timeText.gameObject.SetActive(false);
        StopCoroutine("TimeGo");
    }


    public void OnBeginDrag(PointerEventData eventData)
    {
        ScrollRect.OnBeginDrag(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (OptState == OptState.Down)
        {
            // A move of more than 60 units from the press point before the hold timer fires
            // cancels the pick-up: with the state at None, YetCreate skips CreateIcon and later
            // drags scroll the list.
            if ((startPos - eventData.position).magnitude > 60f)
            {
                StopCoroutine(YetCreate(eventData));
                OptState = OptState.None;
            }
        }
        else if (OptState == OptState.Drag)
        {
            DragIcon(eventData);
            // Vertical scrolling is switched off while an icon is carried, so the list does not
            // move under it; OnPointerUp turns it back on.
            if (ScrollRect.vertical)
            {
                ScrollRect.vertical = false;
            }
        }
        else
        {
            ScrollRect.OnDrag(eventData);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        GameManager.Instance.ClickButtonSFX();
        // The object under the pointer at release decides the action, matched by GameObject name.
        GameObject selectedObj = eventData.pointerCurrentRaycast.gameObject;
        if (selectedObj != null)
        {
            if(selectedObj.name == "Warehouse")
            {
                // Equipped items are not moved or deleted here; the details panel opens instead.
                if (Item.useType)
                {
                    ShowTips();
                }
                else
                {
                    // IsMoveToWareHouse tells BackpackWindow.ShowTips which drop target was
                    // chosen: true for Warehouse, false for Delete.
                    BackpackWindow.IsMoveToWareHouse = true;
                    BackpackWindow.ShowTips();
                    if (IconObj)
                    {
                        Destroy(IconObj);
                    }
                    OptState = OptState.None;
                    IconObj = null;
                }
            }else if(selectedObj.name == "Delete")
            {
                if (Item.useType)
                {
                    ShowTips();
                }
                else
                {
                    BackpackWindow.IsMoveToWareHouse = false;
                    BackpackWindow.ShowTips();
                    if (IconObj)
                    {
                        Destroy(IconObj);
                    }
                    OptState = OptState.None;
                    IconObj = null;
                }
            }

            // Both targets are reset to white after any drop, because DragIcon may have left one
            // highlighted.
            if (WarehouseImg)
            {
                WarehouseImg.color = Color.white;
            }
            if (DeleteImg)
            {
                DeleteImg.color = Color.white;
            }


            ScrollRect.OnEndDrag(eventData);
        }
    }

    /// <summary>
    /// Called by YetCreate after a held press. It makes this cell the backpack's current selection
    /// and builds a raycast-transparent image under the nearest parent Canvas, last in sibling
    /// order so it draws on top. In shop cells BackpackWindow is null, so the state still becomes
    /// Drag but no icon is made.
    /// </summary>
    void CreateIcon(PointerEventData eventData)
    {
        OptState = OptState.Drag;
        // 生辰一个可拖拽的组件
        if (BackpackWindow != null)
        {
            if (BackpackWindow.CurGoodsItem != null)
            {
                BackpackWindow.CurGoodsItem.Choose.gameObject.SetActive(false);
            }
            BackpackWindow.CurGoodsItem = this;
            BackpackWindow.CurGoodsItem.Choose.gameObject.SetActive(true);

            Canvas canvas = FindInParents<Canvas>(gameObject);
            if (canvas == null)
                return;
            IconObj = new GameObject("GoodsInfo");
            //为什么放在Canvas下，为了可以渲染到所有图片的上层
            IconObj.transform.SetParent(canvas.transform, false);
            IconObj.transform.SetAsLastSibling();

            //添加图片并设置图片
            Image image = IconObj.AddComponent<Image>();
            CanvasGroup group = IconObj.AddComponent<CanvasGroup>();
            // With raycasts blocked off, pointer raycasts pass through the floating icon to the
            // Warehouse and Delete targets beneath it.
            group.blocksRaycasts = false;
            image.sprite = Icon.overrideSprite;

            RectTransform objectRectTransform = Icon.GetComponent<RectTransform>();
            RectTransform rectTransform = IconObj.GetComponent<RectTransform>();
            // Sized from the sprite rect, which is its native pixel size rather than the 135-unit
            // display size set in Init.
            rectTransform.sizeDelta = Icon.sprite.rect.size;

            //设置初始坐标
            SetDraggedPosition(eventData);
        }
    }

    // 改变组件的位置
    private void DragIcon(PointerEventData eventData)
    {
        if (IconObj)
        {
            SetDraggedPosition(eventData);
        }


        // Hover feedback: the target under the pointer turns yellow and the other returns to
        // white; each Image component is fetched once and then cached.
        GameObject selectedObj = eventData.pointerCurrentRaycast.gameObject;
        if (selectedObj && selectedObj.name == "Warehouse")
        {
            if (!WarehouseImg)
            {
                WarehouseImg = selectedObj.GetComponent<Image>();
            }
            if (WarehouseImg)
            {
                WarehouseImg.color = Color.yellow;
            }
            if (DeleteImg)
            {
                DeleteImg.color = Color.white;
            }
        }
        else if(selectedObj && selectedObj.name == "Delete")
        {
            if (!DeleteImg)
            {
                DeleteImg = selectedObj.GetComponent<Image>();
            }
            if (DeleteImg)
            {
                DeleteImg.color = Color.yellow;
            }
            if (WarehouseImg)
            {
                WarehouseImg.color = Color.white;
            }
        }
        else
        {
            if (WarehouseImg)
            {
                WarehouseImg.color = Color.white;
            }
            if (DeleteImg)
            {
                DeleteImg.color = Color.white;
            }
        }


    }

    /// <summary>
    /// Opens the details panel for whichever context is live: the backpack's ItemTips child, else
    /// an already open ShopItemInfo, else an already open MoneyItemInfo.
    /// </summary>
    private void ShowTips()
    {
        GameManager.Instance.ClickButtonSFX();
        if (BackpackWindow != null)
        {

            var itemtips = BackpackWindow.GetGameObject("ItemTips").gameObject;
            itemtips.gameObject.SetActive(true);
            if (itemtips.activeSelf && ItemTips.Instance != null)
            {
                ItemTips.Instance.InitGoods(Item, BackpackWindow);
            }
        }
        else if (ShopItemInfo.Instance != null && ShopItemInfo.Instance.gameObject.activeSelf)
        {
            // The two flags passed are whether this cell belongs to a shop and whether the item's
            // diamond price is zero.
            ShopItemInfo.Instance.InitData(ItemTable, Item.goodsId, Item.goodsCount, ShopWindow != null ? true : false, ItemTable.m_BuyDiamond == 0 ? true : false);
        }
        else if (MoneyItemInfo.Instance != null && MoneyItemInfo.Instance.gameObject.activeSelf)
        {
            MoneyItemInfo.Instance.InitData(ItemTable, Item.goodsId, Item.goodsCount);
        }
    }

    private void SetDraggedPosition(PointerEventData eventData)
    {
        RectTransform rt;
        // The icon is positioned only while the pointer is over a UI element, whose RectTransform
        // supplies the plane for converting the screen point.
        if (eventData.pointerEnter != null && eventData.pointerEnter.transform as RectTransform != null)
        {
            rt = eventData.pointerEnter.transform as RectTransform;
        }
        else
        {
            return;
        }

        RectTransform rectTransform = IconObj.GetComponent<RectTransform>();
        Vector3 globalMousePos;
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rt, eventData.position, eventData.pressEventCamera, out globalMousePos))
        {
            // The icon is lifted 0.75 world units above the pointer position and takes the hovered
            // element's rotation.
            globalMousePos.y += 0.75f;
            rectTransform.position = globalMousePos;
            rectTransform.rotation = rt.rotation;
        }
    }

    /// <summary>
    /// Checks go itself first, then walks up its parents and returns the first T found; returns
    /// null when go is null or no ancestor has one.
    /// </summary>
    public T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null) return null;
        var comp = go.GetComponent<T>();

        if (comp != null)
            return comp;

        Transform t = go.transform.parent;
        while (t != null && comp == null)
        {
            comp = t.gameObject.GetComponent<T>();
            t = t.parent;
        }


        return comp;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        Utils.DownAnim(Icon.gameObject);
        Utils.UpAnim(Icon.gameObject);
        if (BackpackWindow != null)
        {
            if (BackpackWindow.CurGoodsItem != null)
            {
                BackpackWindow.CurGoodsItem.Choose.gameObject.SetActive(false);
            }
            BackpackWindow.CurGoodsItem = this;
            BackpackWindow.CurGoodsItem.Choose.gameObject.SetActive(true);
        }
        else if (ShopWindow != null)
        {
            // In the shop, a key present in ShopDic with value 0 blocks selection with a prompt
            // unless the item type is 402; keys absent from ShopDic pass through.
            if (GameManager.Instance.shopData.ShopDic.ContainsKey(ItemTable.m_key))
            {
                if(GameManager.Instance.shopData.ShopDic[ItemTable.m_key] == 0)
                {
                    if(ItemTable.m_ItemType != 402)
                    {
                        GlobalEvent.DispatchEvent(UIEventType.RefreshShopTips, GameManager.Instance.GetLanguageByString("Prompt_10004"));
                        return;
                    }

                }
            }

            if (ShopWindow.CurGoodsItem != null)
            {
                ShopWindow.CurGoodsItem.Choose.gameObject.SetActive(false);
            }
            ShopWindow.CurGoodsItem = this;
            ShopWindow.CurGoodsItem.Choose.gameObject.SetActive(true);
        }

        ShowTips();
        // While the tutorial is unfinished, a click at step Task00306, Task00308 or Task00508
        // advances the guide to the next step read from ListGuildGenerate.
        if (!GameManager.Instance.DeathRecordData.IsGuideOver)
        {
            FGuideData data = GameManager.Instance.GuideData.Task;
            if (data != null)
            {
                if (data.CurGuideID == "Task00306" || data.CurGuideID == "Task00308")
                {
                    ListGuildGenerate guildData = DataGenerateManager<ListGuildGenerate>.GetData(data.NextGuideID);
                    data.CurGuideID = guildData.m_key;
                    data.NextGuideID = guildData.m_NextID;
                    GameManager.Instance.GuideData.SetNewGuideData(data);
                }
                else if (data.CurGuideID == "Task00508")
                {
                    ListGuildGenerate guildData = DataGenerateManager<ListGuildGenerate>.GetData(data.NextGuideID);
                    data.CurGuideID = guildData.m_key;
                    data.NextGuideID = guildData.m_NextID;
                    GameManager.Instance.GuideData.SetNewGuideData(data);
                }
            }
        }
    }

    /// <summary>
    /// Hold timer: after 0.25 seconds a press still in Down becomes a drag; a release or a 60-unit
    /// move before then changes the state, so nothing is created.
    /// </summary>
    private IEnumerator YetCreate(PointerEventData eventData)
    {
        yield return new WaitForSeconds(0.25f);
        if (OptState == OptState.Down)
        {
            CreateIcon(eventData);
        }
    }

    /// <summary>
    /// Screen position of the press, used by the 60-unit check in OnDrag.
    /// </summary>
    private Vector2 startPos;
    public void OnPointerDown(PointerEventData eventData)
    {
        OptState = OptState.Down;
        startPos = eventData.position;
        Utils.DownAnim(Icon.gameObject);
        StartCoroutine(YetCreate(eventData));
    }

    /// <summary>
    /// Release cleanup for both clicks and drags: removes the floating icon, restores vertical
    /// scrolling and returns to None.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        if (IconObj)
        {
            Destroy(IconObj);
        }

        IconObj = null;
        Utils.UpAnim(Icon.gameObject);
        if (ScrollRect != null)
        {
            ScrollRect.vertical = true;
        }
        OptState = OptState.None;
        StopCoroutine(YetCreate(eventData));
    }
}
