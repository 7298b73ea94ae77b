/*
 * Shows a paged help screen: a row of topic labels, each loading a set of per-language sprite
 * pages into the Pages images, plus Pre and Next buttons that turn pages by animating an image's
 * fillAmount. OnOpen localizes the labels, caches their plain text, opens the first topic and then
 * wires the buttons. Topic handlers call SetPage, which resets the index and bumps PageVersion,
 * then SetToggleLableColor to recolour the labels. Page-turns run through AnimSystem, which calls
 * SetAmount each step and then a completion callback. IsClick blocks new turns while one runs, and
 * the PageVersion/AnimVersion pair discards turns that outlive their topic.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HelpWindow : UIWindowBase
{
    /// <summary> 最大页数 </summary>
    private int MaxIndex;
    /// <summary>
    /// Must hold at least as many images as the largest topic's page count (6, for CZJS), since
    /// SetPage indexes it from 0 up to that count minus one.
    /// </summary>
    public List<Image> Pages = new List<Image>(); 
    /// <summary>
    /// Plain localized label text keyed by label name, kept so a label can be rewrapped in a new
    /// colour tag without nesting the previous one.
    /// </summary>
    private Dictionary<string, string> ToggleTexts = new Dictionary<string, string>(); 
    /// <summary>
    /// False while a page-turn animation runs; both click handlers ignore input until the
    /// completion callback sets it back.
    /// </summary>
    private bool IsClick = true;
    /// <summary> 当前页数 </summary>
    private int CurIndex;
    /// <summary>
    /// Seconds each page-turn takes.
    /// </summary>
    private float AnimTime = 0.8f;
    /// <summary>
    /// Label of the open topic; the topic handlers compare against it by reference to skip
    /// reopening the same topic.
    /// </summary>
    private Text CurLab;
    /// <summary>
    /// Key in ToggleTexts for CurLab, used to restore that label's uncoloured text when another
    /// topic is picked.
    /// </summary>
    private string CurLabText;
    /// <summary>
    /// Bumped by SetPage so a page-turn started on an earlier topic leaves the current pages alone.
    /// </summary>
    private int PageVersion;
    /// <summary>
    /// PageVersion when the running page-turn started.
    /// </summary>
    private int AnimVersion;

    public override void OnOpen()
    {
        // Runs only once per instance, because ToggleTexts.Add throws on a key already present.
        Translate();

        // Starts on the CZJS topic with 6 pages.
        SetPage("CZJS", 6);
        CurLab = GetText("CZJSLabel");
        CurLabText = "CZJSLabel";

        InitEvent();

        GameManager.Instance.VivoSDK.ShowProb();
    }

    /// <summary>
    /// 多语言
    /// </summary>
    private void Translate()
    {
        GetText("Title").text = GameManager.Instance.GetLanguageByString("Help_10001");
        GetText("CZJSLabel").text = GameManager.Instance.GetLanguageByString("Help_10002");
        GetText("JSSXLabel").text = GameManager.Instance.GetLanguageByString("Help_10003");
        GetText("JZJSLabel").text = GameManager.Instance.GetLanguageByString("Help_10004");
        GetText("DJSYLabel").text = GameManager.Instance.GetLanguageByString("Help_10005");
        GetText("BBCKLabel").text = GameManager.Instance.GetLanguageByString("Help_10006");
        GetText("SJSJLabel").text = GameManager.Instance.GetLanguageByString("Help_10007");
        GetText("ZMTZLabel").text = GameManager.Instance.GetLanguageByString("Help_10008");
        GetText("XJXYZLabel").text = GameManager.Instance.GetLanguageByString("Help_10009");
        
        ToggleTexts.Add("CZJSLabel", GetText("CZJSLabel").text);
        ToggleTexts.Add("JSSXLabel", GetText("JSSXLabel").text);
        ToggleTexts.Add("JZJSLabel", GetText("JZJSLabel").text);
        ToggleTexts.Add("DJSYLabel", GetText("DJSYLabel").text);
        ToggleTexts.Add("BBCKLabel", GetText("BBCKLabel").text);
        ToggleTexts.Add("SJSJLabel", GetText("SJSJLabel").text);
        ToggleTexts.Add("ZMTZLabel", GetText("ZMTZLabel").text);
        ToggleTexts.Add("XJXYZLabel", GetText("XJXYZLabel").text);
    }
    /// <summary>
    /// 初始化事件
    /// </summary>
    private void InitEvent()
    {
        AddOnClickListener("Close", OnCloseClick);
        AddOnClickListener("Pre", OnPreClick);
        AddOnClickListener("Next", OnNextClick);
    }

    /// <summary>
    /// 下个子页面
    /// </summary>
    private void OnNextClick(InputUIOnClickEvent e)
    {
        // With 6 pages the last reachable index is 5, so Next does nothing there.
        if (CurIndex == MaxIndex - 1) //当到达最底下一页
        {
            return;
        }

        if (IsClick)
        {
            AnimNext();
        }
    }
    /// <summary>
    /// 上个子页面
    /// </summary>
    private void OnPreClick(InputUIOnClickEvent e)
    {
        if (CurIndex == 0) //当到达最顶上一页
        {
            return;
        }

        if (IsClick)
        {
            AnimUp();
        }
    }
    /// <summary>
    /// 关闭界面
    /// </summary>
    private void OnCloseClick(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        // Closes with the window's exit animation and destroys the window once closing completes.
        UIManager.CloseUIWindow(this, true, delegate(UIWindowBase UI, object[] objs)
        {
            UIManager.DestroyUI(this);
        });
    }

    /// <summary>
    /// 下个子页面
    /// </summary>
    private void AnimNext()
    {
        // Turns forward by draining the current page's fill from 1 to 0 and advances CurIndex only
        // afterwards, so SetAmount writes to the page being left. The PageVersion snapshot lets
        // the callbacks tell whether SetPage ran in the meantime.
        IsClick = false;
        AnimVersion = PageVersion;
        AnimSystem.CustomMethodToFloat(SetAmount, 1, 0, AnimTime, 0, InterpType.Default, false, RepeatType.Once, -1, (obj) =>
        {
            // The topic changed during the turn: the new topic's index and buttons are left alone
            // and only input is re-enabled.
            if (AnimVersion != PageVersion)
            {
                IsClick = true;
                return;
            }
            CurIndex += 1;
            GetButton("Pre").interactable = true;
            GetButton("Next").interactable = true;
            // Reaching the last page disables Next; e.g. with 3 pages, going from index 1 to 2
            // disables it.
            if (CurIndex == MaxIndex - 1)
            {
                GetButton("Next").interactable = false;
            }
            IsClick = true;
            
        });
    }
    /// <summary>
    /// 上个子页面
    /// </summary>
    private void AnimUp()
    {
        IsClick = false;
        // Unlike AnimNext, the index moves first so SetAmount refills the previous page from 0 to
        // 1; e.g. at index 2 the turn refills page 1 and leaves CurIndex at 1.
        CurIndex -= 1;
        AnimVersion = PageVersion;
        AnimSystem.CustomMethodToFloat(SetAmount, 0, 1, AnimTime, 0, InterpType.Default, false, RepeatType.Once, -1, (obj) =>
        {
            if (AnimVersion != PageVersion)
            {
                IsClick = true;
                return;
            }
            GetButton("Pre").interactable = true;
            GetButton("Next").interactable = true;
            // Back on the first page, so Pre is disabled.
            if (CurIndex == 0)
            {
                GetButton("Pre").interactable = false;
            }
            IsClick = true;
        });
    }

    /// <summary>
    /// Animation callback. Writes to whichever page CurIndex points at, so CurIndex must be set for
    /// the right page before the animation starts. A page-turn begun on an earlier topic writes
    /// nothing.
    /// </summary>
    private void SetAmount(float var)
    {
        if (AnimVersion != PageVersion)
        {
            return;
        }
        Pages[CurIndex].fillAmount = var;
    }

    public void OnCZJSClick()
    {
        // Reference comparison of Text components: clicking the label of the topic already open
        // does nothing.
        if (CurLab != GetText("CZJSLabel"))
        {
            SetPage("CZJS", 6);
            SetToggleLableColor("CZJSLabel");
        }
    }
    public void OnJSSXClick()
    {
        if (CurLab != GetText("JSSXLabel"))
        {
            SetPage("JSSX", 1);
            SetToggleLableColor("JSSXLabel");
        }
    }
    public void OnJZJSClick()
    {
        if (CurLab != GetText("JZJSLabel"))
        {
            SetPage("JZJS", 3);
            SetToggleLableColor("JZJSLabel");
        }
    }
    public void OnDJSYClick()
    {
        if (CurLab != GetText("DJSYLabel"))
        {
            SetPage("DJSY", 2);
            SetToggleLableColor("DJSYLabel");
        }
    }
    public void OnBBCKClick()
    {
        if (CurLab != GetText("BBCKLabel"))
        {
            SetPage("BBCK", 2);
            SetToggleLableColor("BBCKLabel");
        }
    }
    public void OnSJSJClick()
    {
        if (CurLab != GetText("SJSJLabel"))
        {
            SetPage("SJSJ", 1);
            SetToggleLableColor("SJSJLabel");
        }
    }
    public void OnZMTZClick()
    {
        if (CurLab != GetText("ZMTZLabel"))
        {
            SetPage("ZMTZ", 2);
            SetToggleLableColor("ZMTZLabel");
        }
    }
    public void OnXJXYZClick()
    {
        if (CurLab != GetText("XJXYZLabel"))
        {
            SetPage("XJXYZ", 1);
            SetToggleLableColor("XJXYZLabel");
        }
    }

    private void SetToggleLableColor(string str)
    {
        // Rewraps the previous label in the dim colour and the new one in the bright colour, both
        // from the cached plain texts, then makes the new label current.
        CurLab.text = string.Format("<color=#D2CFB1>{0}</color>", ToggleTexts[CurLabText]);
        GetText(str).text = string.Format("<color=#F2FF8E>{0}</color>", ToggleTexts[str]);
        CurLab = GetText(str);
        CurLabText = str;
    }
    private void SetPage(string str, int maxIndex)
    {
        // Hides every page first, so pages beyond the new topic's count stay hidden.
        foreach (var page in Pages)
        {
            page.gameObject.SetActive(false);
        }

        MaxIndex = maxIndex;
        CurIndex = 0;
        // Invalidates any page-turn still running, so its SetAmount steps and completion callback
        // stop touching pages and buttons.
        PageVersion += 1;

        // Navigation shows only for topics with more than one page; Pre starts disabled because
        // the index is 0.
        if (MaxIndex > 1)
        {
            GetGameObject("BtnBody").SetActive(true);
            GetButton("Pre").interactable = false;
            GetButton("Next").interactable = true;
        }
        else
        {
            GetGameObject("BtnBody").SetActive(false);
        }

        // Sprite names are topic, page index and language suffix, e.g. JZJS, page 2, LanguageType
        // 1 gives "JZJS2_1". For a LanguageType other than 0, 1 or 2, no page is loaded or shown.
        if (PlayerPrefs.GetInt("LanguageType") == 0)
        {
            for (int i = 0; i < MaxIndex; i++)
            {
                Pages[i].sprite = ResourceManager.Load<Sprite>(string.Format("{0}{1}{2}", str, i, "_0"));
                // Full fill, so a page left partly drained by an earlier turn starts whole.
                Pages[i].fillAmount = 1;
                Pages[i].gameObject.SetActive(true);
            }
        }
        else if (PlayerPrefs.GetInt("LanguageType") == 1)
        {
            for (int i = 0; i < MaxIndex; i++)
            {
                Pages[i].sprite = ResourceManager.Load<Sprite>(string.Format("{0}{1}{2}", str, i, "_1"));
                Pages[i].fillAmount = 1;
                Pages[i].gameObject.SetActive(true);
            }
        }
        else if (PlayerPrefs.GetInt("LanguageType") == 2)
        {
            for (int i = 0; i < MaxIndex; i++)
            {
                Pages[i].sprite = ResourceManager.Load<Sprite>(string.Format("{0}{1}{2}", str, i, "_2"));
                Pages[i].fillAmount = 1;
                Pages[i].gameObject.SetActive(true);
            }
        }
    }

    #region 功能

    #region 入场动画

    /// <summary>
    /// 入场动画
    /// </summary>
    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, object[] objs)
    {
        // Starts the base animation in its own coroutine and returns at the end of this frame
        // without waiting for it to finish.
        StartCoroutine(BaseEnterAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// 出场动画
    /// </summary>
    public override IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, object[] objs)
    {
        StartCoroutine(BaseExitAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }

    #endregion

    #region 协程调用

    /// <summary>
    /// Plain wrapper so base.EnterAnim is reached outside an iterator body, where C# treats base
    /// access as unverifiable.
    /// </summary>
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
