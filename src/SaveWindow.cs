/*
 * Shows a saving screen. OnOpen clears Begin, forces a garbage collection and starts an animation
 * that fills the progress bar through SetAmount; the animation's callback closes and destroys the
 * window. SaveData is called last, and ExitAnim sets Begin back to true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
public class SaveWindow : UIWindowBase
{
    public override void OnOpen()
    {
        GetText("Percent").text = GameManager.Instance.GetLanguageByString("Save_10001");
        GameManager.Instance.Begin = false;
        GC.Collect();
        AnimSystem.CustomMethodToFloat(SetAmount,0f,1f,2f,0,InterpType.Default, false, RepeatType.Once, -1, (object[] obj) => {
            UIManager.CloseUIWindow(this, true, (UI, objs) =>
            {
                UIManager.DestroyUI(this);
            });
        });
        // Only the animation drives the bar. SaveData runs after the animation has started and
        // does not feed its progress.
        GameManager.Instance.SaveData();
    }
    //加载进度条
    void SetAmount(float var)
    {
        GetImage("ProgressBar").fillAmount = var;
    }
    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        StartCoroutine(base.EnterAnim(animComplete, callBack, objs));

        yield return new WaitForEndOfFrame();
    }

    public override IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        GameManager.Instance.Begin = true;
        StartCoroutine(base.ExitAnim(animComplete, callBack, objs));

        yield return new WaitForEndOfFrame();

    }
}
