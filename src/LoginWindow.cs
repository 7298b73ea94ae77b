/*
 * Title screen setup and buttons. On open it adjusts the root anchor for certain device models,
 * reads constant-table entries, and when the Con0035 flag is on and today is past the Con0034
 * cutoff, opens a message box whose buttons both quit. It then plays the title music, applies
 * localized text and logo through RefreshLogin, and may set GameManager's isHalloween from the
 * Con0041 range. RefreshLogin is also subscribed to the RefreshLogin event while the window is
 * enabled, which is how a language change redraws this screen.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LoginWindow : UIWindowBase
{
    float ScreenWidth;
    public override void OnOpen()
    {
        if (SystemInfo.deviceModel.Contains("iPhone10,3") || SystemInfo.deviceModel.Contains("iPhone10,6") || SystemInfo.deviceModel.Contains("iPhone11,6"))
        {
            // ScreenWidth works as a one-time guard: the first open records the root width and
            // moves anchorMin x to 0.04, and later opens skip it once the width is nonzero.
            if (ScreenWidth == 0)
            {
                ScreenWidth = m_uiRoot.GetComponent<RectTransform>().rect.width;
                m_uiRoot.GetComponent<RectTransform>().anchorMin = new Vector2(0.04f, 0);
            }
        }
        InitEvent();
        // Note must be year:month:day as integers; a missing part throws IndexOutOfRangeException
        // and non-digits throw FormatException.
        string banhao = DataGenerateManager<ConstTableGenerate>.GetData("Con0034").m_Note;
        int year = DateTime.Now.Year;
        int month = DateTime.Now.Month;
        int day = DateTime.Now.Day;
        int cyear = int.Parse(banhao.Split(':')[0]);
        int cmonth = int.Parse(banhao.Split(':')[1]);
        int cday = int.Parse(banhao.Split(':')[2]);
        // Parsed to an int first, so 0 is false and any other number is true.
        bool isCe = Convert.ToBoolean(int.Parse(DataGenerateManager<ConstTableGenerate>.GetData("Con0035").m_Note));
        if (isCe)
        {
            // Compares year, then month, then day, and is true only when today is strictly after
            // the stored day: same year and month with a day one greater is true, the same day is
            // false.
            bool isTiem = false;
            if (year > cyear)
            {
                isTiem = true;
            }
            else if (year == cyear)
            {
                if (month > cmonth)
                {
                    isTiem = true;
                }
                else if (month == cmonth)
                {
                    if (day > cday)
                    {
                        isTiem = true;
                    }
                }
            }
            if (isTiem)
            {
                // Skips opening another message box while one is already showing.
                if (MessageBoxWindow.Instance == null || !MessageBoxWindow.Instance.gameObject.activeSelf)
                {
                    UIManager.OpenUIWindow("MessageBoxWindow", delegate (UIWindowBase UI, object[] objs)
                    {
                        MessageBoxWindow.ShowMessagePage("测试时间已到", delegate (object[] a) { Application.Quit(); }, string.Empty, delegate (object[] b) { Application.Quit(); }, string.Empty, false, false);
                    });
                }
            }
        }
        SoundTableGenerate sound = DataGenerateManager<SoundTableGenerate>.GetData("Sou10002");
        AudioPlayManager.PlayMusic2D(sound.m_Resource, sound.m_Type);
        RefreshLogin();
        GetText("VersionText").text = string.Format("ver：{0}", Application.version);
        // Note is read as startMonth:startDay-endMonth:endDay. The flag is set when today is in
        // the start month on or after the start day, or in the end month on or before the end day;
        // other months are not checked, and the flag is only ever set, never cleared here.
        string timeClothing = DataGenerateManager<ConstTableGenerate>.GetData("Con0041").m_Note;
        int chtstartMotn = int.Parse(timeClothing.Split('-')[0].Split(':')[0]);
        int chtstartday = int.Parse(timeClothing.Split('-')[0].Split(':')[1]);
        int chtendMotn = int.Parse(timeClothing.Split('-')[1].Split(':')[0]);
        int chtendday = int.Parse(timeClothing.Split('-')[1].Split(':')[1]);
        if (month == chtstartMotn && day >= chtstartday)
        {
            GameManager.Instance.isHalloween = true;
        }
        else if (month == chtendMotn && day <= chtendday)
        {
            GameManager.Instance.isHalloween = true;
        }

        GameManager.Instance.VivoText = GetText("VivoText");
    }
    public void OnShiping()
    {
        GameManager.Instance.VivoSDK.VivoNativeLoadAd();
    }
    /// <summary>
    /// Takes params object[] to fit the GlobalEvent handler shape; uses the same LanguageType 2
    /// logo rule as the loading screen.
    /// </summary>
    void RefreshLogin(params object[] args)
    {
        GetText("Text (1)").text = GameManager.Instance.GetLanguageByString("Login_10001");
        if (PlayerPrefs.GetInt("LanguageType") == 2)
        {
            GetImage("TitleImg").sprite = ResourceManager.Load<Sprite>("Logo_E");
        }
        else
        {
            GetImage("TitleImg").sprite = ResourceManager.Load<Sprite>("Logo_Z");
        }
        GetImage("TitleImg").SetNativeSize();
    }

    void InitEvent()
    {
        AddOnClickListener("Start", OnStartClick);
        AddOnClickListener("Setting", OnSettingClick);
        AddOnClickListener("Quit", OnQuitClick);
        AddOnClickListener("Help", OnQuitClick);
        AddOnClickListener("Support", OnQuitClick);
    }
    void OnQuitClick(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        Application.Quit();
    }
    void OnSettingClick(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        UIManager.OpenUIWindow<SettingWindow>();
    }

    /// <summary>
    /// Subscribing in OnEnable and removing in OnDisable keeps one handler per enable, so a hidden
    /// window does not redraw.
    /// </summary>
    private void OnEnable()
    {
        GlobalEvent.AddEvent(UIEventType.RefreshLogin, RefreshLogin);
    }

    private void OnDisable()
    {
        GlobalEvent.RemoveEvent(UIEventType.RefreshLogin, RefreshLogin);
    }
    void OnStartClick(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        UIManager.OpenUIWindow<ArchiveWindow>();
    }
    public override System.Collections.IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        StartCoroutine(base.ExitAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }

    public override System.Collections.IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        StartCoroutine(base.ExitAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }
}
