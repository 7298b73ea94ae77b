/*
 * Shows a guide-step speech bubble over a world object and then advances the tutorial. OnOpen
 * fills the bubble text, hides the other registered bubbles and schedules CloseNativeDialogue
 * after the step's waiting time. With no target object it does this only for step "Task00714", and
 * it subscribes to CloseGameUI. Update finds the target for that step and keeps the tip on the
 * target's screen position. Closing either ends the guide or loads and saves the next step, and
 * ExitAnim removes the event subscription.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NativeDialogueWindow : UIWindowBase
{
    /// <summary>
    /// Guide row that supplies the text id, waiting time, key and next id for the current step.
    /// </summary>
    public ListGuildGenerate ListGuide;

    /// <summary>
    /// Guide progress that CloseNativeDialogue rewrites and saves when it advances.
    /// </summary>
    public FGuideData fGuide;

    public GameObject TipsObj;

    public Text PaoPaoText;

    public RectTransform TipsRect;

    public override void OnOpen()
    {
        if (TipsObj)
        {
            PaoPaoText.text = GameManager.Instance.GetLanguageByString(ListGuide.m_TCId);
            Vector2 v2LocalPos = Vector2.zero;
            // The target's world position goes to screen space through the main camera, then into
            // the tip's parent rect through the UI camera, so the tip sits over the object.
            Vector2 v2ScreenPos = Camera.main.WorldToScreenPoint(TipsObj.transform.position);
            RectTransformUtility.ScreenPointToLocalPointInRectangle(
                TipsRect.parent.GetComponent<RectTransform>(), v2ScreenPos,
                GameManager.Instance.UICamera, out v2LocalPos);
            TipsRect.anchoredPosition3D = v2LocalPos;
            TipsRect.gameObject.SetActive(true);
            // Every registered bubble is hidden so only this window's bubble stays visible.
            foreach (GameObject go in GameManager.Instance.PlayerPaoPaos)
            {
                go.SetActive(false);
            }

            PaoPaoText.text = GameManager.Instance.GetLanguageByString(ListGuide.m_TCId);
            PaoPaoText.transform.parent.gameObject.SetActive(true);
            // The bubble is registered once, so later windows can hide it without adding a
            // duplicate entry.
            if (!GameManager.Instance.PlayerPaoPaos.Contains(PaoPaoText.transform.parent.gameObject))
            {
                GameManager.Instance.PlayerPaoPaos.Add(PaoPaoText.transform.parent.gameObject);
            }

            // Invoke looks the method up by name, so this string must match CloseNativeDialogue.
            Invoke("CloseNativeDialogue", ListGuide.m_WaitingTime);
            // For step "Task00106" the bubble still shows, but the tip marker that was just
            // activated is hidden again.
            if (fGuide.CurGuideID == "Task00106")
            {
                TipsRect.gameObject.SetActive(false);
            }
        }
        else
        {
            // Once the guide is over, this branch shows nothing and only subscribes to the event.
            if (!GameManager.Instance.DeathRecordData.IsGuideOver)
            {
                fGuide = GameManager.Instance.GuideData.Task;
                if (fGuide.CurGuideID == "Task00714")
                {
                    ListGuide = DataGenerateManager<ListGuildGenerate>.GetData(fGuide.CurGuideID);
                    foreach (GameObject go in GameManager.Instance.PlayerPaoPaos)
                    {
                        go.SetActive(false);
                    }

                    PaoPaoText.text = GameManager.Instance.GetLanguageByString(ListGuide.m_TCId);
                    PaoPaoText.transform.parent.gameObject.SetActive(true);
                    TipsRect.gameObject.SetActive(true);
                    if (!GameManager.Instance.PlayerPaoPaos.Contains(PaoPaoText.transform.parent
                            .gameObject))
                    {
                        GameManager.Instance.PlayerPaoPaos.Add(PaoPaoText.transform.parent
                            .gameObject);
                    }

                    Invoke("CloseNativeDialogue", ListGuide.m_WaitingTime);
                }
            }

            // The subscription is made only when there is no target, and ExitAnim removes it.
            GlobalEvent.AddEvent(UIEventType.CloseGameUI, CloseGameUI);
        }
    }

    void CloseGameUI(params object[] args)
    {
        // The window closes only if the manager lists at least one open window under this name.
        if (UIManager.s_UIs.ContainsKey("NativeDialogueWindow") &&
            UIManager.s_UIs["NativeDialogueWindow"].Count > 0)
        {
            UIManager.CloseUIWindow(this, true, (UI, objs) => { UIManager.DestroyUI(this); });
        }
    }

    /// <summary>
    /// 关闭对话文本
    /// </summary>
    public void CloseNativeDialogue()
    {
        // Unregistering the bubble keeps later windows from toggling an object that is about to be
        // destroyed.
        if (GameManager.Instance.PlayerPaoPaos.Contains(PaoPaoText.transform.parent.gameObject))
        {
            GameManager.Instance.PlayerPaoPaos.Remove(PaoPaoText.transform.parent.gameObject);
        }

        // "Task00901" is treated as the last step: the guide is marked over and the end window
        // opens.
        if (fGuide.CurGuideID == "Task00901")
        {
            GameManager.Instance.DeathRecordData.SetGuideOver();
            GameManager.Instance.IsFirst = true;
            UIManager.OpenUIWindow<EndGuideWindow>();
        }
        else
        {
            // The next row becomes the current step, its next id is copied, and the progress is
            // saved.
            ListGuide = DataGenerateManager<ListGuildGenerate>.GetData(fGuide.NextGuideID);
            fGuide.CurGuideID = ListGuide.m_key;
            fGuide.NextGuideID = ListGuide.m_NextID;
            GameManager.Instance.GuideData.SetNewGuideData(fGuide);
        }

        UIManager.CloseUIWindow(this, true, (UI, objs) => { UIManager.DestroyUI(this); });
    }

    void Update()
    {
        // TipsObj is found lazily for "Task00714", using the first child that has an
        // AboriginalNatives component.
        if (!TipsObj && !GameManager.Instance.DeathRecordData.IsGuideOver)
        {
            fGuide = GameManager.Instance.GuideData.Task;
            if (fGuide.CurGuideID == "Task00714")
            {
                foreach (Transform child in GameManager.Instance.aboriginalNativesParent.transform)
                {
                    AboriginalNatives ces = child.GetComponent<AboriginalNatives>();
                    if (ces)
                    {
                        TipsObj = child.Find("Tips").gameObject;
                        break;
                    }
                }
            }
        }

        // While the background mask is inactive, the projection from OnOpen is repeated every
        // frame, so the tip follows a moving object or camera.
        if (!m_bgMask.activeSelf)
        {
            if (TipsObj) //引导文本
            {
                Vector2 v2LocalPos = Vector2.zero;
                Vector2 v2ScreenPos = Camera.main.WorldToScreenPoint(TipsObj.transform.position);
                RectTransformUtility.ScreenPointToLocalPointInRectangle(
                    TipsRect.parent.GetComponent<RectTransform>(), v2ScreenPos,
                    GameManager.Instance.UICamera, out v2LocalPos);
                TipsRect.anchoredPosition3D = v2LocalPos;
                TipsRect.gameObject.SetActive(true);
            }
        }
    }

    public override IEnumerator EnterAnim(UIAnimCallBack animComplete,
        UICallBack callBack, object[] objs)
    {
        // The base animation runs as its own coroutine, and this one returns at the end of the
        // frame without waiting for it.
        StartCoroutine(base.EnterAnim(animComplete, callBack, objs));


        yield return new WaitForEndOfFrame();
    }

    public override IEnumerator ExitAnim(UIAnimCallBack animComplete,
        UICallBack callBack, object[] objs)
    {
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
        StartCoroutine(base.ExitAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }
}
