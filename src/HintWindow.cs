/*
 * Shows a hint that fades in and out and closes either on a timer or on an event. With IsOK set,
 * it shows the localized text whose id comes from ListGuide and closes itself after
 * ListGuide.m_WaitingTime seconds; otherwise it stays until CloseGameUI fires. Both close paths
 * unsubscribe, close with the animation and destroy the window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HintWindow : UIWindowBase
{
    public ListGuildGenerate ListGuide;
    /// <summary>
    /// Read only in OnOpen, so it and ListGuide must be set before the window opens.
    /// </summary>
    public bool IsOK;
    public override void OnOpen()
    {
        if (IsOK)
        {
            GetText("HintText").text = GameManager.Instance.GetLanguageByString(ListGuide.m_TCId);
            // Invoke finds the method by its name string, so renaming CloseHint stops the timer
            // from reaching it without any error.
            Invoke("CloseHint", ListGuide.m_WaitingTime);
            
        }
        else
        {
            GlobalEvent.AddEvent(UIEventType.CloseGameUI, CloseGameUI);
        }
    }
    private void CloseGameUI(params object[] args)
    {
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
        UIManager.CloseUIWindow(this, true, delegate(UIWindowBase UI, object[] objs)
        {
            UIManager.DestroyUI(this);
        });
    }

    public void CloseHint()
    {
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
        UIManager.CloseUIWindow(this, true, delegate (UIWindowBase UI, object[] objs)
        {
            UIManager.DestroyUI(this);
        });
    }
    #region 入场动画

    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, object[] objs)
    {
        // Fades alpha from 0 to 1 over 0.5 seconds and only then starts the base enter animation.
        AnimSystem.UguiAlpha(gameObject, 0f, 1f, 0.5f, 0f, InterpType.Default, true, false, RepeatType.Once, -1, (obj) =>
        {
            StartCoroutine(BaseEnterAnim(animComplete, callBack, objs));
        });
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// 出场动画
    /// </summary>
    public override IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, object[] objs)
    {
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
        // Fades to 0 over 0.5 seconds with no explicit start value, then runs the base exit
        // animation.
        AnimSystem.UguiAlpha(gameObject, null, 0f, 0.5f, 0f, InterpType.Default, true, false, RepeatType.Once, -1, (obj) =>
        {
            StartCoroutine(BaseExitAnim(animComplete, callBack, objs));
        });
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
