/*
 * Shows a localized warning popup that closes and destroys itself either when Ok is pressed or
 * when the global CloseGameUI event fires.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class WarningWindow : UIWindowBase
{
    public Text Content;

    public override void OnOpen()
    {
        AddOnClickListener("Ok", (e) =>
        {
            UIManager.CloseUIWindow(this, true, (UI, objs) =>
            {
                UIManager.DestroyUI(this);
                // Only the Ok path plays the close sound; the CloseGameUI path closes silently.
                GameManager.Instance.CloseWindowSFX();
            });

        });

        GlobalEvent.AddEvent(UIEventType.CloseGameUI, CloseGameUI);

        //根据代码取出该文本
        GetText("Title").text = GameManager.Instance.GetLanguageByString("Warning_10001");
        GetText("OkText").text = GameManager.Instance.GetLanguageByString("Warning_10002");
    }

    private void CloseGameUI(params object[] args)
    {
        UIManager.CloseUIWindow(this, true, (UI, objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }

    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        // The base animation runs as its own coroutine; this one only waits for the end of the
        // frame.
        StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }

    public override IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        // Unsubscribes before the exit animation so the handler added in OnOpen does not fire on a
        // closing window.
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
        StartCoroutine(base.ExitAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }
}
