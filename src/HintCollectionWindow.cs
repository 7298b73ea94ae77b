/*
 * Keeps a collection hint anchored over a world object or, when there is none, waits for the
 * CloseGameUI event to close itself. OnOpen and Update share the same projection from world
 * position into the space of TipsRect's parent, and only Update activates TipsRect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HintCollectionWindow : UIWindowBase
{
    public GameObject TipsObj;
    public RectTransform TipsRect;
    public override void OnOpen()
    {
        if (TipsObj)
        {
            Vector2 temp = Vector2.zero;
            Vector2 position = Camera.main.WorldToScreenPoint(TipsObj.transform.position);
            RectTransformUtility.ScreenPointToLocalPointInRectangle(TipsRect.parent.GetComponent<RectTransform>(),
                position, GameManager.Instance.UICamera, out temp);
            TipsRect.anchoredPosition3D = temp;
            
        }
        else
        {
            GlobalEvent.AddEvent(UIEventType.CloseGameUI, CloseGameUI);
        }
    }
    private void CloseGameUI(params object[] args)
    {
        // Unsubscribes before closing by window type, and passes no completion callback.
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
        UIManager.CloseUIWindow<HintCollectionWindow>(true, null);
    }
    private void Update()
    {
        if (TipsObj)
        {
            // Same projection as OnOpen: screen point from the main camera, local point from the
            // UI camera, z set to 0.
            Vector2 temp = Vector2.zero;
            Vector2 position = Camera.main.WorldToScreenPoint(TipsObj.transform.position);
            RectTransformUtility.ScreenPointToLocalPointInRectangle(TipsRect.parent.GetComponent<RectTransform>(),
                position, GameManager.Instance.UICamera, out temp);
            TipsRect.anchoredPosition3D = temp;
            TipsRect.gameObject.SetActive(true);
        }
    }
    #region 入场动画

    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, object[] objs)
    {
        StartCoroutine(BaseEnterAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// 出场动画
    /// </summary>
    public override IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, object[] objs)
    {
        // Also unsubscribes here, covering closes that don't come through CloseGameUI.
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
        StartCoroutine(BaseExitAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }

    #endregion

    #region 协程调用

    private IEnumerator BaseEnterAnim(UIAnimCallBack l_animComplete, UICallBack l_callBack, object[] objs)
    {
        return base.EnterAnim(l_animComplete, l_callBack, objs);
    }

    private IEnumerator BaseExitAnim(UIAnimCallBack l_animComplete, UICallBack l_callBack, object[] objs)
    {
        return base.ExitAnim(l_animComplete, l_callBack, objs);
    }

    #endregion
}
