/*
 * Shows the action popup for the building in GameManager.Instance.Buildinfo and changes its
 * single-worker state. When m_Type2 is 1, only the Upgrade button is shown. Otherwise the Work and
 * Native buttons are shown, with sprites set from whether Station is 0. The Native button leads to
 * one of three cases: a no-idle tip, the Relieve dialog, or the AddNative panel. OnOkClick and
 * OnAddNativeClick then set Station to 0 or 1 and move one worker between the building and the
 * idle pool. At certain tutorial steps, guide markers are shown and the tutorial pointer is
 * advanced. The window publishes its TipsParent object through GameManager.BuildTipsParent while
 * it is open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class BuildTipsWindow : UIWindowBase
{
    /// <summary>
    /// 未工作
    /// </summary>
    [Header("Sprite")]
    public Sprite WeiGongZuo;

    /// <summary>
    /// 工作中
    /// </summary>
    public Sprite GongZuoZhong;

    /// <summary>
    /// 加号
    /// </summary>
    public Sprite JiaHao;

    /// <summary>
    /// 图标
    /// </summary>
    public Sprite TuZhu;

    [Header("Image")]
    //建筑建站显示
    public Image NativeIcon;

    /// <summary>
    /// 本地存储数据
    /// </summary>
    private FBuildData fBuildData;

    /// <summary>
    /// 表数据
    /// </summary>
    private BuildTableGenerate buildTable;

    /// <summary>
    /// 窗口加载时会调用一次
    /// </summary>
    public override void OnOpen()
    {
        GameManager.Instance.ClickButtonSFX();
        // Stays set until ExitAnim clears it.
        GameManager.Instance.BuildTipsParent = GetGameObject("TipsParent");

        // With no selected building, the setup is skipped and only the AddNative hiding, listeners
        // and translations below run.
        if (GameManager.Instance.Buildinfo != null)
        {
            //保存本地数据
            fBuildData = GameManager.Instance.Buildinfo.BuildData;
            //保存本地数据对应的表数据
            buildTable = GameManager.Instance.Buildinfo.BuildTable;

            //对kindID为1的建筑（屋子）进行处理
            if (buildTable.m_Type2 == 1)
            {
                // A type-1 building can only be upgraded, so the work and staffing controls are
                // hidden.
                GetGameObject("Work").SetActive(false);
                GetGameObject("Native").SetActive(false);
                GetGameObject("Upgrade").SetActive(true);
                // 关闭卖房买房功能
                GetGameObject("Sell").SetActive(false);
                GetGameObject("Buy").SetActive(false);

                // 引导判断
                if (!GameManager.Instance.DeathRecordData.IsGuideOver)
                {
                    FGuideData fGuide = GameManager.Instance.GuideData.Task;
                    // At tutorial step Task00212, the marker on Upgrade appears and the tutorial
                    // moves on as soon as the window opens, without waiting for a click.
                    if (fGuide != null && fGuide.CurGuideID == "Task00212")
                    {
                        GetRectTransform("Upgrade").Find("Guide").gameObject.SetActive(true);
                        //获取下一条引导数据
                        ListGuildGenerate ListGuide = DataGenerateManager<ListGuildGenerate>.GetData(fGuide.NextGuideID);
                        // Advances one step: the current ID becomes the next entry's m_key, and
                        // the next ID becomes that entry's m_NextID.
                        fGuide.CurGuideID = ListGuide.m_key;
                        fGuide.NextGuideID = ListGuide.m_NextID;
                        //更新引导数据
                        GameManager.Instance.GuideData.SetNewGuideData(fGuide);
                    }
                }
            }
            else
            {
                GetGameObject("Work").SetActive(true);
                GetGameObject("Native").SetActive(true);
                GetGameObject("Upgrade").SetActive(false);
                // 关闭卖房买房功能
                GetGameObject("Sell").SetActive(false);
                GetGameObject("Buy").SetActive(false);
                // 引导判断
                if (!GameManager.Instance.DeathRecordData.IsGuideOver)
                {
                    FGuideData fGuide = GameManager.Instance.GuideData.Task;
                    if (fGuide != null && (fGuide.CurGuideID == "Task00706" || fGuide.CurGuideID == "Task00806"))
                    {
                        // The marker is only shown here. Task00706 is handled in OnNativeClick,
                        // and Task00806 is advanced in OnAddNativeClick.
                        GetRectTransform("Native").Find("Guide").gameObject.SetActive(true);
                    }
                }
                //对工作状态做改变
                if (fBuildData.Station == 0)
                {
                    // Station 0 uses the WeiGongZuo sprite, text key BuildTips_10006 and the
                    // JiaHao icon. Any other value uses GongZuoZhong, BuildTips_10007 and TuZhu.
                    // OnOkClick and OnAddNativeClick repeat the same pairs so the display matches
                    // Station.
                    GetImage("Work").sprite = WeiGongZuo;
                    GetRectTransform("Work").Find("Text").GetComponent<Text>().text = GameManager.Instance.GetLanguageByString("BuildTips_10006");
                    NativeIcon.sprite = JiaHao;
                    // Resizes the image to the new sprite's own size, because JiaHao and TuZhu are
                    // swapped into the same Image.
                    NativeIcon.SetNativeSize();
                }
                else
                {
                    GetImage("Work").sprite = GongZuoZhong;
                    GetRectTransform("Work").Find("Text").GetComponent<Text>().text = GameManager.Instance.GetLanguageByString("BuildTips_10007");
                    NativeIcon.sprite = TuZhu;
                    NativeIcon.SetNativeSize();
                }
            }
        }

        // The AddNative panel always starts hidden, in every branch. Only the third case of
        // OnNativeClick shows it.
        GetGameObject("AddNative").SetActive(false);
        //初始化按钮事件
        InitEvent();
        // Fills the fixed labels with text in the current language, through GetLanguageByString
        // keys BuildTips_10001 to 10005, 10008 and 10009.
        Translate();
    }

    /// <summary>
    /// 多语言转化
    /// </summary>
    private void Translate()
    {
        GetText("RTipsText").text = GameManager.Instance.GetLanguageByString("BuildTips_10001");
        GetText("LTipsText").text = GameManager.Instance.GetLanguageByString("BuildTips_10002");
        GetText("RelieveText").text = GameManager.Instance.GetLanguageByString("BuildTips_10003");
        GetText("OkText").text = GameManager.Instance.GetLanguageByString("BuildTips_10004");
        GetText("NoText").text = GameManager.Instance.GetLanguageByString("BuildTips_10005");
        GetText("SellText").text = GameManager.Instance.GetLanguageByString("BuildTips_10008");
        GetText("BuyText").text = GameManager.Instance.GetLanguageByString("BuildTips_10009");
    }
    /// <summary>
    /// 监听按钮
    /// </summary>
    private void InitEvent()
    {
        // 建站按钮
        AddOnClickListener("Native", OnNativeClick);
        // 工作状态按钮
        AddOnClickListener("Work", OnWorkClick);
        // 增加建站按钮
        AddOnClickListener("AddNative", OnAddNativeClick);
        // 是按钮
        AddOnClickListener("Ok", OnOkClick);
        //否按钮
        AddOnClickListener("No", OnNoClick);
        // 出售
        AddOnClickListener("Sell", OnSellClick);
        // 购买
        AddOnClickListener("Buy", OnBuyClick);
        // 升级
        AddOnClickListener("Upgrade", OnUpgradeClick);
        // 监听是否需要关闭UI
        GlobalEvent.AddEvent(UIEventType.CloseGameUI, CloseGameUI);
    }

    /// <summary>
    /// 购买按钮点击事件
    /// </summary>
    /// <param name="inputEvent"></param>
    private void OnBuyClick(InputUIOnClickEvent inputEvent)
    {
    }

    /// <summary>
    /// 出售按钮点击事件
    /// </summary>
    /// <param name="inputEvent"></param>
    private void OnSellClick(InputUIOnClickEvent inputEvent)
    {
    }

    // 关闭UI
    private void CloseGameUI(params System.Object[] args)
    {
        // Runs on the global CloseGameUI event. The close sound comes from ExitAnim.
        UIManager.CloseUIWindow(this, true, (UI, objs) => { UIManager.DestroyUI(this); });
    }

    /// <summary>
    /// 打开升级
    /// </summary>
    /// <param name="e"></param>
    private void OnUpgradeClick(InputUIOnClickEvent e)
    {
        // Opens the upgrade window first, then closes and destroys this one.
        UIManager.OpenUIWindow<BuildUpgradeWindow>();
        UIManager.CloseUIWindow<BuildTipsWindow>(true, (UI, objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }

    /// <summary>
    /// 询问弹窗确定按钮事件
    /// </summary>
    /// <param name="e"></param>
    private void OnOkClick(InputUIOnClickEvent e)
    {
        //将工作状态设为0
        fBuildData.Station = 0;
        //更新数据
        GameManager.Instance.BuildData.UpDataValue(fBuildData);
        //闲置角色数量加1
        GameManager.Instance.PlayerData.IdlerNumber += 1;
        //更改图标显示
        GetImage("Work").sprite = WeiGongZuo;
        // Puts back the idle-state display, the same as OnOpen shows for Station 0.
        GetRectTransform("Work").Find("Text").GetComponent<Text>().text = GameManager.Instance.GetLanguageByString("BuildTips_10006");
        NativeIcon.sprite = JiaHao;
        NativeIcon.SetNativeSize();
        //关闭弹窗
        GetGameObject("Relieve").SetActive(false);
    }

    /// <summary>
    /// 询问弹窗否按钮事件
    /// </summary>
    /// <param name="e"></param>
    private void OnNoClick(InputUIOnClickEvent e)
    {
        //关闭弹窗
        GetGameObject("Relieve").SetActive(false);
    }

    /// <summary>
    /// 建站按钮事件
    /// </summary>
    /// <param name="e"></param>
    private void OnNativeClick(InputUIOnClickEvent e)
    {
        // Both tips are hidden first, so at most one tip shows after this click.
        GetGameObject("LTips").SetActive(false);
        GetGameObject("RTips").SetActive(false);
        //判断闲置人口是否为空，且建筑没人
        if (fBuildData.Station == 0 && GameManager.Instance.PlayerData.IdlerNumber == 0)
        {
            //开启提示
            GetGameObject("LTips").SetActive(true);

            // 引导判断
            if (!GameManager.Instance.DeathRecordData.IsGuideOver)
            {
                FGuideData fGuide = GameManager.Instance.GuideData.Task;
                if (fGuide != null && fGuide.CurGuideID == "Task00706")
                {
                    // At tutorial step Task00706, the Native marker is hidden and a dialogue is
                    // opened with the current guide entry. The tutorial does not advance here.
                    GetRectTransform("Native").Find("Guide").gameObject.SetActive(false);
                    //获取该条引导数据
                    ListGuildGenerate ListGuide = DataGenerateManager<ListGuildGenerate>.GetData(fGuide.CurGuideID);
                    //进入对话窗口
                    UIManager.OpenUIWindow("NativeDialogueWindow", (UI, objs) =>
                    {
                        NativeDialogueWindow nativeDialogueWindow = UI as NativeDialogueWindow;
                        // Unity's bool conversion on an Object is false when the cast failed or
                        // the object is gone, so the fields are set only on a real window.
                        if (nativeDialogueWindow)
                        {
                            nativeDialogueWindow.TipsObj = GameManager.Instance.player.TipsObj;
                            nativeDialogueWindow.ListGuide = ListGuide;
                            nativeDialogueWindow.fGuide = fGuide;
                            nativeDialogueWindow.m_bgMask.SetActive(false);
                            // All fields are assigned before OnOpen is called, so OnOpen runs with
                            // them already set.
                            nativeDialogueWindow.OnOpen();
                        }
                    });
                }
            }
        }
        else if(fBuildData.Station > 0)
        {
            //开启询问弹窗
            GetGameObject("Relieve").SetActive(true);
        }
        else
        {
            // 引导判断
            if (!GameManager.Instance.DeathRecordData.IsGuideOver)
            {
                FGuideData fGuide = GameManager.Instance.GuideData.Task;
                if (fGuide != null && fGuide.CurGuideID == "Task00806")
                {
                    // Case three: the building is empty and idle workers exist. At Task00806 the
                    // marker is hidden here, and the step is advanced only when the player
                    // confirms in OnAddNativeClick.
                    GetRectTransform("Native").Find("Guide").gameObject.SetActive(false);
                }
            }
            //更新闲置人口
            GetRectTransform("AddNative").Find("Text").GetComponent<Text>().text = string.Format(GameManager.Instance.PlayerData.IdlerNumber + "");
            //开启建站选择
            GetGameObject("AddNative").SetActive(true);
        }
    }

    /// <summary>
    /// 询问弹窗确认建站事件
    /// </summary>
    /// <param name="e"></param>
    private void OnAddNativeClick(InputUIOnClickEvent e)
    {
        // Reached only from the AddNative panel, which OnNativeClick shows only when Station is 0
        // and IdlerNumber is not 0.
        GetGameObject("LTips").SetActive(false);
        GetGameObject("RTips").SetActive(false);
        //更新工作状态
        fBuildData.Station = 1;
        //更新本地数据
        GameManager.Instance.BuildData.UpDataValue(fBuildData);
        //闲置角色数量减1
        GameManager.Instance.PlayerData.IdlerNumber -= 1;
        // 引导判断
        if (!GameManager.Instance.DeathRecordData.IsGuideOver)
        {
            FGuideData fGuide = GameManager.Instance.GuideData.Task;
            if (fGuide != null && fGuide.CurGuideID == "Task00806")
            {
                //获取下一条引导数据
                ListGuildGenerate ListGuide = DataGenerateManager<ListGuildGenerate>.GetData(fGuide.NextGuideID);
                // Confirming the staffing completes Task00806, so the tutorial advances one entry.
                fGuide.CurGuideID = ListGuide.m_key;
                fGuide.NextGuideID = ListGuide.m_NextID;
                //更新引导数据
                GameManager.Instance.GuideData.SetNewGuideData(fGuide);
            }
        }
        //更改图标显示
        GetImage("Work").sprite = GongZuoZhong;
        GetRectTransform("Work").Find("Text").GetComponent<Text>().text = GameManager.Instance.GetLanguageByString("BuildTips_10007");
        NativeIcon.sprite = TuZhu;
        NativeIcon.SetNativeSize();
        //关闭建站选择
        GetGameObject("AddNative").SetActive(false);
    }

    /// <summary>
    /// 工作按钮事件
    /// </summary>
    /// <param name="e"></param>
    private void OnWorkClick(InputUIOnClickEvent e)
    {
        // Clears any tip left from an earlier click.
        GetGameObject("LTips").SetActive(false);
        GetGameObject("RTips").SetActive(false);
        //判断建筑是否没人
        if (fBuildData.Station == 0)
        {
            //开启提示
            GetGameObject("RTips").SetActive(true);
        }
        else
        {
            // Only type-15 buildings with a non-zero m_Type1 open CookingWindow. m_Type1 is cast
            // to WindowType and stored on GameManager before the window opens.
            if (GameManager.Instance.Buildinfo.BuildTable.m_Type == 15 &&
                GameManager.Instance.Buildinfo.BuildTable.m_Type1 != 0)
            {
                GameManager.Instance.WindowType = (WindowType)GameManager.Instance.Buildinfo.BuildTable.m_Type1;
                //进入合成动态
                UIManager.OpenUIWindow<CookingWindow>();
            }
            // Any staffed building closes this popup, whether or not CookingWindow was opened.
            UIManager.CloseUIWindow<BuildTipsWindow>(true, (UI, objs) =>
             {
                 UIManager.DestroyUI(this);
             });
        }
    }

    /// <summary>
    /// 执行开启动画
    /// </summary>
    /// <param name="animComplete"></param>
    /// <param name="callBack"></param>
    /// <param name="objs"></param>
    /// <returns></returns>
    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params System.Object[] objs)
    {
        StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        // The base animation runs as its own coroutine. This one only yields until the end of the
        // frame.
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// 执行关闭动画
    /// </summary>
    /// <param name="animComplete"></param>
    /// <param name="callBack"></param>
    /// <param name="objs"></param>
    /// <returns></returns>
    public override IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, params System.Object[] objs)
    {
        // Every close path goes through here, so the close sound plays once whichever button
        // closed the window.
        GameManager.Instance.CloseWindowSFX();
        // Stops CloseGameUI calls to a window that is closing and clears the shared TipsParent
        // reference that OnOpen set.
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
        GameManager.Instance.BuildTipsParent = null;
        StartCoroutine(base.ExitAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }
}
