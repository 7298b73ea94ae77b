/*
 * Shows a map window whose only control is Close. Closing plays a sound, dispatches the global
 * CloseMapBtn event, then closes and destroys the window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MinMapWindow : UIWindowBase
{
    public override void OnOpen()
    {
        InitEvent();
    }

    private void InitEvent()
    {
        AddOnClickListener("Close", OnCloseClick);
    }

    private void OnCloseClick(InputUIOnClickEvent e)
    {
        GameManager.Instance.CloseWindowSFX();
        GlobalEvent.DispatchEvent(UIEventType.CloseMapBtn);
        UIManager.CloseUIWindow(this, true, (UI, objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }

    public override void OnRefresh()
    {
        
    }

    /// <summary>
    /// Starts the base animation as its own coroutine, so this coroutine ends after one frame
    /// without waiting for that animation; ExitAnim does the same.
    /// </summary>
    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, object[] objs)
    {
        StartCoroutine(base.EnterAnim(animComplete, callBack, objs));

        yield return new WaitForEndOfFrame();
    }

    public override IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, object[] objs)
    {
        StartCoroutine(base.ExitAnim(animComplete, callBack, objs));

        yield return new WaitForEndOfFrame();
    }
}
