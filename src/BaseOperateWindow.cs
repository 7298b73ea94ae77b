/*
 * Shows a static picture window. On open it wires the Close button, picks a sprite by the stored
 * language and asks the SDK object to load a native ad. Closing advances the guide and destroys
 * the window once closing finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BaseOperateWindow : UIWindowBase
{
    public override void OnOpen()
    {
        AddOnClickListener("Close", OnCloseClick);
        // LanguageType 0, 1 or 2 picks one of three sprites. Any other value leaves the image's
        // current sprite in place.
        if(PlayerPrefs.GetInt("LanguageType")==0)
        {
            GetImage("IMG").sprite = ResourceManager.Load<Sprite>("CZJS0_0");
        }
        else if (PlayerPrefs.GetInt("LanguageType") == 1)
        {
            GetImage("IMG").sprite = ResourceManager.Load<Sprite>("CZJS0_1");
        }
        else if (PlayerPrefs.GetInt("LanguageType") == 2)
        {
            GetImage("IMG").sprite = ResourceManager.Load<Sprite>("CZJS0_2");
        }
        GameManager.Instance.VivoSDK.VivoNativeLoadAd();
    }
    private void OnCloseClick(InputUIOnClickEvent e)
    {
        GameManager.Instance.GuideData.SetNewGuideData(new FGuideData() { CurGuideID = "Task10101", NextGuideID = "Task10102", });
        // Destroying inside the close callback means the window is removed only after the close
        // has completed.
        UIManager.CloseUIWindow(this, true, (l_uiElemengt, objs) =>
        {
            UIManager.DestroyUI(this);
        });

    }

    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        // The base animation runs as its own coroutine, so this one ends after one frame and does
        // not wait for it.
        this.StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }

    public override IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        this.StartCoroutine(base.ExitAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }
}
