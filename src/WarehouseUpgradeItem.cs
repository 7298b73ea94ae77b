/*
 * Draws one required material in the warehouse upgrade list and passes pointer input on. A press
 * held for 0.25 seconds shows the item's tip through the owning window. Drags are forwarded to the
 * parent ScrollRect, so the list still scrolls when a drag starts on an item. OptState links the
 * two paths: lifting the pointer or starting a drag changes it, and the delayed long-press check
 * then shows no tip.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class WarehouseUpgradeItem : MonoBehaviour,IBeginDragHandler, IDragHandler, IEndDragHandler,IPointerDownHandler, IPointerUpHandler
{
    [Header("UI")] 
    [SerializeField] private Image Icon;
    [SerializeField] private Text Text;

    private ItemTableGenerate ItemTable;
    private WarehouseUpgradeWindow WarehouseUpgradeWindow;
    private ScrollRect ParentScroll;
    private OptState OptState;

    /// <summary>
    /// Returns whether the player has enough. For example, 3 of 5 shows the held count in red and
    /// returns false, while 5 of 5 shows it in green and returns true.
    /// </summary>
    public bool Info(ScrollRect parentScroll, ItemTableGenerate itemTable, WarehouseUpgradeWindow warehouseUpgradeWindow, Sprite sprite, int haveNum, int needNum)
    {
        ParentScroll = parentScroll;
        ItemTable = itemTable;  
        WarehouseUpgradeWindow = warehouseUpgradeWindow;
        Icon.sprite = sprite;
        if (haveNum >= needNum)
        {
            Text.text = $"<color=#677120>{haveNum}</color>/{needNum}";
            return true;
        }

        Text.text = $"<color=#DF5134>{haveNum}</color>/{needNum}";
        return false;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        OptState = OptState.Down;
        // Starts the delayed check; it acts only if the state is still Down after the wait.
        StartCoroutine(OnLongPress(eventData));

    }

    public void OnPointerUp(PointerEventData eventData)
    {
        OptState = OptState.None;
        WarehouseUpgradeWindow.HideTips();
    }

    // 处理长按事件
    public System.Collections.IEnumerator OnLongPress(PointerEventData eventData)
    {  
        // 等待0.25秒
        yield return new WaitForSeconds(0.25f);
        if (OptState == OptState.Down)
        {
            Vector3 screenPos;
            // Looks the camera up by object name on each long press and converts the current mouse
            // position to a world point on this item.
            Camera myCam = GameObject.Find("UICamera").GetComponent<Camera>();
            if (RectTransformUtility.ScreenPointToWorldPointInRectangle(transform as RectTransform, Input.mousePosition, myCam, out screenPos))
            {
                WarehouseUpgradeWindow.ShowTips(screenPos, ItemTable);
            }
        }
     
    }

    public void OnBeginDrag(PointerEventData eventData)
    {    
        WarehouseUpgradeWindow.HideTips();
        // Sets Drag after forwarding, so a pending long press finds a state other than Down and
        // shows no tip.
        ParentScroll.OnBeginDrag(eventData);
        OptState = OptState.Drag;
    }

    public void OnDrag(PointerEventData eventData)
    {       
        ParentScroll.OnDrag(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        ParentScroll.OnEndDrag(eventData);
    }
}
