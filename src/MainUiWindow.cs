/*
 * Runs the main in-game HUD window. On open it loads atlases and config values, binds buttons and
 * global events, and keeps the stat bars, clock dials, light timer, land label and build list in
 * step with GameManager.Instance.PlayerData. OnOpen starts the Timekeeping coroutine by name, and
 * RemoveEvent and ExitAnim stop it by name. That coroutine is the game clock: it advances GameTime
 * and drives hunger, immunity, monster-station and buff timers while Begin is set. Tutorial steps
 * arrive through GuideMainUi and advance through NextGuide. Many handlers check CurGuideID to
 * pause play, lock scrolling or dim the screen around one button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using Spine.Unity;

public class MainUiWindow : UIWindowBase
{
    /// <summary>
    /// Selects which build icons InitBuildItem shows. Only entries whose IsUpgrade equals this
    /// value are made visible; the other tab's icons are refreshed but stay hidden.
    /// </summary>
    int BuildType = 1;                         //1.资源 2.功能
    /// <summary>
    /// Both tab handlers check this flag. Guide steps and ShowBuildScrollView1 clear it. The
    /// closing callback of HideBuildScrollView sets it again, which is the usual way it is
    /// restored.
    /// </summary>
    bool isBuildTypeClick = true;              //图鉴开关状态期间，不允许资源和功能界面切换
    /// <summary>
    /// This is only a default. OnOpen replaces it with the Con0021 note times 60, and RefreshDay
    /// divides GameTime by it to get the day number and the time within the day.
    /// </summary>
    int DaySecond = 480;                       //何为一天：单位（秒）480秒（8分钟）变更一天
    /// <summary>
    /// OnOpen overwrites this from the Con0022 note times 60. RefreshDay treats a time of day at or
    /// below this value as daytime and anything above it as night.
    /// </summary>
    int DaytimeSecond = 240;                   //何为一天中的白天：单位（秒）240秒（4分钟）之前是白天
    /// <summary>
    /// OnOpen replaces this from the Con0024 note. RefreshDay uses it as the divisor that turns the
    /// day number into a season index.
    /// </summary>
    int SeasonDay = 10;                        //每10天变换一次季节
    SpriteAtlas BuildAtlas;
    SpriteAtlas BuffAtlas;
    /// <summary>
    /// Working color shared by SetColorR, SetColorG and SetColorB. Each tweened channel writes one
    /// component and pushes the whole color to both directional lights, so the three tweens combine
    /// into one fade.
    /// </summary>
    Color CurColor = Color.white;
    float BuildViewAnimTime = 0.35f;           //建造背景视图动画时长
    float LDBtnAnimTime = 0.25f;               //灯和地图按钮动画时长
    /// <summary>
    /// Cleared when the build panel starts to move or the upgrade view opens. It is set again in
    /// the move callbacks and in HideUpGrade, so taps on the build button during an animation are
    /// dropped.
    /// </summary>
    bool fDblclick = true;                     //图鉴开关按钮是否可点击
    public string NoBuildId = string.Empty;    //本次没有可建造的IconId
    private Material GrayMat;
    /// <summary>
    /// Pool of requirement rows for the upgrade view. InitUpGrade hides every row, then reuses row
    /// i or appends a new one, so rows are created only once and recycled on later calls.
    /// </summary>
    private List<UpGradeInfo> upGradeInfos = new List<UpGradeInfo>();
    UpGradeInfo info;
    private bool isLightOpen = false;
    public GameObject UnClick;// 新手界面
    /// <summary>
    /// ShowBuildDian displays this count. InitBuildItem resets it to 0 and hides the dot, so
    /// callers must set it after rebuilding the list and before showing the dot.
    /// </summary>
    public int buildNum = 0;//未建造建筑数量
    private bool IsBlink = true;                 //仓库是否正在闪烁
    private float AnimTime = 0.15f;              //按钮动态图标动画时长
    private float Scale = 0.8f;                  //按钮动态图标缩小倍数

    /// <summary>
    /// Ticks left until the next season sound. The running clock plays a sound only on the tick the
    /// count reaches exactly zero, then reloads the count from that sound's m_cd.
    /// </summary>
    private int seasonAudioIntervalTime = 0;                              //季节音效间隔
    private int hungerAudioIntervalTime = 0;                              //饥饿值音效间隔
    private int weakAudioIntervalTime = 0;                                //免疫力音效间隔
    private NPCTableGenerate npcTable;                                    //NPCBUFF刷新表

    /// <summary>
    /// Ticks left for the land label. RefreshDayState sets 5 and RefreshLand sets 2. Timekeeping
    /// counts it down and hides LandImage once it is at or below zero.
    /// </summary>
    private int landShowTime;                                             //地块显示时间
    /// <summary>
    /// Zero means the device-specific root inset has not been applied yet. After OnOpen applies the
    /// inset, the stored width keeps later opens from shrinking the root again.
    /// </summary>
    private float ScreenWidth = 0;
    /// <summary>
    /// Colon-separated year:month:day string read from the Con0034 note in OnEnable. Timekeeping
    /// parses it on each pass while isStartTest is set.
    /// </summary>
    private string timer ;
    private WaitForSeconds delay = new WaitForSeconds(1.8f);              //延时时间

    private GameObject BuildOriginal;
    /// <summary>
    /// Counts backpack-dot requests. Each ShowBackpackDot call adds one and each running tick
    /// subtracts one. The dot is hidden as soon as the value drops below zero.
    /// </summary>
    private float backpackTime;
    private RectTransform UpGradeScrollRect;
    /// <summary>
    /// Tick counters for the hunger and immunity drains. Each drain applies on every 8th running
    /// tick, and its counter then returns to zero.
    /// </summary>
    private int hungertime;
    private int Immunitytime;
    /// <summary>
    /// True while death handling may run. PlayerDie and AdVideoClose clear it so later zero-HP
    /// refreshes skip the prompts. OnOpen and AdRevive set it again.
    /// </summary>
    private bool playerdie;
    private int CreateFeng;
    /// <summary>
    /// These flags are set once a native or NPC spawn has been made, so repeated refreshes on the
    /// same day do not spawn again. OnEnable and the RefreshIsCreateNative and RefreshIsCreateNPC
    /// events clear them.
    /// </summary>
    private bool isCreateNatives;
    private bool isCreateNPC;
    private bool isStartTest;
    /// <summary>
    /// Number of camp NPCs that RefreshPeople last aimed for. The next call compares its new target
    /// with this count to decide how many to spawn or destroy.
    /// </summary>
    private int CampPeopleCount;
    [HideInInspector]
    public bool IsBuildOpen;
    /// <summary>
    /// Open/closed toggle for the PlayerInfo panel, flipped by OnHPBegin. ShowProperty clears it,
    /// so after any stat popup the next HP tap opens the panel instead of closing it.
    /// </summary>
    private bool isCanOpen;
    public Text TipsText;
    public Text PaoPaoText;

    /*  新手引导参数  */
    public GameObject BuildGuideBG;                // 建造新手引导背景
    public GameObject BuildGuide;                  // 建造新手引导图标
    public GameObject LightGuide;                  // 光新手引导图标
    public GameObject BackpackGuide;               // 背包新手引导图标

    public GameObject BuildIconGuideBG;            // 建造图鉴新手引导背景

    private ListGuildGenerate ListGuide;           // 引导表
    private FGuideData fGuide;                     // 引导数据

    public GameObject GuideContent;                // 控制器信息

    /// <summary>
    /// Opens ContinueGuideWindow after 0.75 seconds. Invoke finds the target method by its name
    /// string, so renaming OpenContinueGuideWindow would silently stop the window from opening.
    /// </summary>
    public void OpenContinueGuide() {
        Invoke("OpenContinueGuideWindow", 0.75f);
    }

    void OpenContinueGuideWindow() {
        UIManager.OpenUIWindow<ContinueGuideWindow>();
    }



    /// <summary>
    /// Order matters here. BuildAtlas and GrayMat load before RestoreGuideState and InitBuildItem,
    /// which read sprites and materials from them. The timing constants are read from config before
    /// Timekeeping starts ticking.
    /// </summary>
    public override void OnOpen()
    {
        // For these device models only, the root RectTransform is inset 80 from the left and
        // narrowed by 120 on the first open. ScreenWidth stays non-zero afterwards, so the inset
        // is never applied twice.
        if(SystemInfo.deviceModel.Contains("iPhone10,3") || SystemInfo.deviceModel.Contains("iPhone10,6") || SystemInfo.deviceModel.Contains("iPhone11,6")) {
            if(ScreenWidth == 0) {
                ScreenWidth = m_uiRoot.GetComponent<RectTransform>().rect.width;
                m_uiRoot.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left,80,ScreenWidth - 120);
            }
            
        }
        playerdie = true;
        // Registers this window on GameManager and sets Begin. Begin gates the clock, the stat
        // drains, the light countdown and the buff ticks.
        GameManager.Instance.MainUiWindow = this;
        GameManager.Instance.Begin = true;
        if (!BuildAtlas)
        {
            BuildAtlas = ResourceManager.Load<SpriteAtlas>("BuildIcon");
        }
        BuffAtlas = ResourceManager.Load<SpriteAtlas>("BuffIcon");
        if (!GrayMat)
        {
            GrayMat = ResourceManager.Load<Material>("Gray");
        }
        // Each config note is parsed as an integer and multiplied by 60, so a note of 8 gives 480.
        // int.Parse throws if the note is not a whole number, which would abort the rest of
        // OnOpen.
        DaySecond = int.Parse(DataGenerateManager<ConstTableGenerate>.GetData("Con0021").m_Note) * 60;
        DaytimeSecond = int.Parse(DataGenerateManager<ConstTableGenerate>.GetData("Con0022").m_Note) * 60;

        SeasonDay = int.Parse(DataGenerateManager<ConstTableGenerate>.GetData("Con0024").m_Note);
        // Hides every tutorial overlay and resets the build tab before the list is built, so a
        // reopened window starts from a neutral state.
        RestoreGuideState();
        InitBuildItem();  
        // Started by name so RemoveEvent and ExitAnim can stop it with the same string; a direct
        // IEnumerator start could not be stopped that way.
        StartCoroutine("Timekeeping");

        // The initial light state comes from the remaining LightTime rather than from
        // PlayerData.IsOpenLight.
        isLightOpen = GameManager.Instance.PlayerData.LightTime > 0 ? true : false;
        GameManager.Instance.BackpackData.AddItem();

        // Each countdown starts at its sound's m_cd. The first season, hunger and weakness sounds
        // therefore come one full cooldown after opening at the earliest.
        seasonAudioIntervalTime = DataGenerateManager<SoundTableGenerate>.GetData("Sou20101").m_cd;
        hungerAudioIntervalTime = DataGenerateManager<SoundTableGenerate>.GetData("Sou20405").m_cd;
        weakAudioIntervalTime = DataGenerateManager<SoundTableGenerate>.GetData("Sou20406").m_cd;
        // InitEvent also calls every refresh method once at the end, so the HUD shows current
        // values straight away without waiting for events.
        InitEvent();
        Translate();

        // The quit button and the ad award button stay hidden until the tutorial is finished, and
        // appear once DeathRecordData.IsGuideOver is true.
        if (!GameManager.Instance.DeathRecordData.IsGuideOver) {
            GetGameObject("Quit").SetActive(false);
            GetGameObject("AdVideoAwardBtn").SetActive(false);
        } else {
            GetGameObject("Quit").SetActive(true);
            GetGameObject("AdVideoAwardBtn").SetActive(true);
        }
        // GuideContent sits two levels below the panel that is hidden here, so the whole guide
        // controller disappears while the guide system is off.
        if (!GameManager.Instance.GuideData.IsOpen) {
            GuideContent.transform.parent.parent.gameObject.SetActive(false);
        }

        if(GameManager.Instance.VivoProb == 0) {
            GetGameObject("ADLightBtn").SetActive(false);
        }
    }

    /// <summary>
    /// Builds the tips text for MainUi_10033. Each '|' becomes a line break, and one more break
    /// follows the last piece, so "a|b" becomes a, newline, b, newline.
    /// </summary>
    private void Translate()
    {
        string str = GameManager.Instance.GetLanguageByString("MainUi_10033");
        string finalStr = string.Empty;
        string[] strs = str.Split('|');
        for (int i = 0; i < strs.Length; i++)
        {
            finalStr += strs[i] + "\n";
        }
        GetRectTransform("Top").Find("TopTips/PropertyBG/propertyLab").GetComponent<Text>().text = finalStr;
        GetText("WarehouseText").text = GameManager.Instance.GetLanguageByString("BuildN_100043");
    }

    /// <summary>
    /// Returns every tutorial marker, hint, dimmer and click blocker to hidden, re-enables
    /// horizontal build scrolling, and closes the build panel and backpack highlight. It then
    /// selects the resource tab with its sprites. Guide handlers later turn on only what their step
    /// needs.
    /// </summary>
    private void RestoreGuideState() {
        GetScrollRect("ScrollView").horizontal = true;
        BuildIconGuideBG.SetActive(false);//建造图鉴新手引导背景关闭

        PaoPaoText.transform.parent.gameObject.SetActive(false);//主界面泡泡

        TipsText.gameObject.SetActive(false);//新手引导提示语

        BackpackGuide.SetActive(false);//背包新手引导图标

        LightGuide.SetActive(false);//光新手引导图标

        BuildGuide.SetActive(false);//建造新手引导图标
        BuildGuideBG.SetActive(false);//建造新手引导背景关闭

        UnClick.SetActive(false);//点击控制器关闭

        GetRectTransform("Warehouse").Find("Guide").gameObject.SetActive(false);//仓库新手引导图标关闭

        GetRectTransform("Top").Find("Guide").gameObject.SetActive(false);//图片顶部新手引导图标关闭

        GetRectTransform("FullDegreesOutline").parent.Find("Guide").gameObject.SetActive(false);//原滔树新手引导图

        // HideBuildScrollView returns early during Task00405, so in that step the panel is not
        // closed here.
        HideBuildScrollView();

        CloseBackpackBtn();

        fDblclick = true;//可以打开图鉴

        BuildType = 1;

        GetImage("ZiYuan").sprite = BuildAtlas.GetSprite("BQzy2");
        GetImage("GongNeng").sprite = BuildAtlas.GetSprite("BQan2");

        GetImage("HPOutline").color = Color.black;
        GetGameObject("HPOutline").GetComponent<Animator>().enabled = false;

        CreateFeng = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.P))
        {
            Debug.Log(GetRectTransform("Content").sizeDelta);
        }
    }



    /// <summary>
    /// RemoveEvent unsubscribes all global events and stops Timekeeping, so a disabled window stops
    /// reacting. Button listeners added in InitEvent stay registered.
    /// </summary>
    private void OnDisable()
    {
        RemoveEvent();
        StopCoroutine("ShowTips");
    }

    /// <summary>
    /// Clears both spawn guards and the camp count, so RefreshPeople rebuilds from zero and the
    /// next refresh may spawn again. It also reloads the test end date and its on/off switch from
    /// config.
    /// </summary>
    void OnEnable()
    {
        isCreateNPC = false;
        isCreateNatives = false;
        CampPeopleCount = 0;
        timer = DataGenerateManager<ConstTableGenerate>.GetData("Con0034").m_Note;
        // The Con0035 note is parsed as an integer and converted to bool, so any non-zero value
        // turns the date check on and 0 turns it off.
        isStartTest = Convert.ToBoolean(int.Parse(DataGenerateManager<ConstTableGenerate>.GetData("Con0035").m_Note));
    }

    /// <summary>
    /// Seeds BuildListData from the build table on first use. It creates one BuildIconDrag per
    /// entry the first time, then re-initialises every icon with its table row, sprite and current
    /// count, and makes visible only those of the current BuildType.
    /// </summary>
    public void InitBuildItem()
    {
        buildNum = 0;
        GetGameObject("BuildDian").SetActive(false);
        // Every icon is hidden first, so entries of the other tab stay hidden after this pass.
        foreach (RectTransform item in GetRectTransform("Content"))
        {
            item.gameObject.SetActive(false);
        }
        // An empty list means no build data has been set yet, so one entry is seeded for each
        // qualifying table row with CurNumber 0.
        if (GameManager.Instance.BuildListData.BuildList.Count == 0)
        {
            foreach (var data in DataGenerateManager<BuildTableGenerate>.GetAllData())
            {
                // Type 16 rows are skipped. A row whose m_MainID is already a key is not added
                // again, so several rows sharing one main ID yield a single entry.
                if (data.Value.m_Type == 16 || GameManager.Instance.BuildListData.BuildList.ContainsKey(data.Value.m_MainID)) {
                    continue;
                }
                GameManager.Instance.BuildListData.SetValue(new FBuildListData
                {
                    BuildID = data.Value.m_key,
                    IsUpgrade = data.Value.m_Type2,
                    Sort = data.Value.m_Sort,
                    CurNumber = 0,
                    MaxNumber = data.Value.m_MaxNumber,
                    Population = data.Value.m_Population,
                    InPeople = data.Value.m_InPeople,
                    Unlock = data.Value.m_Unlock,
                });
            }
            // Every entry is written back through SetValue once more. Both branches do this, so
            // saved entries pass through SetValue just as freshly seeded ones do.
            for (int i = 0; i < GameManager.Instance.BuildListData.BuildList.Count; i++)
            {
                GameManager.Instance.BuildListData.SetValue(GameManager.Instance.BuildListData.BuildList.ElementAt(i).Value);
            }
        }
        else
        {
            for (int i = 0; i < GameManager.Instance.BuildListData.BuildList.Count; i++)
            {
                GameManager.Instance.BuildListData.SetValue(GameManager.Instance.BuildListData.BuildList.ElementAt(i).Value);
            }
        }
        // Icons are created only once. Later calls reuse the objects stored in
        // GameManager.Instance.BuildList, keyed by the same IDs as BuildListData.
        if (GameManager.Instance.BuildList.Count == 0)
        {
            BuildOriginal = null;
            foreach (var item in GameManager.Instance.BuildListData.BuildList.Keys)
            {
                // The first icon is created from the BuildIconInfo prefab, and each later one is a
                // copy of the icon before it. All are parented under Content and named after their
                // build key.
                if (!BuildOriginal)
                {
                    BuildOriginal = GameObjectManager.CreateGameObject("BuildIconInfo", GetGameObject("Content"));
                }
                else
                {
                    BuildOriginal = Instantiate(BuildOriginal, GetRectTransform("Content"));
                }
                BuildOriginal.name = item;
                BuildOriginal.GetComponent<RectTransform>().localScale = Vector3.one;
                BuildOriginal.SetActive(false);
                BuildIconDrag buildIcon = BuildOriginal.GetComponent<BuildIconDrag>();
                GameManager.Instance.BuildList.Add(item, buildIcon);
            }
        }
        // index advances only for icons of the current tab. The shown icons therefore get sibling
        // positions 0, 1, 2 and so on in BuildListData order.
        int index = 0;
        foreach (var built in GameManager.Instance.BuildListData.BuildList.Values)
        {
            BuildTableGenerate build = DataGenerateManager<BuildTableGenerate>.GetData(built.BuildID);
            // IsUpgrade holds the table's m_Type2 value and is compared with BuildType, which is 1
            // or 2.
            if (built.IsUpgrade == BuildType)
            {
                GameManager.Instance.BuildList[built.BuildID].InitIconInfo(build, BuildAtlas.GetSprite(build.m_IconImg), GetScrollRect("ScrollView"), GrayMat, this);
                GameManager.Instance.BuildList[built.BuildID].SetCurBuildNumber(built.CurNumber);
                GameManager.Instance.BuildList[built.BuildID].transform.SetSiblingIndex(index);
                GameManager.Instance.BuildList[built.BuildID].gameObject.SetActive(true);
                index++;
            }
            else
            {
                // Icons of the other tab are still initialised, so their counts are current when
                // the tab is switched, but they are left hidden.
                GameManager.Instance.BuildList[built.BuildID].InitIconInfo(build, BuildAtlas.GetSprite(build.m_IconImg), GetScrollRect("ScrollView"), GrayMat, this);
                GameManager.Instance.BuildList[built.BuildID].SetCurBuildNumber(built.CurNumber);
                GameManager.Instance.BuildList[built.BuildID].transform.SetSiblingIndex(index);
            }
        }
    }

    /// <summary>
    /// A negative timer is first raised to 0 before one is added. Two calls give 2, and Timekeeping
    /// then hides the dot on the third running tick, when the value falls to -1.
    /// </summary>
    public void ShowBackpackDot(params object[] args)
    {
        GetGameObject("BackpackDian").SetActive(true);
        if(backpackTime < 0) {
            backpackTime = 0;
        }
        backpackTime++;
    }

    //显示未解锁建筑数量
    public void ShowBuildDian()
    {
        GetGameObject("BuildDian").SetActive(true);
        GetRectTransform("BuildDian").Find("Text").GetComponent<Text>().text = string.Format("{0}", buildNum);
    }

    /// <summary>
    /// Opens the requirement view for one building at world position ver and sizes it for its rows.
    /// It fills the rows from m_Requirement entries of the form id,count after removing quote
    /// characters.
    /// </summary>
    public void InitUpGrade(BuildTableGenerate buildTable, Vector3 ver)
    {
        // The inner content rect is looked up once and cached in UpGradeScrollRect.
        if (!UpGradeScrollRect) {
            UpGradeScrollRect = GetRectTransform("UpGradeScroll").GetChild(0).GetComponent<RectTransform>();
        }
        // Blocks the build-panel toggle until HideUpGrade re-enables it.
        fDblclick = false;
        if (!GameManager.Instance.DeathRecordData.IsGuideOver) {
            fGuide = GameManager.Instance.GuideData.Task;
            // Reaching this view during Task00405 completes that step. The tutorial locks are
            // released, the toolbox hint is hidden and the guide advances.
            if (fGuide != null && fGuide.CurGuideID == "Task00405") { // - 建造工具箱
                isBuildTypeClick = true;
                GameManager.Instance.Begin = true;
                GetScrollRect("ScrollView").horizontal = true;
                UnClick.SetActive(false);
                GameManager.Instance.BuildList["Arc100028"].ChangAnObj.SetActive(false);
                BuildIconGuideBG.SetActive(false);//关闭建造图鉴新手引导背景
                NextGuide(fGuide);
            }
        }
        GetGameObject("UpGradeScroll").SetActive(true);
        GetRectTransform("UpGradeScroll").position = ver;
        string str = GameManager.Instance.GetLanguageByString(buildTable.m_TDID);
        GetText("BuildExplain").text = str;
        //进度Item长度 + 间隔长度 + 上下padding
        UpGradeScrollRect.sizeDelta = new Vector2(350, (buildTable.m_Requirement.Length * 60) + 50 + 110);
        for (int i = 0; i < upGradeInfos.Count; i++)
        {
            upGradeInfos[i].gameobject.SetActive(false);
        }
        // Entries equal to "0" are skipped and their row stays hidden. Other entries are split on
        // ','; element 0 is the item ID and element 1 must parse as an int.
        for (int i = 0; i < buildTable.m_Requirement.Length; i++)
        {
            if (buildTable.m_Requirement[i] != "0")
            {
                string[] str1 = buildTable.m_Requirement[i].Replace("\"", string.Empty).Split(',');
                //如果需求的数量大于已有的数量，则加载
                if (i + 1 > upGradeInfos.Count)
                {
                    // New rows clone the UpGradeItem template under UpGradeContent and are reset
                    // to unit scale before being wrapped in an UpGradeInfo.
                    GameObject go = GameObjectManager.CreateGameObject(GetGameObject("UpGradeItem"), GetGameObject("UpGradeContent"));
                    go.GetComponent<RectTransform>().localScale = Vector3.one;
                    info = new UpGradeInfo(go);
                    info.InitData(str1[0], int.Parse(str1[1]));
                    upGradeInfos.Add(info);
                }
                else
                {
                    upGradeInfos[i].InitData(str1[0], int.Parse(str1[1]));
                }
            }
        }
    }

    public void HideUpGrade()
    {
        fDblclick = true;
        GetGameObject("UpGradeScroll").SetActive(false);
    }

    
    /// <summary>
    /// Endless game-clock loop. Each pass advances GameTime when allowed and checks the test end
    /// date, then waits GameManager.Instance.delay. After the wait, while Begin is set, it runs the
    /// backpack, sound, hunger, immunity, monster and buff timers.
    /// </summary>
    private IEnumerator Timekeeping()
    {
        while (true)
        {
            // GameTime grows only when Begin is set and the tutorial is done, or during guide step
            // Task00609.
            if (GameManager.Instance.Begin && GameManager.Instance.DeathRecordData.IsGuideOver) {
                GameManager.Instance.PlayerData.GameTime++;
            } else if(GameManager.Instance.GuideData.Task.CurGuideID == "Task00609") {
                GameManager.Instance.PlayerData.GameTime++;
            }

            /*  检测游戏是否已经到期  */
            if (isStartTest) {
                int _currentDateYear = DateTime.Now.Year;
                int _currentDateMounth = DateTime.Now.Month;
                int _currentDateDay = DateTime.Now.Day;
                
                // timer must contain at least three integer parts separated by ':'. A missing part
                // or a non-number throws here and ends the coroutine.
                int _timerYear = int.Parse(timer.Split(':')[0]);
                int _timerMounth = int.Parse(timer.Split(':')[1]);
                int _timerDay = int.Parse(timer.Split(':')[2]);

                bool isTimerOut = false;

                /*  测试上线时间    */
                if (_currentDateYear > _timerYear) {
                    isTimerOut = true;
                } else if (_currentDateYear == _timerYear) {
                    if (_currentDateMounth > _timerMounth) {
                        isTimerOut = true;
                    } else if (_currentDateMounth == _timerMounth) {
                        if (_currentDateDay > _timerDay) {
                            isTimerOut = true;
                        }
                    }
                }
                if (isTimerOut == true) {
                    // A box opens only if none is active. Both of its buttons quit the
                    // application.
                    if (MessageBoxWindow.Instance == null || MessageBoxWindow.Instance.gameObject.activeSelf == false) {
                        UIManager.OpenUIWindow("MessageBoxWindow", (UIWindowBase UI, object[] objs) => {
                            MessageBoxWindow.ShowMessagePage("测试时间已到", (object[] a) => {
                                Application.Quit();
                            }, string.Empty, (object[] b) => {
                                Application.Quit();
                            }, string.Empty, false, false);
                        });
                    }
                    // Stops this coroutine by name. It was started by name in OnOpen, so this ends
                    // the loop.
                    StopCoroutine("Timekeeping");
                }
            }
            



            yield return GameManager.Instance.delay;
            // The land label countdown runs whether or not Begin is set, so the label still hides
            // while play is paused.
            landShowTime--;
            if (landShowTime <= 0)
            {
                GetGameObject("LandImage").SetActive(false);
            }
            if (GameManager.Instance.Begin)
            {
                //背包气泡计时
                backpackTime--;
                if(backpackTime < 0) {
                    GetGameObject("BackpackDian").SetActive(false);
                }

                // A sound plays only on the tick the countdown reaches exactly zero. Only the
                // polar night and rainy season cases play a sound and reload the counter; Monsoon
                // and any unlisted season do neither.
                seasonAudioIntervalTime--;
                if (seasonAudioIntervalTime == 0) {
                    switch (GameManager.Instance.PlayerData.CurrSeason) {
                        case Season.Monsoon:
                            break;
                        case Season.PolarNight:
                            var sound = DataGenerateManager<SoundTableGenerate>.GetData("Sou20101");
                            seasonAudioIntervalTime = sound.m_cd;
                            AudioPlayManager.PlaySFX2D(sound.m_Resource, 1);
                            break;
                        case Season.RainySeason:
                            var sound2 = DataGenerateManager<SoundTableGenerate>.GetData("Sou20103");
                            seasonAudioIntervalTime = sound2.m_cd;
                            AudioPlayManager.PlaySFX2D(sound2.m_Resource, 1);
                            break;
                    }
                }

                hungerAudioIntervalTime--;
                if (hungerAudioIntervalTime == 0) {
                    // The hunger sound plays only when the hunger ratio is at or below 0.35.
                    // Otherwise the counter is not reloaded on that tick.
                    if(GameManager.Instance.PlayerData.HungerValue / GameManager.Instance.PlayerData.MaxHungerValue <= 0.35f) {
                        var sound = DataGenerateManager<SoundTableGenerate>.GetData("Sou20405");
                        hungerAudioIntervalTime = sound.m_cd;
                        AudioPlayManager.PlaySFX2D(sound.m_Resource, 1);
                    }
                }

                weakAudioIntervalTime--;
                if (weakAudioIntervalTime == 0) {
                    if(GameManager.Instance.PlayerData.Immunity / GameManager.Instance.PlayerData.MaxImmunity <= 0.35f) {
                        var sound = DataGenerateManager<SoundTableGenerate>.GetData("Sou20406");
                        weakAudioIntervalTime = sound.m_cd;
                        AudioPlayManager.PlaySFX2D(sound.m_Resource, 1);
                    }
                }

                //生命-饱食度
                hungertime++;
                // On every 8th running tick, hunger above zero drops by one, but only after the
                // tutorial. At zero hunger, HP drops by one once this save's stored day is above
                // 0, and RefreshHP fires with the Hunger cause.
                if (hungertime == 8)
                {
                    hungertime = 0;
                    if (GameManager.Instance.PlayerData.HungerValue > 0)
                    {
                        if (GameManager.Instance.Begin && GameManager.Instance.DeathRecordData.IsGuideOver) {
                            GameManager.Instance.PlayerData.HungerValue--;
                        }
                    }
                    else
                    {
                        // PlayerPrefs keeps the last day recorded for ArchiveName. No hunger
                        // damage is dealt until RefreshDay has stored a day above zero.
                        if (GameManager.Instance.Begin && PlayerPrefs.GetInt(GameManager.Instance.ArchiveName) > 0) {
                            GameManager.Instance.PlayerData.HP--;
                            GameManager.Instance.PlayerData.HungerValue = 0;
                        }
                        // The event is dispatched even when no damage was dealt, so the HP bar and
                        // the death check still refresh.
                        GlobalEvent.DispatchEvent(UIEventType.RefreshHP, DiedCause.Hunger);
                        
                    }
                }

                //生命-免疫力狀態
                Immunitytime++;
                // Immunity follows the same 8-tick rhythm. At zero it costs HP only while HP is
                // still positive, and the refresh carries the CaseFatality cause.
                if (Immunitytime == 8) {
                    Immunitytime = 0;
                    if (GameManager.Instance.PlayerData.Immunity > 0) {
                        if(GameManager.Instance.DeathRecordData.IsGuideOver == true) {
                            GameManager.Instance.PlayerData.Immunity--;
                        }
                        
                    } else {
                        if (GameManager.Instance.PlayerData.HP > 0) {
                            if (GameManager.Instance.Begin && PlayerPrefs.GetInt(GameManager.Instance.ArchiveName) > 0) {
                                GameManager.Instance.PlayerData.HP--;
                            }
                            GlobalEvent.DispatchEvent(UIEventType.RefreshHP, DiedCause.CaseFatality);
                        }
                    }
                }

                //怪物
                if (GameManager.Instance.player && GameManager.Instance.player.PlayerLand && GameManager.Instance.player.PlayerLand.PreLandID == "Land10000") {
                    // MaxMonsterPos is switched between the day and night capacities on every
                    // tick, so a day/night change takes effect at once.
                    if (GameManager.Instance.PlayerData.CurrGameDayState == GameDayState.Day)
                    {
                        GameManager.Instance.player.PlayerLand.MaxMonsterPos = GameManager.Instance.PlayerData.maxDayNormalLandPosCount;
                    }
                    else
                    {
                        GameManager.Instance.player.PlayerLand.MaxMonsterPos = GameManager.Instance.PlayerData.maxNightNormalLandPosCount;
                    }
                    if (GameManager.Instance.IsResidentStation)  //如果怪物在一阶段驻守，那么将驻守计时+1.到30后重置驻守阶段状态
                    {
                        GameManager.Instance.PlayerData.MonsterCounterattackTime++;
                        if (GameManager.Instance.PlayerData.MonsterCounterattackTime == 30)
                        {
                            GameManager.Instance.PlayerData.MonsterCounterattackTime = 0;
                            GameManager.Instance.IsResidentStation = false;
                            GameManager.Instance.PlayerData.isCounterattack = true;
                        }
                    }
                    else if (GameManager.Instance.PlayerData.isCounterattack)  //如果怪物打算在一二阶段之间切换时候，进行切换间隔计时
                    {
                        // In the counterattack phase, the check runs every 180 ticks. If
                        // CurMonsterPos / MaxMonsterPos is above 0.9, there is a 30% chance (below
                        // 3000 out of 0 to 9999) to go resident and change the land's monster
                        // state.
                        GameManager.Instance.PlayerData.MonsterCounterattackIntervalTime++;
                        if (GameManager.Instance.PlayerData.MonsterCounterattackIntervalTime == 180)
                        {
                            GameManager.Instance.PlayerData.MonsterCounterattackIntervalTime = 0;
                            if ((float)GameManager.Instance.player.PlayerLand.CurMonsterPos / (float)GameManager.Instance.player.PlayerLand.MaxMonsterPos > 0.9)
                            {
                                GameManager.Instance.IsResidentStation = UnityEngine.Random.Range(0, 10000) < 3000 ? true : false;
                                if (GameManager.Instance.IsResidentStation)
                                {
                                    GameManager.Instance.player.PlayerLand.ChangeMonsterState();
                                }
                            }
                        }
                    }
                    else
                    {
                        // Otherwise the check runs every 60 ticks. If occupancy is at most 0.9,
                        // Random.Range(0, 10000) is below 10000 for every value it can return, so
                        // the land goes resident. For example, 8 of 10 gives 0.8 and takes this
                        // branch.
                        GameManager.Instance.PlayerData.MonsterCounterattackIntervalTime++;
                        if (GameManager.Instance.PlayerData.MonsterCounterattackIntervalTime == 60)
                        {
                            GameManager.Instance.PlayerData.MonsterCounterattackIntervalTime = 0;
                            if ((float)GameManager.Instance.player.PlayerLand.CurMonsterPos / (float)GameManager.Instance.player.PlayerLand.MaxMonsterPos <= 0.9)
                            {
                                GameManager.Instance.IsResidentStation = UnityEngine.Random.Range(0, 10000) < 10000 ? true : false;
                                if (GameManager.Instance.IsResidentStation)
                                {
                                    GameManager.Instance.player.PlayerLand.ChangeMonsterState();
                                }
                            }
                        }
                    }
                }
                
                //buff计算
                if(GameManager.Instance.player.buffList != null && GameManager.Instance.player.buffList.Count > 0) {
                    for (int i = 0; i < GameManager.Instance.player.buffList.Count; i++) {
                        buff temp = GameManager.Instance.player.buffList[i];
                        temp.buffTime--;
                        temp.deltaTime--;
                        if (temp.spaceTime != -1 && temp.deltaTime <= 0) {
                            GameManager.Instance.BackpackData.AddPerproty(temp.perprotyType.ToString(), temp.isnegativeBuff ? -temp.effectParam : temp.effectParam);
                            temp.deltaTime = temp.spaceTime;
                        }
                        // Buffs whose buffTime has reached zero are handed to
                        // BackpackData.RemoveBuff.
                        if(temp.buffTime <= 0) {
                            GameManager.Instance.BackpackData.RemoveBuff(temp);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 初始化所有事件
    /// </summary>
    private void InitEvent()
    {
        AddOnClickListener("GM", OnGMClick);
        AddOnClickListener("HelpBtn", OnHelpClick);
        AddOnClickListener("ZiYuan", OnZiYuanClick);
        AddOnClickListener("GongNeng", OnGongNengClick);
        AddOnClickListener("MapBtn", OnMapClick);
        AddOnClickListener("ManualBtn", OnManualClick);
        AddOnClickListener("NPCBuffIcon", OnNPCBuffIconClick);
        AddOnClickListener("LightBtn", OnLightClick);
        AddOnClickListener("ADLightBtn", OnADLightBtnClick);
        AddOnClickListener("TechnologyBtn", OnTechnologyClick);
        AddOnClickListener("BackpackBtn", OnBackpackClick);
        AddOnClickListener("BuildBtn", OnBuildClick);
        AddOnClickListener("Warehouse", OnWarehouseClick);
        AddOnClickListener("Quit", OnQuitClick);
        AddOnClickListener("Top", OnTopClick);                              //打开顶部tips
        AddOnClickListener("ShopBtn", OnShopClick);
        AddOnClickListener("AdVideoAwardBtn", OnAdVideoAwardClick);
        AddOnClickListener("AdVideoHintBtn", OnAdVideoHintClick);

        GlobalEvent.AddEvent(GuideWindowName.MainUiWindow, GuideMainUi);
        GlobalEvent.AddEvent(UIEventType.ShowHPWarning, ShowHPWarning);
        GlobalEvent.AddEvent(UIEventType.HideHPWarning, HideHPWarning);
        GlobalEvent.AddEvent(UIEventType.BlinkWarehous, BlinkWarehous);
        GlobalEvent.AddEvent(UIEventType.CloseMapBtn, CloseMapBtn);
        GlobalEvent.AddEvent(UIEventType.RefreshLand, RefreshLand);
        GlobalEvent.AddEvent(UIEventType.CloseTechnology, CloseTechnologyBtn);
        GlobalEvent.AddEvent(UIEventType.CloseBackpack, CloseBackpackBtn);
        GlobalEvent.AddEvent(UIEventType.HideBuildScrollView, HideBuildScrollView);
        GlobalEvent.AddEvent(UIEventType.RefreshHP, RefreshHp);
        GlobalEvent.AddEvent(UIEventType.RefreshATK, RefreshATK);
        GlobalEvent.AddEvent(UIEventType.RefreshDEF, RefreshDEF);
        GlobalEvent.AddEvent(UIEventType.RefreshImmunity, RefreshImmunity);
        GlobalEvent.AddEvent(UIEventType.RefreshHungerValue, RefreshHunger);
        GlobalEvent.AddEvent(UIEventType.RefreshCommandValue, RefreshCommand);
        GlobalEvent.AddEvent(UIEventType.RefreshDay, RefreshDay);
        GlobalEvent.AddEvent(UIEventType.RefreshDayState, RefreshDayState);
        GlobalEvent.AddEvent(UIEventType.RefreshO2, RefreshO2);
        GlobalEvent.AddEvent(UIEventType.RefreshCurO2, RefreshCurO2);
        GlobalEvent.AddEvent(UIEventType.RefreshPlayerPerproty, RefreshPlayerPerproty);
        GlobalEvent.AddEvent(UIEventType.RefreshPlayerLight, RefreshPlayerLight);
        GlobalEvent.AddEvent(UIEventType.RefreshBackpackDot, ShowBackpackDot);
        GlobalEvent.AddEvent(UIEventType.RefreshPeople, RefreshPeople);
        GlobalEvent.AddEvent(UIEventType.RefreshCampNPCCount, RefreshCampNPCCount);
        GlobalEvent.AddEvent(UIEventType.RefreshIsCreateNPC, RefreshIsCreateNPC);
        GlobalEvent.AddEvent(UIEventType.RefreshIsCreateNative, RefreshIsCreateNative);
        GlobalEvent.AddEvent(UIEventType.RefreshCollectionTips, RefreshCollectionTips);
        GlobalEvent.AddEvent(UIEventType.RefreshNPCTime, RefreshNPCTime);
        GlobalEvent.AddEvent(UIEventType.RefreshGuideScrollView, RefreshGuideScrollView);
        GlobalEvent.AddEvent(UIEventType.RefreshGold, RefreshGold);
        GlobalEvent.AddEvent(UIEventType.RefreshDiamond, RefreshDiamond);
        GlobalEvent.AddEvent(UIEventType.AdRevive, AdRevive);
        GlobalEvent.AddEvent(UIEventType.AdVideoClose, AdVideoClose);


        RefreshHp();
        RefreshATK();
        RefreshDEF();
        RefreshImmunity();
        RefreshHunger();
        RefreshCommand();
        RefreshDay();
        // RefreshDayState receives an argument here, so the light color is set at once instead of
        // being tweened.
        RefreshDayState(true);
        RefreshPlayerLight();
        RefreshO2();
        RefreshPlayerPerproty();
        RefreshCurO2();
        RefreshNPCTime();
        RefreshPeople();
        RefreshGold();
        RefreshDiamond();
    }

    /// <summary>
    /// Event hook that clears the NPC spawn guard, allowing RefreshNPCTime or RefreshNpc to spawn
    /// again.
    /// </summary>
    private void RefreshIsCreateNPC(params object[] args)
    {
        isCreateNPC = false;
    }

    private void RefreshIsCreateNative(params object[] args)
    {
        isCreateNatives = false;
    }
    /// <summary>
    /// Unsubscribes every global event added in InitEvent and stops the clock coroutine. It runs
    /// from OnDisable and ExitAnim.
    /// </summary>
    public void RemoveEvent()
    {
        GlobalEvent.RemoveEvent(GuideWindowName.MainUiWindow, GuideMainUi);
        GlobalEvent.RemoveEvent(UIEventType.ShowHPWarning, ShowHPWarning);
        GlobalEvent.RemoveEvent(UIEventType.HideHPWarning, HideHPWarning);
        GlobalEvent.RemoveEvent(UIEventType.CloseMapBtn, CloseMapBtn);
        GlobalEvent.RemoveEvent(UIEventType.CloseTechnology, CloseTechnologyBtn);
        GlobalEvent.RemoveEvent(UIEventType.CloseBackpack, CloseBackpackBtn);
        GlobalEvent.RemoveEvent(UIEventType.HideBuildScrollView, HideBuildScrollView);
        GlobalEvent.RemoveEvent(UIEventType.BlinkWarehous, BlinkWarehous);
        GlobalEvent.RemoveEvent(UIEventType.RefreshNPCTime, RefreshNPCTime);
        GlobalEvent.RemoveEvent(UIEventType.RefreshLand, RefreshLand);
        GlobalEvent.RemoveEvent(UIEventType.RefreshATK, RefreshATK);
        GlobalEvent.RemoveEvent(UIEventType.RefreshDEF, RefreshDEF);
        GlobalEvent.RemoveEvent(UIEventType.RefreshImmunity, RefreshImmunity);
        GlobalEvent.RemoveEvent(UIEventType.RefreshHungerValue, RefreshHunger);
        GlobalEvent.RemoveEvent(UIEventType.RefreshCommandValue, RefreshCommand);
        GlobalEvent.RemoveEvent(UIEventType.RefreshDay, RefreshDay);
        GlobalEvent.RemoveEvent(UIEventType.RefreshPlayerLight, RefreshPlayerLight);
        GlobalEvent.RemoveEvent(UIEventType.RefreshDayState, RefreshDayState);
        GlobalEvent.RemoveEvent(UIEventType.RefreshPlayerPerproty, RefreshPlayerPerproty);
        GlobalEvent.RemoveEvent(UIEventType.RefreshO2, RefreshO2);
        GlobalEvent.RemoveEvent(UIEventType.RefreshBackpackDot, ShowBackpackDot);
        GlobalEvent.RemoveEvent(UIEventType.RefreshCurO2, RefreshCurO2);
        GlobalEvent.RemoveEvent(UIEventType.RefreshCollectionTips, RefreshCollectionTips);
        GlobalEvent.RemoveEvent(UIEventType.RefreshPeople, RefreshPeople);
        GlobalEvent.RemoveEvent(UIEventType.RefreshCampNPCCount, RefreshCampNPCCount);
        GlobalEvent.RemoveEvent(UIEventType.RefreshIsCreateNPC, RefreshIsCreateNPC);
        GlobalEvent.RemoveEvent(UIEventType.RefreshIsCreateNative, RefreshIsCreateNative);
        GlobalEvent.RemoveEvent(UIEventType.RefreshGold, RefreshGold);
        GlobalEvent.RemoveEvent(UIEventType.RefreshDiamond, RefreshDiamond);
        GlobalEvent.RemoveEvent(UIEventType.AdRevive, AdRevive);
        GlobalEvent.RemoveEvent(UIEventType.AdVideoClose, AdVideoClose);
        GlobalEvent.RemoveEvent(UIEventType.RefreshHP, RefreshHp);
        GlobalEvent.RemoveEvent(UIEventType.RefreshGuideScrollView, RefreshGuideScrollView);
        StopCoroutine("Timekeeping");
    }

    /// <summary>
    /// Mirror of the click bindings in InitEvent. Nothing in this class calls it.
    /// </summary>
    public void RemoveOnClick()
    {
        RemoveOnClickListener("GM", OnGMClick);
        RemoveOnClickListener("HelpBtn", OnHelpClick);
        RemoveOnClickListener("ZiYuan", OnZiYuanClick);
        RemoveOnClickListener("GongNeng", OnGongNengClick);
        RemoveOnClickListener("MapBtn", OnMapClick);
        RemoveOnClickListener("ManualBtn", OnManualClick);
        RemoveOnClickListener("NPCBuffIcon", OnNPCBuffIconClick);
        RemoveOnClickListener("LightBtn", OnLightClick);
        RemoveOnClickListener("ADLightBtn", OnADLightBtnClick);
        RemoveOnClickListener("TechnologyBtn", OnTechnologyClick);
        RemoveOnClickListener("BackpackBtn", OnBackpackClick);
        RemoveOnClickListener("BuildBtn", OnBuildClick);
        RemoveOnClickListener("Warehouse", OnWarehouseClick);
        RemoveOnClickListener("Quit", OnQuitClick);
        RemoveOnClickListener("Top", OnTopClick);                            //打开顶部tips
        RemoveOnClickListener("ShopBtn", OnShopClick);
        RemoveOnClickListener("AdVideoAwardBtn", OnAdVideoAwardClick);
        RemoveOnClickListener("AdVideoHintBtn", OnAdVideoHintClick);
    }

    /// <summary>
    /// GM
    /// </summary>
    /// <param name="inputEvent"></param>
    private void OnGMClick(InputUIOnClickEvent inputEvent)
    {
        if (GameManager.Instance.CurrBuild)                            //建造时，判断若当前建造不为null则禁止并返回
        {
            return;
        }
        GameManager.Instance.ClickButtonSFX();
        UIManager.OpenUIWindow<GMWindow>();
    }
    /// <summary>
    /// 帮助
    /// </summary>
    /// <param name="inputEvent"></param>
    private void OnHelpClick(InputUIOnClickEvent inputEvent)
    {
        if (GameManager.Instance.CurrBuild) //建造时，判断若当前建造不为null则禁止并返回
        {
            return;
        }
        GameManager.Instance.ClickButtonSFX();
        UIManager.OpenUIWindow<HelpWindow>();
    }

    /// <summary>
    /// Unlike most buttons here, the shop opens even while a building is being placed, because
    /// there is no CurrBuild check.
    /// </summary>
    private void OnShopClick(InputUIOnClickEvent inputEvent) {
        GameManager.Instance.ClickButtonSFX();
        UIManager.OpenUIWindow<ShopWindow>();
    }

    /// <summary>
    /// Opens the video window only when DeathRecordData.GoldNum is positive. Otherwise it shows the
    /// MessageBox_10010 text, opening a box only if none is active.
    /// </summary>
    private void OnAdVideoAwardClick(InputUIOnClickEvent inputEvent)
    {
        if (GameManager.Instance.DeathRecordData.GoldNum > 0) {
            GameManager.Instance.ClickButtonSFX();
            UIManager.OpenUIWindow<VideoWindow>();
        } else {
            if (MessageBoxWindow.Instance == null || MessageBoxWindow.Instance.gameObject.activeSelf == false) {
                UIManager.OpenUIWindow("MessageBoxWindow", (UIWindowBase UI, object[] objs) => {
                    MessageBoxWindow.ShowMessagePage(GameManager.Instance.GetLanguageByString("MessageBox_10010"), null, string.Empty, null, string.Empty, false, false);
                });
            }
        }
    }

    private void OnAdVideoHintClick(InputUIOnClickEvent inputEvent) {
        
    }

    /// <summary>
    /// 点击资源建筑
    /// </summary>
    private void OnZiYuanClick(InputUIOnClickEvent inputEvent)
    {
        if (!isBuildTypeClick)
        {
            return;
        }
        // Tapping the tab that is already active does nothing, so the list is not rebuilt. Guide
        // steps call both tab handlers with a null event, which is never read.
        if (BuildType == 1)
        {
            return;
        }
        // The sprite pair marks which tab is selected; InitBuildItem then rebuilds the list for
        // the new type.
        BuildType = 1;
        GetImage("ZiYuan").sprite = BuildAtlas.GetSprite("BQzy2");
        GetImage("GongNeng").sprite = BuildAtlas.GetSprite("BQan2");
        InitBuildItem();
    }

    /// <summary>
    /// 点击功能建筑
    /// </summary>
    private void OnGongNengClick(InputUIOnClickEvent inputEvent)
    {
        if (!isBuildTypeClick)
        {
            return;
        }
        if (BuildType == 2)
        {
            return;
        }
        BuildType = 2;
        GetImage("ZiYuan").sprite = BuildAtlas.GetSprite("BQzy1");
        GetImage("GongNeng").sprite = BuildAtlas.GetSprite("BQan1");
        InitBuildItem();
    }

    /// <summary>
    /// 仓库
    /// </summary>
    private void OnWarehouseClick(InputUIOnClickEvent e)
    {
        if (GameManager.Instance.CurrBuild)                            //建造时，判断若当前建造不为null则禁止并返回
        {
            return;
        }
        GameManager.Instance.ClickButtonSFX();
        // The warehouse opens when inside an oxygen range or within 10 units of the world origin.
        // Anywhere else, a warning window shows MainUi_10001 instead.
        if (GameManager.Instance.PlayerData.InO2Range > 0 || GameManager.Instance.player.transform.position.magnitude < 10)
        {
            UIManager.OpenUIWindow<WarehouseWindow>();
            if (!GameManager.Instance.DeathRecordData.IsGuideOver) {
                fGuide = GameManager.Instance.GuideData.Task;
                if (fGuide != null && fGuide.CurGuideID == "Task00611") { // - 查看仓库
                    TipsText.gameObject.SetActive(false);// 建造图鉴新手引导提示关闭
                    GetRectTransform("Warehouse").Find("Guide").gameObject.SetActive(false);// 仓库新手引导图标关闭
                    NextGuide(fGuide);
                }
            }
        }
        else
        {
            UIManager.OpenUIWindow("WarningWindow", (UIWindowBase UI, object[] objs) => {
                WarningWindow warningWindow = UI as WarningWindow;
                if (warningWindow)
                {
                    warningWindow.Content.text = GameManager.Instance.GetLanguageByString("MainUi_10001");
                }
            });
        }
    }

    /// <summary>
    /// 当前气候
    /// </summary>
    private void OnTopClick(InputUIOnClickEvent e)
    {
        if (GameManager.Instance.CurrBuild)                            //建造时，判断若当前建造不为null则禁止并返回
        {
            return;
        }

        // During guide step Task00511, looking at the season completes the step and hides the top
        // marker before the tips appear.
        if (!GameManager.Instance.DeathRecordData.IsGuideOver) {
            fGuide = GameManager.Instance.GuideData.Task;
            if (fGuide != null && fGuide.CurGuideID == "Task00511") { // - 查看季节
                GetRectTransform("Top").Find("Guide").gameObject.SetActive(false);//图片顶部新手引导图标关闭
                NextGuide(fGuide);
            }
        }

        // Maps the current season to its label text. Any season not listed falls through to
        // MainUi_10002.
        string str = string.Empty;
        if (GameManager.Instance.PlayerData.CurrSeason == Season.PolarNight)
        {
            str = GameManager.Instance.GetLanguageByString("MainUi_10005");// 北极黑夜
        }
        else if (GameManager.Instance.PlayerData.CurrSeason == Season.PolarDay)
        {
            str = GameManager.Instance.GetLanguageByString("MainUi_10004");// 北极白天
        }
        else if (GameManager.Instance.PlayerData.CurrSeason == Season.RainySeason)
        {
            str = GameManager.Instance.GetLanguageByString("MainUi_10003");// 回南天
        }
        else
        {
            str = GameManager.Instance.GetLanguageByString("MainUi_10002");// 季风期 
        }
        GetRectTransform("Top").Find("TopTips/PropertyBG/Text").GetComponent<Text>().text = str;
        GetRectTransform("Top").Find("TopTips").gameObject.SetActive(true);
        // Restarting by name resets the 1.8-second hide timer on every tap instead of running two
        // timers.
        StopCoroutine("ShowTopTips");
        StartCoroutine("ShowTopTips");
    }
    /// <summary>
    /// After the shared 1.8-second delay, this hides the season tips and also stops the HP outline
    /// pulse that RefreshHp starts, so one timer serves both.
    /// </summary>
    private IEnumerator ShowTopTips()
    {
        yield return delay;
        GetRectTransform("Top").Find("TopTips").gameObject.SetActive(false);
        GetImage("HPOutline").color = Color.black;
        GetGameObject("HPOutline").GetComponent<Animator>().enabled = false;
        StopCoroutine("ShowTopTips");
    }

    /// <summary>
    /// 退出
    /// </summary>
    private void OnQuitClick(InputUIOnClickEvent e)
    {
        if (GameManager.Instance.CurrBuild)                            //建造时，判断若当前建造不为null则禁止并返回
        {
            return;
        }
        GameManager.Instance.ClickButtonSFX();
        UIManager.OpenUIWindow<QuitWindow>();
    }

    /// <summary>
    /// 刷新HP
    /// </summary>
    private void RefreshHp(params object[] args)
    {
        float hp = GameManager.Instance.PlayerData.HP / GameManager.Instance.PlayerData.MaxHP;
        GetImage("HPAmount").fillAmount = hp;
        // Callers in this class pass exactly one DiedCause when damage is dealt. That makes the
        // outline animate and restarts the shared hide timer.
        if(args.Length == 1) {
            GetGameObject("HPOutline").GetComponent<Animator>().enabled = true;
            StopCoroutine("ShowTopTips");
            StartCoroutine("ShowTopTips");
        }
        if (GameManager.Instance.PlayerData.HP <= 0)
        {
            // The first cause wins: DiedCause is set only while it is still Normal.
            if(GameManager.Instance.PlayerData.DiedCause == DiedCause.Normal) {
                if(args.Length > 0)
                GameManager.Instance.PlayerData.DiedCause = (DiedCause)args[0];
            }

            // Once PlayerDie or AdVideoClose has cleared playerdie, later zero-HP refreshes stop
            // here and open no more prompts.
            if(playerdie == false) {
                return;
            }

            GetGameObject("BarBG").SetActive(false);
            // Revive energy at or above the Con0018 note offers an immediate revive. The first
            // button gives up and calls PlayerDie. The second resets energy, restores full HP and
            // cause, revives the player, restores the joystick and refreshes HP again.
            if (GameManager.Instance.PlayerData.curReviveEnergy >= int.Parse(DataGenerateManager<ConstTableGenerate>.GetData("Con0018").m_Note))
            {
                if (MessageBoxWindow.Instance == null || MessageBoxWindow.Instance.gameObject.activeSelf == false) {
                    UIManager.OpenUIWindow("MessageBoxWindow", (UIWindowBase UI, object[] objs) => {
                        MessageBoxWindow.ShowMessagePage(GameManager.Instance.GetLanguageByString(DataGenerateManager<DialogTableGenerate>.GetData("Utip10007").m_TID), (object[] a) => {
                            PlayerDie();
                            GetGameObject("BarBG").SetActive(false);
                        }, GameManager.Instance.GetLanguageByString("MainUi_10006"), (object[] b) => {
                            //死亡即复活
                            GameManager.Instance.PlayerData.IsAlive = false;
                            GameManager.Instance.PlayerData.curReviveEnergy = 0;
                            GameManager.Instance.PlayerData.HP = GameManager.Instance.PlayerData.MaxHP;
                            GameManager.Instance.PlayerData.DiedCause = DiedCause.Normal;
                            GameManager.Instance.player.PlayerRevive();
                            GameManager.Instance.IsPlace = false;
                            GetGameObject("BarBG").SetActive(false);
                            if (GameManager.Instance.IsPlace)
                            {
                                UIManager.CloseUIWindow<PlaceWindow>();
                            }
                            GameManager.Instance.HideO2range();
                            GameManager.Instance.HideGrid();
                            GameManager.Instance.JoystickObj.SetActive(true);
                            RefreshHp();
                        }, GameManager.Instance.GetLanguageByString("MainUi_10007"), true, true);
                    });
                }
            }
            else
            {
                PlayerDie();
            }
        }
    }

    /// <summary>
    /// Clears playerdie first so the zero-HP path is not entered again. With revives left in
    /// DeathRecordData and a non-zero probability value, it offers an ad revive whose decline leads
    /// to AdVideoClose. Otherwise DeathWindow opens directly.
    /// </summary>
    public void PlayerDie(params object[] args) {
        playerdie = false;
        if (GameManager.Instance.VivoProb != 0 && GameManager.Instance.DeathRecordData.ReviveNum > 0) {
            if (MessageBoxWindow.Instance == null || MessageBoxWindow.Instance.gameObject.activeSelf == false) {
                UIManager.OpenUIWindow("MessageBoxWindow", (UIWindowBase UI, object[] objs) => {
                    MessageBoxWindow.ShowMessagePage(GameManager.Instance.GetLanguageByString("MainUi_10036"), (object[] a) => {
                        AdVideoClose();
                    }, GameManager.Instance.GetLanguageByString("MainUi_10006"), (object[] b) => {
                        // The mode is stored before the ad load call, just as OnADLightBtnClick
                        // stores Light.
                        GameManager.Instance.ADVideoMode = ADVideoMode.Revive;
                        GameManager.Instance.VivoSDK.VivoVideoLoadAd();
                    }, GameManager.Instance.GetLanguageByString("MainUi_10007"), true, true);
                });
            }
        } else {
            UIManager.OpenUIWindow<DeathWindow>();
        }
        
    }

    /// <summary>
    /// Performs the same restore steps as the energy revive in RefreshHp, then re-arms playerdie so
    /// a later death is handled again.
    /// </summary>
    public void AdRevive(params object[] args) {
        //死亡即复活
        GameManager.Instance.PlayerData.IsAlive = false;
        GameManager.Instance.PlayerData.curReviveEnergy = 0;
        GameManager.Instance.PlayerData.HP = GameManager.Instance.PlayerData.MaxHP;
        GameManager.Instance.PlayerData.DiedCause = DiedCause.Normal;
        GameManager.Instance.player.PlayerRevive();
        GameManager.Instance.IsPlace = false;
        GetGameObject("BarBG").SetActive(false);
        if (GameManager.Instance.IsPlace) {
            UIManager.CloseUIWindow<PlaceWindow>();
        }
        GameManager.Instance.HideO2range();
        GameManager.Instance.HideGrid();
        GameManager.Instance.JoystickObj.SetActive(true);
        RefreshHp();

        playerdie = true;
    }

    /// <summary>
    /// Ends the revive offer: hides BarBG, blocks further death prompts and opens DeathWindow.
    /// </summary>
    public void AdVideoClose(params object[] args) {
        GetGameObject("BarBG").SetActive(false);
        playerdie = false;
        UIManager.OpenUIWindow<DeathWindow>();
    }

    /// <summary>
    /// 提示原住民收藏
    /// </summary>
    private void RefreshCollectionTips(params object[] args)
    {
        GetImage("Bubble").gameObject.SetActive(true);
        GetText("BubbleText").text = GameManager.Instance.PlayerData.CollectionTipsText;
        StartCoroutine("RefreshCollection");
    }

    private IEnumerator RefreshCollection()
    {
        yield return new WaitForSeconds(3.5f);
        GetImage("Bubble").gameObject.SetActive(false);
        StopCoroutine("RefreshCollection");
    }

    /// <summary>
    /// 刷新ATK
    /// </summary>
    private void RefreshATK(params object[] args)
    {
        // The equipped weapon's goodsId is split at '_' and part 0 looks up the equip table. The
        // fill is persistence / m_Durability, so 30 of 120 shows a quarter bar. With no weapon the
        // bar is empty.
        if (!string.IsNullOrEmpty(GameManager.Instance.PlayerData.CurWeaponItem.goodsId))
        {
            int durability = DataGenerateManager<EquipTableGenerate>.GetData(GameManager.Instance.PlayerData.CurWeaponItem.goodsId.Split('_')[0]).m_Durability;
            float atk = GameManager.Instance.PlayerData.CurWeaponItem.persistence / Convert.ToSingle(durability);
            GetImage("ATKAmount").fillAmount = atk;
        }
        else
        {
            GetImage("ATKAmount").fillAmount = 0;
        }
    }
    /// <summary>
    /// 刷新DEF
    /// </summary>
    private void RefreshDEF(params object[] args)
    {
        // Same calculation as the weapon bar, applied to the armor in CurEquipItem.
        if (!string.IsNullOrEmpty(GameManager.Instance.PlayerData.CurEquipItem.goodsId))
        {
            int durability = DataGenerateManager<EquipTableGenerate>.GetData(GameManager.Instance.PlayerData.CurEquipItem.goodsId.Split('_')[0]).m_Durability;
            float def = GameManager.Instance.PlayerData.CurEquipItem.persistence / Convert.ToSingle(durability);
            GetImage("DEFAmount").fillAmount = def;
        }
        else
        {
            GetImage("DEFAmount").fillAmount = 0;
        }
    }

    /// <summary>
    /// 刷新免疫力
    /// </summary>
    private void RefreshImmunity(params object[] args)
    {
        float immunity = GameManager.Instance.PlayerData.Immunity / GameManager.Instance.PlayerData.MaxImmunity;
        GetImage("ImmunityAmount").fillAmount = immunity;
        // Below 35% the outline animates and turns red; otherwise the animation stops and the
        // outline is black.
        if (immunity < 0.35)
        {
            GetGameObject("ImmunityOutline").GetComponent<Animator>().enabled = true;
            GetImage("ImmunityOutline").color = Color.red;
        }
        else
        {
            GetGameObject("ImmunityOutline").GetComponent<Animator>().enabled = false;
            GetImage("ImmunityOutline").color = Color.black;
        }
    }
    /// <summary>
    /// 刷新 饱食度
    /// </summary>
    private void RefreshHunger(params object[] args)
    {
        float hunger = GameManager.Instance.PlayerData.HungerValue / GameManager.Instance.PlayerData.MaxHungerValue;
        GetImage("FullDegreesAmount").fillAmount = hunger;
        if (hunger < 0.35)
        {
            GetGameObject("FullDegreesOutline").GetComponent<Animator>().enabled = true;
            GetImage("FullDegreesOutline").color = Color.red;
        }
        else
        {
            GetGameObject("FullDegreesOutline").GetComponent<Animator>().enabled = false;
            GetImage("FullDegreesOutline").color = Color.black;
        }
    }
    /// <summary>
    /// 刷新 资源
    /// </summary>
    private void RefreshCommand(params object[] args)
    {
        // Both values are cast to float before dividing, so 30 of 120 gives 0.25 rather than 0.
        float integral = (float)GameManager.Instance.PlayerData.CommandValue / (float)GameManager.Instance.PlayerData.MaxCommandValue;
        GetImage("CommandAmount").fillAmount = integral;
    }

    /// <summary>
    /// 回到家园获氧
    /// </summary>
    private void GoHome()
    {
        GetGameObject("O2Outline").GetComponent<Animator>().enabled = false;
        GetImage("O2Outline").color = Color.blue;
    }
    /// <summary>
    /// 出走消耗氧气
    /// </summary>
    private void GoOut()
    {
        RefreshO2();
    }
    /// <summary>
    /// 刷新 氧气
    /// </summary>
    private void RefreshO2(params object[] args)
    {
        float o2;
        // A zero MaxHavO2 shows an empty bar instead of dividing by zero.
        if (GameManager.Instance.PlayerData.MaxHavO2 == 0) {
            o2 = 0f;
        } else {
            o2 = Convert.ToSingle(GameManager.Instance.PlayerData.O2) / GameManager.Instance.PlayerData.MaxHavO2;
        }
        GetImage("O2Amount").fillAmount = o2;
        // Low oxygen blinks red only outside every oxygen range (InO2Range 0). Inside one, the
        // blue home style is shown instead.
        if (o2 < 0.35)
        {
            if (GameManager.Instance.PlayerData.InO2Range == 0)
            {
                GetGameObject("O2Outline").GetComponent<Animator>().enabled = true;
                GetImage("O2Outline").color = Color.red;
            }
            else
            {
                GoHome();
            }
        }
        else
        {
            GetGameObject("O2Outline").GetComponent<Animator>().enabled = false;
            GetImage("O2Outline").color = Color.black;
        }
    }
    /// <summary>
    /// 刷新 当前范围氧气
    /// </summary>
    private void RefreshCurO2(params object[] args)
    {
    }
    /// <summary>
    /// 刷新 天气
    /// </summary>
    private void RefreshDay(params object[] args)
    {
        // For example, with DaySecond 480 and GameTime 1100 this gives day 2 and time 140, and the
        // label shows day 3 because MainUi_10008 receives day + 1.
        int day = GameManager.Instance.PlayerData.GameTime / DaySecond;
        int time = GameManager.Instance.PlayerData.GameTime % DaySecond;

        // The day dial sweeps from 90 to -90 degrees over one day: time 140 of 480 gives 90 - 52.5
        // = 37.5. The season dial sweeps the same arc over 40 days.
        var dayZ = 90 - ((float)(180 * time) / (float)DaySecond);
        var seasoZ = 90 - ((float)(180 * (float)(GameManager.Instance.PlayerData.GameTime % (DaySecond * 40))) / ((float)(DaySecond * 40)));
        GetRectTransform("Day").eulerAngles = new Vector3(0, 0, dayZ);
        GetRectTransform("Seaso").eulerAngles = new Vector3(0, 0, seasoZ);
        GetText("DayText").text = string.Format(GameManager.Instance.GetLanguageByString("MainUi_10008"), day + 1);
        // Spawns are tried at time 0 or 1, so one missed tick at the boundary is tolerated, or
        // whenever isHaveNatives is set. isCreateNatives then blocks repeats.
        if (time == 0 || time == 1 || GameManager.Instance.PlayerData.isHaveNatives)
        {
            if (!isCreateNatives)
            {
                // On day index 1, one type-3 native is drawn by weight; later days go through
                // RefreshNpc.
                if (day == 1)
                {
                    for (int i = 0; i < 1; i++)
                    {
                        GameManager.Instance.CreateNatives(GetNPC(day, 3)[Utils.RandomByWeight(GetNPC(day, 3))].key);
                        isCreateNatives = true;
                    }
                }
                else
                {
                    RefreshNpc(day);
                }
            }
        }
        // Each refresh day moves forward by its config step once it falls behind the current day.
        // NpcRefreshDay 3 with day 4 and a step of 3 becomes 6.
        if (GameManager.Instance.PlayerData.NpcRefreshDay < day)
        {
            int num = int.Parse(DataGenerateManager<ConstTableGenerate>.GetData("Con0013").m_Note);
            GameManager.Instance.PlayerData.NpcRefreshDay += num;
        }
        if (GameManager.Instance.PlayerData.NativesRefreshDay < day)
        {
            int num = int.Parse(DataGenerateManager<ConstTableGenerate>.GetData("Con0033").m_Note);
            GameManager.Instance.PlayerData.NativesRefreshDay += num;
        }
        //进入第二天
        if (day > PlayerPrefs.GetInt(GameManager.Instance.ArchiveName))
        {
            // The stored day for this save is the last day that was handled. A larger day records
            // monster data for the previous day and then clears isCounterattack.
            GameManager.Instance.MonsterData.AddItem(PlayerPrefs.GetInt(GameManager.Instance.ArchiveName), GameManager.Instance.PlayerData.isCounterattack);
            GameManager.Instance.PlayerData.isCounterattack = false;         //当日首次进入会有一个判断，判断怪物是否驻扎，并以此来修改状态
            // EnergyValue rises by 0.025 on each new day unless it is exactly 1.
            if (GameManager.Instance.PlayerData.EnergyValue != 1)
            {
                GameManager.Instance.PlayerData.EnergyValue += 0.025f;
            }
            // Storing the day here is also what enables the HP drains in Timekeeping and
            // ReducePerproty, because they require a stored day above 0.
            PlayerPrefs.SetInt(GameManager.Instance.ArchiveName, day);
            if (day > 0 && GameManager.Instance.DeathRecordData.IsGuideOver) {
                UIManager.OpenUIWindow<SaveWindow>();
            }
        }

        if (day != 0)
        {
            // The season index is day / SeasonDay, and the Season value is (index % 4) + 1.
            // SeasonDay 10 and day 25 give index 2 and Season 3. Days below SeasonDay leave
            // CurrSeason unchanged.
            int num = day / SeasonDay;
            if (num != 0)
            {
                GameManager.Instance.PlayerData.CurrSeason = (Season)((num % 4) + 1);
            }
        }

        //风暴
        if (GameManager.Instance.PlayerData.CurrSeason == Season.Monsoon && GameManager.Instance.PlayerData.InO2Range <= 0) {
            if (GameManager.Instance.player.transform.position.magnitude > 25) {
                GameManager.Instance.CreateFeng();
            }
        }

        #region 白天黑夜光影
        // A time at or below DaytimeSecond counts as day. Only an actual change of state resets
        // the land's monsters, so repeated calls within the same state do nothing.
        if (time <= DaytimeSecond)//---day
        {
            if (GameManager.Instance.PlayerData.CurrGameDayState != GameDayState.Day)
            {
                GameManager.Instance.PlayerData.CurrGameDayState = GameDayState.Day;//---day
                if (GameManager.Instance.player.PlayerLand != null)
                {
                    GameManager.Instance.player.PlayerLand.InitOldMonster(true);
                }
            }
        }
        else//---night
        {
            if (GameManager.Instance.PlayerData.CurrGameDayState != GameDayState.Night)
            {
                GameManager.Instance.PlayerData.CurrGameDayState = GameDayState.Night;//---night
                //为怪物刷新重置，实现当白天黑夜之间的切换。
                if (GameManager.Instance.player.PlayerLand != null)
                {
                    GameManager.Instance.player.PlayerLand.InitOldMonster(true);
                }
            }
        }
        #endregion
    }
    /// <summary>
    /// 刷新气候
    /// </summary>
    private void RefreshDayState(params object[] args)
    {
        if (GameManager.Instance.player && GameManager.Instance.player.PlayerLand && GameManager.Instance.player.PlayerLand != null) {
            // The NavMeshSourceTag is disabled and re-enabled at once, so its disable and enable
            // handling runs again for the current land.
            GameManager.Instance.player.PlayerLand.LandObj.GetComponent<NavMeshSourceTag>().enabled = false;
            GameManager.Instance.player.PlayerLand.LandObj.GetComponent<NavMeshSourceTag>().enabled = true;
        }
        


        Color TargColor = Color.white;
        // Polar night is always dark and polar day always light. The other seasons follow
        // CurrGameDayState, and only RainySeason turns on the rain particles and their sound.
        if (GameManager.Instance.PlayerData.CurrSeason == Season.PolarNight)
        {
            GetText("landText").text = GameManager.Instance.GetLanguageByString("MainUi_10005");// 北极黑夜
            GlobalEvent.DispatchEvent(BuildLight.ON);
            TargColor = Color.black;
            GameManager.Instance.RainyParticle.SetActive(false);
            GameManager.Instance.RainyParticle.transform.GetChild(0).GetComponent<AudioSource>().enabled = false;
        }
        else if (GameManager.Instance.PlayerData.CurrSeason == Season.PolarDay)
        {
            GetText("landText").text = GameManager.Instance.GetLanguageByString("MainUi_10004");// 北极白天
            GlobalEvent.DispatchEvent(BuildLight.OFF);
            TargColor = Color.white;
            GameManager.Instance.RainyParticle.SetActive(false);
            GameManager.Instance.RainyParticle.transform.GetChild(0).GetComponent<AudioSource>().enabled = false;
        }
        else if (GameManager.Instance.PlayerData.CurrSeason == Season.RainySeason)
        {
            GetText("landText").text = GameManager.Instance.GetLanguageByString("MainUi_10003");//回南天
            GameManager.Instance.RainyParticle.SetActive(true);
            GameManager.Instance.RainyParticle.transform.GetChild(0).GetComponent<AudioSource>().enabled = true;
            if (GameManager.Instance.PlayerData.CurrGameDayState == GameDayState.Day)
            {
                GlobalEvent.DispatchEvent(BuildLight.OFF);
                TargColor = Color.white;
            }
            else
            {
                GlobalEvent.DispatchEvent(BuildLight.ON);
                TargColor = Color.black;
            }
        }
        else
        {
            GetText("landText").text = GameManager.Instance.GetLanguageByString("MainUi_10002");// 季风期 
            GameManager.Instance.RainyParticle.SetActive(false);
            GameManager.Instance.RainyParticle.transform.GetChild(0).GetComponent<AudioSource>().enabled = false;
            if (GameManager.Instance.PlayerData.CurrGameDayState == GameDayState.Day)
            {
                GlobalEvent.DispatchEvent(BuildLight.OFF);
                TargColor = Color.white;
            }
            else
            {
                GlobalEvent.DispatchEvent(BuildLight.ON);
                TargColor = Color.black;
            }
        }
        landShowTime = 5;
        GetGameObject("LandImage").gameObject.SetActive(true);
        // Any argument (InitEvent passes true) snaps both lights to the target color. Otherwise
        // each channel tweens from the current color of light 0, with 10 as the duration argument.
        if (args.Length > 0)
        {
            GameManager.Instance.DirectionalLight[0].color = TargColor;
            GameManager.Instance.DirectionalLight[1].color = TargColor;
        }
        else
        {
            CurColor = GameManager.Instance.DirectionalLight[0].color;
            AnimSystem.CustomMethodToFloat(SetColorR, CurColor.r, TargColor.r, 10);
            AnimSystem.CustomMethodToFloat(SetColorG, CurColor.g, TargColor.g, 10);
            AnimSystem.CustomMethodToFloat(SetColorB, CurColor.b, TargColor.b, 10);
        }
    }

    private void SetColorR(float r)
    {
        CurColor.r = r;
        GameManager.Instance.DirectionalLight[0].color = CurColor;
        GameManager.Instance.DirectionalLight[1].color = CurColor;
    }
    private void SetColorG(float g)
    {
        CurColor.g = g;
        GameManager.Instance.DirectionalLight[0].color = CurColor;
        GameManager.Instance.DirectionalLight[1].color = CurColor;
    }
    private void SetColorB(float b)
    {
        CurColor.b = b;
        GameManager.Instance.DirectionalLight[0].color = CurColor;
        GameManager.Instance.DirectionalLight[1].color = CurColor;
    }

    /// <summary>
    /// 刷新钻石数量
    /// </summary>
    private void RefreshDiamond(params object[] args) {
        GetText("DiamondText").text = GameManager.Instance.PlayerData.Diamond.ToString();
       
    }

    /// <summary>
    /// 刷新金币数量
    /// </summary>
    private void RefreshGold(params object[] args)
    {
        GetText("GoldText").text = GameManager.Instance.PlayerData.Gold.ToString();
    }
    /// <summary>
    /// 手电筒
    /// </summary>
    private void RefreshPlayerLight(params object[] args)
    {
        if (GameManager.Instance.PlayerData.IsOpenLight)
        {
            GameManager.Instance.player.OwnLight.gameObject.SetActive(true);
            GetImage("LightBtn").sprite = BuildAtlas.GetSprite("LDlu");
            // Restarted by name so that only one countdown runs at a time.
            StopCoroutine("RefreshLight");
            StartCoroutine("RefreshLight");
        }
        else
        {
            GameManager.Instance.player.OwnLight.gameObject.SetActive(false);
            GetButton("LightBtn").GetComponent<Animator>().enabled = false;
            GetText("LightTime").color = Color.white;
            GetImage("LightBtn").sprite = BuildAtlas.GetSprite("LDlo");
            StopCoroutine("RefreshLight");
            SetLightTime();
        }

        // When the probability value is non-zero, the ad light button is hidden while any light
        // time remains.
        if(GameManager.Instance.VivoProb != 0) {
            if (GetGameObject("ADLightBtn").activeSelf && GameManager.Instance.PlayerData.LightTime > 0) {
                GetGameObject("ADLightBtn").SetActive(false);
            }
        }
        
    }
    /// <summary>
    /// 点亮状态刷新
    /// </summary>
    IEnumerator RefreshLight()
    {
        while (GameManager.Instance.PlayerData.LightTime > 0)
        {
            yield return GameManager.Instance.delay;
            if (GameManager.Instance.Begin)
            {
                GameManager.Instance.PlayerData.curLightTime--;
                GameManager.Instance.PlayerData.LightTime--;
            }
            // While LightTime is between 1 and 59 the button blinks and the time is red.
            // SetLightTime turns the text white again only above 60.
            if (GameManager.Instance.PlayerData.LightTime < 60 && GameManager.Instance.PlayerData.LightTime > 0)
            {
                GetButton("LightBtn").GetComponent<Animator>().enabled = true;
                GetButton("LightBtn").GetComponent<Animator>().Play("Light");
                GetText("LightTime").color = Color.red;
            }
            if (GameManager.Instance.PlayerData.curLightTime <= 0)
            {
                GameManager.Instance.BackpackData.RemoveItem(GameManager.Instance.PlayerData.CurLightUUID, 1, false);
                GameManager.Instance.BackpackData.UseLight();
            }
            SetLightTime();
        }
        GameManager.Instance.PlayerData.IsOpenLight = false;
        GetImage("LightBtn").sprite = BuildAtlas.GetSprite("LDlo");
        // The ad light button comes back only after the tutorial is done and only with a non-zero
        // probability value.
        if (GameManager.Instance.DeathRecordData.IsGuideOver == true && GameManager.Instance.VivoProb != 0) {
            GetGameObject("ADLightBtn").SetActive(true);
        }
        
        StopCoroutine("RefreshLight");
    }
    /// <summary>
    /// 手电筒计时
    /// </summary>
    public void SetLightTime()
    {
        int hours = GameManager.Instance.PlayerData.LightTime / 3600;
        int minutes = GameManager.Instance.PlayerData.LightTime % 3600 / 60;
        int seconds = GameManager.Instance.PlayerData.LightTime % 60;
        GetText("LightTime").text = string.Format("{0:D2}:{1:D2}:{2:D2}", hours, minutes, seconds);
        if (GameManager.Instance.PlayerData.LightTime > 60)
        {
            GetText("LightTime").color = Color.white;
        }
    }
    /// <summary>
    /// 刷新 玩家属性
    /// </summary>
    private void RefreshPlayerPerproty(params object[] args)
    {
        // Outside oxygen range (InO2Range 0) the drain coroutine starts and the O2 bar refreshes.
        // Inside a range the drain stops and the outline shows the home style.
        if (GameManager.Instance.PlayerData.InO2Range == 0)
        //玩家离开城市时候即开始减氧。
        {
            StartCoroutine("ReducePerproty");
            GoOut();
        }
        else
        {
            StopCoroutine("ReducePerproty");
            GoHome();
        }
    }
    /// <summary>
    /// Runs while outside every oxygen range, once per GameManager.Instance.WaitFor. O2 and CurO2
    /// drop while O2 lasts. At zero O2 the player loses 1 HP per pass after the first stored day,
    /// and RefreshHP fires with Asphyxia.
    /// </summary>
    IEnumerator ReducePerproty()
    {
        while (GameManager.Instance.PlayerData.InO2Range == 0)
        {
            yield return GameManager.Instance.WaitFor;
            if (GameManager.Instance.PlayerData.O2 > 0)
            {
                if (GameManager.Instance.Begin)
                {
                    GameManager.Instance.PlayerData.O2--;
                    GameManager.Instance.PlayerData.CurO2--;
                }
            }
            else
            {
                if (GameManager.Instance.Begin)
                {
                    GameManager.Instance.PlayerData.O2 = 0;
                }
                GameManager.Instance.PlayerData.CurO2--;
                if (GameManager.Instance.PlayerData.HP > 0)
                {
                    if (GameManager.Instance.Begin && PlayerPrefs.GetInt(GameManager.Instance.ArchiveName) > 0)
                    {
                        GameManager.Instance.PlayerData.HP--;
                    }
                    GlobalEvent.DispatchEvent(UIEventType.RefreshHP, DiedCause.Asphyxia);
                }
            }
            // When CurO2 is used up and an oxygen item UUID is set, one of that item is removed
            // from the backpack.
            if (GameManager.Instance.PlayerData.CurO2 <= 0 && !string.IsNullOrEmpty(GameManager.Instance.PlayerData.CurO2UUID))
            {
                GameManager.Instance.BackpackData.RemoveItem(GameManager.Instance.PlayerData.CurO2UUID, 1, false);
            }
        }
        StopCoroutine("ReducePerproty");
    }
    /// <summary>
    /// Spawns a visiting NPC on NpcRefreshDay when a type-1 building exists and any unlocked NPC
    /// has type 1 or 2, reusing PlayerData.NPCID if it is set. It spawns a native on
    /// NativesRefreshDay. An NpcRefreshDay of 0 skips both.
    /// </summary>
    private void RefreshNpc(int day)
    {
        if (GameManager.Instance.PlayerData.NpcRefreshDay == 0)
        {
            return;
        }
        if (day == GameManager.Instance.PlayerData.NpcRefreshDay && GameManager.Instance.BuildData.BuidDatas != null && GameManager.Instance.BuildData.IsHaveTypeBuild(1) && isCanCreateNpc(day))
        {
            isCreateNPC = true;
            if (string.IsNullOrEmpty(GameManager.Instance.PlayerData.NPCID))
            {
                GameManager.Instance.CreateNatives(GetNPC(day, 1)[Utils.RandomByWeight(GetNPC(day, 1))].key);
            }
            else
            {
                GameManager.Instance.CreateNatives(GameManager.Instance.PlayerData.NPCID);
            }
        }
        if (day == GameManager.Instance.PlayerData.NativesRefreshDay && GameManager.Instance.BuildData.BuidDatas != null)
        {
            isCreateNatives = true;
            GameManager.Instance.CreateNatives(GetNPC(day, 3)[Utils.RandomByWeight(GetNPC(day, 3))].key);
        }
    }
    /// <summary>
    /// Returns true as soon as one NPC whose m_LimitDay is at or below day has type 1 or 2.
    /// </summary>
    private bool isCanCreateNpc(int day)
    {
        bool isCan = false;
        foreach (var data in DataGenerateManager<NPCTableGenerate>.GetAllData())
        {
            if (day >= data.Value.m_LimitDay)
            {
                if (data.Value.m_NpcType == 2 || data.Value.m_NpcType == 1)
                {
                    isCan = true;
                    break;
                }
            }
        }
        return isCan;
    }
    /// <summary>
    /// Builds weighted candidates among NPCs unlocked by day. Type 3 gathers natives at
    /// m_AppearPro. Type 1 gathers type-1 and type-2 NPCs, adding m_AddedPro while BroadcastMan is
    /// positive; type-2 NPCs get weight 0 without an Arc100020 building. The list is sorted by
    /// ascending weight.
    /// </summary>
    private List<NpcWeight> GetNPC(int day, int type)
    {
        List<NpcWeight> npcWeightList = new List<NpcWeight>();
        foreach (var data in DataGenerateManager<NPCTableGenerate>.GetAllData())
        {
            if (day >= data.Value.m_LimitDay)
            {
                NpcWeight npcWeight = new NpcWeight();
                npcWeight.key = data.Value.m_key;
                if (type == 3)
                {
                    if (data.Value.m_NpcType == 3)
                    {
                        npcWeight.weight = data.Value.m_AppearPro;
                        npcWeightList.Add(npcWeight);
                    }
                }
                if (type == 1)
                {
                    if (data.Value.m_NpcType == 2)
                    {
                        if (GameManager.Instance.BuildData.IsHaveBuild("Arc100020"))
                        {
                            if (GameManager.Instance.PlayerData.BroadcastMan > 0)
                            {
                                npcWeight.weight = data.Value.m_AppearPro + data.Value.m_AddedPro;
                            }
                            else
                            {
                                npcWeight.weight = data.Value.m_AppearPro;
                            }
                        }
                        else
                        {
                            npcWeight.weight = 0;
                        }
                        npcWeightList.Add(npcWeight);
                    }
                    else if (data.Value.m_NpcType == 1)
                    {
                        if (GameManager.Instance.PlayerData.BroadcastMan > 0)
                        {
                            npcWeight.weight = data.Value.m_AppearPro + data.Value.m_AddedPro;
                        }
                        else
                        {
                            npcWeight.weight = data.Value.m_AppearPro;
                        }
                        npcWeightList.Add(npcWeight);
                    }
                }
            }
        }
        npcWeightList.Sort((NpcWeight a, NpcWeight b) => { return a.weight - b.weight; });
        return npcWeightList;
    }
    /// <summary>
    /// 新增家园人
    /// </summary>
    private void RefreshPeople(params object[] args)
    {
        int count = GameManager.Instance.PlayerData.IdlerNumber;
        int convert = int.Parse(DataGenerateManager<ConstTableGenerate>.GetData("Con0017").m_Note);
        int day = count / convert;
        if (CampPeopleCount > day)
        {
            for (int i = 0; i < CampPeopleCount - day; i++)
            {
                var npc = GameObject.FindGameObjectsWithTag("CampNPC")[i];
                Destroy(npc);
            }
        }
        else
        {
            for (int i = 0; i < day - CampPeopleCount; i++)
            {
                GameManager.Instance.CreateAboriginal(GameManager.Instance.BuildData.GetO2BuildPos());
            }
        }
        CampPeopleCount = day;
    }

    /// <summary>
    /// NPCBUFF刷新时间
    /// </summary>
    private void RefreshNPCTime(params object[] args)
    {
        if (GameManager.Instance.PlayerData.NPCTime <= 0)
        {
            
            GetGameObject("NPCBuffIcon").SetActive(false);
        }
        else
        {

            GetGameObject("NPCBuffIcon").SetActive(true);
            npcTable = DataGenerateManager<NPCTableGenerate>.GetData(GameManager.Instance.PlayerData.NPCID);
            GetImage("NPCBuffIcon").sprite = BuffAtlas.GetSprite(npcTable.m_NPCIcon);
            int hours = GameManager.Instance.PlayerData.NPCTime / 3600;
            int minutes = GameManager.Instance.PlayerData.NPCTime % 3600 / 60;
            int seconds = GameManager.Instance.PlayerData.NPCTime % 60;
            GetText("NpcBuffTime").text = string.Format("{0:D2}:{1:D2}:{2:D2}", hours, minutes, seconds);
            if (GameManager.Instance.PlayerData.NPCTime < 120)
            {
                GetText("NpcBuffTime").color = Color.red;
            }
            if (!isCreateNPC)
            {
                isCreateNPC = true;
                Debug.Log(111);
                GameManager.Instance.CreateNatives(GameManager.Instance.PlayerData.NPCID);
            }
        }
    }

    /// <summary>
    /// 营地的原住民数量
    /// </summary>
    private void RefreshCampNPCCount(params object[] args)
    {
        // Plays the HPTween animation on the HP icon.
        GetImage("HP").GetComponent<Animator>().Play("HPTween");
    }

    /// <summary>
    /// args[0] must be a land ID string, and the label is shown for 2 ticks. Land10000 and
    /// Land10001 share one text, and unknown IDs keep the previous text.
    /// </summary>
    private void RefreshLand(params object[] args)
    {
        landShowTime = 2;
        GetGameObject("LandImage").gameObject.SetActive(true);
        switch ((string)args[0])
        {
            case "Land10000":
            case "Land10001":
                GetText("landText").text = GameManager.Instance.GetLanguageByString("MainUi_10009");
                break;
            case "Land10002":
                GetText("landText").text = GameManager.Instance.GetLanguageByString("MainUi_10010");
                break;
            case "Land10003":
                GetText("landText").text = GameManager.Instance.GetLanguageByString("MainUi_10011");
                break;
            case "Land10004":
                GetText("landText").text = GameManager.Instance.GetLanguageByString("MainUi_10012");
                break;
            case "Land10005":
                GetText("landText").text = GameManager.Instance.GetLanguageByString("MainUi_10013");
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 建造
    /// </summary>
    private void OnBuildClick(InputUIOnClickEvent e)
    {
        //建造时，判断若当前建造不为null则禁止并返回
        if (GameManager.Instance.CurrBuild)                            
        {
            return;
        }
        if (!GameManager.Instance.DeathRecordData.IsGuideOver) {
            if (GameManager.Instance.GuideData.Task.CurGuideID == "Task00204") {
                return;
            } else if(IsBuildOpen && GameManager.Instance.GuideData.Task.CurGuideID == "Task00802") {
                return;
            }
        }
        GameManager.Instance.ClickButtonSFX();
        if (GameManager.Instance.CurrBuild)                            //建造时，判断若当前建造不为null则禁止并返回
        {
            return;
        }
        if (!fDblclick)
        { return; }
        fDblclick = false;
        if (IsBuildOpen)
        {
            HideBuildScrollView();
        }
        else
        {
            // Opening rebuilds the icons and scales the map, technology and backpack buttons back
            // to normal size.
            InitBuildItem();
            ShowBuildScrollView();
            AnimSystem.Scale(GetGameObject("MapBtn"), GetRectTransform("MapBtn").localScale, Vector3.one, LDBtnAnimTime);
            AnimSystem.Scale(GetGameObject("TechnologyBtn"), GetRectTransform("TechnologyBtn").localScale, Vector3.one, LDBtnAnimTime);
            AnimSystem.Scale(GetGameObject("BackpackBtn"), GetRectTransform("BackpackBtn").localScale, Vector3.one, LDBtnAnimTime);
        }
    }
    /// <summary>
    /// Slides the panel in, hides the joystick and enlarges the build button. When the slide ends,
    /// a tutorial build step pauses play, locks scrolling, scrolls its target icon into reach and
    /// shows the icon's guide marker.
    /// </summary>
    public void ShowBuildScrollView()
    {
        IsBuildOpen = true;
        GetRectTransform("Content").anchoredPosition = new Vector2(0, 0);
        GameManager.Instance.JoystickObj.SetActive(false);
        AnimSystem.Scale(GetGameObject("BuildBtn"), GetRectTransform("BuildBtn").localScale, Vector3.one * 1.2f, LDBtnAnimTime);
        GetGameObject("BuildListBG").SetActive(true);
        AnimSystem.Move(GetGameObject("ScrollViewPos"), GetRectTransform("ScrollViewPos").anchoredPosition3D, Vector3.zero, 0, BuildViewAnimTime, true, InterpType.Default, false, RepeatType.Once, -1, null, (object[] obj) => {
            //建造图鉴打开新手引导判断
            fDblclick = true;
            if (!GameManager.Instance.DeathRecordData.IsGuideOver) {
                fGuide = GameManager.Instance.GuideData.Task;
                if (fGuide != null && fGuide.CurGuideID == "Task00203") { // - 建造矿机
                    isBuildTypeClick = false;
                    GameManager.Instance.Begin = false;
                    GetScrollRect("ScrollView").horizontal = false;
                    float x = (GameManager.Instance.BuildList["Arc100001"]).GetComponent<RectTransform>().anchoredPosition.x;
                    // Icons at x 1632 or beyond shift Content to 1632 - x - 40, so an icon at 2000
                    // gives -408.
                    if (x >= 1632f) {
                        GetRectTransform("Content").anchoredPosition = new Vector2(1632f - x - 40f, 0f);
                    }
                    GameManager.Instance.BuildList["Arc100001"].ShowGuideObj();
                    BuildIconGuideBG.SetActive(true);//打开建造图鉴新手引导背景
                } else if (fGuide != null && fGuide.CurGuideID == "Task00204") { // - 建造炼钢炉
                    isBuildTypeClick = false;
                    GameManager.Instance.Begin = false;
                    GetScrollRect("ScrollView").horizontal = false;
                    float x = (GameManager.Instance.BuildList["Arc100005"]).GetComponent<RectTransform>().anchoredPosition.x;
                    if (x >= 1632f) {
                        GetRectTransform("Content").anchoredPosition = new Vector2(1632f - x - 40f, 0f);
                    }
                    GameManager.Instance.BuildList["Arc100005"].ShowGuideObj();
                    BuildIconGuideBG.SetActive(true);//打开建造图鉴新手引导背景
                } else if (fGuide != null && fGuide.CurGuideID == "Task00405") { // - 建造工具箱
                    isBuildTypeClick = false;
                    GameManager.Instance.Begin = false;
                    GetScrollRect("ScrollView").horizontal = false;
                    UnClick.SetActive(true);
                    float x = (GameManager.Instance.BuildList["Arc100028"]).GetComponent<RectTransform>().anchoredPosition.x;
                    if (x >= 1632f) {
                        GetRectTransform("Content").anchoredPosition = new Vector2(1632f - x - 40f, 0f);
                    }
                    GameManager.Instance.BuildList["Arc100028"].ChangAnObj.transform.Find("Tips").GetComponent<Text>().text = GameManager.Instance.GetLanguageByString("BuildIcon_10001");
                    GameManager.Instance.BuildList["Arc100028"].ChangAnObj.SetActive(true);
                    BuildIconGuideBG.SetActive(true);//打开建造图鉴新手引导背景
                } else if (fGuide != null && fGuide.CurGuideID == "Task00704") { // - 建造氧气机
                    isBuildTypeClick = false;
                    GameManager.Instance.Begin = false;
                    GetScrollRect("ScrollView").horizontal = false;
                    float x = (GameManager.Instance.BuildList["Arc100033"]).GetComponent<RectTransform>().anchoredPosition.x;
                    if (x >= 1632f) {
                        GetRectTransform("Content").anchoredPosition = new Vector2(1632f - x - 40f, 0f);
                    }
                    GameManager.Instance.BuildList["Arc100033"].ShowGuideObj();
                    BuildIconGuideBG.SetActive(true);//打开建造图鉴新手引导背景
                } else if (fGuide != null && fGuide.CurGuideID == "Task00711") { //建造生活小屋 - 1
                    isBuildTypeClick = false;
                    GameManager.Instance.Begin = false;
                    GetScrollRect("ScrollView").horizontal = false;
                    float x = (GameManager.Instance.BuildList["Arc100016"]).GetComponent<RectTransform>().anchoredPosition.x;
                    if (x >= 1632f) {
                        GetRectTransform("Content").anchoredPosition = new Vector2(1632f - x - 40f, 0f);
                    }
                    GameManager.Instance.BuildList["Arc100016"].ShowGuideObj();
                    BuildIconGuideBG.SetActive(true);//打开建造图鉴新手引导背景
                } else if (fGuide != null && fGuide.CurGuideID == "Task00802") { // - 建造休养所
                    isBuildTypeClick = false;
                    GameManager.Instance.Begin = false;
                    GetScrollRect("ScrollView").horizontal = false;
                    float x = (GameManager.Instance.BuildList["Arc100012"]).GetComponent<RectTransform>().anchoredPosition.x;
                    if (x >= 1632f) {
                        GetRectTransform("Content").anchoredPosition = new Vector2(1632f - x - 40f, 0f);
                    }
                    GameManager.Instance.BuildList["Arc100012"].ShowGuideObj();
                    BuildIconGuideBG.SetActive(true);//打开建造图鉴新手引导背景
                }
            }
        });
        #region 新手指引
        // These steps run before the slide ends. They hide the build-button hint and dimmer and
        // keep Begin set; the slide callback later pauses play.
        if (!GameManager.Instance.DeathRecordData.IsGuideOver) {
            fGuide = GameManager.Instance.GuideData.Task;
            if (fGuide != null && fGuide.CurGuideID == "Task00203") {//点击建造栏打开栏一
                isBuildTypeClick = false;
                GameManager.Instance.Begin = true;
                BuildGuide.SetActive(false);
                BuildGuideBG.SetActive(false);
            } else if (fGuide != null && fGuide.CurGuideID == "Task00405") {//点击建造栏打开栏二
                isBuildTypeClick = false;
                GameManager.Instance.Begin = true;
                BuildGuide.SetActive(false);
                BuildGuideBG.SetActive(false);
            } else if (fGuide != null && fGuide.CurGuideID == "Task00704") {//点击建造栏打开栏二
                isBuildTypeClick = false;
                GameManager.Instance.Begin = true;
                BuildGuide.SetActive(false);
                BuildGuideBG.SetActive(false);
            } else if (fGuide != null && fGuide.CurGuideID == "Task00711") {//点击建造栏打开栏一
                isBuildTypeClick = false;
                GameManager.Instance.Begin = true;
                BuildGuide.SetActive(false);
                BuildGuideBG.SetActive(false);
            } else if (fGuide != null && fGuide.CurGuideID == "Task00802") {//点击建造栏打开栏一
                isBuildTypeClick = false;
                GameManager.Instance.Begin = true;
                BuildGuide.SetActive(false);
                BuildGuideBG.SetActive(false);
            }
        }
        #endregion
    }

    /// <summary>
    /// Opens the panel like ShowBuildScrollView but without guide handling, and leaves tab
    /// switching locked after the slide.
    /// </summary>
    public void ShowBuildScrollView1()
    {
        IsBuildOpen = true;
        GameManager.Instance.JoystickObj.SetActive(false);
        GetRectTransform("Content").anchoredPosition = new Vector2(0, 0);
        AnimSystem.Scale(GetGameObject("BuildBtn"), GetRectTransform("BuildBtn").localScale, Vector3.one * 1.2f, LDBtnAnimTime);
        GetGameObject("BuildListBG").SetActive(true);
        AnimSystem.Move(GetGameObject("ScrollViewPos"), GetRectTransform("ScrollViewPos").anchoredPosition3D, Vector3.zero, 0, BuildViewAnimTime, true, InterpType.Default, false, RepeatType.Once, -1, null, (object[] obj) =>
        {
            //建造图鉴打开新手引导判断
            fDblclick = true;//可以点击图鉴关闭
            isBuildTypeClick = false;
        });
    }
    /// <summary>
    /// Ignored during Task00405 so the tutorial panel stays open. Otherwise it slides the panel
    /// down by 370. When the slide ends it unlocks the toggle and tabs, hides the background unless
    /// the panel was reopened meanwhile, and shows the joystick unless placing.
    /// </summary>
    private void HideBuildScrollView(params object[] args)
    {
        if (!GameManager.Instance.DeathRecordData.IsGuideOver) {
            fGuide = GameManager.Instance.GuideData.Task;
            if (fGuide != null && fGuide.CurGuideID == "Task00405") { // - 建造工具箱
                return;
            }
        }
        AnimSystem.Scale(GetGameObject("BuildBtn"), GetRectTransform("BuildBtn").localScale, Vector3.one, LDBtnAnimTime);
        IsBuildOpen = false;
        AnimSystem.Move(GetGameObject("ScrollViewPos"), GetRectTransform("ScrollViewPos").anchoredPosition3D, Vector3.up * -370, 0, BuildViewAnimTime, true, InterpType.Default, false, RepeatType.Once, -1, null, (object[] obj) =>
        {
            fDblclick = true;
            isBuildTypeClick = true;
            if (!IsBuildOpen)
            {
                GetGameObject("BuildListBG").SetActive(false);
            }
            if (!GameManager.Instance.IsPlace)
            {
                GameManager.Instance.JoystickObj.SetActive(true);
            }
        });
    }
    /// <summary>
    /// Saves the player position for the map unless a fight has started, closes the build panel and
    /// opens the mini map.
    /// </summary>
    private void OnMapClick(InputUIOnClickEvent e)
    {
        if (GameManager.Instance.CurrBuild)                            //建造时，判断若当前建造不为null则禁止并返回
        {
            return;
        }
        GameManager.Instance.ClickButtonSFX();
        AnimSystem.Scale(GetGameObject("MapBtn"), GetRectTransform("MapBtn").localScale, Vector3.one * 1.2f, LDBtnAnimTime);
        if (!GameManager.Instance.FightData.isStartFight)
        {
            GameManager.Instance.PlayerData.MapPos = GameManager.Instance.player.transform.position;
        }
        IsBuildOpen = false;
        HideBuildScrollView();
        UIManager.OpenUIWindow<MinMapWindow>();
    }
    private void OnManualClick(InputUIOnClickEvent inputEvent)
    {
        if (GameManager.Instance.CurrBuild)                            //建造时，判断若当前建造不为null则禁止并返回
        {
            return;
        }
        // Opens the manual without the click sound that most other buttons play.
        UIManager.OpenUIWindow<ManualWindow>();
    }
    /// <summary>
    /// Shows the NPC name and buff description from npcTable, which RefreshNPCTime sets, and hides
    /// them after the ShowTips delay.
    /// </summary>
    private void OnNPCBuffIconClick(InputUIOnClickEvent inputEvent)
    {
        if (GameManager.Instance.CurrBuild)                            //建造时，判断若当前建造不为null则禁止并返回
        {
            return;
        }

        GetGameObject("NPCBuffTips").gameObject.SetActive(true);
        string npcgername = GameManager.Instance.GetLanguageByString(npcTable.m_TNId);
        BuffTableGenerate buffTableGenerate = DataGenerateManager<BuffTableGenerate>.GetData(npcTable.m_BuffID);
        string buffDesc = GameManager.Instance.GetLanguageByString(buffTableGenerate.m_TDId);
        string str = string.Format("{0}\n{1}", npcgername, buffDesc);
        GetText("NPCBuffTips").text = str;
        StopCoroutine("ShowTips");
        StartCoroutine("ShowTips");
    }

    private void OnADLightBtnClick(InputUIOnClickEvent e) {
        GameManager.Instance.ADVideoMode = ADVideoMode.Light;
        GameManager.Instance.VivoSDK.VivoVideoLoadAd();
    }

    /// <summary>
    /// Plays the light sound even when the action is then refused. It toggles from
    /// PlayerData.IsOpenLight: turning on calls BackpackData.UseLight and may complete Task00402;
    /// turning off stops the countdown and redraws the time.
    /// </summary>
    private void OnLightClick(InputUIOnClickEvent e)
    {
        if (GameManager.Instance.CurrBuild)                            //建造时，判断若当前建造不为null则禁止并返回
        {
            return;
        }
        AudioPlayManager.PlaySFX2D(DataGenerateManager<SoundTableGenerate>.GetData("Sou20301").m_Resource, 1);
        if (!GameManager.Instance.PlayerData.IsAlive)
        {
            Debug.Log("你已死亡，不可开灯");
            return;
        }

        IsBuildOpen = false;
        HideBuildScrollView();
        isLightOpen = GameManager.Instance.PlayerData.IsOpenLight;
        isLightOpen = !isLightOpen;
        if (isLightOpen)
        {
            GameManager.Instance.PlayerData.IsOpenLight = true;
            GameManager.Instance.BackpackData.UseLight();

            #region 新手指引
            if (!GameManager.Instance.DeathRecordData.IsGuideOver) {
                fGuide = GameManager.Instance.GuideData.Task;
                if (fGuide != null && fGuide.CurGuideID == "Task00402") {// - 道具 - 灯
                    TipsText.gameObject.SetActive(false);
                    BuildGuideBG.SetActive(false);
                    LightGuide.SetActive(false);
                    NextGuide(fGuide);
                }
            }
            #endregion
        }
        else
        {
            GameManager.Instance.PlayerData.IsOpenLight = false;
            GetImage("LightBtn").sprite = BuildAtlas.GetSprite("LDlo");
            StopCoroutine("RefreshLight");
            SetLightTime();
        }
    }
    private void CloseMapBtn(params object[] args)
    {
        AnimSystem.Scale(GetGameObject("MapBtn"), GetRectTransform("MapBtn").localScale, Vector3.one, LDBtnAnimTime);
    }
    /// <summary>
    /// Pulses the warehouse button to 0.8 scale over 0.25 seconds and back over 0.15 seconds.
    /// IsBlink drops further requests until the pulse ends.
    /// </summary>
    private void BlinkWarehous(params object[] args)
    {
        if (IsBlink)
        {
            IsBlink = false;
            AnimSystem.Scale(GetGameObject("Warehouse"), GetRectTransform("Warehouse").localScale, Vector3.one * 0.8f, 0.25f, InterpType.Default, false, RepeatType.Once, -1, 0f, (object[] obj) => {
                AnimSystem.Scale(GetGameObject("Warehouse"), GetRectTransform("Warehouse").localScale, Vector3.one, 0.15f, InterpType.Default, false, RepeatType.Once, -1, 0f, (object[] obj1) => {
                    IsBlink = true;
                });
            });
        }
    }
    /// <summary>
    /// 科技
    /// </summary>
    private void OnTechnologyClick(InputUIOnClickEvent e)
    {
        if (GameManager.Instance.CurrBuild)                            //建造时，判断若当前建造不为null则禁止并返回
        {
            return;
        }
        GameManager.Instance.ClickButtonSFX();
        // The button grows to 1.2 while the science window is open; CloseTechnologyBtn scales it
        // back on the CloseTechnology event.
        AnimSystem.Scale(GetGameObject("TechnologyBtn"), GetRectTransform("TechnologyBtn").localScale, Vector3.one * 1.2f, LDBtnAnimTime);
        UIManager.OpenUIWindow<ScienceWindow>();
        IsBuildOpen = false;
        HideBuildScrollView();
    }
    private void CloseTechnologyBtn(params object[] args)
    {
        AnimSystem.Scale(GetGameObject("TechnologyBtn"), GetRectTransform("TechnologyBtn").localScale, Vector3.one, LDBtnAnimTime);
    }
    /// <summary>
    /// 背包
    /// </summary>
    private void OnBackpackClick(InputUIOnClickEvent e)
    {
        if (GameManager.Instance.CurrBuild)                            //建造时，判断若当前建造不为null则禁止并返回
        {
            return;
        }
        GameManager.Instance.ClickButtonSFX();
        AnimSystem.Scale(GetGameObject("BackpackBtn"), GetRectTransform("BackpackBtn").localScale, Vector3.one * 1.2f, LDBtnAnimTime);
        UIManager.OpenUIWindow<BackpackWindow>();
        //新手引导
        if (!GameManager.Instance.DeathRecordData.IsGuideOver) {
            fGuide = GameManager.Instance.GuideData.Task;
            if (fGuide != null && fGuide.CurGuideID == "Task00304") {// - 印象 - 背包
                                                                     //新手引导设置 - 隐藏文本
                TipsText.gameObject.SetActive(false);
                //新手引导设置 - 隐藏手
                BackpackGuide.SetActive(false);
                //新手引导设置 - 隐藏深色背景
                BuildGuideBG.SetActive(false);
                //打开新手引导任务数据
                NextGuide(fGuide);
            } else if (fGuide != null && fGuide.CurGuideID == "Task00506") { //道具-详细-食物//最近一次完成的引导
                                                                            //新手引导设置 - 隐藏文本
                TipsText.gameObject.SetActive(false);
                //新手引导设置 - 隐藏手
                BackpackGuide.SetActive(false);
                //新手引导设置 - 隐藏深色背景
                BuildGuideBG.SetActive(false);
                //打开新手引导任务数据
                NextGuide(fGuide);
            }
        }
        IsBuildOpen = false;
        HideBuildScrollView();
    }

    private void CloseBackpackBtn(params object[] args)
    {
        AnimSystem.Scale(GetGameObject("BackpackBtn"), GetRectTransform("BackpackBtn").localScale, Vector3.one, LDBtnAnimTime);
    }

    /// <summary>
    /// Runs the base enter animation as its own coroutine and finishes after one frame.
    /// </summary>
    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, object[] objs)
    {
        StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }
    /// <summary>
    /// Stops the clock and tips timers and unsubscribes all events before the exit animation
    /// starts.
    /// </summary>
    public override IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, object[] objs)
    {
        StopCoroutine("Timekeeping");
        StopCoroutine("ShowTips");
        RemoveEvent();
        StartCoroutine(base.ExitAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Fills the shared Property popup at pos for one stat: 0 HP, 1 DEF, 2 Immunity, 3 hunger, 4
    /// weapon, 5 command, 6 O2. Cases 1 and 4 add durability as a percentage, and isShow false just
    /// hides the popup. PlayerInfo is hidden and isCanOpen is reset in every case.
    /// </summary>
    private void ShowProperty(int index, bool isShow, Vector3 pos)
    {
        GetGameObject("PlayerInfo").gameObject.SetActive(false);
        isCanOpen = false;
        if (isShow)
        {
            GetGameObject("Property").gameObject.SetActive(true);
            GetGameObject("Property").transform.position = pos;
            switch (index)
            {
                case 0://HP
                    GetText("propertyLab").text = string.Format(GameManager.Instance.GetLanguageByString("MainUi_10014"), GameManager.Instance.PlayerData.HP, GameManager.Instance.PlayerData.MaxHP);
                    GetText("DurabilityLab").text = string.Empty;
                    break;
                case 1://DEF
                    if (!string.IsNullOrEmpty(GameManager.Instance.PlayerData.CurEquipItem.goodsId))
                    {
                        int durability = DataGenerateManager<EquipTableGenerate>.GetData(GameManager.Instance.PlayerData.CurEquipItem.goodsId.Split('_')[0]).m_Durability;
                        float def = GameManager.Instance.PlayerData.CurEquipItem.persistence / Convert.ToSingle(durability);
                        GetText("propertyLab").text = string.Format(GameManager.Instance.GetLanguageByString("MainUi_10015"), GameManager.Instance.PlayerData.DEF, GameManager.Instance.PlayerData.BaseDef, (GameManager.Instance.PlayerData.DEF - GameManager.Instance.PlayerData.BaseDef).ToString("F2"));
                        // Durability percent is persistence / m_Durability * 100, so 30 of 120
                        // shows 25%.
                        GetText("DurabilityLab").text = string.Format(GameManager.Instance.GetLanguageByString("MainUi_10035"), $"{def * 100}%");
                    }
                    else
                    {
                        GetText("propertyLab").text = string.Format(GameManager.Instance.GetLanguageByString("MainUi_10015"), GameManager.Instance.PlayerData.DEF, GameManager.Instance.PlayerData.BaseDef, (GameManager.Instance.PlayerData.DEF - GameManager.Instance.PlayerData.BaseDef).ToString("F2"));
                        GetText("DurabilityLab").text = string.Format(GameManager.Instance.GetLanguageByString("MainUi_10035"), 0);
                    }
                    break;
                case 2://Immunity
                    GetText("propertyLab").text = string.Format(GameManager.Instance.GetLanguageByString("MainUi_10016"), GameManager.Instance.PlayerData.Immunity, GameManager.Instance.PlayerData.MaxImmunity);
                    GetText("DurabilityLab").text = string.Empty;
                    break;
                case 3://HungerValue
                    GetText("propertyLab").text = string.Format(GameManager.Instance.GetLanguageByString("MainUi_10017"), GameManager.Instance.PlayerData.HungerValue, GameManager.Instance.PlayerData.MaxHungerValue);
                    GetText("DurabilityLab").text = string.Empty;
                    break;
                case 4://Weapon
                    if (!string.IsNullOrEmpty(GameManager.Instance.PlayerData.CurWeaponItem.goodsId))
                    {
                        int durability = DataGenerateManager<EquipTableGenerate>.GetData(GameManager.Instance.PlayerData.CurWeaponItem.goodsId.Split('_')[0]).m_Durability;
                        float atk = GameManager.Instance.PlayerData.CurWeaponItem.persistence / Convert.ToSingle(durability);
                        GetText("propertyLab").text = string.Format(
                            GameManager.Instance.GetLanguageByString("MainUi_10018"),
                            GameManager.Instance.PlayerData.ATK,
                            GameManager.Instance.PlayerData.BaseAtk,
                            (GameManager.Instance.PlayerData.ATK - GameManager.Instance.PlayerData.BaseAtk).ToString("F2"));
                        GetText("DurabilityLab").text = string.Format(GameManager.Instance.GetLanguageByString("MainUi_10035"), $"{atk * 100}%");
                    }
                    else
                    {
                        GetText("propertyLab").text = string.Format(
                        GameManager.Instance.GetLanguageByString("MainUi_10018"),
                        GameManager.Instance.PlayerData.ATK,
                        GameManager.Instance.PlayerData.BaseAtk,
                        (GameManager.Instance.PlayerData.ATK - GameManager.Instance.PlayerData.BaseAtk).ToString("F2"));
                        GetText("DurabilityLab").text = string.Format(GameManager.Instance.GetLanguageByString("MainUi_10035"), 0);
                    }
                    break;
                case 5://Integral
                    GetText("propertyLab").text = string.Format(GameManager.Instance.GetLanguageByString("MainUi_10019"), GameManager.Instance.PlayerData.CommandValue, GameManager.Instance.PlayerData.MaxCommandValue);
                    GetText("DurabilityLab").text = string.Empty;
                    break;
                case 6://O2
                    GetText("propertyLab").text = string.Format(GameManager.Instance.GetLanguageByString("MainUi_10020"), GameManager.Instance.PlayerData.O2, GameManager.Instance.PlayerData.MaxHavO2);
                    GetText("DurabilityLab").text = string.Empty;
                    break;
                default:
                    break;
            }
        }
        else
        {
            GetGameObject("Property").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Each tap toggles the PlayerInfo panel. When opening, it fills HP, population, idle and guest
    /// counts and three special resources, each of which uses a different text key at zero or
    /// below.
    /// </summary>
    public void OnHPBegin()
    {
        GameManager.Instance.ClickButtonSFX();
        AnimSystem.Scale(GetGameObject("HP"), GetRectTransform("HP").localScale, Vector3.one * Scale, AnimTime);
        isCanOpen = !isCanOpen;
        GetGameObject("Property").gameObject.SetActive(false);
        if (isCanOpen)
        {
            StopCoroutine("ShowTips");
            StartCoroutine("ShowTips");
            GetGameObject("PlayerInfo").SetActive(true);
            GetText("PlayerInfoText").text = GameManager.Instance.GetLanguageByString("MainUi_10021");
            GetText("CurHP").text = string.Format(GameManager.Instance.GetLanguageByString("MainUi_10022"), GameManager.Instance.PlayerData.HP, GameManager.Instance.PlayerData.MaxHP);
            GetText("AboriginalCount").text = string.Format(GameManager.Instance.GetLanguageByString("MainUi_10023"), GameManager.Instance.PlayerData.Population, GameManager.Instance.PlayerData.MaxPopulation);
            GetText("IdleAboriginalCount").text = string.Format(GameManager.Instance.GetLanguageByString("MainUi_10024"), GameManager.Instance.PlayerData.IdlerNumber);
            GetText("ReceiveGuestCount").text = string.Format(GameManager.Instance.GetLanguageByString("MainUi_10025"), GameManager.Instance.PlayerData.ReceiveGuest);
            GetText("PositionInfo").text = GameManager.Instance.GetLanguageByString("MainUi_10026");
            if (GameManager.Instance.SpecialResourceData.GetValue("Amg101003") <= 0)
            {
                GetText("CurElectrc").text = string.Format(GameManager.Instance.GetLanguageByString("MainUi_10027"), GameManager.Instance.SpecialResourceData.GetValue("Amg101003"));
            }
            else
            {
                GetText("CurElectrc").text = string.Format(GameManager.Instance.GetLanguageByString("MainUi_10028"), GameManager.Instance.SpecialResourceData.GetValue("Amg101003"));
            }
            if (GameManager.Instance.SpecialResourceData.GetValue("Amg101002") <= 0)
            {
                GetText("CurO2").text = string.Format(GameManager.Instance.GetLanguageByString("MainUi_10029"), GameManager.Instance.SpecialResourceData.GetValue("Amg101002"));
            }
            else
            {
                GetText("CurO2").text = string.Format(GameManager.Instance.GetLanguageByString("MainUi_10030"), GameManager.Instance.SpecialResourceData.GetValue("Amg101002"));
            }
            if (GameManager.Instance.SpecialResourceData.GetValue("Amg101004") <= 0)
            {
                GetText("CurWater").text = string.Format(GameManager.Instance.GetLanguageByString("MainUi_10031"), GameManager.Instance.SpecialResourceData.GetValue("Amg101004"));
            }
            else
            {
                GetText("CurWater").text = string.Format(GameManager.Instance.GetLanguageByString("MainUi_10032"), GameManager.Instance.SpecialResourceData.GetValue("Amg101004"));
            }
        }
        else
        {
            GetGameObject("PlayerInfo").SetActive(false);
        }

    }
    /// <summary>
    /// Release restores the icon's scale and hides the HP guide marker.
    /// </summary>
    public void OnHPEnd()
    {
        GetRectTransform("HPOutline").parent.Find("Guide").gameObject.SetActive(false);
        AnimSystem.Scale(GetGameObject("HP"), GetRectTransform("HP").localScale, Vector3.one, AnimTime);
    }
    /// <summary>
    /// The press handlers shrink their icon to Scale over AnimTime, show the matching stat popup
    /// and restart the hide timer. The End handlers scale the icon back.
    /// </summary>
    public void OnATKBegin()
    {
        GameManager.Instance.ClickButtonSFX();
        AnimSystem.Scale(GetGameObject("ATK"), GetRectTransform("ATK").localScale, Vector3.one * Scale, AnimTime);
        ShowProperty(4, true, GetGameObject("ATK").transform.position);
        StopCoroutine("ShowTips");
        StartCoroutine("ShowTips");
    }
    public void OnATKEnd()
    {
        AnimSystem.Scale(GetGameObject("ATK"), GetRectTransform("ATK").localScale, Vector3.one, AnimTime);
    }
    public void OnDEFBegin()
    {
        GameManager.Instance.ClickButtonSFX();
        AnimSystem.Scale(GetGameObject("DEF"), GetRectTransform("DEF").localScale, Vector3.one * Scale, AnimTime);
        ShowProperty(1, true, GetGameObject("DEF").transform.position);
        StopCoroutine("ShowTips");
        StartCoroutine("ShowTips");
    }
    public void OnDEFEnd()
    {
        AnimSystem.Scale(GetGameObject("DEF"), GetRectTransform("DEF").localScale, Vector3.one, AnimTime);
    }
    public void OnO2Begin()
    {
        GameManager.Instance.ClickButtonSFX();
        AnimSystem.Scale(GetGameObject("O2"), GetRectTransform("O2").localScale, Vector3.one * Scale, AnimTime);
        ShowProperty(6, true, GetGameObject("O2").transform.position);
        StopCoroutine("ShowTips");
        StartCoroutine("ShowTips");
    }
    public void OnO2End()
    {
        AnimSystem.Scale(GetGameObject("O2"), GetRectTransform("O2").localScale, Vector3.one, AnimTime);
    }
    public void OnFullDegreesBegin()
    {
        GetRectTransform("FullDegreesOutline").parent.Find("Guide").gameObject.SetActive(false);
        GameManager.Instance.ClickButtonSFX();
        AnimSystem.Scale(GetGameObject("FullDegrees"), GetRectTransform("FullDegrees").localScale, Vector3.one * Scale, AnimTime);
        ShowProperty(3, true, GetGameObject("FullDegrees").transform.position);
        StopCoroutine("ShowTips");
        StartCoroutine("ShowTips");
    }
    public void OnFullDegreesEnd()
    {
        AnimSystem.Scale(GetGameObject("FullDegrees"), GetRectTransform("FullDegrees").localScale, Vector3.one, AnimTime);
    }
    public void OnImmunityBegin()
    {
        GameManager.Instance.ClickButtonSFX();
        AnimSystem.Scale(GetGameObject("Immunity"), GetRectTransform("Immunity").localScale, Vector3.one * Scale, AnimTime);
        ShowProperty(2, true, GetGameObject("Immunity").transform.position);
        StopCoroutine("ShowTips");
        StartCoroutine("ShowTips");
    }
    public void OnImmunityEnd()
    {
        AnimSystem.Scale(GetGameObject("Immunity"), GetRectTransform("Immunity").localScale, Vector3.one, AnimTime);
    }
    public void OnCommandBegin()
    {
        GameManager.Instance.ClickButtonSFX();
        AnimSystem.Scale(GetGameObject("Command"), GetRectTransform("Command").localScale, Vector3.one * Scale, AnimTime);
        ShowProperty(5, true, GetGameObject("Command").transform.position);
        StopCoroutine("ShowTips");
        StartCoroutine("ShowTips");
    }
    public void OnCommandEnd()
    {
        AnimSystem.Scale(GetGameObject("Command"), GetRectTransform("Command").localScale, Vector3.one, AnimTime);
    }
    public void OnWarehouseBegin()
    {
        AnimSystem.Scale(GetGameObject("Warehouse"), GetRectTransform("Warehouse").localScale, Vector3.one * Scale, AnimTime);
    }
    public void OnWarehouseEnd()
    {
        AnimSystem.Scale(GetGameObject("Warehouse"), GetRectTransform("Warehouse").localScale, Vector3.one, AnimTime);
    }

    /// <summary>
    /// After the 1.8-second delay, hides the stat popup, PlayerInfo and the NPC buff tips. Callers
    /// restart it by name, so only the last tap sets the timing.
    /// </summary>
    private IEnumerator ShowTips()
    {
        yield return delay;
        ShowProperty(1, false, Vector3.zero);
        GetGameObject("PlayerInfo").SetActive(false);
        GetGameObject("NPCBuffTips").SetActive(false);
    }

    #region 新手指引
    /// <summary>
    /// 主界面新手指引
    /// </summary>
    /// <param name="args"></param>
    private void GuideMainUi(params object[] args)
    {
        if (args.Length == 2)
        {
            ListGuide = args[0] as ListGuildGenerate; //引导表
            fGuide = args[1] as FGuideData;//引导数据
            UnClick.SetActive(false);
            if (fGuide.CurGuideID == "Task10101") { // - 唤醒
                foreach (var pao in GameManager.Instance.PlayerPaoPaos)
                {
                    pao.SetActive(false);
                }
                PaoPaoText.text = GameManager.Instance.GetLanguageByString(ListGuide.m_TCId);
                PaoPaoText.transform.parent.gameObject.SetActive(true);
                if (!GameManager.Instance.PlayerPaoPaos.Contains(PaoPaoText.transform.parent.gameObject))
                {
                    GameManager.Instance.PlayerPaoPaos.Add(PaoPaoText.transform.parent.gameObject);
                }
                Invoke("CloseMainUIPaoPao", ListGuide.m_WaitingTime);
            } else if (fGuide != null && fGuide.CurGuideID == "Task00203") { // - 建造资源
                // Switching to the resource tab first makes sure the mining icon is in the list
                // when the panel opens.
                OnZiYuanClick(null);
                GameManager.Instance.Begin = false;
                // The dimmer moves to the last sibling first and the button after it, so the
                // button draws above the dimmer.
                BuildGuideBG.transform.SetAsLastSibling();
                GetRectTransform("BuildBtn").SetAsLastSibling();
                BuildGuide.SetActive(true);//建造新手引导图标
                BuildGuideBG.SetActive(true);//建造新手引导背景

                foreach (var pao in GameManager.Instance.PlayerPaoPaos)
                {
                    pao.SetActive(false);
                }
                PaoPaoText.text = GameManager.Instance.GetLanguageByString(ListGuide.m_TCId);
                PaoPaoText.transform.parent.gameObject.SetActive(true);
                if (!GameManager.Instance.PlayerPaoPaos.Contains(PaoPaoText.transform.parent.gameObject))
                {
                    GameManager.Instance.PlayerPaoPaos.Add(PaoPaoText.transform.parent.gameObject);
                }
                Invoke("CloseMainUIPaoPao", ListGuide.m_WaitingTime);
            } else if (fGuide != null && fGuide.CurGuideID == "Task00204") { // Task00203后
                foreach (var pao in GameManager.Instance.PlayerPaoPaos)
                {
                    pao.SetActive(false);
                }
                PaoPaoText.text = GameManager.Instance.GetLanguageByString(ListGuide.m_TCId);
                PaoPaoText.transform.parent.gameObject.SetActive(true);
                if (!GameManager.Instance.PlayerPaoPaos.Contains(PaoPaoText.transform.parent.gameObject))
                {
                    GameManager.Instance.PlayerPaoPaos.Add(PaoPaoText.transform.parent.gameObject);
                }
                Invoke("CloseMainUIPaoPao", ListGuide.m_WaitingTime);
			} else if (fGuide != null && fGuide.CurGuideID == "Task00211") {// Task00211
                foreach (var pao in GameManager.Instance.PlayerPaoPaos)
                {
                    pao.SetActive(false);
                }
                PaoPaoText.text = GameManager.Instance.GetLanguageByString(ListGuide.m_TCId);
                PaoPaoText.transform.parent.gameObject.SetActive(true);
                if (!GameManager.Instance.PlayerPaoPaos.Contains(PaoPaoText.transform.parent.gameObject))
                {
                    GameManager.Instance.PlayerPaoPaos.Add(PaoPaoText.transform.parent.gameObject);
                }
                Invoke("CloseMainUIPaoPao", ListGuide.m_WaitingTime);
			} else if (fGuide != null && fGuide.CurGuideID == "Task00301") { // Task00301
                foreach (var pao in GameManager.Instance.PlayerPaoPaos)
                {
                    pao.SetActive(false);
                }
                PaoPaoText.text = GameManager.Instance.GetLanguageByString(ListGuide.m_TCId);
                PaoPaoText.transform.parent.gameObject.SetActive(true);
                if (!GameManager.Instance.PlayerPaoPaos.Contains(PaoPaoText.transform.parent.gameObject))
                {
                    GameManager.Instance.PlayerPaoPaos.Add(PaoPaoText.transform.parent.gameObject);
                }
                Invoke("CloseMainUIPaoPao", ListGuide.m_WaitingTime);
                GetRectTransform("FullDegreesOutline").parent.Find("Guide").gameObject.SetActive(true);//原滔树新手引导图
            } else if (fGuide != null && fGuide.CurGuideID == "Task00302") { // Task00301后
                foreach (var pao in GameManager.Instance.PlayerPaoPaos)
                {
                    pao.SetActive(false);
                }
                PaoPaoText.text = GameManager.Instance.GetLanguageByString(ListGuide.m_TCId);
                PaoPaoText.transform.parent.gameObject.SetActive(true);
                if (!GameManager.Instance.PlayerPaoPaos.Contains(PaoPaoText.transform.parent.gameObject))
                {
                    GameManager.Instance.PlayerPaoPaos.Add(PaoPaoText.transform.parent.gameObject);
                }
                Invoke("CloseMainUIPaoPao", ListGuide.m_WaitingTime);
                GetRectTransform("FullDegreesOutline").parent.Find("Guide").gameObject.SetActive(false);//原滔树新手引导图
            } else if (fGuide != null && fGuide.CurGuideID == "Task00304") { // - 印象 - 背包
                GameManager.Instance.Begin = false;
                TipsText.text = GameManager.Instance.GetLanguageByString(ListGuide.m_TCId);
                TipsText.gameObject.SetActive(true);
                BuildGuideBG.transform.SetAsLastSibling();
                GetRectTransform("BackpackBtn").SetAsLastSibling();
                BackpackGuide.SetActive(true);//背包新手引导图标
                BuildGuideBG.SetActive(true);
            } else if (fGuide != null && fGuide.CurGuideID == "Task00402") {// - 道具 - 灯（获得）
                GameManager.Instance.Begin = false;
                TipsText.text = GameManager.Instance.GetLanguageByString(ListGuide.m_TCId);
                BuildGuideBG.transform.SetAsLastSibling();
                GetRectTransform("LightBtn").SetAsLastSibling();
                TipsText.gameObject.SetActive(true);
                BuildGuideBG.SetActive(true);
                LightGuide.SetActive(true);
            } else if (fGuide != null && fGuide.CurGuideID == "Task00405") { // - 建造工具箱
                // The toolbox step uses the function tab.
                OnGongNengClick(null);
                GameManager.Instance.Begin = false;
                BuildGuideBG.transform.SetAsLastSibling();
                GetRectTransform("BuildBtn").SetAsLastSibling();
                BuildGuide.SetActive(true);//建造新手引导图标
                BuildGuideBG.SetActive(true);//建造新手引导背景

                foreach (var pao in GameManager.Instance.PlayerPaoPaos)
                {
                    pao.SetActive(false);
                }
                PaoPaoText.text = GameManager.Instance.GetLanguageByString(ListGuide.m_TCId);
                PaoPaoText.transform.parent.gameObject.SetActive(true);
                if (!GameManager.Instance.PlayerPaoPaos.Contains(PaoPaoText.transform.parent.gameObject))
                {
                    GameManager.Instance.PlayerPaoPaos.Add(PaoPaoText.transform.parent.gameObject);
                }
                Invoke("CloseMainUIPaoPao", ListGuide.m_WaitingTime);
            } else if (fGuide != null && fGuide.CurGuideID == "Task00409") { // Task00405后
                // Task00409 behaves as if the panel is already open: it locks scrolling, scrolls
                // to the toolbox icon and shows its marker.
                isBuildTypeClick = false;
                GameManager.Instance.Begin = false;
                GetScrollRect("ScrollView").horizontal = false;
                float x = (GameManager.Instance.BuildList["Arc100028"]).GetComponent<RectTransform>().anchoredPosition.x;
                if(x >= 1632f) {
                    GetRectTransform("Content").anchoredPosition = new Vector2(1632f - x - 40f, 0f);
                }
                GameManager.Instance.BuildList["Arc100028"].ShowGuideObj();
                BuildIconGuideBG.SetActive(true);//打开建造图鉴新手引导背景

                foreach (var pao in GameManager.Instance.PlayerPaoPaos) {
                    pao.SetActive(false);
                }
                PaoPaoText.text = GameManager.Instance.GetLanguageByString(ListGuide.m_TCId);
                PaoPaoText.transform.parent.gameObject.SetActive(true);
                if (!GameManager.Instance.PlayerPaoPaos.Contains(PaoPaoText.transform.parent.gameObject)) {
                    GameManager.Instance.PlayerPaoPaos.Add(PaoPaoText.transform.parent.gameObject);
                }
                Invoke("CloseMainUIPaoPao", ListGuide.m_WaitingTime);
			} else if (fGuide != null && fGuide.CurGuideID == "Task00410") { // Task00405/Task00409后
                foreach (var pao in GameManager.Instance.PlayerPaoPaos)
                {
                    pao.SetActive(false);
                }
                PaoPaoText.text = GameManager.Instance.GetLanguageByString(ListGuide.m_TCId);
                PaoPaoText.transform.parent.gameObject.SetActive(true);
                if (!GameManager.Instance.PlayerPaoPaos.Contains(PaoPaoText.transform.parent.gameObject))
                {
                    GameManager.Instance.PlayerPaoPaos.Add(PaoPaoText.transform.parent.gameObject);
                }
                Invoke("CloseMainUIPaoPao", ListGuide.m_WaitingTime);
			} else if (fGuide != null && fGuide.CurGuideID == "Task00505") { //Task00409/Task00410后
                foreach (var pao in GameManager.Instance.PlayerPaoPaos)
                {
                    pao.SetActive(false);
                }
                PaoPaoText.text = GameManager.Instance.GetLanguageByString(ListGuide.m_TCId);
                PaoPaoText.transform.parent.gameObject.SetActive(true);
                if (!GameManager.Instance.PlayerPaoPaos.Contains(PaoPaoText.transform.parent.gameObject))
                {
                    GameManager.Instance.PlayerPaoPaos.Add(PaoPaoText.transform.parent.gameObject);
                }
                Invoke("CloseMainUIPaoPao", ListGuide.m_WaitingTime);
			} else if (fGuide != null && fGuide.CurGuideID == "Task00506") { //道具-详细-食物//最近一次完成的引导
                GameManager.Instance.Begin = false;
                TipsText.text = GameManager.Instance.GetLanguageByString(ListGuide.m_TCId);
                TipsText.gameObject.SetActive(true);
                BuildGuideBG.transform.SetAsLastSibling();
                GetRectTransform("BackpackBtn").SetAsLastSibling();
                BackpackGuide.SetActive(true);//背包新手引导图标
                BuildGuideBG.SetActive(true);
            } else if (fGuide != null && fGuide.CurGuideID == "Task00511") {// - 生存时间状态(去除开始按钮 任务 引导按钮)
                GetRectTransform("Top").Find("Guide").gameObject.SetActive(true);//图片顶部新手引导图标开启
                foreach (var pao in GameManager.Instance.PlayerPaoPaos)
                {
                    pao.SetActive(false);
                }
                PaoPaoText.text = GameManager.Instance.GetLanguageByString(ListGuide.m_TCId);
                PaoPaoText.transform.parent.gameObject.SetActive(true);
                if (!GameManager.Instance.PlayerPaoPaos.Contains(PaoPaoText.transform.parent.gameObject)) {
                    GameManager.Instance.PlayerPaoPaos.Add(PaoPaoText.transform.parent.gameObject);
                }
                Invoke("CloseMainUIPaoPao", ListGuide.m_WaitingTime);
            } else if (fGuide != null && fGuide.CurGuideID == "Task00602") {// Task00511/Task00506后
                foreach (var pao in GameManager.Instance.PlayerPaoPaos) {
                    pao.SetActive(false);
                }
                PaoPaoText.text = GameManager.Instance.GetLanguageByString(ListGuide.m_TCId);
                PaoPaoText.transform.parent.gameObject.SetActive(true);
                if (!GameManager.Instance.PlayerPaoPaos.Contains(PaoPaoText.transform.parent.gameObject)) {
                    GameManager.Instance.PlayerPaoPaos.Add(PaoPaoText.transform.parent.gameObject);
                }
                Invoke("CloseMainUIPaoPao", ListGuide.m_WaitingTime);
            } else if (fGuide != null && fGuide.CurGuideID == "Task00603") {
                foreach (var pao in GameManager.Instance.PlayerPaoPaos) {
                    pao.SetActive(false);
                }
                PaoPaoText.text = GameManager.Instance.GetLanguageByString(ListGuide.m_TCId);
                PaoPaoText.transform.parent.gameObject.SetActive(true);
                if (!GameManager.Instance.PlayerPaoPaos.Contains(PaoPaoText.transform.parent.gameObject)) {
                    GameManager.Instance.PlayerPaoPaos.Add(PaoPaoText.transform.parent.gameObject);
                }
                Invoke("CloseMainUIPaoPao", ListGuide.m_WaitingTime);
            } else if (fGuide != null && fGuide.CurGuideID == "Task00611") { //查看仓库 - (改为提示显示)
                // The warehouse step shows text and a marker without the dimmer; OnWarehouseClick
                // advances it.
                GameManager.Instance.Begin = false;
                TipsText.text = GameManager.Instance.GetLanguageByString(ListGuide.m_TCId);
                TipsText.gameObject.SetActive(true);
                GetRectTransform("Warehouse").Find("Guide").gameObject.SetActive(true);//仓库新手引导图标开启
            } else if (fGuide != null && fGuide.CurGuideID == "Task00704") { // - 建造 / - (完成 成就 引导按钮)
                OnGongNengClick(null);
                GameManager.Instance.Begin = false;
                BuildGuideBG.transform.SetAsLastSibling();
                GetRectTransform("BuildBtn").SetAsLastSibling();
                BuildGuide.SetActive(true);//建造新手引导图标
                BuildGuideBG.SetActive(true);//建造新手引导背景
            } else if (fGuide != null && fGuide.CurGuideID == "Task00707") { // Task00704后
                foreach (var pao in GameManager.Instance.PlayerPaoPaos)
                {
                    pao.SetActive(false);
                }
                PaoPaoText.text = GameManager.Instance.GetLanguageByString(ListGuide.m_TCId);
                PaoPaoText.transform.parent.gameObject.SetActive(true);
                if (!GameManager.Instance.PlayerPaoPaos.Contains(PaoPaoText.transform.parent.gameObject))
                {
                    GameManager.Instance.PlayerPaoPaos.Add(PaoPaoText.transform.parent.gameObject);
                }
                Invoke("CloseMainUIPaoPao", ListGuide.m_WaitingTime);
            } else if (fGuide != null && fGuide.CurGuideID == "Task00711") { // Task00704后
                // If the panel is already open, the target icon is highlighted directly. Otherwise
                // the build button is hinted first, and ShowBuildScrollView highlights the icon
                // after opening.
                if (IsBuildOpen) {
                    GameManager.Instance.Begin = false;
                    GetScrollRect("ScrollView").horizontal = false;
                    float x = (GameManager.Instance.BuildList["Arc100016"]).GetComponent<RectTransform>().anchoredPosition.x;
                    if (x >= 1632f) {
                        GetRectTransform("Content").anchoredPosition = new Vector2(1632f - x - 40f, 0f);
                    }
                    GameManager.Instance.BuildList["Arc100016"].ShowGuideObj();
                    BuildIconGuideBG.SetActive(true);//打开建造图鉴新手引导背景
                } else {
                    OnZiYuanClick(null);
                    GameManager.Instance.Begin = false;
                    BuildGuideBG.transform.SetAsLastSibling();
                    GetRectTransform("BuildBtn").SetAsLastSibling();
                    BuildGuide.SetActive(true);//建造新手引导图标
                    BuildGuideBG.SetActive(true);//建造新手引导背景
                }
            } else if (fGuide != null && fGuide.CurGuideID == "Task00802") { // Task00711后
                if (IsBuildOpen) {
                    GameManager.Instance.Begin = false;
                    GetScrollRect("ScrollView").horizontal = false;
                    float x = (GameManager.Instance.BuildList["Arc100012"]).GetComponent<RectTransform>().anchoredPosition.x;
                    if (x >= 1632f) {
                        GetRectTransform("Content").anchoredPosition = new Vector2(1632f - x - 40f, 0f);
                    }
                    GameManager.Instance.BuildList["Arc100012"].ShowGuideObj();
                    BuildIconGuideBG.SetActive(true);//打开建造图鉴新手引导背景
                } else {
                    OnZiYuanClick(null);
                    GameManager.Instance.Begin = false;
                    BuildGuideBG.transform.SetAsLastSibling();
                    GetRectTransform("BuildBtn").SetAsLastSibling();
                    BuildGuide.SetActive(true);//建造新手引导图标
                    BuildGuideBG.SetActive(true);//建造新手引导背景
                }
            } else if (fGuide != null && fGuide.CurGuideID == "Task00811") { // - 转场 - Task00802后
                foreach (var pao in GameManager.Instance.PlayerPaoPaos) {
                    pao.SetActive(false);
                }
                PaoPaoText.text = GameManager.Instance.GetLanguageByString(ListGuide.m_TCId);
                PaoPaoText.transform.parent.gameObject.SetActive(true);
                if (!GameManager.Instance.PlayerPaoPaos.Contains(PaoPaoText.transform.parent.gameObject)) {
                    GameManager.Instance.PlayerPaoPaos.Add(PaoPaoText.transform.parent.gameObject);
                }
                Invoke("CloseMainUIPaoPao", ListGuide.m_WaitingTime);
            }

        }
    }

    /// <summary>
    /// Called by Invoke through its name string. It hides and unregisters the bubble, and in
    /// Task00707 then requests the native guide.
    /// </summary>
    private void CloseMainUIPaoPao()
    {
        PaoPaoText.transform.parent.gameObject.SetActive(false);
        if (GameManager.Instance.PlayerPaoPaos.Contains(PaoPaoText.transform.parent.gameObject))
        {
            GameManager.Instance.PlayerPaoPaos.Remove(PaoPaoText.transform.parent.gameObject);
        }
        if(fGuide != null && fGuide.CurGuideID == "Task00707") {// - 解锁原住民
            GlobalEvent.DispatchEvent(UIEventType.ShowNativeGuide);
        }
    }


    /// <summary>
    /// Advances one step: loads the row for NextGuideID, makes its key current, takes its m_NextID
    /// as the next step and saves through SetNewGuideData.
    /// </summary>
    private void NextGuide(FGuideData fGuideData)
    {
        if (fGuideData == null)
            return;
        ListGuide = DataGenerateManager<ListGuildGenerate>.GetData(fGuideData.NextGuideID);
        fGuideData.CurGuideID = ListGuide.m_key;
        fGuideData.NextGuideID = ListGuide.m_NextID;
        GameManager.Instance.GuideData.SetNewGuideData(fGuideData);
    }

    #endregion

    #region HPWarning新手指引
    private void ShowHPWarning(params object[] args)
    {
        GetGameObject("HPWarning").SetActive(true);
    }
    private void HideHPWarning(params object[] args)
    {
        GetGameObject("HPWarning").SetActive(false);
    }

    /// <summary>
    /// Undoes the icon-step lock by hiding the icon dimmer and re-enabling scrolling.
    /// </summary>
    public void HideGuideBG()//关闭新手指引背景
    {
        BuildIconGuideBG.SetActive(false);
        GetScrollRect("ScrollView").horizontal = true;
    }
    #endregion

    #region NewGuideScrollView

    /// <summary>
    /// 新手控制器数据
    /// </summary>
    /// <param name="args"></param>
    private void RefreshGuideScrollView(params object[] args)
    {
        foreach (Transform child in GuideContent.transform) {
            Destroy(child.gameObject);
        }
        GuideContent.transform.parent.parent.gameObject.SetActive(false);
        if (args.Length == 0) {
            GameObject GuideOriginal = null;
            ListGuildGenerate guideTable = DataGenerateManager<ListGuildGenerate>.GetData(GameManager.Instance.GuideData.Task.CurGuideID);
            GuideContent.transform.parent.parent.gameObject.SetActive(true);
            if (!GuideOriginal) {
                GuideOriginal = GameObjectManager.CreateGameObject("GuideInfo", GuideContent);
            } else {
                GuideOriginal = Instantiate(GuideOriginal, GuideContent.transform);
            }

            GuideOriginal.GetComponent<RectTransform>().localScale = Vector3.one;
            GuideOriginal.GetComponent<GuideInfo>().InitIconInfo(guideTable);
        }
    }

    #endregion
}
