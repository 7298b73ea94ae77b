/*
 * Lists five save slots and starts a game in the chosen one. OnOpen wires the buttons, then Init
 * fills localized texts. First, any slot absent from ArchiveNameData has its PlayerPrefs integer
 * set to -1, so a negative value marks an empty slot. A slot click derives the archive and mode
 * names from the button's component name, enters GameStatus, then closes and destroys the window.
 * The death-record button opens DeathRecordWindow instead. Enter and exit are 0.25 s scale tweens.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ArchiveWindow : UIWindowBase
{
    public override void OnOpen()
    {
        InitEvent();
        Init();
    }

    private void Init()
    {
        GetText("Title").text = GameManager.Instance.GetLanguageByString("Archive_10001");
        GetRectTransform("DeathRecord").Find("Text").GetComponent<Text>().text = GameManager.Instance.GetLanguageByString("Archive_10002");
        GetRectTransform("Cancel").Find("Text").GetComponent<Text>().text = GameManager.Instance.GetLanguageByString("Archive_10003");

        // Setting -1 here makes the display below show the empty text for slots not recorded in
        // ArchiveNameData, whatever PlayerPrefs held for that key.
        if (!GameManager.Instance.ArchiveNameData.ArchiveNames.Contains("Archive1"))
        {
            PlayerPrefs.SetInt("Archive1", -1);
        }

        if (!GameManager.Instance.ArchiveNameData.ArchiveNames.Contains("Archive2"))
        {
            PlayerPrefs.SetInt("Archive2", -1);
        }
        if (!GameManager.Instance.ArchiveNameData.ArchiveNames.Contains("Archive3"))
        {
            PlayerPrefs.SetInt("Archive3", -1);
        }
        if (!GameManager.Instance.ArchiveNameData.ArchiveNames.Contains("Archive4"))
        {
            PlayerPrefs.SetInt("Archive4", -1);
        }
        if (!GameManager.Instance.ArchiveNameData.ArchiveNames.Contains("Archive5"))
        {
            PlayerPrefs.SetInt("Archive5", -1);
        }

        string t_ArchiveName = GameManager.Instance.GetLanguageByString("Archive_10005");
        string t_NoArchive = GameManager.Instance.GetLanguageByString("Archive_10004");
        // A value of 0 or more goes into the localized format as value + 1. For example, a stored
        // 0 shows the slot format with 1, and -1 shows the empty-slot text.
        if (PlayerPrefs.GetInt("Archive1") < 0)
        {
            GetText("ArchiveName1").text = t_NoArchive;
        }
        else
        {
            GetText("ArchiveName1").text = string.Format(t_ArchiveName, PlayerPrefs.GetInt("Archive1") + 1);
        }

        if (PlayerPrefs.GetInt("Archive2") < 0)
        {
            GetText("ArchiveName2").text = t_NoArchive;
        }
        else
        {
            GetText("ArchiveName2").text = string.Format(t_ArchiveName, PlayerPrefs.GetInt("Archive2") + 1);
        }

        if (PlayerPrefs.GetInt("Archive3") < 0)
        {
            GetText("ArchiveName3").text = t_NoArchive;
        }
        else
        {
            GetText("ArchiveName3").text = string.Format(t_ArchiveName, PlayerPrefs.GetInt("Archive3") + 1);
        }

        if (PlayerPrefs.GetInt("Archive4") < 0)
        {
            GetText("ArchiveName4").text = t_NoArchive;
        }
        else
        {
            GetText("ArchiveName4").text = string.Format(t_ArchiveName, PlayerPrefs.GetInt("Archive4") + 1);
        }

        if (PlayerPrefs.GetInt("Archive5") < 0)
        {
            GetText("ArchiveName5").text = t_NoArchive;
        }
        else
        {
            GetText("ArchiveName5").text = string.Format(t_ArchiveName, PlayerPrefs.GetInt("Archive5") + 1);
        }

        GameManager.Instance.VivoSDK.ShowProb();

    }

    /// <summary>
    /// All five slot buttons share EntryGameStatus, which tells them apart only by the clicked
    /// component's name.
    /// </summary>
    private void InitEvent()
    {
        AddOnClickListener("Cancel", OnCloseClick);
        AddOnClickListener("Archive1", EntryGameStatus);
        AddOnClickListener("Archive2", EntryGameStatus);
        AddOnClickListener("Archive3", EntryGameStatus);
        AddOnClickListener("Archive4", EntryGameStatus);
        AddOnClickListener("Archive5", EntryGameStatus);
        AddOnClickListener("DeathRecord", OnDeathRecordClick);

    }

    private void OnCloseClick(InputUIOnClickEvent e)
    {
        GameManager.Instance.CloseWindowSFX();
        UIManager.CloseUIWindow( this, true, (UI, objs) =>
        {
            UIManager.DestroyUI(this);

        });
    }

    private void EntryGameStatus(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();

        // m_compName is the button name, such as "Archive3", which gives "Archive3Mode".
        // GameModeName and GameMode both get this value, and ArchiveNameData records the slot
        // name.
        string mode = e.m_compName + "Mode";

        GameManager.Instance.ArchiveName = e.m_compName;
        GameManager.Instance.GameModeName = mode;
        GameManager.Instance.GameMode = mode;
        GameManager.Instance.ArchiveNameData.SetValue(GameManager.Instance.ArchiveName);

        // The fade times are set before entering GameStatus. The close callback then destroys this
        // window once its exit routine reports back.
        ApplicationStatusManager.SetFadeTime(0.5f, 0.1f, 0.5f);
        ApplicationStatusManager.EnterStatus<GameStatus>(true);

        UIManager.CloseUIWindow(this, true, (UI, objs) =>
        {
            UIManager.DestroyUI(this);

        });
    }

    private void OnDeathRecordClick(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();

        // ArchiveName becomes the death-record button's name, not a slot name, before
        // DeathRecordWindow opens.
        GameManager.Instance.ArchiveName = e.m_compName;

        UIManager.OpenUIWindow<DeathRecordWindow>();

        UIManager.CloseUIWindow(this, true, (UI, objs) =>
        {
            UIManager.DestroyUI(this);

        });
    }

    public override void OnRefresh()
    {

    }

    #region 打开关闭动画
    /// <summary>
    /// Starts from scale zero. The background mask and the base enter routine only begin in the
    /// tween's completion callback, after 0.25 s.
    /// </summary>
    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        transform.GetComponent<RectTransform>().localScale = Vector3.zero;

        AnimSystem.Scale(this.gameObject, Vector3.zero, Vector3.one, 0.25f, InterpType.Default, false, RepeatType.Once, -1, 0, (obj) =>
        {
            m_bgMask.SetActive(true);

            StartCoroutine(base.EnterAnim(animComplete, callBack, objs));

        }, null);

        yield return new WaitForEndOfFrame();
    }

    public override IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        // The mask hides at once, before the shrink tween. The base coroutine starts only in the
        // tween's completion callback.
        m_bgMask.SetActive(false);

        AnimSystem.Scale(this.gameObject, Vector3.one, Vector3.zero, 0.25f, InterpType.Default, false, RepeatType.Once, -1, 0, (obj) =>
        {
            StartCoroutine(base.EnterAnim(animComplete, callBack, objs));

        }, null);


        yield return new WaitForEndOfFrame();
    }

    #endregion
}
