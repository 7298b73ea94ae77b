/*
 * Asks whether to continue the tutorial guide, with play paused through Begin and joystick input
 * cleared while it is open. Continuing restarts the guide at Task00101 and hides the main window's
 * Quit and ad reward buttons. Closing marks the guide over, opens BaseOperateWindow, and shows the
 * world objects and those buttons again. Each path sets Begin back to true before closing.
 */
using System.Collections;
using UnityEngine;

public class ContinueGuideWindow : UIWindowBase
{
    public ComicInsetWindow ComicInsetWindow;

    public override void OnOpen()
    {
        GameManager.Instance.ClickButtonSFX();
        GameManager.Instance.Begin = false;
        // Unity's object test skips this when there is no joystick or it has been destroyed;
        // clearing the touch and drag flags stops a held stick from carrying on.
        if (GameManager.Instance.Joystick)
        {
            GameManager.Instance.Joystick.isTouch = false;
            GameManager.Instance.Joystick.isOnDrag = false;
        }
        InitEvent();
        Translate();
    }

    private void Translate()
    {
        GetText("Text").text = GameManager.Instance.GetLanguageByString("ContinueGuide_10001");
        GetText("ContinueGuideText").text = GameManager.Instance.GetLanguageByString("ContinueGuide_10002");
        GetText("CloseGuideText").text = GameManager.Instance.GetLanguageByString("ContinueGuide_10003");
    }
    #region 初始化
    /// <summary>
    /// 初始化事件
    /// </summary>
    private void InitEvent()
    {
        AddOnClickListener("ContinueGuide", OnContinueGuideClick);
        AddOnClickListener("CloseGuide", OnCloseGuideClick);
        GlobalEvent.AddEvent(UIEventType.CloseGameUI, CloseGameUI);
    }

    private void CloseGameUI(params object[] args)
    {
        // Begin is reset here too, because closing through the global event skips both buttons.
        GameManager.Instance.Begin = true;
        UIManager.CloseUIWindow(this, true,
            (UI, objs) =>
            {
                UIManager.DestroyUI(this); ;
            });
    }
    #endregion

    #region 事件点击
    private void OnContinueGuideClick(InputUIOnClickEvent e)
    {
        GameManager.Instance.Begin = true;
        GameManager.Instance.CloseWindowSFX();
        GameManager.Instance.GuideData.SetNewGuideData(new FGuideData()
        {
            CurGuideID = "Task00101",
            NextGuideID = "Task00102"
        });
        // The main window may not exist, so its buttons are changed only when it does.
        if (GameManager.Instance.MainUiWindow)
        {
            GameManager.Instance.MainUiWindow.GetGameObject("Quit").SetActive(false);
            GameManager.Instance.MainUiWindow.GetGameObject("AdVideoAwardBtn").SetActive(false);
        }
        GameManager.Instance.VivoSDK.VivoNativeLoadAd();
        UIManager.CloseUIWindow(this, true,
            (UI, objs) =>
            {
                UIManager.DestroyUI(this); ;
            });
    }

    private void OnCloseGuideClick(InputUIOnClickEvent e)
    {
        GameManager.Instance.Begin = true;
        GameManager.Instance.CloseWindowSFX();
        UIManager.OpenUIWindow<BaseOperateWindow>();
        GameManager.Instance.collectionParent.SetActive(true);
        GameManager.Instance.mantisParent.SetActive(true);
        // Marks the guide finished in the death record data, so later checks of IsGuideOver, such
        // as the comic's exit, take the guide-over branch.
        GameManager.Instance.DeathRecordData.SetGuideOver();
        GameManager.Instance.player.PlayerIdle();
        if (GameManager.Instance.MainUiWindow)
        {
            GameManager.Instance.MainUiWindow.GetGameObject("Quit").SetActive(true);
            GameManager.Instance.MainUiWindow.GetGameObject("AdVideoAwardBtn").SetActive(true);
        }
        UIManager.CloseUIWindow(this, true,
            (UI, objs) =>
            {
                UIManager.DestroyUI(this); ;
            });
    }
    #endregion

    #region 动画播放
    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, object[] objs)
    {
        StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }

    public override IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, object[] objs)
    {
        // Time.timeScale is reset to 1 on every exit path before the base exit runs.
        Time.timeScale = 1;
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
        StartCoroutine(base.ExitAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }
    #endregion
}
