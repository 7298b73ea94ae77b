/*
 * A UI cell that shows an item's icon and a count, and on a long press asks the owning
 * CookingWindow to show a tooltip for that item. Either SetValuer overload must run first, because
 * it stores the window and item table entry that the press handlers use later. Pressing sets a
 * Down flag and starts a 0.25 s coroutine. Releasing clears the flag and hides the tip, so a
 * release inside that delay means no tip is shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CookingInfo1 : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    [SerializeField]
    private Image Icon;
    [SerializeField]
    private Text Text;

    private ItemTableGenerate ItemTable;
    private OptState OptState;

    private CookingWindow CookingWindow;

    /// <summary>
    /// Shows "have / need" with the have count in red when short and in a light colour otherwise,
    /// and returns true only when haveNum &lt; needNum. For example, have 2 and need 5 renders a
    /// red "2 / 5" and returns true, while 5 of 5 returns false.
    /// </summary>
    public bool SetValuer(CookingWindow cooking, ItemTableGenerate item, Sprite icon, int haveNum, int needNum)
    {
        Icon.sprite = icon;
        ItemTable = item;
        CookingWindow = cooking;
        if (haveNum < needNum)
        {
            Text.text = string.Format("<color=#DC3300>{0}</color> <color=#464C15>/ {1}</color>", haveNum, needNum);
        }
        else
        {
            Text.text = string.Format("<color=#F2EEB4>{0}</color> <color=#464C15>/ {1}</color>", haveNum, needNum);
        }
        if (haveNum < needNum)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Count-only form that renders "x3" for num 3 and reports nothing back.
    /// </summary>
    public void SetValuer(CookingWindow cooking, ItemTableGenerate item, Sprite icon, int num)
    {
        Icon.sprite = icon;
        ItemTable = item;
        CookingWindow = cooking;
        Text.text = string.Format("x{0}", num);
    }

    #region 长按显示一些制作信息

    public void OnPointerDown(PointerEventData eventData)
    {
        OptState = OptState.Down;
        StartCoroutine(OnLongPress(eventData));
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        OptState = OptState.None;
         CookingWindow.HideTips();
    }

    public IEnumerator OnLongPress(PointerEventData eventData)
    {
        // The flag is read only after the delay, so a quick tap whose OnPointerUp resets OptState
        // to None never opens the tip.
        yield return new WaitForSeconds(0.25f);
        if (OptState == OptState.Down)
        {
            Vector3 outVer;
            Camera worldCamera = GameObject.Find("UICamera").GetComponent<Camera>();
            // Projects the current mouse position onto this cell's rect plane through the camera
            // named "UICamera". If the projection fails, no tip is shown.
            if (RectTransformUtility.ScreenPointToWorldPointInRectangle(transform as RectTransform,Input.mousePosition, worldCamera, out outVer))
            {
                CookingWindow.ShowTips(outVer, ItemTable);
            }
        }
    }

    #endregion
}
