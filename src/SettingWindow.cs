/*
 * Shows the settings panel. On open it sets the Sound, Music and Joystick toggles from saved
 * PlayerPrefs values and fills its labels with translated text. Each toggle handler writes the new
 * 0 or 1 value back to PlayerPrefs and saves at once, and the music and sound handlers also set
 * the playback volume. The Language button opens the language window and closes this one, and both
 * close paths destroy the window after closing. Opening and closing animate the panel's scale over
 * 0.25 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

public class SettingWindow : UIWindowBase
{

    #region 系统函数

    /// <summary>
    /// 界面初始化会调
    /// </summary>
    public override void OnOpen()
    {
        InitEvent();

        //初始化音量设置
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            // PlayerPrefs.GetInt returns 0 for a missing key, so a setting never saved shows its
            // toggle off.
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
        if (PlayerPrefs.GetInt("Joystick") == 1)
        {
            GetToggle("Joystick").isOn = true;
        }
        else
        {
            GetToggle("Joystick").isOn = false;
        }



        //多语言设置
        Translate();

        GameManager.Instance.VivoSDK.ShowProb();
    }

    /// <summary>
    /// 多语言转换
    /// </summary>
    private void Translate()
    {
        // The title and language text come from Setting_ keys, and the two toggle labels come from
        // Quit_ keys.
        GetText("Title").text = GameManager.Instance.GetLanguageByString("Setting_10001");
        GetText("LanguageText").text = GameManager.Instance.GetLanguageByString("Setting_10002");
        GetText("MusicLabel").text = GameManager.Instance.GetLanguageByString("Quit_10003");
        GetText("SoundLabel").text = GameManager.Instance.GetLanguageByString("Quit_10004");
    }

    /// <summary>
    /// 初始化事件
    /// </summary>
    private void InitEvent()
    {
        //添加关闭点击事件
        AddOnClickListener("Close", OnCloseClick);

        //添加语言点击事件
        AddOnClickListener("Language", OnLanguageClick);
    }

    /// <summary>
    /// 关闭界面点击
    /// </summary>
    /// <param name="e"></param>
    private void OnCloseClick(InputUIOnClickEvent e)
    {
        GameManager.Instance.CloseWindowSFX();
        UIManager.CloseUIWindow(this, true, ((UI, objs) =>
        {
            UIManager.DestroyUI(this);
        }));
    }

    private void OnLanguageClick(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        // The language window is opened before this one is closed and destroyed.
        UIManager.OpenUIWindow<LanguageWindow>();
        UIManager.CloseUIWindow(this, true, ((UI, objs) =>
        {
            UIManager.DestroyUI(this);
        }));
    }

    /// <summary>
    /// 背景音乐点击
    /// </summary>
    public void OnMusicClick()
    {
        GameManager.Instance.ClickButtonSFX();
        // Reads the toggle's current state: on stores 1 and sets music volume to 0.6, and off
        // stores 0 and mutes the music.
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
        // Save writes the changed preference to storage right away instead of leaving it until the
        // application quits.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 音效点击
    /// </summary>
    public void OnSoundClick()
    {
        GameManager.Instance.ClickButtonSFX();
        // Sound uses full volume 1 when on, unlike the music's 0.6.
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
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 摇杆显隐点击
    /// </summary>
    public void OnJoystickClick()
    {
        GameManager.Instance.ClickButtonSFX();
        // Only the preference is stored here; nothing in this window shows or hides a joystick.
        if (GetToggle("Joystick").isOn)
        {
            PlayerPrefs.SetInt("Joystick", 1);
        }
        else
        {
            PlayerPrefs.SetInt("Joystick", 0);
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 刷新函数
    /// </summary>
    public override void OnRefresh()
    {

    }

    #endregion

    #region 动画函数

    /// <summary>
    /// 进入动画
    /// </summary>
    /// <param name="animComplete"></param>
    /// <param name="callBack"></param>
    /// <param name="objs"></param>
    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, object[] objs)
    {
        // Scale is set to zero first so the panel does not show at full size before the tween
        // grows it to one over 0.25 seconds. The mask and base enter logic run only when the tween
        // finishes.
        gameObject.GetComponent<RectTransform>().localScale = Vector3.zero;
        AnimSystem.Scale(gameObject, Vector3.zero, Vector3.one, 0.25f, InterpType.Default, false, RepeatType.Once, -1, 0, obj =>
        {
            m_bgMask.SetActive(true);
            StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        });
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// 退出动画
    /// </summary>
    /// <param name="animComplete"></param>
    /// <param name="callBack"></param>
    /// <param name="objs"></param>
    public override IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, object[] objs)
    {
        // The background mask is hidden at once, before the panel shrinks to zero over 0.25
        // seconds, and the completion callback then starts a base animation coroutine.
        m_bgMask.SetActive(false);
        AnimSystem.Scale(gameObject, Vector3.one, Vector3.zero, 0.25f, InterpType.Default, false, RepeatType.Once, -1, 0, obj =>
        {
            StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        });
        yield return new WaitForEndOfFrame();
    }

    #endregion
}
