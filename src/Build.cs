/*
 * Turns single-pointer mouse or touch input into building actions: tap a building to open its
 * window, hold still on it for 0.8 s to pick it up, then drag it across grid cells. InputPress
 * runs a small state machine over press, hold and release, driven by pressType and the longPress
 * countdown. It writes the picked building into GameManager's CurrBuild, Buildinfo and
 * IsBuildMove. MoveBuild, called next in the same Update, reads that shared state to snap
 * CurrBuild onto the Grid collider under the pointer. Taps go through OnBuildClick, which plays a
 * short scale bounce and then picks a window from the building's table type.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Build : MonoBehaviour
{
    /// <summary>
    /// None means no press is tracked. Press means the pointer went down on a building and
    /// longPress is counting down. LongPress means the hold has fired or a drag of the current
    /// building has resumed, so neither the countdown nor a tap runs until release.
    /// </summary>
    enum PressType
    {
        None,
        Press,
        LongPress,
    }
    private PressType pressType;


    /// <summary>
    /// Seconds the pointer must stay still on a building before it is picked up for moving.
    /// </summary>
    const float longPressTime = 0.8f;
    /// <summary>
    /// Remaining hold time in seconds. It is set to longPressTime on press, lowered only while the
    /// pointer stays still, and clamped at 0. It is set to -1 when the press lands on the building
    /// already being placed.
    /// </summary>
    private float longPress;

    /// <summary>
    /// Screen position at press; any change while held cancels the long press.
    /// </summary>
    private Vector3 OldMousePos = Vector3.zero;

    private Camera UICamera;

    /// <summary>
    /// isBuild, isFuHuo and isFeiChuan are set by the press raycast. On release, a FuHuo or
    /// FeiChuan hit opens its window only if no Build was hit in the same press.
    /// </summary>
    bool isBuild = false;
    bool isFuHuo = false;
    bool isFeiChuan = false;
    /// <summary>
    /// clickBuild and buildID hold the pressed building for OnBuildClick; an empty buildID means no
    /// tap is pending.
    /// </summary>
    GameObject clickBuild = null;
    string buildID = string.Empty;
    /// <summary>
    /// World anchor that Update keeps the tips panel over; null stops the tracking.
    /// </summary>
    GameObject tipsPosObj = null;
    /// <summary>
    /// Last grid cell the dragged building snapped to, so the oxygen check runs once per cell
    /// change rather than every frame.
    /// </summary>
    Vector3 oldpos = Vector3.zero;
    bool isOnUI = false;

    private static UICallBack ka;
    private static UICallBack kb;
    void Update()
    {
        // Input runs before MoveBuild, so a press that sets IsBuildMove already moves the building
        // this frame.
        InputPress();

        MoveBuild();
        if (GameManager.Instance.BuildTipsParent && tipsPosObj)
        {
            // The anchor is projected to screen with the main camera, then into the panel parent's
            // local rect space through the UI camera, so the panel follows the building as the
            // view moves.
            Vector2 a = Vector3.zero;
            Vector2 b = Camera.main.WorldToScreenPoint(tipsPosObj.transform.position);
            RectTransformUtility.ScreenPointToLocalPointInRectangle(
              GameManager.Instance.BuildTipsParent.transform.parent.GetComponent<RectTransform>(),
              b, GameManager.Instance.UICamera, out a);
            GameManager.Instance.BuildTipsParent.GetComponent<RectTransform>().anchoredPosition3D = a;
        }
    }

    private void InputPress()
    {
        // On any press, oxygen ranges are hidden when nothing is being placed. A press that
        // CheckUiObject reports ends the frame here; otherwise the tips window is closed.
        if (Input.GetMouseButtonDown(0))
        {
            if (!GameManager.Instance.CurrBuild)
            {
                GameManager.Instance.HideO2range();
            }
            if (CheckUiObject())
            {
                return;
            }
            if (GameManager.Instance.BuildTipsParent)
            {
                UIManager.CloseUIWindow<BuildTipsWindow>();
            }
        }

        // With two or more touches the whole method returns, release handling included, so a press
        // state can stay set until a single-touch frame.
        if (Input.touchCount > 1)
        {
            return;
        }

        // Press down clears the tap flags, records the position and classifies every 3D collider
        // under the pointer.
        if (Input.GetMouseButtonDown(0))
        {
            isFuHuo = false;
            isFeiChuan = false;
            OldMousePos = Input.mousePosition;
            if (CheckUiObject())
            {
                return;
            }
            isBuild = false;
            // While a building is being placed, a press on that same building (matched by UUID)
            // resumes dragging at once: longPress -1 and the LongPress state skip the countdown.
            if (GameManager.Instance.CurrBuild)
            {

                var hits = RaycastAll();
                foreach (RaycastHit hit1 in hits)
                {
                    if (hit1.transform.CompareTag("Build"))
                    {
                        isBuild = true;
                        BuildInfo build = hit1.transform.GetComponent<BuildInfo>();
                        if (build.UUID == GameManager.Instance.CurrBuild.transform.GetComponent<BuildInfo>().UUID)
                        {
                            GameManager.Instance.IsBuildMove = true;
                            longPress = -1.0f;
                            pressType = PressType.LongPress;
                        }
                    }
                }

            }
            else
            {

                // When more than one Build is hit, the last one in the hit array sets clickBuild
                // and buildID and starts the countdown. FuHuo and FeiChuan hits only raise flags
                // for release.
                var hits = RaycastAll();
                foreach (RaycastHit hit in hits)
                {
                    if (hit.transform.CompareTag("Build"))
                    {
                        isBuild = true;
                        BuildInfo build = hit.transform.GetComponent<BuildInfo>();
                        clickBuild = hit.transform.gameObject;
                        buildID = build.BuildID;
                        GameManager.Instance.Buildinfo = build;
                        longPress = longPressTime;
                        pressType = PressType.Press;
                    }
                    else if (hit.transform.CompareTag("FuHuo"))
                    {
                        isFuHuo = true;
                    }
                    else if (hit.transform.CompareTag("FeiChuan"))
                    {
                        isFeiChuan = true;
                    }
                }

            }
            // A press that hits no building closes the tips window.
            if (!isBuild)
            {
                if (GameManager.Instance.BuildTipsParent)
                {
                    UIManager.CloseUIWindow<BuildTipsWindow>();
                }
            }
        }
        else if (Input.GetMouseButton(0))
        {
            // While held, only a Press that is still counting down is handled.
            if (pressType == PressType.Press)
            {
                // When the countdown ends, the state moves to LongPress so this branch runs once;
                // then the Build under the pointer is picked up, unless IsPlace is set.
                if (longPress <= 0)
                {
                    pressType = PressType.LongPress;
                    var hits = RaycastAll();
                    foreach (RaycastHit hit in hits)
                    {
                        if (hit.transform.CompareTag("Build"))
                        {
                            if (!GameManager.Instance.IsPlace)
                            {
                                // Sent without arguments, as on cancel and release, unlike the
                                // countdown dispatch that carries the remaining time.
                                GlobalEvent.DispatchEvent(UIEventType.LongPress);
                                GameObject obj = hit.transform.gameObject;
                                BuildInfo build = obj.GetComponent<BuildInfo>();

                                // While the guide runs, at step Task00208 only the building whose
                                // BuildID is Arc100005 can be picked up; others abort without
                                // entering placement.
                                if (!GameManager.Instance.DeathRecordData.IsGuideOver)
                                {
                                    FGuideData f = GameManager.Instance.GuideData.Task;
                                    if (f.CurGuideID == "Task00208")
                                    {
                                        if (build.BuildID != "Arc100005")
                                        {
                                            return;
                                        }
                                        UIManager.CloseUIWindow<HintBuildWindow>();
                                    }
                                }

                                // The origin is flattened to y = 0 and stored as BuildOldPos
                                // before the drag starts.
                                Vector3 pos = hit.transform.position;
                                pos.y = 0;
                                string uuid = build.UUID.ToString();
                                
                                // A building with a non-empty HaveBuilds entry under its UUID, or
                                // one of table type 3, cannot be moved and shows a warning
                                // instead.
                                if (GameManager.Instance.BuildData.HaveBuilds.ContainsKey(uuid) && GameManager.Instance.BuildData.HaveBuilds[uuid].Count > 0)
                                {
                                    UIManager.OpenUIWindow("WarningWindow", (UI, objs) =>
                                    {
                                        WarningWindow ui = UI as WarningWindow;
                                        if (ui)
                                        {
                                            ui.Content.text = GameManager.Instance.GetLanguageByString("Warning_10004");
                                        }
                                    });
                                    return;
                                }
                                if (build.BuildTable.m_Type == 3)
                                {
                                    UIManager.OpenUIWindow("WarningWindow", (UI, objs) =>
                                    {
                                        WarningWindow ui = UI as WarningWindow;
                                        if (ui)
                                        {
                                            ui.Content.text = GameManager.Instance.GetLanguageByString("Warning_10003");
                                        }
                                    });
                                    return;
                                }
                                // Visuals for moving: the manager's BuildSetXuHuaMaterial is
                                // applied, then this building's sprite gets ZhengChangMaterial and
                                // its Spine skeleton alpha is set to 1.
                                GameManager.Instance.BuildSetXuHuaMaterial();
                                SpriteRenderer spriteRenderer = build.GetComponent<SpriteRenderer>();
                                if (spriteRenderer)
                                {
                                    spriteRenderer.material = GameManager.Instance.ZhengChangMaterial;
                                }
                                Transform animation = build.transform.Find("Animation");
                                if (animation)
                                {
                                    animation.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.A = 1;
                                }
                                // The range checker is marked checked and laid down, oxygen ranges
                                // are shown, IsNew is cleared and ObstacleObj is hidden.
                                build.RangeCode.IsChecked = true;
                                build.RangeCode.IsLayDown = true;
                                build.PitchOn(true);
                                build.IsNew = false;
                                build.ObstacleObj.SetActive(false);  //关闭建筑数组
                                //添加物理碰撞
                                Rigidbody rigidbody = obj.GetComponent<Rigidbody>();
                                // A kinematic, gravity-free Rigidbody lets trigger callbacks such
                                // as BuildDotTrigger fire while the building is moved by setting
                                // its transform.
                                if (!rigidbody)
                                {
                                    rigidbody = obj.AddComponent<Rigidbody>();
                                }
                                rigidbody.useGravity = false;
                                rigidbody.isKinematic = true;

                                // Hands the building to the shared placement state that MoveBuild
                                // reads from this frame on.
                                GameManager.Instance.CurrBuild = obj;
                                GameManager.Instance.Buildinfo = build;
                                GameManager.Instance.BuildOldPos = pos;
                                GameManager.Instance.IsBuildMove = true;

                                GameManager.Instance.ShowGrid();
                                UIManager.OpenUIWindow<PlaceWindow>();

                                if (GameManager.Instance.BuildTipsParent)
                                {
                                    UIManager.CloseUIWindow<BuildTipsWindow>();
                                }
                            }
                            // Returns after the first Build hit, so at most one building is picked
                            // up.
                            return;
                        }
                    }
                }
                else if (OldMousePos == Input.mousePosition)
                {
                    // The pointer must not move at all, since positions are compared exactly. At
                    // 60 fps longPress drops by about 0.0167 per frame and reaches 0 after about
                    // 48 frames. Each frame the remaining and total time are broadcast with the
                    // building's LongPressTF.
                    longPress -= Time.deltaTime;
                    longPress = longPress < 0 ? 0 : longPress;
                    GlobalEvent.DispatchEvent(UIEventType.LongPress, longPress, longPressTime, GameManager.Instance.Buildinfo.LongPressTF);
                }
                else
                {
                    // Movement cancels the hold, and pressType None prevents a tap on release.
                    GlobalEvent.DispatchEvent(UIEventType.LongPress);
                    pressType = PressType.None;
                }
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            // A tap fires only if at least 70% of the hold time remains, that is after a hold of
            // at most 0.24 s. For example, longPress 0.6 gives 0.75, which taps; 0.5 gives 0.625,
            // which does not.
            if (pressType == PressType.Press && (longPress / longPressTime) >= 0.7f)
            {
                OnBuildClick();
            }
            GlobalEvent.DispatchEvent(UIEventType.LongPress);
            // Release always ends dragging and resets the press state.
            GameManager.Instance.IsBuildMove = false;
            pressType = PressType.None;
            if (isFuHuo && !isBuild)
            {
                UIManager.OpenUIWindow("TimebackWindow");
                isFuHuo = false;
            }
            if (isFeiChuan && !isBuild)
            {
                // While the guide is open, step Task10101 closes its hint before the window opens.
                if (GameManager.Instance.GuideData.IsOpen)
                {
                    FGuideData f = GameManager.Instance.GuideData.Task;
                    if (f != null && f.CurGuideID == "Task10101")
                    {
                        UIManager.CloseUIWindow<HintBuildWindow>();
                    }
                }
                UIManager.OpenUIWindow<FeiChuanWindow>();
                isFeiChuan = false;
            }
        }
    }

    //移动或拖拽建筑
    void MoveBuild()
    {
        // While dragging, CurrBuild is moved to the position of each Grid-tagged hit in turn, so
        // the last grid hit in the array wins.
        if (GameManager.Instance.IsBuildMove)
        {
            var hits = RaycastAll();
            foreach (RaycastHit hit in hits)
            {
                if (hit.transform.CompareTag("Grid") && GameManager.Instance.CurrBuild)
                {
                    GameManager.Instance.CurrBuild.transform.position = hit.transform.position;
                    // Only on a cell change, and only for buildings without their own O2Obj,
                    // Monitor re-evaluates oxygen coverage.
                    if (oldpos != hit.transform.position)
                    {
                        oldpos = hit.transform.position;
                        //有氧建筑监听周围是否覆盖范围
                        if (GameManager.Instance.Buildinfo && !GameManager.Instance.Buildinfo.O2Obj)
                        {
                            GameManager.Instance.Buildinfo.Monitor();
                        }
                    }
                }
            }

        }
    }
    #region 气球飞机建筑点击

    private void OnBuildClick()
    {
        // Guards against a release with no pending building.
        if (buildID == string.Empty)
        {
            return;
        }
        BuildTableGenerate buildTable = DataGenerateManager<BuildTableGenerate>.GetData(buildID);
        if (GameManager.Instance.BuildTipsParent)
        {
            UIManager.CloseUIWindow<BuildTipsWindow>();
        }

        // Scales to 0.9 over 0.1 s, then to 1 over 0.05 s. The window is chosen in the inner
        // callback, after the bounce, using the captured buildTable.
        AnimSystem.Scale(clickBuild, clickBuild.transform.localScale, Vector3.one * 0.9f, 0.1f, InterpType.Default, false, RepeatType.Once, -1, 0.0f, (objs) =>
        {
            AnimSystem.Scale(clickBuild, clickBuild.transform.localScale, Vector3.one, 0.05f, InterpType.Default, false, RepeatType.Once, -1, 0.0f, (args) =>
            {
                // Fight buildings stop tips tracking, close any tips panel and open FightWindow.
                if (buildTable.m_Type == (int)BuildType.Fight)   //战斗平台
                {
                    tipsPosObj = null;
                    if (GameManager.Instance.BuildTipsParent)
                    {
                        UIManager.CloseUIWindow<BuildTipsWindow>();
                    }//防止弹出多个弹窗
                    UIManager.OpenUIWindow<FightWindow>();
                }
                else if (buildTable.m_Type == (int)BuildType.ShengChan || buildTable.m_IsStay == 1)  //打开加工界面
                {
                    OpenBuildUI(buildTable);
                }
                else if (buildTable.m_Type2 == 1)
                {
                    // Buildings with m_Type2 1 anchor the tips panel to this building and open it
                    // if it is not already open. At guide step Task00211 the guide advances to the
                    // next entry from the ListGuild table.
                    tipsPosObj = GameManager.Instance.Buildinfo.TipsPosObj;
                    if (!GameManager.Instance.BuildTipsParent)
                    {
                        if (!GameManager.Instance.DeathRecordData.IsGuideOver)
                        {
                            FGuideData f = GameManager.Instance.GuideData.Task;
                            if (f != null && f.CurGuideID == "Task00211")
                            {
                                UIManager.CloseUIWindow<HintBuildWindow>();
                                var gg = DataGenerateManager<ListGuildGenerate>.GetData(f.NextGuideID);
                                f.CurGuideID = gg.m_key;
                                f.NextGuideID = gg.m_NextID;
                                GameManager.Instance.GuideData.SetNewGuideData(f);
                            }
                        }
                        UIManager.OpenUIWindow<BuildTipsWindow>();
                    }
                    // GongNengPingTai buildings also show the oxygen ranges.
                    if (buildTable.m_Type == (int)BuildType.GongNengPingTai && GameManager.Instance.Buildinfo)
                    {
                        GameManager.Instance.Buildinfo.PitchOn(true);
                        GameManager.Instance.ShowO2range();
                    }
                }
            });
        });

        // Cleared right away, before the animation callbacks run; they do not read buildID.
        buildID = string.Empty;
    }

    private void OpenBuildUI(BuildTableGenerate buildTable)
    {
        // Reached only for ShengChan buildings or those with m_IsStay 1. For ShengChan buildings
        // with m_IsStay other than 1, CookingWindow opens only when the selected Buildinfo's table
        // m_Type1 is nonzero, and WindowType is set from the table's m_Type1.
        if (buildTable.m_IsStay != 1 && buildTable.m_Type == (int)BuildType.ShengChan)
        {
            //养殖场特殊处理
            if (GameManager.Instance.Buildinfo.BuildTable.m_Type1 != 0)
            {
                GameManager.Instance.WindowType = (WindowType)(buildTable.m_Type1);
                
                UIManager.OpenUIWindow<CookingWindow>();

                if (!GameManager.Instance.DeathRecordData.IsGuideOver)
                {
                    FGuideData f = GameManager.Instance.GuideData.Task;
                    // At guide steps Task00410, Task00608 or Task00705, the hint is closed and the
                    // guide moves to its next entry.
                    if (f != null && (f.CurGuideID == "Task00410" || f.CurGuideID == "Task00608" || f.CurGuideID == "Task00705"))
                    {
                        UIManager.CloseUIWindow<HintBuildWindow>();
                        var gg = DataGenerateManager<ListGuildGenerate>.GetData(f.NextGuideID);
                        f.CurGuideID = gg.m_key;
                        f.NextGuideID = gg.m_NextID;
                        GameManager.Instance.GuideData.SetNewGuideData(f);
                    }
                }
            }
        }
        else if (buildTable.m_IsStay == 1)
        {
            // m_IsStay buildings advance the guide at steps Task00705 or Task00805, then anchor
            // the tips panel and open it if it is not open.
            if (!GameManager.Instance.DeathRecordData.IsGuideOver)
            {
                FGuideData f = GameManager.Instance.GuideData.Task;
                if (f != null && (f.CurGuideID == "Task00705" || f.CurGuideID == "Task00805"))
                {
                    UIManager.CloseUIWindow<HintBuildWindow>();
                    var gg = DataGenerateManager<ListGuildGenerate>.GetData(f.NextGuideID);
                    f.CurGuideID = gg.m_key;
                    f.NextGuideID = gg.m_NextID;
                    GameManager.Instance.GuideData.SetNewGuideData(f);
                }
            }
            tipsPosObj = GameManager.Instance.Buildinfo.TipsPosObj;
            if (!GameManager.Instance.BuildTipsParent)
            {
                UIManager.OpenUIWindow<BuildTipsWindow>();
            }
        }
    }

    #endregion

    //建筑点击获取
    private RaycastHit[] RaycastAll()
    {
        //发射一条射线经过鼠标点击的位置
        Ray ray = Camera.main.ScreenPointToRay(Input.touchCount > 0 ? new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0) : Input.mousePosition);
        // Uses the first touch if there is one, else the mouse. Physics.RaycastAll returns every
        // 3D hit along the ray, in no guaranteed order.
        RaycastHit[] hit = Physics.RaycastAll(ray);
        return hit;
    }

    private RaycastHit Raycast()
    {
        //发射一条射线经过鼠标点击的位置
        Ray ray = Camera.main.ScreenPointToRay(new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0));
        Physics.Raycast(ray, out RaycastHit hit);
        return hit;
    }

    bool CheckUiObject()
    {
        // The EventSystem check runs only on a press frame with touches, and tests the first
        // touch. In every case a 2D collider tagged Build at the mouse's world point also counts
        // as a hit.
        isOnUI = false;
        if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || (Input.touchCount > 0 && (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Began)))
        {
            if (Input.touchCount > 0)
            {
                if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                {
                    isOnUI = true;
                    return isOnUI;
                }
                else
                {
                    isOnUI = false;
                }
            }
        }

        // Vector2.zero makes this a point query at the pointer's world position.
        RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
        if (hit.collider != null && hit.collider.gameObject.tag == "Build")
        {
            isOnUI = true;
        }
        return isOnUI;
    }
}
