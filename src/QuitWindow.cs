/*
 * Pauses play while the in-game menu is open and offers three ways out: resume, save, or save and
 * return to the login status. OnOpen clears the Begin flag, drops joystick input and idles the
 * player, hooks the buttons and the global CloseGameUI event, copies the stored sound and music
 * settings onto the toggles and sets Time.timeScale to 0. ExitAnim undoes the time scale and the
 * event hook. Each button handler closes the window with a callback that destroys it once closed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using I2.Loc;
public class QuitWindow : UIWindowBase {

    public override void OnOpen()
	{
        // Begin stays false while the menu is up. Close and Save set it back to true;
        // Save-and-quit leaves it false.
        GameManager.Instance.Begin = false;
        if (GameManager.Instance.Joystick != null)
        {
            GameManager.Instance.Joystick.isTouch = false;
            GameManager.Instance.Joystick.isOnDrag = false;
        }
        if (GameManager.Instance.player != null)
        {
            GameManager.Instance.player.PlayerIdle();
        }
        InitEvent();
        // A stored 1 means on. Any other value, including the 0 that PlayerPrefs returns for a
        // missing key, shows the toggle off.
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            GetToggle("Sound").isOn = true;
        }
        else
        {
            GetToggle("Sound").isOn = false;
        }
        if (PlayerPrefs.GetInt("Music") == 1)
        {
            GetToggle("Music").isOn = true;
        }
        else
        {
            GetToggle("Music").isOn = false;
        }
        Translate();
        GameManager.Instance.VivoSDK.ShowProb();
        // Freezes scaled time while the menu is open; ExitAnim sets it back to 1.
        Time.timeScale = 0;
    }
    //翻译
    void Translate()
    {
        GetText("SaveQuitText").text= GameManager.Instance.GetLanguageByString("Quit_10001");
        GetText("SaveText").text= GameManager.Instance.GetLanguageByString("Quit_10002");
        GetText("MusicLabel").text= GameManager.Instance.GetLanguageByString("Quit_10003");
        GetText("SoundLabel").text= GameManager.Instance.GetLanguageByString("Quit_10004");
        GetText("Text").text= GameManager.Instance.GetLanguageByString("Quit_10005");
    }
    private void InitEvent()
    {
        AddOnClickListener("SaveQuit", OnSaveQuitClick);
        AddOnClickListener("Close", OnCloseClick);
        AddOnClickListener("Save", OnSaveClick);
        GlobalEvent.AddEvent(UIEventType.CloseGameUI, CloseGameUI);
    }
    /// <summary>
    /// Stores the toggle as 1 or 0 and sets the music volume to 0.6 when on or 0 when off.
    /// PlayerPrefs.Save writes the change out at once.
    /// </summary>
    public void OnMusicClick()
    {
        GameManager.Instance.ClickButtonSFX();
        if (GetToggle("Music").isOn)
        {
            PlayerPrefs.SetInt("Music", 1);
            AudioPlayManager.MusicVolume = 0.6f;
        }
        else
        {
            PlayerPrefs.SetInt("Music", 0);
            AudioPlayManager.MusicVolume = 0;
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Follows the music toggle's pattern with a full volume of 1. The new SFX volume is also set
    /// directly on each source in SpecialAudioSource.
    /// </summary>
    public void OnSoundClick()
    {
        GameManager.Instance.ClickButtonSFX();
        if (GetToggle("Sound").isOn)
        {
            PlayerPrefs.SetInt("Sound", 1);
            AudioPlayManager.SFXVolume = 1;
        }
        else
        {
            PlayerPrefs.SetInt("Sound", 0);
            AudioPlayManager.SFXVolume = 0;
        }

        foreach (AudioSource source in GameManager.Instance.SpecialAudioSource)
        {
            source.volume = AudioPlayManager.SFXVolume;
        }
        PlayerPrefs.Save();
    }


    private void CloseGameUI(params object[] args)
    {
        UIManager.CloseUIWindow(this, true, (UIWindowBase UI, object[] objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }
    //存档并退出
    private void OnSaveQuitClick(InputUIOnClickEvent e)
    {
        // Saves first, then closes the gameplay windows, sets the fade timings, enters
        // LoginStatus, and last closes and destroys this window.
        GameManager.Instance.ClickButtonSFX();
        GameManager.Instance.player.SetPos();
        GameManager.Instance.SaveData();
        if (GameManager.Instance.Joystick != null)
        {
            UIManager.CloseUIWindow<JoystickWindow>(true);
        }
        UIManager.CloseUIWindow<AboriginalNativesWindow>(true);
        UIManager.CloseUIWindow<MainUiWindow>(true);
        GameManager.Instance.Begin = false;
        ApplicationStatusManager.SetFadeTime(0.5f, 0.1f, 0.5f);
        ApplicationStatusManager.EnterStatus<LoginStatus>(true);
        UIManager.CloseUIWindow<QuitWindow>(true, (UIWindowBase UI, object[] objs) =>
         {
             UIManager.DestroyUI(this);

         });
    }
    private void OnCloseClick(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        GameManager.Instance.Begin = true;
        UIManager.CloseUIWindow<QuitWindow>(true, (UIWindowBase UI, object[] objs) =>
        {
            UIManager.DestroyUI(this);

        });
    }
    //存档
    private void OnSaveClick(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        // SaveWindow clears Begin again while it saves and sets it back to true in its own
        // ExitAnim.
        GameManager.Instance.Begin = true;
        UIManager.OpenUIWindow<SaveWindow>();
        UIManager.CloseUIWindow<QuitWindow>(true, (UIWindowBase UI, object[] objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }

    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        StartCoroutine(base.EnterAnim(animComplete, callBack, objs));

        yield return new WaitForEndOfFrame();
    }

    public override IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        // Restores the time scale frozen in OnOpen and removes the CloseGameUI handler added in
        // InitEvent, before the base exit animation starts.
        Time.timeScale = 1;
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
        StartCoroutine(base.ExitAnim(animComplete, callBack, objs));

        yield return new WaitForEndOfFrame();

    }
}
