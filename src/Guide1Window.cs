/*
 * Shows a guide panel that closes and destroys itself on the Close button or on a CloseGameUI
 * broadcast.
 */
using UnityEngine;
using UnityEngine.UI;

public class Guide1Window : UIWindowBase {
    
    public Text Text;

    public override void OnOpen()
    {
        
        AddOnClickListener("Close", OnCloseClick);
        // Registered on open and removed in ExitAnim, so the listener is dropped when the window
        // exits.
        GlobalEvent.AddEvent(UIEventType.CloseGameUI, CloseGameUI);
    }

    private void CloseGameUI(params object[] args)
    {
        UIManager.CloseUIWindow(this, true, (UI, objs) => { UIManager.DestroyUI(this); });
    }

    private void OnCloseClick(InputUIOnClickEvent e)
    {
        UIManager.CloseUIWindow(this, true, (UI, objs) => { UIManager.DestroyUI(this); });
    }

    public override System.Collections.IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, object[] objs)
    {
        StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }

    public override System.Collections.IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, object[] objs)
    {
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
        StartCoroutine(base.ExitAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }
}
