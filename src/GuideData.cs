// 引导数据

using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;
using LitJson;
using static GlobalEnum;

/// <summary>
/// Holds one archive's tutorial progress and runs each tutorial step when a new step record
/// arrives. The constructor builds a record name from the archive name and the class's type, then
/// loads the current step, an open flag and a box flag from RecordManager under that name. SaveData
/// writes the same three keys back, and CleanRecord clears the record. SetNewGuideData stores the
/// incoming step as Task, looks up that step's table row by CurGuideID, and runs the branch for
/// that ID. A branch may grant items, change player or world state, open a hint or dialogue window,
/// dispatch guide events, or advance straight to the next step by calling itself again. Each call
/// finishes by asking the guide scroll view to refresh, unless the current ID is Task10104.
/// </summary>
public class GuideData
{
    /// <summary>
    /// 记录名
    /// </summary>
    private readonly string dataName;

    /// <summary>
    /// 引导数据
    /// </summary>
    public FGuideData Task;

    /// <summary>
    /// 有没有新发射的路标
    /// </summary>
    public bool IsHaveBox;

    /// <summary>
    /// The initializer value is overwritten when the constructor calls LoadData. Within this class,
    /// only the Task10104 branch of SetNewGuideData assigns it, setting it to false.
    /// </summary>
    public bool IsOpen = true;

    public GuideData()
    {
         // Concatenating a Type with a string uses the type's full name. With no namespace
         // declared here, an archive named "Save1" gives the record name "Save1GuideData", so each
         // archive keeps separate guide records. GameManager.Instance must already exist when a
         // GuideData is constructed.
         dataName = GameManager.Instance.ArchiveName + GetType();

        // Field initializers run before the constructor body, so the values loaded here replace
        // IsOpen's initial true. A freshly built instance therefore reflects whatever was last
        // saved for this archive.
        LoadData();
    }

    /// <summary>
    /// 加载数据
    /// </summary>
    public void LoadData()
    {
        // The key strings "Task", "IsOpen" and "IsHaveBox" must match the ones in SaveData
        // exactly. If one side changes, load and save would work on different entries. The third
        // argument of each call is the default passed along with that key.
        Task = RecordManager.GetTRecord(dataName, "Task", new FGuideData());
        IsOpen = RecordManager.GetBoolRecord(dataName, "IsOpen", true);
        IsHaveBox = RecordManager.GetBoolRecord(dataName, "IsHaveBox", false);

    }

    /// <summary>
    /// 保存数据
    /// </summary>
    public void SaveData()
    {
        // SetNewGuideData never calls SaveData, so a step change it makes stays in memory until
        // some caller saves it through this method.
        RecordManager.SaveRecord(dataName, "Task", Task);
        RecordManager.SaveRecord(dataName, "IsOpen", IsOpen);
        RecordManager.SaveRecord(dataName, "IsHaveBox", IsHaveBox);

    }

    /// <summary>
    /// 清空数据
    /// </summary>
    public void CleanRecord()
    {
        // Only the stored record under dataName is cleared. Task, IsOpen and IsHaveBox in memory
        // keep their current values until LoadData runs again.
        RecordManager.CleanRecord(dataName);
    }
    /// <summary>
    /// These eight callback slots are static, so they belong to the class as a whole and are shared
    /// by every GuideData instance, whichever archive it serves.
    /// </summary>
    static UICallBack GuideFun;
    static UICallBack GuideFun2;
    static UICallBack GuideFun3;
    static UICallBack GuideFun4;
    static UICallBack GuideFun5;
    static UICallBack GuideFun6;
    static UICallBack GuideFun7;
    static UICallBack GuideFun8;
    /// <summary>
    /// 设置新引导逻辑
    /// </summary>
    /// <param name="fGuide"></param>
    public void SetNewGuideData(FGuideData fGuide)
    {
        // Task is replaced before any branch runs, so it already holds the new step even if a
        // later step throws. Chained branches call back in and assign the same fGuide again after
        // moving its IDs forward.
        Task = fGuide;
        // ListGuide is the table row for the current step. Branches read its m_GetItem reward
        // entries and its m_GuideWindowPos, and they hand the row, together with fGuide, to
        // windows and guide events.
        ListGuildGenerate ListGuide = DataGenerateManager<ListGuildGenerate>.GetData(fGuide.CurGuideID);
        // The branches form one if-else chain, so an ID runs at most one branch. An ID that
        // matches no branch goes straight to the closing scroll-view refresh.
        if (fGuide.CurGuideID == "Task10101")//复制新手流程（已当梦境处理，因后面是回到主界面状态的教程思路一致）
        {
            // The maximum and current O2 values are both zeroed here. Later, the Task00201 branch
            // sets O2 and CurO2 to 3.
            GameManager.Instance.PlayerData.MaxHavO2 = 0;
            GameManager.Instance.PlayerData.CurO2 = 0;
            // Each m_GetItem entry other than the literal "0" is a reward. This quote-strip, split
            // and add sequence is repeated in every branch that grants items.
            foreach (string kv in ListGuide.m_GetItem)
            {
                if (kv != "0")
                {
                    // Example: the entry "\"Abc,3\"" loses its quotes to become "Abc,3", then
                    // splits into ["Abc","3"], so AddItem receives "Abc" and 3. An entry with no
                    // comma throws IndexOutOfRangeException at item[1], and a non-numeric count
                    // throws FormatException from int.Parse.
                    string[] item = kv.Replace("\"", string.Empty).Split(',');
                    GameManager.Instance.BackpackData.AddItem(item[0], int.Parse(item[1]), false);
                }
            }
            // The lambda runs when UIManager hands back the opened window. It assigns the target
            // object and the click flag before calling OnOpen, so OnOpen already sees them.
            UIManager.OpenUIWindow("HintBuildWindow", (UI, objs) =>
            {
                // The as-cast combined with UnityEngine.Object's bool conversion skips the body
                // when the window is null, destroyed, or of a different type.
                if (UI as HintBuildWindow)
                {
                    (UI as HintBuildWindow).TipsObj = GameManager.Instance.buildParent.transform.Find("FeiChuan/Guide").gameObject;
                    (UI as HintBuildWindow).b_mIsClick = true;
                    (UI as HintBuildWindow).OnOpen();
                }
            });
            // The MainUiWindow event is dispatched right after the open request, outside the
            // callback. Its order relative to OnOpen therefore depends on when OpenUIWindow
            // invokes the callback.
            GlobalEvent.DispatchEvent(GuideWindowName.MainUiWindow, ListGuide, fGuide);
        }
       else if (fGuide.CurGuideID == "Task10102")//称呼问候
        {
            // This is the standard dialogue setup. The tip anchors on the player's TipsObj, the
            // window receives this step's row as its dialogue group, and fGuide is assigned before
            // OnOpen is called explicitly.
            UIManager.OpenUIWindow("NativeDialogueWindow", (UI, objs) =>
            {
                if (UI as NativeDialogueWindow)
                {
                    (UI as NativeDialogueWindow).TipsObj = GameManager.Instance.player.TipsObj;
                    (UI as NativeDialogueWindow).ListGuide = ListGuide;//对话组
                    (UI as NativeDialogueWindow).fGuide = fGuide;
                    (UI as NativeDialogueWindow).OnOpen();
                }
            });
        }
        else if (fGuide.CurGuideID == "Task10103")//出现光柱
        {
            UIManager.OpenUIWindow("NativeDialogueWindow", (UI, objs) =>
            {
                if (UI as NativeDialogueWindow)
                {
                    (UI as NativeDialogueWindow).TipsObj = GameManager.Instance.player.TipsObj;
                    (UI as NativeDialogueWindow).ListGuide = ListGuide;//对话组
                    (UI as NativeDialogueWindow).fGuide = fGuide;
                    (UI as NativeDialogueWindow).OnOpen();
                }
            });
        }
        else if (fGuide.CurGuideID == "Task10104")//创建珍珠飞到遗物点
        {
            // Task10104 is the only branch that turns IsOpen off.
            IsOpen = false;
            GameManager.Instance.CreateItem("Amg401000", new Vector3(10, 0, 1));
            // The false argument goes with this refresh. The closing check skips Task10104, so
            // this is the only RefreshGuideScrollView dispatch made for the step.
            GlobalEvent.DispatchEvent(UIEventType.RefreshGuideScrollView, false);//关闭信息栏UI

        }
        else if (fGuide.CurGuideID == "Task00101")//播放影片
        {
            // CreateEngonus receives both the row and the step before PlayerSyncope runs on the
            // player.
            GameManager.Instance.CreateEngonus(ListGuide, fGuide);
            GameManager.Instance.player.PlayerSyncope();
            // The generic overload is called without a callback, so this branch gives the dialogue
            // window no TipsObj, ListGuide or fGuide.
            UIManager.OpenUIWindow<NativeDialogueWindow>();
            foreach (string kv in ListGuide.m_GetItem)
            {
                if (kv != "0")
                {
                    string[] item = kv.Replace("\"", string.Empty).Split(',');
                    GameManager.Instance.BackpackData.AddItem(item[0], int.Parse(item[1]), false);
                }
            }
        }
        else if (fGuide.CurGuideID == "Task00102" || fGuide.CurGuideID == "Task00103" || fGuide.CurGuideID == "Task00104" || fGuide.CurGuideID == "Task00105")
        {
            // These four IDs share one branch, and each one's table row chooses the tip target.
            UIManager.OpenUIWindow("NativeDialogueWindow", (UI, objs) =>
            {
                if (UI as NativeDialogueWindow)
                {
                    // m_GuideWindowPos from the row is used as the EngonusDic key. When that key
                    // is absent, this callback leaves TipsObj unassigned but still passes the row
                    // and the step and opens the window.
                    if (GameManager.Instance.EngonusDic.ContainsKey(ListGuide.m_GuideWindowPos))
                    {
                        (UI as NativeDialogueWindow).TipsObj = GameManager.Instance.EngonusDic[ListGuide.m_GuideWindowPos].TipsObj;
                    }
                    (UI as NativeDialogueWindow).ListGuide = ListGuide;//对话组
                    (UI as NativeDialogueWindow).fGuide = fGuide;
                    (UI as NativeDialogueWindow).OnOpen();
                }
            });
        }
        else if (fGuide.CurGuideID == "Task00106")//消除光柱
        {
            UIManager.OpenUIWindow("NativeDialogueWindow", (UI, objs) =>
            {
                if (UI as NativeDialogueWindow)
                {
                    (UI as NativeDialogueWindow).TipsObj = GameManager.Instance.player.TipsObj;
                    (UI as NativeDialogueWindow).ListGuide = ListGuide;//对话组
                    (UI as NativeDialogueWindow).fGuide = fGuide;
                    (UI as NativeDialogueWindow).OnOpen();
                }
            });
            // Tao is called on every value still in EngonusDic before the dictionary is emptied.
            foreach (KeyValuePair<string, Engonus> kv in GameManager.Instance.EngonusDic)
            {
                kv.Value.Tao();
            }
            // The dictionary is cleared after the loop ends, because changing a Dictionary while a
            // foreach runs over it throws InvalidOperationException. Afterwards, EngonusDic
            // lookups such as the one in the Task00102 to Task00105 branch find nothing.
            GameManager.Instance.EngonusDic.Clear();
        }
        else if (fGuide.CurGuideID == "Task00107")//关闭珍珠弹窗
        {
            // PlayerIdle runs before the dialogue is requested.
            GameManager.Instance.player.PlayerIdle();
            UIManager.OpenUIWindow("NativeDialogueWindow", (UI, objs) =>
            {
                if (UI as NativeDialogueWindow)
                {
                    (UI as NativeDialogueWindow).TipsObj = GameManager.Instance.player.TipsObj;
                    (UI as NativeDialogueWindow).ListGuide = ListGuide;//对话组
                    (UI as NativeDialogueWindow).fGuide = fGuide;
                    (UI as NativeDialogueWindow).OnOpen();
                }
            });
        }
        else if (fGuide.CurGuideID == "Task00108")//唤醒机甲
        {
            UIManager.OpenUIWindow("NativeDialogueWindow", (UI, objs) =>
            {
                if (UI as NativeDialogueWindow)
                {
                    (UI as NativeDialogueWindow).TipsObj = GameManager.Instance.player.TipsObj;
                    (UI as NativeDialogueWindow).ListGuide = ListGuide;//对话组
                    (UI as NativeDialogueWindow).fGuide = fGuide;
                    (UI as NativeDialogueWindow).OnOpen();
                }
            });
        }
        else if (fGuide.CurGuideID == "Task00109")//陆地摇杆
        {
            GlobalEvent.DispatchEvent(GuideWindowName.JoystickWindow, ListGuide, fGuide);
        }
        else if (fGuide.CurGuideID == "Task00110")//传送陆地
        {
            UIManager.OpenUIWindow("NativeDialogueWindow", (UI, objs) =>
            {
                if (UI as NativeDialogueWindow)
                {
                    (UI as NativeDialogueWindow).TipsObj = GameManager.Instance.player.TipsObj;
                    (UI as NativeDialogueWindow).ListGuide = ListGuide;//对话组
                    (UI as NativeDialogueWindow).fGuide = fGuide;
                    (UI as NativeDialogueWindow).OnOpen();
                }
            });
        }
        else if (fGuide.CurGuideID == "Task00201")//飞船回收岛前进
        {
            // O2 and CurO2 are both set to 3 before this step's rewards are added.
            GameManager.Instance.PlayerData.O2 = 3;
            GameManager.Instance.PlayerData.CurO2 = 3;
            foreach (string kv in ListGuide.m_GetItem)
            {
                if (kv != "0")
                {
                    string[] item = kv.Replace("\"", string.Empty).Split(',');
                    GameManager.Instance.BackpackData.AddItem(item[0], int.Parse(item[1]), false);
                }
            }
            //Bug 引导开始不能操作
            GameManager.Instance.Joystick.isTouch = false;
            // Both joystick flags are cleared before MoveFeiChuan. The Task00403, Task00608,
            // Task00703 and Task00708 branches use the same three calls.
            GameManager.Instance.Joystick.isOnDrag = false;
            GameManager.Instance.player.MoveFeiChuan();
            UIManager.OpenUIWindow("NativeDialogueWindow", (UI, objs) =>
            {
                if (UI as NativeDialogueWindow)
                {
                    (UI as NativeDialogueWindow).TipsObj = GameManager.Instance.player.TipsObj;
                    (UI as NativeDialogueWindow).ListGuide = ListGuide;//对话组
                    (UI as NativeDialogueWindow).fGuide = fGuide;
                    (UI as NativeDialogueWindow).OnOpen();
                }
            });
        }
        else if (fGuide.CurGuideID == "Task00202")//让温度回血
        {
            UIManager.OpenUIWindow("NativeDialogueWindow", (UI, objs) =>
            {
                if (UI as NativeDialogueWindow)
                {
                    (UI as NativeDialogueWindow).TipsObj = GameManager.Instance.player.TipsObj;
                    (UI as NativeDialogueWindow).ListGuide = ListGuide;//对话组
                    (UI as NativeDialogueWindow).fGuide = fGuide;
                    (UI as NativeDialogueWindow).OnOpen();
                }
            });
        }
        else if (fGuide.CurGuideID == "Task00203")//启动飞船
        {
            GlobalEvent.DispatchEvent(GuideWindowName.MainUiWindow, ListGuide, fGuide);
        }
        else if (fGuide.CurGuideID == "Task00204")//获取机甲
        {
            //自动获取
            foreach (string kv in ListGuide.m_GetItem)
            {
                if (kv != "0")
                {
                    string[] item = kv.Replace("\"", string.Empty).Split(',');
                    GameManager.Instance.BackpackData.AddItem(item[0], int.Parse(item[1]), false);
                }
            }
            // Rewards are added before the event is dispatched, so the MainUiWindow handler runs
            // after AddItem has been called for each entry.
            GlobalEvent.DispatchEvent(GuideWindowName.MainUiWindow, ListGuide, fGuide);
        }
        else if (fGuide.CurGuideID == "Task00205")//获取后刷新任务
        {
            // This is the chained-advance pattern. For example, if NextGuideID is "Task00206",
            // that row is loaded, CurGuideID becomes its m_key, and NextGuideID becomes its
            // m_NextID. The recursive call then runs that step's branch on the same fGuide.
            ListGuide = DataGenerateManager<ListGuildGenerate>.GetData(fGuide.NextGuideID);
            fGuide.CurGuideID = ListGuide.m_key;
            fGuide.NextGuideID = ListGuide.m_NextID;
            // The inner call ends with its own refresh dispatch. The outer call then resumes at
            // the closing check with fGuide.CurGuideID already advanced, so it dispatches again
            // unless the new ID is Task10104. Consecutive chained steps nest one call per step.
            SetNewGuideData(fGuide);
        }
        else if (fGuide.CurGuideID == "Task00206")//点击图标制作引导
        {
            UIManager.OpenUIWindow("NativeDialogueWindow", (UI, objs) =>
            {
                if (UI as NativeDialogueWindow)
                {
                    (UI as NativeDialogueWindow).TipsObj = GameManager.Instance.player.TipsObj;
                    (UI as NativeDialogueWindow).ListGuide = ListGuide;//对话组
                    (UI as NativeDialogueWindow).fGuide = fGuide;
                    (UI as NativeDialogueWindow).OnOpen();
                }
            });
        }
        else if (fGuide.CurGuideID == "Task00207")//制作火箭并升级
        {
            //自动获得物品
            foreach (string kv in ListGuide.m_GetItem)
            {
                if (kv != "0")
                {
                    string[] item = kv.Replace("\"", string.Empty).Split(',');
                    GameManager.Instance.BackpackData.AddItem(item[0], int.Parse(item[1]), false);
                }
            }
            // Rewards for Task00207 are granted before the chain advances, so the next step begins
            // with them already added.
            ListGuide = DataGenerateManager<ListGuildGenerate>.GetData(fGuide.NextGuideID);
            fGuide.CurGuideID = ListGuide.m_key;
            fGuide.NextGuideID = ListGuide.m_NextID;
            SetNewGuideData(fGuide);

        }
        else if (fGuide.CurGuideID == "Task00208")
        {
            // This branch sets b_mIsClick to false. Every other HintBuildWindow branch sets it to
            // true.
            UIManager.OpenUIWindow("HintBuildWindow", (UI, objs) =>
            {
                if (UI as HintBuildWindow)
                {
                    // Enumerating a Transform yields only its direct children, so a building
                    // nested deeper under buildParent is not found.
                    foreach (Transform go in GameManager.Instance.buildParent.transform)
                    {
                        // The first GetComponent result is tested through UnityEngine.Object's
                        // bool conversion before BuildID is read, so children without BuildInfo
                        // are skipped.
                        if (go.GetComponent<BuildInfo>() && go.GetComponent<BuildInfo>().BuildID == "Arc100005")
                        {
                            (UI as HintBuildWindow).TipsObj = go.Find("Guide").gameObject;
                            (UI as HintBuildWindow).b_mIsClick = false;
                            (UI as HintBuildWindow).OnOpen();
                            // Only the first matching building is used. If none matches, the
                            // window opens but OnOpen is never called from this callback.
                            break;
                        }
                    }
                }
            });
            
        }
        else if (fGuide.CurGuideID == "Task00209")//取消制作
        {
            ListGuide = DataGenerateManager<ListGuildGenerate>.GetData(fGuide.NextGuideID);
            fGuide.CurGuideID = ListGuide.m_key;
            fGuide.NextGuideID = ListGuide.m_NextID;
            SetNewGuideData(fGuide);
        }
        else if (fGuide.CurGuideID == "Task00210")//基地告知生气
        {
            // This step has no effect of its own. It only advances to its NextGuideID row and runs
            // that step.
            ListGuide = DataGenerateManager<ListGuildGenerate>.GetData(fGuide.NextGuideID);
            fGuide.CurGuideID = ListGuide.m_key;
            fGuide.NextGuideID = ListGuide.m_NextID;
            SetNewGuideData(fGuide);
        }
        else if (fGuide.CurGuideID == "Task00211")//点击制作生命保姆
        {
            // The window points at building Arc100001.
            UIManager.OpenUIWindow("HintBuildWindow", (UI, objs) =>
            {
                if (UI as HintBuildWindow)
                {
                    foreach (Transform go in GameManager.Instance.buildParent.transform)
                    {
                        if (go.GetComponent<BuildInfo>() && go.GetComponent<BuildInfo>().BuildID == "Arc100001")
                        {
                            (UI as HintBuildWindow).TipsObj = go.Find("Guide").gameObject;
                            (UI as HintBuildWindow).b_mIsClick = true;
                            (UI as HintBuildWindow).OnOpen();
                            break;
                        }
                    }
                }
            });

            // This dispatch is made right after the open request rather than inside the callback,
            // as in the Task10101 branch.
            GlobalEvent.DispatchEvent(GuideWindowName.MainUiWindow, ListGuide, fGuide);
        }
        else if (fGuide.CurGuideID == "Task00212")//基地生命保姆提示告知
        {
        }
        else if (fGuide.CurGuideID == "Task00213")
        {
        }
        else if (fGuide.CurGuideID == "Task00214")
        {
        }
        else if (fGuide.CurGuideID == "Task00301")//点击动物优质肉
        {
            // HungerValue is set to 35 before the collection item is placed.
            GameManager.Instance.PlayerData.HungerValue = 35f;
            // The collection item uses fixed values: UUID "1", LandID "1", position (10, 0, -8),
            // and GHP and DHP of 1. The Task00701 branch creates one with the same UUID, LandID
            // and position but a different ItemId.
            GameManager.Instance.CreateCollectionItem(new CollectionInfo { UUID = "1", LandID = "1", ItemId = "Veg110160", Pos = new Vector3(10, 0, -8), GHP = 1, DHP = 1 });
            GlobalEvent.DispatchEvent(GuideWindowName.MainUiWindow, ListGuide, fGuide);
        }
        else if (fGuide.CurGuideID == "Task00302")//摇杆引导
        {
            // The joystick event goes out before the main UI event here. Task00602 uses the
            // reverse order.
            GlobalEvent.DispatchEvent(GuideWindowName.JoystickWindow, ListGuide, fGuide);
            GlobalEvent.DispatchEvent(GuideWindowName.MainUiWindow, ListGuide, fGuide);

        }
        else if (fGuide.CurGuideID == "Task00303")
        {
            UIManager.OpenUIWindow("NativeDialogueWindow", (UI, objs) =>
            {
                if (UI as NativeDialogueWindow)
                {
                    (UI as NativeDialogueWindow).TipsObj = GameManager.Instance.player.TipsObj;
                    (UI as NativeDialogueWindow).ListGuide = ListGuide;//对话组
                    (UI as NativeDialogueWindow).fGuide = fGuide;
                    (UI as NativeDialogueWindow).OnOpen();
                }
            });
        }
        else if (fGuide.CurGuideID == "Task00304")
        {
            foreach (string kv in ListGuide.m_GetItem)
            {
                if (kv != "0")
                {
                    string[] item = kv.Replace("\"", string.Empty).Split(',');
                    GameManager.Instance.BackpackData.AddItem(item[0], int.Parse(item[1]), false);
                }
            }
            GlobalEvent.DispatchEvent(GuideWindowName.MainUiWindow, ListGuide, fGuide);
        }
        else if (fGuide.CurGuideID == "Task00305"
                  || fGuide.CurGuideID == "Task00306"
                  || fGuide.CurGuideID == "Task00307"
                  || fGuide.CurGuideID == "Task00308"
                  || fGuide.CurGuideID == "Task00309"
                  || fGuide.CurGuideID == "Task00310")//食用（背包格子提示）
        {
            // Six consecutive IDs share the backpack-cell event. Each one differs only in the row
            // and step it passes.
            GlobalEvent.DispatchEvent(GuideWindowName.BackpackWindow, ListGuide, fGuide);
        }
        else if (fGuide.CurGuideID == "Task00401")//制造火把告知
        {
            // GameTime is set to 270 before rewards and dialogue. Task00707 later sets it to 480.
            GameManager.Instance.PlayerData.GameTime = 270;
            foreach (string kv in ListGuide.m_GetItem)
            {
                if (kv != "0")
                {
                    string[] item = kv.Replace("\"", string.Empty).Split(',');
                    GameManager.Instance.BackpackData.AddItem(item[0], int.Parse(item[1]), false);
                }
            }
            UIManager.OpenUIWindow("NativeDialogueWindow", (UI, objs) =>
            {
                if (UI as NativeDialogueWindow)
                {
                    (UI as NativeDialogueWindow).TipsObj = GameManager.Instance.player.TipsObj;
                    (UI as NativeDialogueWindow).ListGuide = ListGuide;//对话组
                    (UI as NativeDialogueWindow).fGuide = fGuide;
                    (UI as NativeDialogueWindow).OnOpen();
                }
            });
        }
        else if (fGuide.CurGuideID == "Task00402")//制作火把
        {
            GlobalEvent.DispatchEvent(GuideWindowName.MainUiWindow, ListGuide, fGuide);
        }
        else if (fGuide.CurGuideID == "Task00403")//让飞船离的远以利于火把生效
        {
            // Joystick flags are reset and MoveFeiChuan is called before the dialogue is
            // requested, the same order as in Task00201.
            GameManager.Instance.Joystick.isTouch = false;
            GameManager.Instance.Joystick.isOnDrag = false;
            GameManager.Instance.player.MoveFeiChuan();
            UIManager.OpenUIWindow("NativeDialogueWindow", (UI, objs) =>
            {
                if (UI as NativeDialogueWindow)
                {
                    (UI as NativeDialogueWindow).TipsObj = GameManager.Instance.player.TipsObj;
                    (UI as NativeDialogueWindow).ListGuide = ListGuide;//对话组
                    (UI as NativeDialogueWindow).fGuide = fGuide;
                    (UI as NativeDialogueWindow).OnOpen();
                }
            });
        }
        else if (fGuide.CurGuideID == "Task00404")
        {
            UIManager.OpenUIWindow("NativeDialogueWindow", (UI, objs) =>
            {
                if (UI as NativeDialogueWindow)
                {
                    (UI as NativeDialogueWindow).TipsObj = GameManager.Instance.player.TipsObj;
                    (UI as NativeDialogueWindow).ListGuide = ListGuide;//对话组
                    (UI as NativeDialogueWindow).fGuide = fGuide;
                    (UI as NativeDialogueWindow).OnOpen();
                }
            });
        }
        else if (fGuide.CurGuideID == "Task00405")//治疗完毕鱼翅引导摇动翅膀
        {
            GlobalEvent.DispatchEvent(GuideWindowName.MainUiWindow, ListGuide, fGuide);
        }
        else if (fGuide.CurGuideID == "Task00406")//刷新机甲内热引导
        {
            ListGuide = DataGenerateManager<ListGuildGenerate>.GetData(fGuide.NextGuideID);
            fGuide.CurGuideID = ListGuide.m_key;
            fGuide.NextGuideID = ListGuide.m_NextID;
            SetNewGuideData(fGuide);
        }
        else if (fGuide.CurGuideID == "Task00407")//鱼翅寻找食物，获取后刷新
        {

            // Rewards are added here, before the chain advances to the next row.
            foreach (string kv in ListGuide.m_GetItem)
            {
                if (kv != "0")
                {
                    string[] item = kv.Replace("\"", string.Empty).Split(',');
                    GameManager.Instance.BackpackData.AddItem(item[0], int.Parse(item[1]), false);//移动到这里因为如果通过player发送会收到判断阻挡失败
                }
            }
            // After granting, this step chains forward exactly like Task00205.
            ListGuide = DataGenerateManager<ListGuildGenerate>.GetData(fGuide.NextGuideID);
            fGuide.CurGuideID = ListGuide.m_key;
            fGuide.NextGuideID = ListGuide.m_NextID;
            SetNewGuideData(fGuide);
        }
        else if (fGuide.CurGuideID == "Task00408")//玩家收获果实
        {
            foreach (string kv in ListGuide.m_GetItem)
            {
                if (kv != "0")
                {
                    string[] item = kv.Replace("\"", string.Empty).Split(',');
                    GameManager.Instance.BackpackData.AddItem(item[0], int.Parse(item[1]), false);
                }
            }
            // Task00408 likewise grants its rewards and then chains forward.
            ListGuide = DataGenerateManager<ListGuildGenerate>.GetData(fGuide.NextGuideID);
            fGuide.CurGuideID = ListGuide.m_key;
            fGuide.NextGuideID = ListGuide.m_NextID;
            SetNewGuideData(fGuide);
        }
        else if (fGuide.CurGuideID == "Task00409")//敲动石头引导
        {
            GlobalEvent.DispatchEvent(GuideWindowName.MainUiWindow, ListGuide, fGuide);
        }
        else if (fGuide.CurGuideID == "Task00410")//制作带废气处理功能的热量分析仪
        {
            // The hint targets building Arc100028, the same building the Task00608 branch uses.
            UIManager.OpenUIWindow("HintBuildWindow", (UI, objs) =>
            {
                if (UI as HintBuildWindow)
                {
                    foreach (Transform go in GameManager.Instance.buildParent.transform)
                    {
                        if (go.GetComponent<BuildInfo>() && go.GetComponent<BuildInfo>().BuildID == "Arc100028")
                        {
                            (UI as HintBuildWindow).TipsObj = go.Find("Guide").gameObject;
                            (UI as HintBuildWindow).b_mIsClick = true;
                            (UI as HintBuildWindow).OnOpen();
                            break;
                        }
                    }
                }
            });

            GlobalEvent.DispatchEvent(GuideWindowName.MainUiWindow, ListGuide, fGuide);
        }
        else if (fGuide.CurGuideID == "Task00501")//材料自动获取热量分析仪制作引导
        {
            // Rewards are added before the CookingWindow event, so its handler runs after the
            // items are granted.
            foreach (string kv in ListGuide.m_GetItem)
            {
                if (kv != "0")
                {
                    string[] item = kv.Replace("\"", string.Empty).Split(',');
                    GameManager.Instance.BackpackData.AddItem(item[0], int.Parse(item[1]), false);
                }
            }
            GlobalEvent.DispatchEvent(GuideWindowName.CookingWindow, ListGuide, fGuide);
        }
        else if (fGuide.CurGuideID == "Task00502")//废气处理方式
        {
            GlobalEvent.DispatchEvent(GuideWindowName.CookingWindow, ListGuide, fGuide);
        }
        else if (fGuide.CurGuideID == "Task00503")//制作新水质净化滤芯
        {
            // Task00503 only chains forward to its next row.
            ListGuide = DataGenerateManager<ListGuildGenerate>.GetData(fGuide.NextGuideID);
            fGuide.CurGuideID = ListGuide.m_key;
            fGuide.NextGuideID = ListGuide.m_NextID;
            SetNewGuideData(fGuide);

        }
        else if (fGuide.CurGuideID == "Task00504")//制作滤芯提示
        {
            GlobalEvent.DispatchEvent(GuideWindowName.CookingWindow, ListGuide, fGuide);
        }
        else if (fGuide.CurGuideID == "Task00505")//制作后摇杆注入
        {
            GlobalEvent.DispatchEvent(GuideWindowName.MainUiWindow, ListGuide, fGuide);
        }
        else if (fGuide.CurGuideID == "Task00506")//卡带
        {
            GlobalEvent.DispatchEvent(GuideWindowName.MainUiWindow, ListGuide, fGuide);//主要是这里寄生的为了注入新技能，因为 player没绑定处理注入
        }
        else if (fGuide.CurGuideID == "Task00507"
                  || fGuide.CurGuideID == "Task00508"
                  || fGuide.CurGuideID == "Task00509"
                  || fGuide.CurGuideID == "Task00510")//吃废气自动废料提示（背包格子提示）
        {
            // Four IDs share the backpack-cell event, as in the Task00305 group.
            GlobalEvent.DispatchEvent(GuideWindowName.BackpackWindow, ListGuide, fGuide);
        }
        else if (fGuide.CurGuideID == "Task00511")//播放影片回到机甲休息
        {
            GlobalEvent.DispatchEvent(GuideWindowName.MainUiWindow, ListGuide, fGuide);
        }
        else if (fGuide.CurGuideID == "Task00512")//好感系统开启
        {
            UIManager.OpenUIWindow("NativeDialogueWindow", (UI, objs) =>
            {
                if (UI as NativeDialogueWindow)
                {
                    (UI as NativeDialogueWindow).TipsObj = GameManager.Instance.player.TipsObj;
                    (UI as NativeDialogueWindow).ListGuide = ListGuide;//对话组
                    (UI as NativeDialogueWindow).fGuide = fGuide;
                    (UI as NativeDialogueWindow).OnOpen();
                }
            });
        }
        else if (fGuide.CurGuideID == "Task00601")
        {
            // The monster spawns 8 units along x from the player. For example, a player at (2, 0,
            // 5) gives (10, 0, 5). The monster starts in MonsterState.Return with "Land10000" as
            // its land argument.
            GameManager.Instance.CreateMonster("AMM109104", GameManager.Instance.player.transform.position + new Vector3(8, 0, 0), "1", null, MonsterState.Return, "Land10000");//第一个敌人
            UIManager.OpenUIWindow("NativeDialogueWindow", (UI, objs) =>
            {
                if (UI as NativeDialogueWindow)
                {
                    (UI as NativeDialogueWindow).TipsObj = GameManager.Instance.player.TipsObj;
                    (UI as NativeDialogueWindow).ListGuide = ListGuide;//对话组
                    (UI as NativeDialogueWindow).fGuide = fGuide;
                    (UI as NativeDialogueWindow).OnOpen();
                }
            });
        }
        else if (fGuide.CurGuideID == "Task00602")//引导战斗提示
        {
            // The main UI event goes out before the joystick event here, the opposite of
            // Task00302.
            GlobalEvent.DispatchEvent(GuideWindowName.MainUiWindow, ListGuide, fGuide);
            GlobalEvent.DispatchEvent(GuideWindowName.JoystickWindow, ListGuide, fGuide);
        }
        else if (fGuide.CurGuideID == "Task00603")//战斗后增加经验阶段提示有新系统解锁
        {
            foreach (string kv in ListGuide.m_GetItem)
            {
                if (kv != "0")
                {
                    string[] item = kv.Replace("\"", string.Empty).Split(',');
                    GameManager.Instance.BackpackData.AddItem(item[0], int.Parse(item[1]), false);
                }
            }
            GlobalEvent.DispatchEvent(GuideWindowName.MainUiWindow, ListGuide, fGuide);
            GlobalEvent.DispatchEvent(GuideWindowName.JoystickWindow, ListGuide, fGuide);
        }
        else if (fGuide.CurGuideID == "Task00604")//环境使用引导第二个敌人开始
        {
            // Begin is set to true before the second monster is created.
            GameManager.Instance.Begin = true; //第二波开始倒计时
            // The spawn arguments match the Task00601 branch, including the 8-unit x offset from
            // the player's current position.
            GameManager.Instance.CreateMonster("AMM109104", GameManager.Instance.player.transform.position + new Vector3(8, 0, 0), "1", null, MonsterState.Return, "Land10000");//第二个敌人
            UIManager.OpenUIWindow("NativeDialogueWindow", (UI, objs) =>
            {
                if (UI as NativeDialogueWindow)
                {
                    (UI as NativeDialogueWindow).TipsObj = GameManager.Instance.player.TipsObj;
                    (UI as NativeDialogueWindow).ListGuide = ListGuide;//对话组
                    (UI as NativeDialogueWindow).fGuide = fGuide;
                    (UI as NativeDialogueWindow).OnOpen();
                }
            });
        }
        else if (fGuide.CurGuideID == "Task00605")//玻璃制作
        {
        }
        else if (fGuide.CurGuideID == "Task00606")//凸透镜
        {
            foreach (string kv in ListGuide.m_GetItem)
            {
                if (kv != "0")
                {
                    string[] item = kv.Replace("\"", string.Empty).Split(',');
                    GameManager.Instance.BackpackData.AddItem(item[0], int.Parse(item[1]), false);
                }
            }
            // Rewards come first, then the main UI and joystick events in the same order as
            // Task00602.
            GlobalEvent.DispatchEvent(GuideWindowName.MainUiWindow, ListGuide, fGuide);
            GlobalEvent.DispatchEvent(GuideWindowName.JoystickWindow, ListGuide, fGuide);
        }
        else if (fGuide.CurGuideID == "Task00607")//光束炮后骑乘提示
        {
            foreach (string kv in ListGuide.m_GetItem)
            {
                if (kv != "0")
                {
                    string[] item = kv.Replace("\"", string.Empty).Split(',');
                    GameManager.Instance.BackpackData.AddItem(item[0], int.Parse(item[1]), false);
                }
            }
            // The rewards above are added before the dialogue open request is made.
            UIManager.OpenUIWindow("NativeDialogueWindow", (UI, objs) =>
            {
                if (UI as NativeDialogueWindow)
                {
                    (UI as NativeDialogueWindow).TipsObj = GameManager.Instance.player.TipsObj;
                    (UI as NativeDialogueWindow).ListGuide = ListGuide;//对话组
                    (UI as NativeDialogueWindow).fGuide = fGuide;
                    (UI as NativeDialogueWindow).OnOpen();
                }
            });
        }
        else if (fGuide.CurGuideID == "Task00608")//制造星际棒煮海草提示
        {
            // The movement reset comes first, then the Arc100028 hint.
            GameManager.Instance.Joystick.isTouch = false;
            GameManager.Instance.Joystick.isOnDrag = false;
            GameManager.Instance.player.MoveFeiChuan();
            UIManager.OpenUIWindow("HintBuildWindow", (UI, objs) =>
            {
                if (UI as HintBuildWindow)
                {
                    foreach (Transform go in GameManager.Instance.buildParent.transform)
                    {
                        if (go.GetComponent<BuildInfo>() && go.GetComponent<BuildInfo>().BuildID == "Arc100028")
                        {
                            (UI as HintBuildWindow).TipsObj = go.Find("Guide").gameObject;
                            (UI as HintBuildWindow).b_mIsClick = true;
                            (UI as HintBuildWindow).OnOpen();
                            break;
                        }
                    }
                }
            });
        }
        else if (fGuide.CurGuideID == "Task00609"//完成星际棒引导
              || fGuide.CurGuideID == "Task00610")
        {
            // Task00609 and Task00610 share the CookingWindow event.
            GlobalEvent.DispatchEvent(GuideWindowName.CookingWindow, ListGuide, fGuide);
        }
        else if (fGuide.CurGuideID == "Task00611")//提示食用星际棒
        {
            GlobalEvent.DispatchEvent(GuideWindowName.MainUiWindow, ListGuide, fGuide);
        }
        else if (fGuide.CurGuideID == "Task00612"//获取材料的相关仓库提示
              || fGuide.CurGuideID == "Task00613"
              || fGuide.CurGuideID == "Task00614")
        {
            foreach (string kv in ListGuide.m_GetItem)
            {
                if (kv != "0")
                {
                    string[] item = kv.Replace("\"", string.Empty).Split(',');
                    GameManager.Instance.BackpackData.AddItem(item[0], int.Parse(item[1]), false);
                }
            }
            // Rewards for all three warehouse steps are added before the WarehouseWindow event is
            // dispatched.
            GlobalEvent.DispatchEvent(GuideWindowName.WarehouseWindow, ListGuide, fGuide);
        }
        else if (fGuide.CurGuideID == "Task00701")//原住民引导（前）木偶的产出
        {
            // The callback hides m_bgMask after OnOpen, so the mask ends up hidden regardless of
            // what OnOpen does with it. The 008xx dialogue branches do the same.
            UIManager.OpenUIWindow("NativeDialogueWindow", (UI, objs) =>
            {
                if (UI as NativeDialogueWindow)
                {
                    (UI as NativeDialogueWindow).TipsObj = GameManager.Instance.player.TipsObj;
                    (UI as NativeDialogueWindow).ListGuide = ListGuide;//对话组
                    (UI as NativeDialogueWindow).fGuide = fGuide;
                    (UI as NativeDialogueWindow).OnOpen();
                    (UI as NativeDialogueWindow).m_bgMask.SetActive(false);
                }
            });
            // The collection item is created right after the open request, outside the callback.
            GameManager.Instance.CreateCollectionItem(new CollectionInfo { UUID = "1", LandID = "1", ItemId = "Veg140070", Pos = new Vector3(10, 0, -8), GHP = 1, DHP = 1 });
        }
        else if (fGuide.CurGuideID == "Task00702")//让原住民说可以为我转化食物
        {
            // Task00702 only grants rewards. It opens no window and dispatches no guide event,
            // though the closing refresh still runs.
            foreach (string kv in ListGuide.m_GetItem)
            {
                if (kv != "0")
                {
                    string[] item = kv.Replace("\"", string.Empty).Split(',');
                    GameManager.Instance.BackpackData.AddItem(item[0], int.Parse(item[1]), false);
                }
            }
        }
        else if (fGuide.CurGuideID == "Task00703")//询问后获得永久物权
        {
            // In this branch the movement reset runs before the rewards and the dialogue.
            GameManager.Instance.Joystick.isTouch = false;
            GameManager.Instance.Joystick.isOnDrag = false;
            GameManager.Instance.player.MoveFeiChuan();
            foreach (string kv in ListGuide.m_GetItem)
            {
                if (kv != "0")
                {
                    string[] item = kv.Replace("\"", string.Empty).Split(',');
                    GameManager.Instance.BackpackData.AddItem(item[0], int.Parse(item[1]), false);
                }
            }
            UIManager.OpenUIWindow("NativeDialogueWindow", (UI, objs) =>
            {
                if (UI as NativeDialogueWindow)
                {
                    (UI as NativeDialogueWindow).TipsObj = GameManager.Instance.player.TipsObj;
                    (UI as NativeDialogueWindow).ListGuide = ListGuide;//对话组
                    (UI as NativeDialogueWindow).fGuide = fGuide;
                    (UI as NativeDialogueWindow).OnOpen();
                }
            });
        }
        else if (fGuide.CurGuideID == "Task00704")//旅行回来后提示
        {
            GlobalEvent.DispatchEvent(GuideWindowName.MainUiWindow, ListGuide, fGuide);
        }
        else if (fGuide.CurGuideID == "Task00705")//点击火箭制作补充能源
        {
            // The hint targets building Arc100033, the same building Task00805 uses.
            UIManager.OpenUIWindow("HintBuildWindow", (UI, objs) =>
            {
                if (UI as HintBuildWindow)
                {
                    foreach (Transform go in GameManager.Instance.buildParent.transform)
                    {
                        if (go.GetComponent<BuildInfo>() && go.GetComponent<BuildInfo>().BuildID == "Arc100033")
                        {
                            (UI as HintBuildWindow).TipsObj = go.Find("Guide").gameObject;
                            (UI as HintBuildWindow).b_mIsClick = true;
                            (UI as HintBuildWindow).OnOpen();
                            break;
                        }
                    }
                }
            });
        }
        else if (fGuide.CurGuideID == "Task00706")//能源补充后提示
        {
        }
        else if (fGuide.CurGuideID == "Task00707")
        {
            // GameTime is set to 480 before the main UI event.
            GameManager.Instance.PlayerData.GameTime = 480;
            GlobalEvent.DispatchEvent(GuideWindowName.MainUiWindow, ListGuide, fGuide);
        }
        else if (fGuide.CurGuideID == "Task00708")//提示到达村落点提示
        {
            // HideNativeGuide is dispatched before the dialogue opens. Task00712 dispatches
            // ShowNativeGuide.
            GlobalEvent.DispatchEvent(UIEventType.HideNativeGuide);
            UIManager.OpenUIWindow("NativeDialogueWindow", (UI, objs) =>
            {
                if (UI as NativeDialogueWindow)
                {
                    (UI as NativeDialogueWindow).TipsObj = GameManager.Instance.player.TipsObj;
                    (UI as NativeDialogueWindow).ListGuide = ListGuide;//对话组
                    (UI as NativeDialogueWindow).fGuide = fGuide;
                    (UI as NativeDialogueWindow).OnOpen();
                }
            });
            //Bug 引导开始不能操作
            GameManager.Instance.Joystick.isTouch = false;
            // Here the movement reset follows the dialogue open request, the reverse of
            // Task00201's order.
            GameManager.Instance.Joystick.isOnDrag = false;
            GameManager.Instance.player.MoveFeiChuan();
        }
        else if (fGuide.CurGuideID == "Task00709")//获得奖励
        {
            // Task00709 only chains forward.
            ListGuide = DataGenerateManager<ListGuildGenerate>.GetData(fGuide.NextGuideID);
            fGuide.CurGuideID = ListGuide.m_key;
            fGuide.NextGuideID = ListGuide.m_NextID;
            SetNewGuideData(fGuide);
        }
        else if (fGuide.CurGuideID == "Task00710")
        {
            //给予奖励
            foreach (string kv in ListGuide.m_GetItem)
            {
                if (kv != "0")
                {
                    string[] item = kv.Replace("\"", string.Empty).Split(',');
                    GameManager.Instance.BackpackData.AddItem(item[0], int.Parse(item[1]), false);
                }
            }
            // Rewards are granted, then the chain advances.
            ListGuide = DataGenerateManager<ListGuildGenerate>.GetData(fGuide.NextGuideID);
            fGuide.CurGuideID = ListGuide.m_key;
            fGuide.NextGuideID = ListGuide.m_NextID;
            SetNewGuideData(fGuide);
        }
        else if (fGuide.CurGuideID == "Task00711")
        {
            //获得奖励
            foreach (string kv in ListGuide.m_GetItem)
            {
                if (kv != "0")
                {
                    string[] item = kv.Replace("\"", string.Empty).Split(',');
                    GameManager.Instance.BackpackData.AddItem(item[0], int.Parse(item[1]), false);
                }
            }
            GlobalEvent.DispatchEvent(GuideWindowName.MainUiWindow, ListGuide, fGuide);
        }
        else if (fGuide.CurGuideID == "Task00712")
        {
            GlobalEvent.DispatchEvent(UIEventType.ShowNativeGuide);
        }
        else if (fGuide.CurGuideID == "Task00713")
        {
            // Task00713 only chains forward.
            ListGuide = DataGenerateManager<ListGuildGenerate>.GetData(fGuide.NextGuideID);
            fGuide.CurGuideID = ListGuide.m_key;
            fGuide.NextGuideID = ListGuide.m_NextID;
            SetNewGuideData(fGuide);
        }
        else if (fGuide.CurGuideID == "Task00714")//原住民反馈
        {
            // The loop scans the direct children of aboriginalNativesParent and skips any without
            // an AboriginalNatives component.
            foreach (Transform go in GameManager.Instance.aboriginalNativesParent.transform)
            {
                AboriginalNatives AboriginalNative = go.GetComponent<AboriginalNatives>();
                if (AboriginalNative != null)
                {
                    // The first native whose npcTable.m_NpcType equals 3 is selected, and the
                    // break stops the search there.
                    if (AboriginalNative.npcTable.m_NpcType == 3)
                    {
                        // If the native has no child named "toggle", Find returns null and reading
                        // .gameObject throws NullReferenceException before the window is
                        // requested.
                        GameObject NativeToggleObj = AboriginalNative.transform.Find("toggle").gameObject;
                        // This callback only hides the mask. It assigns no TipsObj, ListGuide or
                        // fGuide and does not call OnOpen.
                        UIManager.OpenUIWindow("NativeDialogueWindow", (UI, objs) =>
                        {
                            if (UI as NativeDialogueWindow)
                            {
                                (UI as NativeDialogueWindow).m_bgMask.SetActive(false);
                            }
                        });
                        break;
                    }
                }
            }
        }
        else if (fGuide.CurGuideID == "Task00801")//星际棒
        {
            // Rewards are added before the dialogue opens, with the mask hidden after OnOpen.
            foreach (string kv in ListGuide.m_GetItem)
            {
                if (kv != "0")
                {
                    string[] item = kv.Replace("\"", string.Empty).Split(',');
                    GameManager.Instance.BackpackData.AddItem(item[0], int.Parse(item[1]), false);
                }
            }
            UIManager.OpenUIWindow("NativeDialogueWindow", (UI, objs) =>
            {
                if (UI as NativeDialogueWindow)
                {
                    (UI as NativeDialogueWindow).TipsObj = GameManager.Instance.player.TipsObj;
                    (UI as NativeDialogueWindow).ListGuide = ListGuide;//对话组
                    (UI as NativeDialogueWindow).fGuide = fGuide;
                    (UI as NativeDialogueWindow).OnOpen();
                    (UI as NativeDialogueWindow).m_bgMask.SetActive(false);
                }
            });
        }
        else if (fGuide.CurGuideID == "Task00802")//提示制造卡带器并使用
        {
            GlobalEvent.DispatchEvent(GuideWindowName.MainUiWindow, ListGuide, fGuide);
        }
        else if (fGuide.CurGuideID == "Task00803")
        {
            UIManager.OpenUIWindow("NativeDialogueWindow", (UI, objs) =>
            {
                if (UI as NativeDialogueWindow)
                {
                    (UI as NativeDialogueWindow).TipsObj = GameManager.Instance.player.TipsObj;
                    (UI as NativeDialogueWindow).ListGuide = ListGuide;//对话组
                    (UI as NativeDialogueWindow).fGuide = fGuide;
                    (UI as NativeDialogueWindow).OnOpen();
                    (UI as NativeDialogueWindow).m_bgMask.SetActive(false);
                }
            });
        }
        else if (fGuide.CurGuideID == "Task00804")
        {
            UIManager.OpenUIWindow("NativeDialogueWindow", (UI, objs) =>
            {
                if (UI as NativeDialogueWindow)
                {
                    (UI as NativeDialogueWindow).TipsObj = GameManager.Instance.player.TipsObj;
                    (UI as NativeDialogueWindow).ListGuide = ListGuide;//对话组
                    (UI as NativeDialogueWindow).fGuide = fGuide;
                    (UI as NativeDialogueWindow).OnOpen();
                    (UI as NativeDialogueWindow).m_bgMask.SetActive(false);
                }
            });
        }
        else if (fGuide.CurGuideID == "Task00805")//点击火箭搭载卡带器
        {
            // The building search matches the Task00705 branch, with Arc100033 and b_mIsClick set
            // to true.
            UIManager.OpenUIWindow("HintBuildWindow", (UI, objs) =>
            {
                if (UI as HintBuildWindow)
                {
                    foreach (Transform go in GameManager.Instance.buildParent.transform)
                    {
                        if (go.GetComponent<BuildInfo>() && go.GetComponent<BuildInfo>().BuildID == "Arc100033")
                        {
                            (UI as HintBuildWindow).TipsObj = go.Find("Guide").gameObject;
                            (UI as HintBuildWindow).b_mIsClick = true;
                            (UI as HintBuildWindow).OnOpen();
                            break;
                        }
                    }
                }
            });
        }
        else if (fGuide.CurGuideID == "Task00806")//卡上卡带之后引导
        {
        }
        else if (fGuide.CurGuideID == "Task00807")
        {
            UIManager.OpenUIWindow("NativeDialogueWindow", (UI, objs) =>
            {
                if (UI as NativeDialogueWindow)
                {
                    (UI as NativeDialogueWindow).TipsObj = GameManager.Instance.player.TipsObj;
                    (UI as NativeDialogueWindow).ListGuide = ListGuide;//对话组
                    (UI as NativeDialogueWindow).fGuide = fGuide;
                    (UI as NativeDialogueWindow).OnOpen();
                    (UI as NativeDialogueWindow).m_bgMask.SetActive(false);
                }
            });
        }
        else if (fGuide.CurGuideID == "Task00808")
        {
            // The native Anp100004 is created at (1, 0, 2) before the dialogue is requested.
            GameManager.Instance.CreateAboriginal("Anp100004", new Vector3(1, 0, 2));
            UIManager.OpenUIWindow("NativeDialogueWindow", (UI, objs) =>
            {
                if (UI as NativeDialogueWindow)
                {
                    (UI as NativeDialogueWindow).TipsObj = GameManager.Instance.player.TipsObj;
                    (UI as NativeDialogueWindow).ListGuide = ListGuide;//对话组
                    (UI as NativeDialogueWindow).fGuide = fGuide;
                    (UI as NativeDialogueWindow).OnOpen();
                    (UI as NativeDialogueWindow).m_bgMask.SetActive(false);
                }
            });
        }
        else if (fGuide.CurGuideID == "Task00809")//获得原住民列表图册引导
        {
        }
        else if (fGuide.CurGuideID == "Task00810")
        {
            UIManager.OpenUIWindow("NativeDialogueWindow", (UI, objs) =>
            {
                if (UI as NativeDialogueWindow)
                {
                    (UI as NativeDialogueWindow).TipsObj = GameManager.Instance.player.TipsObj;
                    (UI as NativeDialogueWindow).ListGuide = ListGuide;//对话组
                    (UI as NativeDialogueWindow).fGuide = fGuide;
                    (UI as NativeDialogueWindow).OnOpen();
                    (UI as NativeDialogueWindow).m_bgMask.SetActive(false);
                }
            });
        }
        else if (fGuide.CurGuideID == "Task00811")
        {
            GlobalEvent.DispatchEvent(GuideWindowName.MainUiWindow, ListGuide, fGuide);
        }
        else if (fGuide.CurGuideID == "Task00901")//测试阶段游戏结束
        {
            // The dialogue setup matches the 008xx branches, with the mask hidden after OnOpen.
            UIManager.OpenUIWindow("NativeDialogueWindow", (UI, objs) =>
            {
                if (UI as NativeDialogueWindow)
                {
                    (UI as NativeDialogueWindow).TipsObj = GameManager.Instance.player.TipsObj;
                    (UI as NativeDialogueWindow).ListGuide = ListGuide;//对话组
                    (UI as NativeDialogueWindow).fGuide = fGuide;
                    (UI as NativeDialogueWindow).OnOpen();
                    (UI as NativeDialogueWindow).m_bgMask.SetActive(false);
                }
            }); 
        }

        // The check reads fGuide.CurGuideID as it stands now, so after chaining it uses the
        // advanced ID. Empty branches such as Task00212 and Task00605, and IDs that match no
        // branch, reach this point and only refresh.
        if (fGuide.CurGuideID != "Task10104")//由于与角色阻挡原因（除杂）
        {
            // This call passes no argument, unlike the explicit false passed in the Task10104
            // branch.
            GlobalEvent.DispatchEvent(UIEventType.RefreshGuideScrollView);
        }
    }
}
