/*
 * Builds the recipe list window for the current GameManager.WindowType and runs the tutorial steps
 * tied to it. OnOpen loads the icon atlas, registers click and global event handlers, clones one
 * entry per data row under "Content", and sets the title and icon. Pressed CookingInfo1 cells call
 * ShowTips and HideTips. Global guide events, ShowTips and the close button toggle highlight
 * objects found on the "Mic10109" entry and advance the stored guide ID. ExitAnim closes every
 * entry, empties the list and removes the global handlers that InitEvent added, so none outlive
 * the window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;

public class CookingWindow : UIWindowBase
{
    
    /// <summary>
    /// Loaded in OnOpen before InitPageName reads sprites named after the window type from it.
    /// </summary>
    public SpriteAtlas CookAtlas;

    /// <summary>
    /// Template object cloned once per recipe row in InitItem.
    /// </summary>
    public GameObject Original;

    /// <summary>
    /// Every entry created by InitItem. RefreshCookingInfo, GuideCooking and ExitAnim all walk this
    /// list, and it is emptied on exit.
    /// </summary>
    List<CookingInfo> CookingInfos = new List<CookingInfo>();

    /// <summary>
    /// Guide table row, set either by GuideCooking from its event arguments or by the Task00504
    /// branch of OnCloseClick.
    /// </summary>
    private ListGuildGenerate ListGuide;
    private FGuideData fGuide;
    /// <summary>
    /// 冲刻引导动画
    /// </summary>
    GameObject ChongKe;
    /// <summary>
    /// 打开引导动画
    /// </summary>
    GameObject DaKai;

    /// <summary>
    /// The atlas is loaded first because InitPageName assigns sprites from it.
    /// </summary>
    public override void OnOpen()
    {
        GameManager.Instance.ClickButtonSFX();

        CookAtlas = ResourceManager.Load<SpriteAtlas>("CookIcon");

        InitEvent();
        InitItem();
        InitPageName();
        GameManager.Instance.VivoSDK.ShowProb();
    }

    void InitItem()
    {
        // Rows are keyed by recipe key and filtered by the window type cast to int. The dictionary
        // order sets the order in which entries appear under Content.
        Dictionary<string, FCookData> fCookDatas = GameManager.Instance.CookData.GetDataByType((int)GameManager.Instance.WindowType);
        GameObject obj;
        foreach (var item in fCookDatas)
        {
            obj = UnityEngine.Object.Instantiate<GameObject>(Original, GetRectTransform("Content"));
            obj.SetActive(true);
            CookingInfo info = obj.GetComponent<CookingInfo>();

            // Caches the guide highlights of the "Mic10109" entry here. GuideCooking looks them up
            // again only if they are still null.
            if (item.Key == "Mic10109")
            {
                DaKai = info.ONBtn.transform.Find("Guide").gameObject;
                // This highlight sits two parents above the entry's Content transform, not on the
                // entry root.
                ChongKe = info.Content.transform.parent.parent.Find("Guide").gameObject;
            }

            // Passes the row's Unlock flag, so locked recipes start locked.
            info.Init(this, item.Key, item.Value.Unlock);
            CookingInfos.Add(info);
        }
    }

    /// <summary>
    /// Re-initialises every entry with its stored window and key, forcing the unlock argument to
    /// true whatever the data row says.
    /// </summary>
    public void RefreshCookingInfo()
    {
        foreach (var item in CookingInfos)
        {
            item.Init(item.CookingWindow, item.CookTable.m_key, true);
        }
    }

    /// <summary>
    /// Both global handlers added here are removed in ExitAnim, so any handler added here needs a
    /// matching removal there.
    /// </summary>
    private void InitEvent()
    {
        AddOnClickListener("Close", OnCloseClick);
        GlobalEvent.AddEvent(GuideWindowName.CookingWindow, GuideCooking);
        GlobalEvent.AddEvent(UIEventType.CloseGameUI, CloseGameUI);
    }

    /// <summary>
    /// Reacts to the global close-all-UI event by closing this window and destroying it once the
    /// close finishes.
    /// </summary>
    private void CloseGameUI(params object[] args)
    {
        UIManager.CloseUIWindow(this, true, (UIWindowBase UI, object[] objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }

    private void OnCloseClick(InputUIOnClickEvent e)
    {
        GameManager.Instance.CloseWindowSFX();
        // Guide handling runs only while the tutorial is unfinished. After it, or for any other
        // guide ID, the window simply closes.
        if (!GameManager.Instance.DeathRecordData.IsGuideOver)
        {
            FGuideData fGuide = GameManager.Instance.GuideData.Task;
            // At Task00504 the close button is the tutorial target. Its highlight is hidden, the
            // dialogue for this step is opened, and the step's reward items are spawned.
            if (fGuide != null && fGuide.CurGuideID == "Task00504")
            {
                GetRectTransform("Close").Find("Guide").gameObject.SetActive(false);

                // Stored in the field because the dialogue callback below reads it. The callback
                // also captures the local fGuide, not the field of the same name.
                ListGuide = DataGenerateManager<ListGuildGenerate>.GetData(fGuide.CurGuideID);

                UIManager.OpenUIWindow("NativeDialogueWindow", (UIWindowBase UI, object[] objs) =>
                {
                    NativeDialogueWindow window = UI as NativeDialogueWindow;
                    if (window)
                    {
                        window.TipsObj = GameManager.Instance.player.TipsObj;
                        window.ListGuide = ListGuide;
                        window.fGuide = fGuide;
                        // The dialogue's background mask is hidden before OnOpen is called on it
                        // directly with the guide data already assigned.
                        window.m_bgMask.SetActive(false);
                        window.OnOpen();
                    }
                });

                // Each reward entry has the form "id,count", with any double quotes stripped. For
                // example, "A,3" gives did[0] = "A" and did[1] = "3", so three items are created.
                // An entry of "0" means no reward.
                foreach (string getItem in ListGuide.m_GetItem)
                {
                    if (getItem != "0")
                    {
                        string[] did = getItem.Replace("\"", string.Empty).Split(',');
                        for (int j = 0; j < int.Parse(did[1]); j++)
                        {
                            // Each item is dropped at (10,0,1) plus a random offset of 0 to 2 on x
                            // and z, which scatters them inside a 2 by 2 square.
                            GameManager.Instance.CreateItem(did[0], new Vector3(10, 0, 1) + new Vector3(UnityEngine.Random.Range(0f, 2f), 0, UnityEngine.Random.Range(0f, 2f)), 1);
                        }
                    }
                } 
            }
            else if (fGuide != null && fGuide.CurGuideID == "Task00610")
            {
                // Advances the guide one step: the row for NextGuideID becomes the current step,
                // its next ID becomes the next step, and the result is saved.
                ListGuildGenerate ListGuide = DataGenerateManager<ListGuildGenerate>.GetData(fGuide.NextGuideID);
                fGuide.CurGuideID = ListGuide.m_key;
                fGuide.NextGuideID = ListGuide.m_NextID;
                GameManager.Instance.GuideData.SetNewGuideData(fGuide);
            }
        }

        // Runs on every close, whichever guide branch was taken.
        UIManager.CloseUIWindow(this, true, (UIWindowBase UI, object[] objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }

    /// <summary>
    /// Sets the title from a localisation key for each window type, and for most types an icon
    /// named after the type, sized to its sprite. Types without a case leave the title and icon as
    /// they were.
    /// </summary>
    public void InitPageName()
    {
        switch (GameManager.Instance.WindowType)
        {
            case WindowType.DL:
                {
                    GetText("Title").text = GameManager.Instance.GetLanguageByString("Cooking_10006");
                    GetImage("Icon").sprite = CookAtlas.GetSprite("DL");
                    GetImage("Icon").SetNativeSize();
                }
                break;
            case WindowType.LRXW:
                {
                    GetText("Title").text = GameManager.Instance.GetLanguageByString("Cooking_10007");
                    GetImage("Icon").sprite = CookAtlas.GetSprite("LRXW");
                    GetImage("Icon").SetNativeSize();
                }
                break;
            case WindowType.GJT:
                {
                    GetText("Title").text = GameManager.Instance.GetLanguageByString("Cooking_10008");
                    GetImage("Icon").sprite = CookAtlas.GetSprite("GJT");
                    GetImage("Icon").SetNativeSize();
                }
                break;
            case WindowType.YWS:
                {
                    GetText("Title").text = GameManager.Instance.GetLanguageByString("Cooking_10009");
                    GetImage("Icon").sprite = CookAtlas.GetSprite("YWS");
                    GetImage("Icon").SetNativeSize();
                }
                break;
            // Only the title is set here, so the Icon image keeps whatever sprite it already had.
            case WindowType.YLFSS:
                {
                    GetText("Title").text = GameManager.Instance.GetLanguageByString("Cooking_10010");
                }
                break;
            case WindowType.PRT:
                {
                    GetText("Title").text = GameManager.Instance.GetLanguageByString("Cooking_10011");
                    GetImage("Icon").sprite = CookAtlas.GetSprite("PRT");
                    GetImage("Icon").SetNativeSize();
                }
                break;
            case WindowType.ZZH:
                {
                    GetText("Title").text = GameManager.Instance.GetLanguageByString("Cooking_10012");
                    GetImage("Icon").sprite = CookAtlas.GetSprite("ZZH");
                    GetImage("Icon").SetNativeSize();
                }
                break;
            case WindowType.PYS:
                {
                    GetText("Title").text = GameManager.Instance.GetLanguageByString("Cooking_10013");
                    GetImage("Icon").sprite = CookAtlas.GetSprite("PYS");
                    GetImage("Icon").SetNativeSize();
                }
                break;
            case WindowType.WQK:
                {
                    GetText("Title").text = GameManager.Instance.GetLanguageByString("Cooking_10014");
                    GetImage("Icon").sprite = CookAtlas.GetSprite("WQK");
                    GetImage("Icon").SetNativeSize();
                }
                break;
            case WindowType.ZBK:
                {
                    GetText("Title").text = GameManager.Instance.GetLanguageByString("Cooking_10015");
                    GetImage("Icon").sprite = CookAtlas.GetSprite("ZBK");
                    GetImage("Icon").SetNativeSize();
                }
                break;
            case WindowType.XLY:
                {
                    GetText("Title").text = GameManager.Instance.GetLanguageByString("Cooking_10016");
                    GetImage("Icon").sprite = CookAtlas.GetSprite("XLY");
                    GetImage("Icon").SetNativeSize();
                }
                break;
        }
    }

    #region Tips

    /// <summary>
    /// Called by a long-pressed CookingInfo1 cell with the world point of the press and that cell's
    /// item row. It fills the tooltip's name and source lines, then moves the tooltip to that point
    /// and shows it.
    /// </summary>
    public void ShowTips(Vector3 ver, ItemTableGenerate itemTable)
    {
        string buildMode = string.Empty;

        if (!GameManager.Instance.DeathRecordData.IsGuideOver)
        {
            FGuideData fGuide = GameManager.Instance.GuideData.Task;
            // At Task00502 the tutorial step is the press itself. The ChongKe highlight that
            // GuideCooking showed is hidden and the guide advances the same way as in
            // OnCloseClick.
            if (fGuide != null && fGuide.CurGuideID == "Task00502")
            {
                ChongKe.SetActive(false);

                ListGuildGenerate ListGuide = DataGenerateManager<ListGuildGenerate>.GetData(fGuide.NextGuideID);
                fGuide.CurGuideID = ListGuide.m_key;
                fGuide.NextGuideID = ListGuide.m_NextID;
                GameManager.Instance.GuideData.SetNewGuideData(fGuide);
            } 
        }

        // Only the first source entry is read. An empty array, "0" or an unknown kind leaves
        // buildMode empty, so the TipsMode line is blank.
        if (itemTable.m_ByBuild.Length > 0)
        {
            if (itemTable.m_ByBuild[0] != "0")
            {
                // The entry is "kind,id": kind 1 looks up the build table, 2 collection, 3 monster
                // and 4 NPC. For example, "2,X" formats Cooking_10002 with the localised name of
                // collection row X.
                string[] createNum = itemTable.m_ByBuild[0].Replace("\"",string.Empty).Split(',');
                switch (createNum[0])
                {
                    case "1":
                        buildMode = string.Format(GameManager.Instance.GetLanguageByString("Cooking_10001"), GameManager.Instance.GetLanguageByString(DataGenerateManager<BuildTableGenerate>.GetData(createNum[1]).m_TID));
                        break;
                    case "2":
                        buildMode = string.Format(GameManager.Instance.GetLanguageByString("Cooking_10002"), GameManager.Instance.GetLanguageByString(DataGenerateManager<CollectionTableGenerate>.GetData(createNum[1]).m_NameId));
                        break;
                    case "3":
                        buildMode = string.Format(GameManager.Instance.GetLanguageByString("Cooking_10003"), GameManager.Instance.GetLanguageByString(DataGenerateManager<MonsterTableGenerate>.GetData(createNum[1]).m_TId));
                        break;
                    case "4":
                        buildMode = string.Format(GameManager.Instance.GetLanguageByString("Cooking_10004"), GameManager.Instance.GetLanguageByString(DataGenerateManager<NPCTableGenerate>.GetData(createNum[1]).m_TNId));
                        break;
                }
            }
        }

        GetText("TipsName").text = string.Format(GameManager.Instance.GetLanguageByString("Cooking_10005"), GameManager.Instance.GetLanguageByString(itemTable.m_Tid));
        GetText("TipsMode").text = buildMode;
        GetRectTransform("Tips").position = ver;
        GetGameObject("Tips").gameObject.SetActive(true);
    }

    public void HideTips()
    {
        GetGameObject("Tips").gameObject.SetActive(false);
    }

    #endregion

    #region 窗体打开和关闭动画
    /// <summary>
    /// Starts the base enter animation as a separate coroutine and yields one frame, so this
    /// coroutine does not wait for the base animation to finish.
    /// </summary>
    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, object[] objs)
    {
        StartCoroutine(base.EnterAnim(animComplete, callBack, objs));

        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Teardown happens before the base exit animation starts. Entries are closed, the list is
    /// cleared and the global handlers are removed, so late events find nothing to act on.
    /// </summary>
    public override IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, object[] objs)
    {
        foreach (var item in CookingInfos)
        {
            item.CloseCooking();
            item.CloseSelfCooking();
        }

        CookingInfos.Clear();

        GlobalEvent.RemoveEvent(GuideWindowName.CookingWindow, GuideCooking);
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
        // Sets GameManager's Begin flag to true when the window leaves.
        GameManager.Instance.Begin = true;
        StartCoroutine(base.ExitAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }

    #endregion

    /// <summary>
    /// Handles the guide event for this window. It expects exactly two arguments, the guide row and
    /// the guide state, and ignores any other count. It stores both, resolves the highlights if
    /// InitItem has not, then shows the highlight that matches the current guide ID.
    /// </summary>
    private void GuideCooking(params object[] args)
    {
        if (args.Length == 2)
        {
            ListGuide = args[0] as ListGuildGenerate;
            fGuide = args[1] as FGuideData;

            // Fallback for the case where the "Mic10109" entry was not found while InitItem ran.
            if (DaKai == null)
            {
                foreach (var item in CookingInfos)
                {
                    if (item.CookTable.m_key == "Mic10109")
                    {
                        DaKai = item.ONBtn.transform.Find("Guide").gameObject;
                        break;
                    }
                }
            }
            
            if (ChongKe == null)
            {
                foreach (var item in CookingInfos)
                {
                    if (item.CookTable.m_key == "Mic10109")
                    {
                        ChongKe = item.Content.transform.parent.parent.Find("Guide").gameObject;
                        break;
                    }
                }
            }

            // Step highlights: 00501 the open button, 00502 the ChongKe object, 00504 the close
            // button, and 00609 and 00610 the execute button of the "Mic10109" entry. Only 00610
            // also shows a hint text.
            if (fGuide != null && fGuide.CurGuideID == "Task00501")
            {
                DaKai.SetActive(true);
            }
            else if (fGuide != null && fGuide.CurGuideID == "Task00502")
            {
                ChongKe.SetActive(true);
            }
            else if (fGuide != null && fGuide.CurGuideID == "Task00504")
            {
                GetRectTransform("Close").Find("Guide").gameObject.SetActive(true);
            }
            else if (fGuide != null && fGuide.CurGuideID == "Task00609")
            {
                foreach (var item in CookingInfos)
                {
                    if (item.CookTable.m_key == "Mic10109")
                    {
                        item.Execute.transform.Find("Guide").gameObject.SetActive(true);
                        break;
                    }
                }
            }
            else if (fGuide != null && fGuide.CurGuideID == "Task00610")
            {
                foreach (var item in CookingInfos)
                {
                    if (item.CookTable.m_key == "Mic10109")
                    {
                        item.Execute.transform.Find("Guide").gameObject.SetActive(true);
                        // The hint text comes from the stored guide row's m_TCId, and then its
                        // parent panel is shown.
                        GetText("TiShiText").text = GameManager.Instance.GetLanguageByString(ListGuide.m_TCId);
                        GetRectTransform("TiShiText").parent.gameObject.SetActive(true);
                        break;
                    }
                }
            }
        }
    }
}
