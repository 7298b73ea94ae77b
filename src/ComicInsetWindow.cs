/*
 * Plays a five-page comic in which each page is revealed by animating an image's fill amount, with
 * next, previous and skip buttons. Index is the zero-based current page, and IsClick blocks input
 * while a fill animation runs. Opening pauses play through Begin. ExitAnim resumes play and,
 * depending on whether the guide is over, either starts a guide step or opens the continue-guide
 * prompt.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class ComicInsetWindow : UIWindowBase
{
    private int Index = 0;
    private bool IsClick = true;
    /// <summary>
    /// Seconds taken by each page's fill animation.
    /// </summary>
    private float AnimTime = 0.8f;
    #region 初始化
    public override void OnOpen()
    {
        GameManager.Instance.Begin = false;
        InitEvent();
        Translate();
    }

    private void Translate()
    {
        GetText("NextPageText").text = GameManager.Instance.GetLanguageByString("ComicInset_10001");
        GetText("PreviousPageText").text = GameManager.Instance.GetLanguageByString("ComicInset_10002");
        GetText("JumpOverText").text = GameManager.Instance.GetLanguageByString("ComicInset_10003");
    }


    private void InitComic()
    {
        // Moves the panels named 1 to 4 one screen width to the right.
        for (int i = 1; i < 5; i++)
        {
            GetRectTransform(i.ToString()).anchoredPosition3D = new Vector3(Screen.width, 0, 0);
        }
    }

    /// <summary>
    /// 初始化事件
    /// </summary>
    private void InitEvent()
    {
        AddOnClickListener("NextPage", OnNextClick);
        AddOnClickListener("PreviousPage", OnUpClick);
        AddOnClickListener("JumpOver", OnJumpOverClick);
    }
    #endregion


    #region 事件点击
    private void OnNextClick(InputUIOnClickEvent e)
    {
        if (IsClick)
        {
            GameManager.Instance.ClickButtonSFX();
            // On the last page, index 4, Next closes the window instead of animating.
            if (Index == 4)
            {
                if (!GameManager.Instance.DeathRecordData.IsGuideOver)
                {
                    CloseWindow();
                }
                else
                {
                    CloseWindow();
                }
            }
            else
            {
                AnimNext();
            }
        }
    }

    private void OnUpClick(InputUIOnClickEvent e)
    {
        if (IsClick)
        {
            GameManager.Instance.ClickButtonSFX();
            AnimUp();
        }
    }

    /// <summary>
    /// 关闭漫画界面
    /// </summary>
    /// <param name="e"></param>
    private void OnJumpOverClick(InputUIOnClickEvent e)
    {
        if (!GameManager.Instance.DeathRecordData.IsGuideOver)
        {
            CloseWindow();
        }
        else
        {
            CloseWindow();
        }
    }

    private void SetPages(int index)
    {
        // index is one-based for display, so 2 shows "2 / 5".
        GetText("Pages").text = $"{index} / 5";
    }

    /// <summary>
    /// 向左滑动动画
    /// </summary>
    private void AnimNext()
    {
        if (Index == 4)
        {
            return;
        }
        // Index is raised before the animation, so SetAmount fills the newly shown page from 0 to
        // 1 while input stays blocked.
        IsClick = false;
        Index++;
        InitNextPage();
        AnimSystem.CustomMethodToFloat(
        (f) =>
        {
            SetAmount(f);
        }, 0, 1, AnimTime,
        completeCallBack: (obj) =>
        {
            IsClick = true;
            SetPages(Index + 1);
        });
    }

    /// <summary>
    /// 向右滑动动画
    /// </summary>
    private void AnimUp()
    {
        if (Index == 0)
        {
            return;
        }
        IsClick = false;
        // Runs the current page's fill from 1 back to 0 and lowers Index only in the callback, so
        // the image that gets emptied is the one that was filled.
        AnimSystem.CustomMethodToFloat(
        (f) =>
        {
            SetAmount(f);
        }, 1, 0, AnimTime,
        completeCallBack: (obj) =>
        {
            IsClick = true;
            SetPages(Index);
            if (Index > 0)
            {
                Index--;
            }
            InitNextPage();
        });
    }

    private void InitNextPage()
    {
        // On the last page the Next button gets a different caption, since Next closes the comic
        // there.
        if (Index == 4)
        {
            GetText("NextPageText").text = GameManager.Instance.GetLanguageByString("ComicInset_10004");
        }
        else
        {
            GetText("NextPageText").text = GameManager.Instance.GetLanguageByString("ComicInset_10001");
        }
    }

    private void SetAmount(float var)
    {
        // The image filled is the one named after the current Index, so pages 0 to 4 map to images
        // named "0" to "4".
        GetImage(Index.ToString()).fillAmount = var;
    }

    /// <summary>
    /// 关闭UI窗口
    /// </summary>
    /// <param name="e"></param>
    public void CloseWindow()
    {
        UIManager.CloseUIWindow(this, true,
            (UI, objs) =>
            {
                UIManager.DestroyUI(this); ;
            });
    }

    public override void OnRefresh()
    {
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
        // When the guide is over, a guide that is still open starts at Task10101 and the
        // collection and mantis objects are shown; otherwise the continue-guide prompt is opened
        // instead.
        if (GameManager.Instance.DeathRecordData.IsGuideOver)
        {
            if (GameManager.Instance.GuideData.IsOpen)
            {
                GameManager.Instance.GuideData.SetNewGuideData(new FGuideData()
                {
                    CurGuideID = "Task10101",
                    NextGuideID = "Task10102"
                });
            }
            GameManager.Instance.collectionParent.SetActive(true);
            GameManager.Instance.mantisParent.SetActive(true);
        }
        else
        {
            GameManager.Instance.MainUiWindow.OpenContinueGuide();
        }
        GameManager.Instance.Begin = true;
        // Fades the window to alpha 0 over 0.5 seconds and starts the base exit only once the fade
        // completes.
        AnimSystem.UguiAlpha(gameObject, null, 0, 0.5f, 0, InterpType.Default, true, false, completeCallBack: (obj) =>
        {
            StartCoroutine(base.ExitAnim(animComplete, callBack, objs));
        });
        yield return new WaitForEndOfFrame();
    }
    #endregion
}
