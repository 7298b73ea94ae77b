/*
 * Plays the ending sequence and then returns the game to login. OnOpen chains fades and scales
 * through AnimSystem callbacks and finally enables every Animator in Animators. Close, called from
 * GameOverAnimationEvent, stops them and runs a second chain that ends by setting b_mClose.
 * OnEndClick ignores clicks until then and accepts only one. It then leaves for LoginStatus,
 * closes the game windows, clears the record and destroys itself after a fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameOverWindow : UIWindowBase {

    [Header("End Rect")]
    public RectTransform EndBGRect;
    public RectTransform EndTextRect;
    public RectTransform BGRect;

    public RectTransform CloseBGRect;
    public RectTransform GoHomeRect;
    public RectTransform PaRect;
    public RectTransform HongRect;
    public RectTransform DaHuoRect;

    [Header("Audio Source")]
    public AudioSource FeiChuanAudio;
    public AudioSource DianHuoAudio;

    /// <summary>
    /// Set at the end of Close's chain; OnEndClick waits for it.
    /// </summary>
    private bool b_mClose = false;

    [Header("List")]
    public List<Animator> Animators = new List<Animator>();

    /// <summary>
    /// Cleared on the first accepted click, so repeated clicks during the final fade do nothing.
    /// </summary>
    private bool b_mClick = true;
    public override void OnOpen()
    {
        DianHuoAudio.enabled = true;
        // Timing: a 5s background fade, then a 0.5s shrink of GoHome. SkyBG and FeiChuan then
        // appear, and after a 1s fade of Pa, Hong and DaHuo fade in parallel while the animators
        // start.
        AnimSystem.UguiAlpha(BGRect.gameObject, 0, 1, 5f, callBack: delegate
        {
            AnimSystem.Scale(GoHomeRect.gameObject, Vector3.one, Vector3.zero, 0.5f, callBack: delegate
            {
                GetGameObject("SkyBG").SetActive(true);
                GetGameObject("FeiChuan").SetActive(true);
                AnimSystem.UguiAlpha(PaRect.gameObject, 0, 1, 1, callBack: delegate
                {
                    AnimSystem.UguiAlpha(HongRect.gameObject, 0, 1, 1, callBack: delegate
                    {
                        
                    });
                    AnimSystem.UguiAlpha(DaHuoRect.gameObject, 0, 1, 1, callBack: delegate
                    {

                    });
                    foreach (var v in Animators)
                    {
                        v.enabled = true;
                    }
                });
            });
        });
        AddOnClickListener("CloseBG", OnEndClick);
    }

    void OnEndClick(InputUIOnClickEvent inputEvent)
    {
        if (!b_mClick)
        {
            return;           
        }
        if (!b_mClose)
        {
            return;
        }
        b_mClick = false;
        GameManager.Instance.ClickButtonSFX();
        GameManager.Instance.IsOpenArchiveWindow = false;
        ApplicationStatusManager.EnterStatus<LoginStatus>();
        if (GameManager.Instance.Joystick)
        {
            UIManager.CloseUIWindow<JoystickWindow>(true);
        }
        UIManager.CloseUIWindow<MainUiWindow>(true);
        UIManager.CloseUIWindow<AboriginalNativesWindow>(true);
        // BackpackWindow is closed only when UIManager's s_UIs lists an open instance of it.
        if(UIManager.s_UIs.ContainsKey("BackpackWindow")&& UIManager.s_UIs["BackpackWindow"].Count>0)
        {
            UIManager.CloseUIWindow<BackpackWindow>(true);
        }
        GameManager.Instance.Begin = false;
        GameManager.Instance.CleanRecord();
        // Writes -1 under ArchiveName after CleanRecord.
        PlayerPrefs.SetInt(GameManager.Instance.ArchiveName, -1);
        AnimSystem.UguiAlpha(CloseBGRect.gameObject, 0, 1, 0.5f, callBack: delegate
        {
            UIManager.CloseUIWindow(this, true, (UI, objs) => { UIManager.DestroyUI(this); });
        });
    }

    public void Close()
    {
        foreach (var v in Animators)
        {
            v.enabled = false;
        }
        FeiChuanAudio.enabled = false;
        // The chain takes 1.25 + 1.25 + 2.5 = 5 seconds before b_mClose allows the ending click.
        AnimSystem.Scale(GoHomeRect.gameObject, Vector3.zero, Vector3.one, 1.25f, callBack: delegate
        {
            AnimSystem.UguiAlpha(EndBGRect.gameObject, 0, 1, 1.25f, callBack: delegate {
                AnimSystem.UguiAlpha(EndTextRect.gameObject, 0, 1, 2.5f, callBack: delegate {
                    GetGameObject("SkyBG").SetActive(false);
                    GetGameObject("FeiChuan").SetActive(false);
                    b_mClose = true;
                });
            });
        });
        // Runs alongside the chain: FeiChuan tilts with needReverse and shrinks from 0.8 to zero
        // over 1.25s.
        AnimSystem.Rotate(GetGameObject("FeiChuan"), Vector3.zero, new Vector3(50, 0, 0), 1.25f, needReverse: true, callBack: delegate { });
        AnimSystem.Scale(GetGameObject("FeiChuan"), Vector3.one*0.8f,Vector3.zero , 1.25f, callBack: delegate {});
    }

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
