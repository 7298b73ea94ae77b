/*
 * Lists past deaths. OnOpen creates one DeathRecordInfo row under "Content" for each stored
 * record, then localises the headers, and the close button closes and destroys the window.
 * EnterAnim scales the window up from zero and only then shows the background mask and runs the
 * base animation. ExitAnim hides the mask and scales it back down.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DeathRecordWindow : UIWindowBase
{
    #region Virtual Methods
    public float AnimTime = 0.25f;

    public override void OnOpen()
    {
        InitDeathrecordListItem();
        InitEvent();
    }

    private void InitDeathrecordListItem()
    {
        foreach (var item in GameManager.Instance.DeathRecordData.DeathRecords)
        {
            GameObject obj = GameObjectManager.CreateGameObject("DeathRecordInfo", GetGameObject("Content"));
            // Forces unit scale on each new row after it is parented, so the row does not keep
            // whatever scale it was created with.
            obj.GetComponent<RectTransform>().localScale = Vector3.one;
            DeathRecordInfo info = obj.GetComponent<DeathRecordInfo>();
            // Passes the day as a string along with the stored cause and mode literals.
            info.Init(string.Format("{0}", item.DayNumber), item.Death, item.Model);
        }

        GetText("Title").text = GameManager.Instance.GetLanguageByString("DeathRecord_10001");
        GetText("Text (2)").text = GameManager.Instance.GetLanguageByString("DeathRecord_10002");
        GetText("Text (3)").text = GameManager.Instance.GetLanguageByString("DeathRecord_10003");
        GetText("Text (4)").text = GameManager.Instance.GetLanguageByString("DeathRecord_10004");

        GameManager.Instance.VivoSDK.ShowProb();
    }

    private void InitEvent()
    {
        AddOnClickListener("Close", OnCloseClick);
    }

    private void OnCloseClick(InputUIOnClickEvent e)
    {
        GameManager.Instance.CloseWindowSFX();
        UIManager.CloseUIWindow(this, true, (UIWindowBase UI, object[] objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }

    public override void OnRefresh()
    {
    }
    #endregion
    #region 窗体打开和关闭动画
    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, object[] objs)
    {
        // Grows the window from zero to full size over 0.25 s. The mask and base enter animation
        // start only in the completion callback, so they wait until the window is full size.
        AnimSystem.Scale(gameObject, Vector3.zero, Vector3.one, 0.25f, InterpType.Default, false, RepeatType.Once,-1, 0, (obj) =>
        {
            m_bgMask.SetActive(true);
            StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        });
      
        yield return new WaitForEndOfFrame();
    }

    public override IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, object[] objs)
    {
        m_bgMask.SetActive(false);
        // The mask is hidden first, then the window shrinks to zero over 0.25 s, and only after
        // that does the callback start the base animation coroutine.
        AnimSystem.Scale(gameObject, Vector3.one, Vector3.zero, 0.25f, InterpType.Default, false, RepeatType.Once,-1, 0, (obj) =>
        {
            StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        });
        yield return new WaitForEndOfFrame();
    }
    #endregion
}
