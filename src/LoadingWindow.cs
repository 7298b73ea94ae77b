/*
 * Loading screen: shows a random hint from the loading text table and drives the progress bar from
 * 0 to 1 through SetAmount. When the bar completes it opens the main UI unless this is the first
 * run, then closes and destroys itself. Its exit step picks what follows: on a normal entry it
 * opens the joystick and natives windows, starts music, and either opens the comic or places an
 * item; on the first run it seeds the guide record. Begin is cleared while loading and set again
 * on most exit paths.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 加载界面
/// </summary>
public class LoadingWindow : UIWindowBase
{
    public RectTransform ProgressBarRect;

    public override void OnOpen()
    {
        Dictionary<string, LoadingTextGenerate> LoadingTextGenerates = DataGenerateManager<LoadingTextGenerate>.GetAllData();
        // Random.Range with ints excludes the maximum, so with 5 hints the index is 0 to 4; an
        // empty table makes ElementAt throw.
        int ra = UnityEngine.Random.Range(0, LoadingTextGenerates.Count);
        LoadingTextGenerate loadingText = LoadingTextGenerates.ElementAt(ra).Value;
        GetText("HintText").text = GameManager.Instance.GetLanguageByString(loadingText.m_TDId);

        AnimSystem.CustomMethodToFloat(SetAmount, 0, 1, 2, 0, InterpType.Default,
         false, RepeatType.Once, -1, delegate (object[] obj)
         {
             // IsFirst is read here, before ExitAnim may clear it.
             if (!GameManager.Instance.IsFirst)
             {
                 UIManager.OpenUIWindow<MainUiWindow>();
             }
             UIManager.CloseUIWindow(this, true, delegate (UIWindowBase UI, object[] objs)
             {
                 UIManager.DestroyUI(this);
             });
         }, null);

        // Cleared for the duration of loading; the ExitAnim branches set it back.
        GameManager.Instance.Begin = false;
        // For these device model strings the bar is inset 140 from the left and made 220 narrower.
        if (SystemInfo.deviceModel.Contains("iPhone10,3") || SystemInfo.deviceModel.Contains("iPhone10,6") || SystemInfo.deviceModel.Contains("iPhone11,6"))
        {
            if (ProgressBarRect)
            {
                ProgressBarRect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 140, ProgressBarRect.rect.width - 220);
            }
        }
        GetText("Text (1)").text = GameManager.Instance.GetLanguageByString("Login_10001");
        // Type 2 uses Logo_E; any other value, including an unset 0, uses Logo_Z; SetNativeSize
        // then sizes the image to the sprite.
        if (PlayerPrefs.GetInt("LanguageType") == 2)
        {
            GetImage("TitleImg").sprite = ResourceManager.Load<Sprite>("Logo_E");
        }
        else
        {
            GetImage("TitleImg").sprite = ResourceManager.Load<Sprite>("Logo_Z");
        }
        GetImage("TitleImg").SetNativeSize();
        GetText("VersionText").text = string.Format("ver：{0}", Application.version);
    }

    /// <summary>
    /// The cast truncates the percent: 0.456 fills 0.456 of the bar and shows 45%.
    /// </summary>
    void SetAmount(float var)
    {
        GetImage("ProgressBar").fillAmount = var;
        GetText("Percent").text = string.Format("{0}%", (int)(var * 100));
    }
    public override System.Collections.IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }

    public override System.Collections.IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        if (!GameManager.Instance.IsFirst)
        {
            UIManager.OpenUIWindow<JoystickWindow>();
            UIManager.OpenUIWindow<AboriginalNativesWindow>();
            SoundTableGenerate sound = DataGenerateManager<SoundTableGenerate>.GetData("Sou10001");
            AudioPlayManager.PlayMusic2D(sound.m_Resource, sound.m_Type);
            // An open guide shows the comic; otherwise the Amg401000 item is created at (10, 0, 1)
            // only when no box exists yet, and Begin stays false when one does.
            if (GameManager.Instance.GuideData.IsOpen)
            {
                UIManager.OpenUIWindow<ComicInsetWindow>();
            }
            else
            {
                if (!GameManager.Instance.GuideData.IsHaveBox)
                {
                    GameManager.Instance.CreateItem("Amg401000", new Vector3(10, 0, 1));
                    GameManager.Instance.Begin = true;
                }
            }
        }
        else
        {
            // The first run starts the guide at its initial task pair and clears IsFirst, so later
            // loads take the other branch.
            GameManager.Instance.GuideData.SetNewGuideData(new FGuideData() { CurGuideID = "Task10101", NextGuideID = "Task10102" });
            GameManager.Instance.Begin = true;
            GameManager.Instance.IsFirst = false;
        }
        StartCoroutine(base.ExitAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }
}
