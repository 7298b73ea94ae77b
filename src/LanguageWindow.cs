/*
 * Lists every entry of the language table as a LanguageInfo row under Content and marks the one
 * matching the saved LanguageType. The marked row is kept in OldlanguageInfo so a LanguageInfo
 * click can uncheck it when another row is chosen. The window scales in and out over 0.25 and is
 * destroyed after closing.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.U2D;

public class LanguageWindow : UIWindowBase
{
    public SpriteAtlas LanguageAtlas;
    public LanguageInfo OldlanguageInfo;
    public float AnimTime = 0.25f;

    public override void OnOpen()
    {
        LanguageAtlas = ResourceManager.Load<SpriteAtlas>("LanguageIcon");
        InitLanguageItem();
        InitEvent();
        GetText("Text").text = GameManager.Instance.GetLanguageByString("Language_10001");
        GameManager.Instance.VivoSDK.ShowProb();
    }

    /// <summary>
    /// Each table entry gets a new row; the row whose type equals the saved LanguageType gets
    /// Checked and becomes OldlanguageInfo, and if several match, the last one wins. If none match,
    /// OldlanguageInfo keeps its earlier value.
    /// </summary>
    void InitLanguageItem()
    {
        List<LanguageTableGenerate> GuideGenerate = DataGenerateManager<LanguageTableGenerate>.GetAllData().Values.ToList();

        foreach (LanguageTableGenerate item in GuideGenerate)
        {
            GameObject gameObject;
            gameObject = GameObjectManager.CreateGameObject("LanguageInfo", GetGameObject("Content"));
            // Forces unit scale on the new row after it is created under Content.
            gameObject.GetComponent<RectTransform>().localScale = Vector3.one;
            LanguageInfo languageInfo = gameObject.GetComponent<LanguageInfo>();
            if (item.m_Type == PlayerPrefs.GetInt("LanguageType"))
            {
                OldlanguageInfo = languageInfo;
                languageInfo.Init(item.m_Type, item.m_Name, this, LanguageAtlas.GetSprite("Checked"));
            }
            else
            {
                languageInfo.Init(item.m_Type, item.m_Name, this, LanguageAtlas.GetSprite("Unchecked"));
            }
        }
    }
    void InitEvent()
    {
        AddOnClickListener("Close", OnCloseClick);
    }
    /// <summary>
    /// Destroys the window once the close finishes, so reopening builds the rows again.
    /// </summary>
    void OnCloseClick(InputUIOnClickEvent e)
    {
        GameManager.Instance.CloseWindowSFX();
        UIManager.CloseUIWindow(this, true, delegate (UIWindowBase UI, object[] objs)
        {
            UIManager.DestroyUI(this);
        });
    }

    public override void OnRefresh()
    {
    }
    /// <summary>
    /// Grows the window from zero to full size, then shows the background mask and runs the base
    /// enter step.
    /// </summary>
    public override System.Collections.IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        AnimSystem.Scale(gameObject, Vector3.zero, Vector3.one, 0.25f, InterpType.Default, false, RepeatType.Once, -1, 0, delegate (object[] obj)
        {
            m_bgMask.SetActive(true);

            StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        }, null);
        yield return new WaitForEndOfFrame();
    }

    public override System.Collections.IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        // The mask is hidden before the shrink starts.
        m_bgMask.SetActive(false);
        AnimSystem.Scale(gameObject, Vector3.one, Vector3.zero, 0.25f, InterpType.Default, false, RepeatType.Once, -1, 0, delegate (object[] obj)
        {
            StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        }, null);
        yield return new WaitForEndOfFrame();
    }
}
