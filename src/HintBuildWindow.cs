/*
 * Places a build hint bubble over a world object and shows either its click or its long-press
 * variant. When TipsObj is set, OnOpen and every Update project the object's position into the
 * space of TipsRect's parent, and b_mIsClick picks which CanvasGroup is visible. Without TipsObj
 * the window subscribes to CloseGameUI, which closes and destroys it; ExitAnim unsubscribes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HintBuildWindow : UIWindowBase
{
    [Header("Obj")]
    [SerializeField]
    private GameObject LongPressObj;
    [SerializeField]
    private GameObject ClickObj;
    
    [Header("RectTransform")]
    [SerializeField]
    private RectTransform TipsRect;
    [HideInInspector]
    public GameObject TipsObj;

    /// <summary>
    /// Read only in OnOpen, so it must be set before the window opens.
    /// </summary>
    [HideInInspector]
    public bool b_mIsClick = false;

    public override void OnOpen()
    {
        GetText("PaoPao").text = GameManager.Instance.GetLanguageByString("BuildIcon_10003");
        if (TipsObj)
        {
            Vector2 temp = Vector2.zero;
            // World to screen through the main camera, then screen to a local point of TipsRect's
            // parent through the UI camera; assigning the Vector2 result sets z of
            // anchoredPosition3D to 0.
            Vector2 position = Camera.main.WorldToScreenPoint(TipsObj.transform.position);
            RectTransformUtility.ScreenPointToLocalPointInRectangle(TipsRect.parent.GetComponent<RectTransform>(),
                position, GameManager.Instance.UICamera, out temp);
            TipsRect.anchoredPosition3D = temp;
            if (b_mIsClick)
            {
                ShowUI(ClickObj);
                HideUI(LongPressObj);
            }
            else
            {
                ShowUI(LongPressObj);
                HideUI(ClickObj);
            }
            
        }
        else
        {
            GlobalEvent.AddEvent(UIEventType.CloseGameUI, CloseGameUI);
        }
    }
    private void CloseGameUI(params object[] args)
    {
        UIManager.CloseUIWindow(this, true, delegate(UIWindowBase UI, object[] objs)
        {
            UIManager.DestroyUI(this);
        });
    }
    /// <summary>
    /// Toggles visibility through the CanvasGroup rather than SetActive, so the object stays
    /// active; hiding zeroes alpha and stops it taking clicks or raycasts. obj needs a CanvasGroup
    /// component.
    /// </summary>
    private void ShowUI(GameObject obj)
    {
        obj.GetComponent<CanvasGroup>().alpha = 1;
        obj.GetComponent<CanvasGroup>().interactable = true;
        obj.GetComponent<CanvasGroup>().blocksRaycasts = true;
    }
    private void HideUI(GameObject obj)
    {
        obj.GetComponent<CanvasGroup>().alpha = 0;
        obj.GetComponent<CanvasGroup>().interactable = false;
        obj.GetComponent<CanvasGroup>().blocksRaycasts = false;
    }

    private void Update()
    {
        if (TipsObj)
        {
            Vector2 temp = Vector2.zero;
            Vector2 position = Camera.main.WorldToScreenPoint(TipsObj.transform.position);
            RectTransformUtility.ScreenPointToLocalPointInRectangle(TipsRect.parent.GetComponent<RectTransform>(),
                position, GameManager.Instance.UICamera, out temp);
            TipsRect.anchoredPosition3D = temp;
            // Repositioned every frame so the bubble follows the object as it or the camera moves.
            TipsRect.gameObject.SetActive(true);
        }
    }
    #region 入场动画

    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, object[] objs)
    {
        StartCoroutine(BaseEnterAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }
    public override IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, object[] objs)
    {
        // Unsubscribes before closing so a later CloseGameUI event no longer reaches this window.
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
        StartCoroutine(BaseExitAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }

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

    #endregion
}
