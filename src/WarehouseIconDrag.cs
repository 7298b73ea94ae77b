/*
 * Drives one warehouse grid cell. Init fills in the icon, the count and an optional box countdown,
 * and pointer events then decide between a tap, a scroll of the surrounding ScrollRect, and a drag
 * of a floating copy of the icon. A press sets OptState to Down and starts a 0.25 second
 * coroutine. Releasing before that counts as a tap that selects this cell in WarehouseWindow,
 * moving more than 60 pixels hands the gesture to the ScrollRect, and holding past the delay
 * creates the floating icon and switches to Drag. While dragging, the object under the pointer is
 * tracked and tinted if it is named Backpack or Delete, and on release the window shows its prompt
 * with IsToBackpack set to match. Selection is shared through WarehouseWindow.CurrIconDrag, whose
 * BG highlight is turned off before this cell's is turned on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class WarehouseIconDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Selection highlight. Selecting any cell hides the highlight of the cell held in
    /// WarehouseWindow.CurrIconDrag before showing its own.
    /// </summary>
    public GameObject BG;

    public Image Icon;

    public Text Num;

    /// <summary>
    /// 物品信息
    /// </summary>
    public ItemTableGenerate ItemInfo;

    /// <summary>
    /// 物品ID
    /// </summary>
    public string id;

    /// <summary>
    /// 仓库组件
    /// </summary>
    private ScrollRect ScrollRect;

    /// <summary>
    /// Owning window. It is given this cell's Index and id on selection, and its IsToBackpack flag
    /// is set after a drop.
    /// </summary>
    private WarehouseWindow WarehouseWindow;

    /// <summary>
    /// 脚本的位置序号：用来选中操作查询
    /// </summary>
    public int Index;

    /// <summary>
    /// 操作状态
    /// </summary>
    private OptState OptState;

    /// <summary>
    /// Screen position of the press. OnDrag compares it with the current position to detect a
    /// scroll gesture longer than 60 pixels.
    /// </summary>
    private Vector2 startPos;

    /// <summary>
    /// BOX唯一ID
    /// </summary>
    private string UUid;
    /// <summary>
    /// 显示时间text
    /// </summary>
    public Text timeText;

    /// <summary>
    /// Floating copy of the icon that CreateIcon places under the nearest Canvas. It is destroyed
    /// and cleared on every pointer up.
    /// </summary>
    private GameObject IconObj;

    /// <summary>
    /// Object last hit by the pointer raycast during a drag. OnPointerUp uses its name to choose
    /// the drop action.
    /// </summary>
    private GameObject obj;
    /// <summary>
    /// 背包图标
    /// </summary>
    private Image BackpackImg;
    /// <summary>
    /// 删除图标
    /// </summary>
    private Image DeleteImg;

    /// <summary>
    /// 长按协程
    /// </summary>
    private Coroutine longPressCoroutine;

    /// <summary>
    /// 初始化信息
    /// </summary>
    /// <param name="sprite"></param>
    /// <param name="num"></param>
    /// <param name="itemInfo"></param>
    /// <param name="scrollRect"></param>
    public void Init(WarehouseWindow warehouseWindow,Sprite sprite, string num,ItemTableGenerate itemInfo, ScrollRect scrollRect, string UUID = null)
    {
        // ItemInfo must be assigned before isBox is called below, because isBox reads it.
        ItemInfo = itemInfo;
        this.WarehouseWindow = warehouseWindow;
        Icon.sprite = sprite;
        ScrollRect = scrollRect;
        UUid = UUID;
        // The countdown shows only for boxes whose remaining time from boxData is positive.
        // Otherwise the text is hidden by zero scale, not deactivated.
        if (isBox() && GameManager.Instance.boxData.getBoxTime(UUID) > 0)
        {
            timeText.transform.localScale = Vector3.one;
            StartCoroutine("TimeGo");
        }
        else
        {
            timeText.transform.localScale = Vector3.zero;
        }
        // Item types 3 and 4 always display a count of 1, whatever num holds.
        if (itemInfo.m_Type == 3|| itemInfo.m_Type == 4)
        {
            Num.text = "1";
        }
        else
        {
            Num.text = num;
        }
    }
    /// <summary>
    /// 判断是否是BOX
    /// </summary>
    public bool isBox()
    {
        bool ret = false;
        // Item types 98, 99 and 100 are treated as boxes that carry a timer.
        if (ItemInfo.m_ItemType == 98 || ItemInfo.m_ItemType == 99 || ItemInfo.m_ItemType == 100)
        {
            ret = true;
        }
        return ret;
    }
    
    IEnumerator TimeGo()
    {
        // Refreshes after each yielded delay for as long as the window is active. Once the window
        // is inactive the loop ends and the countdown text is hidden.
        while (WarehouseWindow.gameObject.activeSelf)
        {
            yield return GameManager.Instance.delay;
            int time = GameManager.Instance.boxData.getBoxTime(UUid);
            if (time > 0)
            {
                // Splits seconds into hours, minutes and seconds: 3725 gives 1, 2 and 5, shown as
                // 01:02:05. When the time reaches 0 the text keeps its last value.
                int hour = time / 3600;
                int min = (time % 3600) / 60;
                int sec = time % 60;
                timeText.text = string.Format("{0:D2}:{1:D2}:{2:D2}", hour, min, sec);
            }
            
        }

        timeText.transform.localScale = Vector3.zero;
        StopCoroutine("TimeGo");
    }

    public void DownAnim()
    {
        // Scales the icon from its current scale down to 0.9 over 0.25, so a press during an
        // animation starts where the animation stopped. UpAnim returns it to 1.
        AnimSystem.Scale(Icon.gameObject, Icon.transform.localScale, Vector3.one * 0.9f, 0.25f);
    }

    public void UpAnim()
    {
        AnimSystem.Scale(Icon.gameObject, Icon.transform.localScale, Vector3.one, 0.25f);
    }

    #region 事件处理
    public void OnPointerDown(PointerEventData eventData)
    {
        startPos = eventData.position;
        OptState = OptState.Down;
        DownAnim();
        // Any earlier long-press coroutine is cancelled, so only one timer runs per press.
        StopLongPress();
        longPressCoroutine = StartCoroutine(OnLongPress(eventData));
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // 如果当前操作是按下
        if (this.OptState == OptState.Down)
        {
            // A release still in Down state, with no long press and no scroll, is a tap. The
            // previously selected cell loses its highlight and this cell becomes the window's
            // selection before OnClickItem runs.
            if (WarehouseWindow.CurrIconDrag)
            {
                WarehouseWindow.CurrIconDrag.BG.SetActive(false);
            }
            BG.SetActive(true);
            WarehouseWindow.CurrIconDrag = this;
            WarehouseWindow.Index = Index;
            WarehouseWindow.itemID = id;
            WarehouseWindow.OnClickItem();
        }
        //  否则如果当前操作是拖拽 判断是否落在背包(判断名字)
        else if (this.OptState == OptState.Drag)
        {
            //放背包移除操作
            if (obj && obj.name == "Backpack")
            {
                //仓库物品存入背包提示
                WarehouseWindow.ShowTips();
                // The flag tells the window which action the shared prompt is for: true for moving
                // the item to the backpack, false in the Delete branch for destroying it.
                WarehouseWindow.IsToBackpack= true;
            }
            // 如果落在删除按钮上就是删除
            else if (obj && obj.name == "Delete")
            {
                //仓库物品销毁提示
                WarehouseWindow.ShowTips();
                WarehouseWindow.IsToBackpack = false;
       
            }
            
        }
        // The cleanup below runs on every release whatever the state: the floating icon is
        // removed, vertical scrolling comes back, drop-target tints reset to white and the
        // long-press timer stops.
        UpAnim();
        //销毁【拖拽物体】并归零【拖拽物体】
        if (IconObj)
        {
            Destroy(IconObj);
        }
        IconObj = null;

        // Restores the vertical scrolling that OnDrag switched off while the icon was dragged.
        ScrollRect.vertical = true;
        // 重置操作状态
        OptState = OptState.None;
        if (BackpackImg)
        {
            BackpackImg.color = Color.white;
        }
        if (DeleteImg)
        {
            DeleteImg.color = Color.white;
        }
        StopLongPress();
    }

    private void StopLongPress()
    {
        if (longPressCoroutine != null)
        {
            StopCoroutine(longPressCoroutine);
            longPressCoroutine = null;
        }
    }

    //长按处理
    public IEnumerator OnLongPress(PointerEventData eventData)
    {
        // 如果按着没有松手，那么就出现【拖拽物体】 【拖拽or点击】  但不是很坚定
        //【拖拽实】没有松开而且没有不坚定 显示 （这里是在按下时）
        //  【拖拽实】松开 不显示 （这里是在松开时） 操作处理交给松开
        yield return new WaitForSeconds(0.25f);
        // If the pointer was released or moved away during the 0.25 second wait, OptState is no
        // longer Down and no drag begins.
        if (this.OptState == OptState.Down)
        {
            CreateIcon(eventData);
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Begin and end drag are forwarded to the ScrollRect in every state. Only OnDrag decides
        // whether the movement itself scrolls the list.
        ScrollRect.OnBeginDrag(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        ScrollRect.OnEndDrag(eventData);
    }

    /// <summary>
    /// 拖拽事件 就是拖拽容器移动
    /// </summary>
    /// <param name="eventData"></param>
    public void OnDrag(PointerEventData eventData)
    {
        // 如果是按下状态下的滑动
        if(this.OptState == OptState.Down)
        {
            // Moving more than 60 screen pixels before the long press fires cancels it and sets
            // None, so later drag events scroll the list. For example, a press at (100,100)
            // dragged to (100,170) gives 70, which is over 60.
            if ((startPos - eventData.position).magnitude > 60)
            {
                StopLongPress();
                this.OptState = OptState.None;
            }
        }
        // 如果是拖拽状态
        else if(this.OptState == OptState.Drag)
        {
            DragIcon(eventData);
            // Vertical scrolling is switched off while the icon is dragged so the list stays
            // still. OnPointerUp switches it back on.
            if (ScrollRect.vertical)
            {
                ScrollRect.vertical = false;
            }
        }
        else
        {
            // In None state the movement goes to the ScrollRect and scrolls the list.
            ScrollRect.OnDrag(eventData);
        }
    }
    #endregion

    #region 拖拽处理
    private void CreateIcon(PointerEventData eventData)
    {
        // Drag is set before the Canvas lookup, so with no Canvas the gesture still counts as a
        // drag but has no floating icon. DragIcon and OnPointerUp check IconObj for that case.
        this.OptState = OptState.Drag;
        Canvas canvas = FindInParents<Canvas>(gameObject);

        if (canvas == null)
            return;

        IconObj = new GameObject("icon");
        IconObj.transform.SetParent(canvas.transform, false);
        // Making it the last sibling draws it above the canvas's other children.
        IconObj.transform.SetAsLastSibling();

        var image = IconObj.AddComponent<Image>();
        CanvasGroup canvasGroup = IconObj.AddComponent<CanvasGroup>();
        // Because it does not block raycasts, pointerCurrentRaycast sees the Backpack or Delete
        // object under the floating icon rather than the icon itself.
        canvasGroup.blocksRaycasts = false;

        image.sprite = Icon.overrideSprite;

        var rt = Icon.GetComponent<RectTransform>();
        // The size comes from the source sprite's rect in pixels, not from the cell's own
        // RectTransform.
        IconObj.GetComponent<RectTransform>().sizeDelta = Icon.sprite.rect.size;

        // Starting a drag also selects this cell, as a tap does, but calls UpdateInfo instead of
        // OnClickItem.
        if (WarehouseWindow.CurrIconDrag)
        {
            WarehouseWindow.CurrIconDrag.BG.SetActive(false);
        }
        BG.SetActive(true);
        WarehouseWindow.CurrIconDrag = this;
        WarehouseWindow.Index = Index;
        WarehouseWindow.itemID = id;
        WarehouseWindow.UpdateInfo();
        // 设置拖拽增幅的位置
        SetDraggedPosition(eventData);
    }

    private void DragIcon(PointerEventData eventData)
    {
        if (IconObj)
        {
            SetDraggedPosition(eventData);
        }

        // The drop target is read again on every drag event. Image components are cached on first
        // hit, the hovered target turns yellow and the other goes back to white.
        obj = eventData.pointerCurrentRaycast.gameObject;
        if (obj && obj.name == "Backpack")
        {
            if (!BackpackImg)
            {
                BackpackImg = obj.GetComponent<Image>();
            }
            if (BackpackImg)
            {
                BackpackImg.color = Color.yellow;
            }
            if (DeleteImg)
            {
                DeleteImg.color = Color.white;
            }
        }
        else if (obj && obj.name == "Delete")
        {
            if (!DeleteImg)
            {
                DeleteImg = obj.GetComponent<Image>();
            }
            if (DeleteImg)
            {
                DeleteImg.color = Color.yellow;
            }
            if (BackpackImg)
            {
                BackpackImg.color = Color.white;
            }
        }
        else
        {
            if (BackpackImg)
            {
                BackpackImg.color = Color.white;
            }
            if (DeleteImg)
            {
                DeleteImg.color = Color.white;
            }
        }
    }

    private void SetDraggedPosition(PointerEventData eventData)
    {
        // The icon is placed relative to the RectTransform under the pointer. If there is none, or
        // it is not a RectTransform, the icon stays where it was.
        if (eventData.pointerEnter == null)
            return;

        RectTransform rt2 = eventData.pointerEnter.transform as RectTransform; 
        if (rt2 == null)
            return;

        RectTransform reff = IconObj.GetComponent<RectTransform>();

        Vector3 globalMousePos;
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rt2, eventData.position, eventData.pressEventCamera, out globalMousePos))
        {
            // Lifts the icon 0.75 world units above the pointer point.
            globalMousePos.y += 0.75f;
            reff.position = globalMousePos;
            reff.rotation = rt2.rotation;
        }
    }
    #endregion

    #region 其他方法
    /// <summary>
    /// 查找父对象的第一个T组件
    /// </summary>
    /// <typeparam name="T">组件的类型，子类</typeparam>
    /// <param name="go">查找的对象</param>
    /// <returns></returns>
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        // Checks go itself first, then walks up the parents until a component turns up. Returns
        // null when no ancestor has one.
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
    #endregion
}
