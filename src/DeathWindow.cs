/*
 * Game-over window. On open it localises its labels, shows the days survived and the death cause
 * from PlayerData.DiedCause, and appends a DeathRecord for the record list. EnterAnim pauses the
 * game with timeScale 0. The death button restores time, returns to LoginStatus, closes the
 * gameplay windows, clears the save record and marks the archive's day key as -1. While enabled,
 * the window also closes on the global close-all-UI event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;

public class DeathWindow : UIWindowBase
{
    private SpriteAtlas BuildAtlas;

    public override void OnOpen()
    {
        BuildAtlas = ResourceManager.Load<SpriteAtlas>("BuildIcon");

        GetText("Text").text = GameManager.Instance.GetLanguageByString("Death_10001");
        GetText("Title").text = GameManager.Instance.GetLanguageByString("Death_10008");
        GetText("SCText").text = GameManager.Instance.GetLanguageByString("Death_10009");
        GetText("SYText").text = GameManager.Instance.GetLanguageByString("Death_10010");
        GetText("DayText").text = GameManager.Instance.GetLanguageByString("Death_10011");
        AddOnClickListener("DeathBtn", OnDeathBtnClick);

        // The stored day count is shown plus one. For example, a stored 4 shows 5, and the record
        // below stores the same value.
        GetText("SurvivalDayText").text = string.Format("{0}", PlayerPrefs.GetInt(GameManager.Instance.ArchiveName) + 1);

        // Stays null if DiedCause matches none of the five cases. The record then stores null, and
        // DeathRecordInfo leaves its cause text unchanged.
        string DeathCause = null;
        switch (GameManager.Instance.PlayerData.DiedCause)
        {
            case DiedCause.Asphyxia:
                GetText("DeathCauseImage").text = GameManager.Instance.GetLanguageByString("Death_10002");
                GetText("DeathCauseText").text = GameManager.Instance.GetLanguageByString(DataGenerateManager<DialogTableGenerate>.GetData("Utip10003").m_TID);
                // These cause literals must match the cases in DeathRecordInfo.Init, or the record
                // list shows no cause.
                DeathCause = "窒息";
                break;
            case DiedCause.Hunger:
                GetText("DeathCauseImage").text = GameManager.Instance.GetLanguageByString("Death_10003");
                GetText("DeathCauseText").text = GameManager.Instance.GetLanguageByString(DataGenerateManager<DialogTableGenerate>.GetData("Utip10001").m_TID);
                DeathCause = "饥饿";
                break;
            case DiedCause.CaseFatality:
                GetText("DeathCauseImage").text = GameManager.Instance.GetLanguageByString("Death_10004");
                GetText("DeathCauseText").text = GameManager.Instance.GetLanguageByString(DataGenerateManager<DialogTableGenerate>.GetData("Utip10002").m_TID);
                DeathCause = "病死";
                break;
            case DiedCause.DieBattle:
                GetText("DeathCauseImage").text = GameManager.Instance.GetLanguageByString("Death_10005");
                GetText("DeathCauseText").text = GameManager.Instance.GetLanguageByString(DataGenerateManager<DialogTableGenerate>.GetData("Utip10004").m_TID);
                DeathCause = "战死";
                break;
            case DiedCause.Trap:
                GetText("DeathCauseImage").text = GameManager.Instance.GetLanguageByString("Death_10006");
                GetText("DeathCauseText").text = GameManager.Instance.GetLanguageByString(DataGenerateManager<DialogTableGenerate>.GetData("Utip10006").m_TID);
                DeathCause = "意外";
                break;
        }

        // Each time this window opens, one more record is added through DeathRecordData.SetValue.
        DeathRecord deathRecord = new DeathRecord();
        deathRecord.DayNumber = PlayerPrefs.GetInt(GameManager.Instance.ArchiveName) + 1; 
        deathRecord.Death = DeathCause;
        deathRecord.Model = "生存";
     
        GameManager.Instance.DeathRecordData.SetValue(deathRecord);
    }

    /// <summary>
    /// Registration follows the enabled state, so the handler is removed again in OnDisable.
    /// </summary>
    private void OnEnable()
    {
        GlobalEvent.AddEvent(UIEventType.CloseGameUI, CloseGameUI);
    }

    private void OnDisable()
    {
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
    }

    private void CloseGameUI(object[] args)
    {
        UIManager.CloseUIWindow(this, true, (UIWindowBase UI, object[] objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }

    private void OnDeathBtnClick(InputUIOnClickEvent inputEvent)
    {
        // Undoes the pause that EnterAnim set before changing status.
        Time.timeScale = 1;
        GameManager.Instance.ClickButtonSFX();
        GameManager.Instance.IsOpenArchiveWindow = true;
        ApplicationStatusManager.SetFadeTime(0.5f, 0.1f, 0.5f);
        ApplicationStatusManager.EnterStatus<LoginStatus>(true);
        // The joystick window is closed only when the Joystick flag is set, and the backpack only
        // when UIManager has an instance of it registered.
        if (GameManager.Instance.Joystick)
        {
            UIManager.CloseUIWindow<JoystickWindow>(true);
        }
        UIManager.CloseUIWindow<MainUiWindow>(true);
        UIManager.CloseUIWindow<AboriginalNativesWindow>(true);
        if (UIManager.s_UIs.ContainsKey("BackpackWindow") && UIManager.s_UIs["BackpackWindow"].Count > 0)
        {
            UIManager.CloseUIWindow<BackpackWindow>(true);
        }
        GlobalEvent.DispatchEvent(UIEventType.DestoryAllNativeToggle);
        GameManager.Instance.Begin = false;
        GameManager.Instance.CleanRecord();
        // Writes -1 to the same archive key that OnOpen read the day count from.
        PlayerPrefs.SetInt(GameManager.Instance.ArchiveName, -1);

        UIManager.CloseUIWindow<DeathWindow>(true, (UIWindowBase UI, object[] objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }

    #region 窗体打开和关闭动画
    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, object[] objs)
    {
        // Pauses the game and yields one frame. No base enter animation is started.
        Time.timeScale = 0;

        yield return new WaitForEndOfFrame();
    }

    public override IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, object[] objs)
    {
        // Delegates to the base exit animation and yields one frame.
        StartCoroutine(base.ExitAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }
    #endregion
}
