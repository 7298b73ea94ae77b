/*
 * Fills one required-item cell in the upgrade window and handles touches on it. Info must run
 * first, because it supplies the parent window and ScrollRect that the pointer handlers use. It
 * also reports whether the player holds enough of the item. A press starts a 0.25 s coroutine, and
 * the tooltip is shown only if OptState is still Down when the wait ends. Releasing sets OptState
 * to None, and dragging sets it to Drag, so either one cancels the tooltip. Drag events are passed
 * on to the parent ScrollRect so the list still scrolls from a drag that starts on the item.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 升级物品界面
/// </summary>
public class BuildUpgradeItem : MonoBehaviour,
    IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler
{
    [Header("UI")]
    /// <summary>
    /// 图片
    /// </summary>
    [SerializeField] Image Icon;

    /// <summary>
    /// 文本
    /// </summary>
    [SerializeField] Text Text;

    /// <summary>
    /// 物品表数据
    /// </summary>
    private ItemTableGenerate ItemTable;

    /// <summary>
    /// 父级界面
    /// </summary>
    private BuildUpgradeWindow BuildUpgradeWindow;

    /// <summary>
    /// 父节点滑动组件
    /// </summary>
    private ScrollRect ParentScroll;

    /// <summary>
    /// 操作状态
    /// </summary>
    private OptState OptState;

    /// <summary>
    /// 由父界面提供数据来初始化该预制体
    /// </summary>
    /// <param name="itemTable">物品数据</param>
    /// <param name="buildUpgradeWindow">父界面UI</param>
    public bool Info(ScrollRect parentScroll, ItemTableGenerate itemTable, 
        BuildUpgradeWindow buildUpgradeWindow, Sprite sprite, int haveNum, int needNum)
    {
        ParentScroll = parentScroll;
        ItemTable = itemTable;
        BuildUpgradeWindow = buildUpgradeWindow;
        Icon.sprite = sprite;
        // The have count is wrapped in a rich-text colour tag, with one colour when the stock is
        // enough and another when it is short. Example: haveNum 3 and needNum 5 give the short
        // colour on "3/5" and return false.
        if (haveNum >= needNum)
        {
            Text.text = string.Format("<color=#677120>{0}</color>/{1}", haveNum, needNum);
            return true;
        }
        else
        {
            Text.text = string.Format("<color=#DF5134>{0}</color>/{1}", haveNum, needNum);
            return false;
        }
    }

    /// <summary>
    /// 按下鼠标时
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerDown(PointerEventData eventData)
    {
        
        OptState = OptState.Down;
        // A new coroutine starts on each press. Whether it shows the tooltip depends only on
        // OptState when the delay ends.
        StartCoroutine(OnLongPress(eventData));
    }

    /// <summary>
    /// 松开鼠标时
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerUp(PointerEventData eventData)
    {
        OptState = OptState.None;
        // Hides the tooltip whether or not it was shown.
        BuildUpgradeWindow.HideTips();
    }

    // 长按的协程方法
    public IEnumerator OnLongPress(PointerEventData eventData)
    {
        yield return new WaitForSeconds(0.25f);

        // 无拖放
        if (OptState == OptState.Down)
        {
            Vector3 pos;
            // The camera is looked up by object name on every long press.
            Camera parentCamera = GameObject.Find("UICamera").GetComponent<Camera>();

            // Uses Input.mousePosition, not the event position, and places it on the plane of this
            // item's rect. The tooltip appears only when that conversion succeeds.
            if (RectTransformUtility.ScreenPointToWorldPointInRectangle(transform as RectTransform,
                Input.mousePosition, parentCamera, out pos))
            {
                BuildUpgradeWindow.ShowTips(pos, ItemTable);
            }
        }
    }

    /// <summary>
    /// 开始拖放时
    /// </summary>
    /// <param name="eventData"></param>
    public void OnBeginDrag(PointerEventData eventData)
    {
        BuildUpgradeWindow.HideTips();
        // This item handles drag events itself, so the parent ScrollRect would not get them.
        // Forwarding them keeps the list scrollable.
        ParentScroll.OnBeginDrag(eventData);
        // Setting Drag cancels a long press that is still waiting.
        OptState = OptState.Drag;
    }

    /// <summary>
    /// 拖放中时
    /// </summary>
    /// <param name="eventData"></param>
    public void OnDrag(PointerEventData eventData)
    {
        ParentScroll.OnDrag(eventData);
    }

    /// <summary>
    /// 结束拖放时
    /// </summary>
    /// <param name="eventData"></param>
    public void OnEndDrag(PointerEventData eventData)
    {
        // Ends the ScrollRect drag. OptState stays Drag until the next press or release.
        ParentScroll.OnEndDrag(eventData);
    }
}
