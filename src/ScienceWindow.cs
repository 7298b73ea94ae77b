/*
 * Shows the science screen. Four tab bodies each hold a list of ScienceInfo slots, and these are
 * filled from GameManager.Instance.ScienceData when the window opens. OnOpen loads the icon atlas
 * and then calls InitScience. InitScience builds the science entries from the ScienceTableGenerate
 * table when no survival entries exist yet; otherwise it passes the stored entries back through
 * SetFScienceValue. It then hands each entry, the atlas and this window to the matching slot,
 * which lets slots call ShowTips and HideTips. The window closes either by the Close button or by
 * the global CloseGameUI event, whose handler is added in InitEvent and removed in ExitAnim.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// 科技界面
/// </summary>
public class ScienceWindow : UIWindowBase
{
    #region 成员变量

    /// <summary>
    /// 科技详情
    /// </summary>
    public ScienceDetail ScienceDetail;

    /// <summary>
    /// 提示框
    /// </summary>
    public GameObject Tips;

    /// <summary>
    /// 科技图集
    /// </summary>
    private SpriteAtlas ScienceAtlas;

    /// <summary>
    /// 生存科技单位的集合
    /// </summary>
    public List<ScienceInfo> SurvivalBodys = new List<ScienceInfo>();

    /// <summary>
    /// 经营科技单位的集合
    /// </summary>
    public List<ScienceInfo> ManageBodys = new List<ScienceInfo>();

    /// <summary>
    /// 民生科技单位的集合
    /// </summary>
    public List<ScienceInfo> LivelihoodBodys = new List<ScienceInfo>();

    /// <summary>
    /// 科技科技单位的集合
    /// </summary>
    public List<ScienceInfo> TechnologyBodys = new List<ScienceInfo>();

    #endregion

    #region 系统函数

    /// <summary>
    /// 初始化
    /// </summary>
    public override void OnOpen()
    {
        //加载图集
        ScienceAtlas = ResourceManager.Load<SpriteAtlas>("ScienceIcon");
    
        // InitScience must run after the atlas is loaded because it passes ScienceAtlas to every
        // slot's InitInfo.
        InitScience();
        InitEvent();
    }

    /// <summary>
    /// 初始化事件
    /// </summary>
    private void InitEvent()
    {
        // The CloseGameUI subscription made below stays registered until ExitAnim removes it.
        AddOnClickListener("Close", OnCloseClick);

        //添加关闭游戏界面事件
        GlobalEvent.AddEvent(UIEventType.CloseGameUI, CloseGameUI);
    }

    /// <summary>
    /// 关闭游戏界面事件
    /// </summary>
    /// <param name="args"></param>
    private void CloseGameUI(params object[] args)
    {
        // Closes this window when any other code raises CloseGameUI, and the callback passed to
        // CloseUIWindow destroys it.
        UIManager.CloseUIWindow(this, true, ((UI, objs) =>
        {
            UIManager.DestroyUI(this);
        }));
    }

    /// <summary>
    /// 关闭点击
    /// </summary>
    /// <param name="e"></param>
    private void OnCloseClick(InputUIOnClickEvent e)
    {
        // Plays the close sound and raises CloseTechnology so listeners elsewhere learn this
        // screen is closing, then closes and destroys the window the same way CloseGameUI does.
        GameManager.Instance.CloseWindowSFX();
        GlobalEvent.DispatchEvent(UIEventType.CloseTechnology);
        UIManager.CloseUIWindow(this, true, ((UI, objs) =>
        {
            UIManager.DestroyUI(this);
        }));
    }

    /// <summary>
    /// 监听鼠标点击
    /// </summary>
    private void Update()
    {
        // A left mouse press anywhere, on or off the window, hides the Tips object.
        if(Input.GetMouseButtonDown(0))
        {
            Tips.SetActive(false);
        }
    }

    /// <summary>
    /// 显示生存科技
    /// </summary>
    public void OnSurvivalClick()
    {
        //生存科技
        GetGameObject("SurvivalBody").SetActive(true);
        // The other three bodies are hidden so exactly one category shows, and the three tab
        // handlers below repeat this pattern for their own body.
        GetGameObject("ManageBody").SetActive(false);
        GetGameObject("LivelihoodBody").SetActive(false);
        GetGameObject("TechnologyBody").SetActive(false);
    }

    /// <summary>
    /// 显示经营科技
    /// </summary>
    public void OnManageClick()
    {
        //经营科技
        GetGameObject("ManageBody").SetActive(true);
        GetGameObject("SurvivalBody").SetActive(false);
        GetGameObject("LivelihoodBody").SetActive(false);
        GetGameObject("TechnologyBody").SetActive(false);
    }

    /// <summary>
    /// 显示民生科技
    /// </summary>
    public void OnLivelihoodClick()
    {
        //民生科技
        GetGameObject("LivelihoodBody").SetActive(true);
        GetGameObject("SurvivalBody").SetActive(false);
        GetGameObject("ManageBody").SetActive(false);
        GetGameObject("TechnologyBody").SetActive(false);
    }

    /// <summary>
    /// 显示科技科技
    /// </summary>
    public void OnTechnologyClick()
    {
        //科技科技
        GetGameObject("TechnologyBody").SetActive(true);
        GetGameObject("SurvivalBody").SetActive(false);
        GetGameObject("ManageBody").SetActive(false);
        GetGameObject("LivelihoodBody").SetActive(false);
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
        // Starts the base enter animation as its own coroutine and then waits one end of frame, so
        // this coroutine finishes without waiting for the base animation.
        StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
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
        // Unsubscribes CloseGameUI before the base exit runs, so the handler added in InitEvent no
        // longer fires for a window that is already closing.
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
        StartCoroutine(base.ExitAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }

    #endregion

    #region 成员函数

    /// <summary>
    /// 显示科技的提示
    /// </summary>
    /// <param name="ver"></param>
    /// <param name="itemTable"></param>
    public void ShowTips(Vector3 ver, ItemTableGenerate itemTable)
    {
        // Mode stays empty, leaving a blank TipsMode line, when m_ByBuild is empty, when its first
        // entry is "0", or when the type field is not 1 to 4.
        string Mode = string.Empty;
        if (itemTable.m_ByBuild.Length != 0 && itemTable.m_ByBuild[0] != "0")
        {
            // The first m_ByBuild entry is a quoted "type,id" pair: quotes are stripped and the
            // rest is split on commas. For example, "\"2,15\"" becomes type "2" and Id "15". An
            // entry without a comma makes index [1] throw.
            string Id = itemTable.m_ByBuild[0].Replace("\"", string.Empty).Split(',')[1];

            // The type field picks the table that Id is looked up in: 1 build, 2 collection, 3
            // monster, 4 NPC. The monster case shows m_TId where the others show m_Name.
            switch (itemTable.m_ByBuild[0].Replace("\"", string.Empty).Split(',')[0])
            {
                case "1":
                    Mode = string.Format("获取方式 :  通过<color=#FF0000>{0}</color>制作", DataGenerateManager<BuildTableGenerate>.GetData(Id).m_Name);
                    break;
                case "2":
                    Mode = string.Format("获取方式 :  通过采集<color=#FF0000>{0}</color>", DataGenerateManager<CollectionTableGenerate>.GetData(Id).m_Name);
                    break;
                case "3":
                    Mode = string.Format("获取方式 :  通过战死<color=#FF0000>{0}</color>掉落", DataGenerateManager<MonsterTableGenerate>.GetData(Id).m_TId);
                    break;
                case "4":
                    Mode = string.Format("获取方式 :  通过NPC<color=#FF0000>{0}</color>赠送", DataGenerateManager<NPCTableGenerate>.GetData(Id).m_Name);
                    break;
                default:
                    break;
            }


        }

        GetText("TipsName").text = string.Format("名称 :  {0}", itemTable.m_Name);
        GetText("TipsMode").text = Mode;
        // The tip is moved to the caller's position before it is shown.
        GetRectTransform("ItemTips").position= ver;
        GetGameObject("ItemTips").SetActive(true);
    }

    /// <summary>
    /// 隐藏提示
    /// </summary>
    public void HideTips()
    {
        GetGameObject("ItemTips").SetActive(false);
    }

    /// <summary>
    /// 初始化科技库
    /// </summary>
    public void InitScience()
    {
        // An empty Survivals map is taken to mean no science data exists yet, so all four
        // categories are built from the ScienceTableGenerate table; otherwise the stored entries
        // are each passed back through SetFScienceValue.
        if (GameManager.Instance.ScienceData.Survivals.Count == 0)
        {
            List<ScienceTableGenerate> list = DataGenerateManager<ScienceTableGenerate>.GetAllData().Values.ToList();
            foreach (var item in list)
            {
                // m_Classify 1 to 4 selects the category, and rows with any other value are
                // skipped.
                switch (item.m_Classify)
                {
                    case 1:
                        InitSurvival(item);
                        break;
                    case 2:
                        InitManage(item);
                        break;
                    case 3:
                        InitLivelihood(item);
                        break;
                    case 4:
                        InitTechnology(item);
                        break;
                    default:
                        break;
                }
            }
        }
        else
        {
            for (int i = 0; i < GameManager.Instance.ScienceData.Survivals.Count; i++)
            {
                // ElementAt walks the dictionary in enumeration order to reach each value by
                // position.
                GameManager.Instance.ScienceData.SetFScienceValue(GameManager.Instance.ScienceData.Survivals.ElementAt(i).Value);
            }
            for (int i = 0; i < GameManager.Instance.ScienceData.Manages.Count; i++)
            {
                GameManager.Instance.ScienceData.SetFScienceValue(GameManager.Instance.ScienceData.Manages.ElementAt(i).Value);
            }
            for (int i = 0; i < GameManager.Instance.ScienceData.Livelihoods.Count; i++)
            {
                GameManager.Instance.ScienceData.SetFScienceValue(GameManager.Instance.ScienceData.Livelihoods.ElementAt(i).Value);
            }
            for (int i = 0; i < GameManager.Instance.ScienceData.Technologys.Count; i++)
            {
                GameManager.Instance.ScienceData.SetFScienceValue(GameManager.Instance.ScienceData.Technologys.ElementAt(i).Value);
            }
        }
        #region 显示生存科技

        // Slots are filled only when the category has exactly as many entries as slots. On a
        // mismatch nothing in that category is filled and a message is logged.
        if (GameManager.Instance.ScienceData.Survivals.Count == SurvivalBodys.Count)
        {
            // The dictionary is indexed by keys 1 through Count, so its keys must be exactly that
            // run. Slot i - 1 receives key i; for example, key 1 goes to SurvivalBodys[0].
            for (int i = 1; i <= GameManager.Instance.ScienceData.Survivals.Count; i++)
            {
                SurvivalBodys[i - 1].InitInfo(GameManager.Instance.ScienceData.Survivals[i], ScienceAtlas, this);
            }
        }
        else
        {
            Debug.Log("生存分类科技有问题!!!!");
        }

        #endregion

        #region 显示经营科技

        // Same count check and 1-based key mapping as the survival block.
        if (GameManager.Instance.ScienceData.Manages.Count == ManageBodys.Count)
        {
            for (int i = 1; i <= GameManager.Instance.ScienceData.Manages.Count; i++)
            {
                ManageBodys[i - 1].InitInfo(GameManager.Instance.ScienceData.Manages[i], ScienceAtlas, this);
            }
        }
        else
        {
            Debug.Log("经营分类科技有问题!!!!");
        }

        #endregion

        #region 显示民生科技

        // Same count check and 1-based key mapping, applied to the livelihood slots.
        if (GameManager.Instance.ScienceData.Livelihoods.Count == LivelihoodBodys.Count)
        {
            for (int i = 1; i <= GameManager.Instance.ScienceData.Livelihoods.Count; i++)
            {
                LivelihoodBodys[i - 1].InitInfo(GameManager.Instance.ScienceData.Livelihoods[i], ScienceAtlas, this);
            }
        }
        else
        {
            Debug.Log("民生分类科技有问题!!!!");
        }

        #endregion

        #region 显示科技科技

        // Same count check and 1-based key mapping, applied to the technology slots.
        if (GameManager.Instance.ScienceData.Technologys.Count == TechnologyBodys.Count)
        {
            for (int i = 1; i <= GameManager.Instance.ScienceData.Technologys.Count; i++)
            {
                TechnologyBodys[i - 1].InitInfo(GameManager.Instance.ScienceData.Technologys[i], ScienceAtlas, this);
            }
        }
        else
        {
            Debug.Log("科技分类科技有问题!!!!");
        }

        #endregion
    }

    /// <summary>
    /// 初始化生存科技
    /// </summary>
    private void InitSurvival(ScienceTableGenerate other)
    {
        // Skips a row whose m_Classify1 is already a key in Survivals, so an existing entry under
        // that key is not rebuilt.
        if (GameManager.Instance.ScienceData.Survivals.ContainsKey(other.m_Classify1))
        {
            return;
        }

        // PreId joins every prerequisite with a trailing '|'. For example, [101, 102] becomes
        // "101|102|", and no prerequisites give an empty string.
        string PreId = string.Empty;
        foreach (var item in other.m_PreId)
        {
            PreId += string.Format("{0}|", item);
        }

        // New entries start with State 0. m_Classify1 becomes ID, matching the key the display
        // loops index by, and the table key becomes ScienceID.
        FScience science = new FScience
        {
            Classify = other.m_Classify,
            ID = other.m_Classify1,
            ScienceID = other.m_key,
            Upgrade = other.m_Upgrade,
            State = 0,
            PreId = PreId,
            PreType = other.m_PreType,
            Lifetime = other.m_Lifetime,
        };
        GameManager.Instance.ScienceData.SetFScienceValue(science);
    }

    /// <summary>
    /// 初始化经营科技
    /// </summary>
    private void InitManage(ScienceTableGenerate other)
    {
        // Same duplicate check and construction as InitSurvival, with the check made against
        // Manages.
        if (GameManager.Instance.ScienceData.Manages.ContainsKey(other.m_Classify1))
        {
            return;
        }

        string PreId = string.Empty;
        foreach (var item in other.m_PreId)
        {
            PreId += string.Format("{0}|", item);
        }

        FScience science = new FScience
        {
            Classify = other.m_Classify,
            ID = other.m_Classify1,
            ScienceID = other.m_key,
            Upgrade = other.m_Upgrade,
            State = 0,
            PreId = PreId,
            PreType = other.m_PreType,
            Lifetime = other.m_Lifetime,
        };
        GameManager.Instance.ScienceData.SetFScienceValue(science);
    }

    /// <summary>
    /// 初始化民生科技
    /// </summary>
    private void InitLivelihood(ScienceTableGenerate other)
    {
        // Same duplicate check and construction as InitSurvival, with the check made against
        // Livelihoods.
        if (GameManager.Instance.ScienceData.Livelihoods.ContainsKey(other.m_Classify1))
        {
            return;
        }

        string PreId = string.Empty;
        foreach (var item in other.m_PreId)
        {
            PreId += string.Format("{0}|", item);
        }

        FScience science = new FScience
        {
            Classify = other.m_Classify,
            ID = other.m_Classify1,
            ScienceID = other.m_key,
            Upgrade = other.m_Upgrade,
            State = 0,
            PreId = PreId,
            PreType = other.m_PreType,
            Lifetime = other.m_Lifetime,
        };
        GameManager.Instance.ScienceData.SetFScienceValue(science);
    }

    /// <summary>
    /// 初始化科技科技
    /// </summary>
    private void InitTechnology(ScienceTableGenerate other)
    {
        // Same duplicate check and construction as InitSurvival, with the check made against
        // Technologys.
        if (GameManager.Instance.ScienceData.Technologys.ContainsKey(other.m_Classify1))
        {
            return;
        }

        string PreId = string.Empty;
        foreach (var item in other.m_PreId)
        {
            PreId += string.Format("{0}|", item);
        }

        FScience science = new FScience
        {
            Classify = other.m_Classify,
            ID = other.m_Classify1,
            ScienceID = other.m_key,
            Upgrade = other.m_Upgrade,
            State = 0,
            PreId = PreId,
            PreType = other.m_PreType,
            Lifetime = other.m_Lifetime,
        };
        GameManager.Instance.ScienceData.SetFScienceValue(science);
    }

    #endregion
}
