/*
 * Drives the on-screen controls shown while a building is being placed, moved or removed. It opens
 * over GameManager.Instance.CurrBuild, keeps its button group pinned to that building every frame,
 * and ends in one of three handlers: confirm, cancel or delete. Confirming checks and deducts the
 * build cost for new buildings, saves the position into BuildData and rebuilds the HaveBuilds
 * links between the building and the O2 buildings whose range covers it. Cancelling undoes those
 * links and either destroys a new building or puts an existing one back where it was saved, while
 * deleting refunds wreck items and drops its records. All three handlers end the same way: they
 * clear placement state, advance tutorial step Task00208 if it is current, and close and destroy
 * the window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// OnOpen must run after GameManager.Instance.CurrBuild is set, since curBuildInfo is read from it
/// once there and every handler afterward relies on it.
/// </summary>
public class PlaceWindow : UIWindowBase
{
    /// <summary>
    /// Found by name in OnOpen and used in Update to turn the building's screen point into a point
    /// local to the UI root.
    /// </summary>
    private Camera UICamera;
    /// <summary>
    /// Buttons laid out by InitPosition; it needs at least four entries, because index 3 is
    /// addressed directly.
    /// </summary>
    public GameObject[] AllBtns;
    /// <summary>
    /// Visibility of the DesLab description; starts hidden and flips on each Question click.
    /// </summary>
    private bool isOnOff;
    /// <summary>
    /// BuildInfo of the building under placement, cached in OnOpen and read by every click handler.
    /// </summary>
    private BuildInfo curBuildInfo;
    /// <summary>
    /// Copied from curBuildInfo.IsNew in OnOpen and used only to pick the button layout.
    /// </summary>
    private bool isNewBuild = true;
    /// <summary>
    /// Anchored positions for the four-button layout used for buildings already placed; entry i
    /// goes to AllBtns[i].
    /// </summary>
    private Vector2[] vercter4 = new Vector2[]
    {
        new Vector2  (-205, -141),
        new Vector2(-79, -181),
        new Vector2(184,-141),
        new Vector2(51.9f,-175)
    };
    /// <summary>
    /// Anchored positions for the three-button layout used for new buildings.
    /// </summary>
    private Vector2[] vercter3 = new Vector2[]
{
        new Vector2  (-128.8f, -114),
        new Vector2(2.5f, -136.5f),
        new Vector2(139.5f,-114)
};

    public GameObject DeleteGuideUI;
    public GameObject OkGuideUI;
    public GameObject GuideBG;
    /// <summary>
    /// Guide task data read when the window opens and again on OK, so the guide checks see the
    /// current step.
    /// </summary>
    FGuideData fGuide;
    /// <summary>
    /// Puts the game into placement mode by hiding the joystick and setting IsPlace; all three
    /// button handlers reverse both before closing.
    /// </summary>
    public override void OnOpen()
    {
        GameManager.Instance.JoystickObj.SetActive(false);
        GameManager.Instance.IsPlace = true;
        // CurrBuild must be set and carry a BuildInfo, since IsNew is read from the result right
        // away.
        curBuildInfo = GameManager.Instance.CurrBuild.GetComponent<BuildInfo>();
        isNewBuild = curBuildInfo.IsNew;
        UICamera = GameObject.Find("UICamera").GetComponent<Camera>();
        // Listeners go on before the layout. InitEvent also registers CloseGameUI, which ExitAnim
        // removes.
        InitEvent();
        InitPosition();
        if (!GameManager.Instance.DeathRecordData.IsGuideOver)
        {
            // Delete stays disabled until the tutorial is over.
            GetButton("Delete").interactable = false;
            fGuide = GameManager.Instance.GuideData.Task;
            // At these two tutorial steps the OK prompt, its background and the main window's
            // UnClick overlay are shown and Begin is cleared; OnOKClick hides them again and moves
            // the guide on.
            if (fGuide.CurGuideID== "Task00203" || fGuide.CurGuideID == "Task00204")
            {
                GameManager.Instance.Begin = false;
                OkGuideUI.SetActive(true);
                GuideBG.SetActive(true);

                GameManager.Instance.MainUiWindow.UnClick.SetActive(true);
            }
        }
        else
        {
            GetButton("Delete").interactable = true;
        }
        Translate();
    }
    /// <summary>
    /// Fills the four labels from language keys, so they follow the language current when the
    /// window opens.
    /// </summary>
    void Translate()
    {
        GetText("SelectText").text = GameManager.Instance.GetLanguageByString("Place_10001");
        GetText("QueDingText").text = GameManager.Instance.GetLanguageByString("Place_10002");
        GetText("QuXiaoText").text = GameManager.Instance.GetLanguageByString("Place_10003");
        GetText("HintText").text = GameManager.Instance.GetLanguageByString("Place_10004");
    }
    /// <summary>
    /// New buildings show the first three buttons at the vercter3 spots and hide AllBtns[3];
    /// existing ones show four at vercter4. Each loop runs to the length of its position array, so
    /// that array decides how many buttons appear.
    /// </summary>
    void InitPosition()
    {
        if (isNewBuild)
        {
            for (int i = 0; i < vercter3.Length; i++)
            {
                AllBtns[i].gameObject.SetActive(true);
                AllBtns[i].GetComponent<RectTransform>().anchoredPosition = vercter3[i];
            }
            AllBtns[3].gameObject.SetActive(false);
        }
        else
        {
            for (int i = 0; i < vercter4.Length; i++)
            {
                AllBtns[i].gameObject.SetActive(true);
                AllBtns[i].GetComponent<RectTransform>().anchoredPosition = vercter4[i];
            }
        }
    }
    private void InitEvent()
    {
        AddOnClickListener("OK", OnOKClick);
        AddOnClickListener("Close", OnCloseClick);
        AddOnClickListener("Delete", OnDeleteClick);
        AddOnClickListener("Question", OnQuestionClick);
        AddOnClickListener("QueDing", OnQueDingClick);
        AddOnClickListener("QuXiao", OnQuXiaoClick);
        // Lets a global CloseGameUI event shut this window. ExitAnim unregisters it so the handler
        // doesn't outlive the window.
        GlobalEvent.AddEvent(UIEventType.CloseGameUI, CloseGameUI);
    }
    /// <summary>
    /// Closes and then destroys this window when the global event fires, without the placement
    /// cleanup that the buttons perform.
    /// </summary>
    void CloseGameUI(params object[] args)
    {
        UIManager.CloseUIWindow(this, true, 
            (UI, objs) => { UIManager.DestroyUI(this); }
            );
    }
    /// <summary>
    /// Only opens the Select confirmation panel. The deletion itself waits for QueDing, and QuXiao
    /// closes the panel again.
    /// </summary>
    void OnDeleteClick(InputUIOnClickEvent inputEvent)
    {
        GetGameObject("Select").SetActive(true);
    }
    void OnQuXiaoClick(InputUIOnClickEvent inputEvent)
    {
        GetGameObject("Select").SetActive(false);
    }
    /// <summary>
    /// Each click flips the label's visibility and reloads its text from the building's m_TDID
    /// language key, whether the label is being shown or hidden.
    /// </summary>
    void OnQuestionClick(InputUIOnClickEvent inputEvent)
    {
        isOnOff = !isOnOff;
        GetGameObject("DesLab").SetActive(isOnOff);
        GetGameObject("DesLab").GetComponent<Text>().text = GameManager.Instance.GetLanguageByString(curBuildInfo.BuildTable.m_TDID);
    }
    /// <summary>
    /// Removes the building once the Select panel is confirmed. It refuses with a warning while
    /// Station is above zero, or when removal would leave the population above the lowered cap. If
    /// the wreck item is in neither the backpack nor the warehouse, it shows a hint. Otherwise it
    /// updates counts, refunds wreck items, drops the records and closes.
    /// </summary>
    void OnQueDingClick(InputUIOnClickEvent inputEvent)
    {
        bool isCanDelete = true;
        if (curBuildInfo)
        {
            // uuid must be a key of BuidDatas, because the indexer below is used without a check.
            string uuid = curBuildInfo.UUID.ToString();
            if (GameManager.Instance.BuildData.BuidDatas[uuid].Station > 0)
            {
                UIManager.OpenUIWindow("WarningWindow", (UI, objs) =>
                {
                    WarningWindow window = UI as WarningWindow;
                    if (window)
                    {
                        window.Content.text = GameManager.Instance.GetLanguageByString("Place_10006");
                    }
                });
                return;
            }

            // Type 12 buildings add m_Population to the cap. Removing one is refused if the
            // lowered cap falls below the current population: with MaxPopulation 20, m_Population
            // 5 and Population 17, 15 < 17 blocks the removal.
            if (curBuildInfo.BuildTable.m_Type == 12)
            {
                if (GameManager.Instance.PlayerData.MaxPopulation - curBuildInfo.BuildTable.m_Population < GameManager.Instance.PlayerData.Population)
                {
                    UIManager.OpenUIWindow("WarningWindow", (UI, objs) =>
                    {
                        WarningWindow window = UI as WarningWindow;
                        if (window)
                        {
                            window.Content.text = GameManager.Instance.GetLanguageByString("Place_10007");
                        }
                    });
                    return;
                }
            }

            // "0" means no wreck item is needed. Otherwise the item must be in the backpack or the
            // warehouse: a missing backpack item sets the flag false, and a warehouse hit sets it
            // back to true, so either place is enough.
            if (curBuildInfo.BuildTable.m_WreckItem != "0")
            {
                if (GameManager.Instance.BackpackData.GetItem(curBuildInfo.BuildTable.m_WreckItem) == null)
                {
                    isCanDelete = false;
                }
                if (GameManager.Instance.WarehouseData.IsHaveItem(curBuildInfo.BuildTable.m_WreckItem))
                {
                    isCanDelete = true;
                }
            }
            if (isCanDelete)
            {
                // A building with O2Obj is a provider, and its HaveBuilds entry lists the
                // buildings in its range. It can't be removed while that list has entries; an
                // empty entry is removed along with it.
                if (curBuildInfo.O2Obj)
                {
                    if (GameManager.Instance.BuildData.HaveBuilds.ContainsKey(curBuildInfo.UUID.ToString()))
                    {
                        if (GameManager.Instance.BuildData.HaveBuilds[curBuildInfo.UUID.ToString()].Count > 0)
                        {
                            isCanDelete = false;
                            Debug.Log("建筑范围内有建筑不可操作");
                        }
                        else
                        {
                            GameManager.Instance.BuildData.HaveBuilds.Remove(uuid);
                        }
                    }
                }
                else
                {
                    // A non-provider removes its uuid from each provider listed in OldO2UUID. That
                    // string ends in a comma, so "a,b," splits into "a", "b" and an empty last
                    // item, which is skipped. Each listed uuid must be a key of HaveBuilds.
                    string[] oldO2UUid = curBuildInfo.OldO2UUID.Split(',');
                    foreach (var item in oldO2UUid)
                    {
                        if (item != string.Empty)
                        {
                            List<string> temp = GameManager.Instance.BuildData.HaveBuilds[item];
                            if (temp.Contains(uuid))
                            {
                                temp.Remove(uuid);
                                GameManager.Instance.BuildData.HaveBuilds[item] = temp;
                            }
                        }
                    }
                }

                // False here only when a provider still had buildings in range. The building is
                // then kept and left in place, but the window still closes.
                if (isCanDelete)
                {
                    // Lowers the placed count for the building's m_MainID in BuildListData and on
                    // the matching icon, then lets the main window rebuild its items.
                    FBuildListData fBuildListData = GameManager.Instance.BuildListData.BuildList[curBuildInfo.BuildTable.m_MainID];
                    fBuildListData.CurNumber -= 1;
                    GameManager.Instance.BuildListData.SetValue(fBuildListData);
                    BuildIconDrag tempData = GameManager.Instance.BuildList[curBuildInfo.BuildTable.m_MainID];
                    tempData.SetCurBuildNumber(fBuildListData.CurNumber);
                    if (GameManager.Instance.MainUiWindow)
                    {
                        GameManager.Instance.MainUiWindow.InitBuildItem();
                    }

                    // Drops the building's data key and its buffs. Each m_Wreck entry is an
                    // "id,count" string with quotes stripped, and it adds count of id to the
                    // backpack; entries without a comma are skipped.
                    GameManager.Instance.BuildData.RemoveKey(uuid);
                    curBuildInfo.DeleteBuildBuff();
                    foreach (var wreck in curBuildInfo.BuildTable.m_Wreck)
                    {
                        string[] data = wreck.Replace("\"", string.Empty).Split(',');
                        if (data.Length > 1)
                        {
                            GameManager.Instance.BackpackData.AddItem(data[0], int.Parse(data[1]), false);
                        }
                    }
                    // Water objects tied to this building's UUID are removed from waterData, keyed
                    // by object name, and destroyed in the scene.
                    List<GameObject> WaterList = GameManager.Instance.waterData.GetWaterlist(curBuildInfo.UUID.ToString());
                    for (int i = 0; i < WaterList.Count; i++)
                    {
                        GameManager.Instance.waterData.DeleteValue(WaterList[i].name);
                        Destroy(WaterList[i]);
                    }
                }
            }
            else
            {
                GetText("HintText").text = GameManager.Instance.GetLanguageByString("Place_10005");
                GetGameObject("Hint").SetActive(true);
                return;
            }
            // Reached both after a deletion and when a provider was kept; hides the placement look
            // and reactivates ObstacleObj.
            curBuildInfo.Hide();
            curBuildInfo.ObstacleObj.SetActive(true);
        }
        // Also true when curBuildInfo is missing, so in that case CurrBuild is destroyed outright.
        if (isCanDelete)
        {
            Destroy(GameManager.Instance.CurrBuild);
        }
        // These exit steps are the same in OnOKClick and OnCloseClick. The joystick returns only
        // if the main window's build panel is closed.
        GameManager.Instance.CurrBuild = null;
        GameManager.Instance.Buildinfo = null;
        GameManager.Instance.HideGrid();
        GameManager.Instance.IsPlace = false;
        if (GameManager.Instance.MainUiWindow && !GameManager.Instance.MainUiWindow.IsBuildOpen)
        {
            GameManager.Instance.JoystickObj.SetActive(true);
        }
      
        GameManager.Instance.BuildSetZhengChangMaterial();
        // At tutorial step Task00208, any of the three handlers advances the guide. The row for
        // NextGuideID supplies the new current and next IDs, which SetNewGuideData stores.
        if (!GameManager.Instance.DeathRecordData.IsGuideOver)
        {
            FGuideData newGuideData = GameManager.Instance.GuideData.Task;
            if (newGuideData.CurGuideID == "Task00208")
            {
                ListGuildGenerate TableData2 = DataGenerateManager<ListGuildGenerate>.GetData(newGuideData.NextGuideID);
                newGuideData.CurGuideID = TableData2.m_key;
                newGuideData.NextGuideID = TableData2.m_NextID;
                GameManager.Instance.GuideData.SetNewGuideData(newGuideData);
            }
        }
        
        // MonsterCoverNum runs after OK and delete, but not after cancel.
        GameManager.Instance.player.PlayerLand.MonsterCoverNum();

        // The window is destroyed inside the close callback, so each open builds a new
        // PlaceWindow.
        UIManager.CloseUIWindow<PlaceWindow>(true, (UI, objs) => { UIManager.DestroyUI(this); });
    }
    /// <summary>
    /// Confirms the placement. A new building must first pass the cost check, and a failure returns
    /// early with the window still open. After that the position is saved, the O2 links are rebuilt
    /// and the shared exit steps run.
    /// </summary>
    void OnOKClick(InputUIOnClickEvent e)
    {
        // At Task00203 or Task00204, pressing OK also hides the tutorial prompt opened in OnOpen
        // and advances the guide, before the cost check runs.
        if (!GameManager.Instance.DeathRecordData.IsGuideOver)
        {
            fGuide = GameManager.Instance.GuideData.Task;
            if (fGuide.CurGuideID == "Task00203" || fGuide.CurGuideID == "Task00204")
            {
                OkGuideUI.SetActive(false);
                GuideBG.SetActive(false);
                GameManager.Instance.MainUiWindow.UnClick.SetActive(false);
                ListGuildGenerate TableData = DataGenerateManager<ListGuildGenerate>.GetData(fGuide.NextGuideID);
                fGuide.CurGuideID = TableData.m_key;
                fGuide.NextGuideID = TableData.m_NextID;
                GameManager.Instance.GuideData.SetNewGuideData(fGuide);
            }
        }
        if (GameManager.Instance.CurrBuild)
        {
            FBuildData tempBuidData;
            //扣除物品
            if (curBuildInfo.IsNew)
            {
                // All costs are checked before anything is taken, so a failed check leaves the
                // inventory untouched. Each m_Requirement entry is an "id,count" string with
                // quotes removed, and "0" means no cost.
                bool isI = true;
                foreach (var require in curBuildInfo.BuildTable.m_Requirement)
                {
                    if (require != "0")
                    {
                        string[] data = require.Replace("\"", string.Empty).Split(',');
                        // Amg101001 is compared with the player's Population instead of item
                        // stock, and the deduction pass below never takes it.
                        if (data[0] == "Amg101001")
                        {
                            if (int.Parse(data[1]) > GameManager.Instance.PlayerData.Population)
                            {
                                isI = false;
                                break;
                            }
                        }
                        else
                        {
                            // Other items are counted across backpack and warehouse: with 3 in the
                            // backpack and 4 in the warehouse, a need of 6 passes and a need of 8
                            // fails.
                            int allItemCount = 0;
                            if (GameManager.Instance.BackpackData.GetItem(data[0]) != null)
                            {
                                allItemCount += GameManager.Instance.BackpackData.GetItem(data[0]).goodsCount;
                            }
                            allItemCount += GameManager.Instance.WarehouseData.GetItemNum(data[0]);
                            if (int.Parse(data[1]) > allItemCount)
                            {
                                isI = false;
                                break;
                            }
                        }
                    }
                }
                if (isI)
                {
                    // During the tutorial, placing Arc100028, Arc100033, Arc100016 or Arc100012 at
                    // its matching step advances the guide, the same way as elsewhere.
                    if (!GameManager.Instance.DeathRecordData.IsGuideOver)
                    {
                        fGuide = GameManager.Instance.GuideData.Task;
                        if (curBuildInfo.BuildTable.m_key == "Arc100028")
                        {
                            if (fGuide.CurGuideID == "Task00409")
                            {
                                ListGuildGenerate TableData2 = DataGenerateManager<ListGuildGenerate>.GetData(fGuide.NextGuideID);
                                fGuide.CurGuideID = TableData2.m_key;
                                fGuide.NextGuideID = TableData2.m_NextID;
                                GameManager.Instance.GuideData.SetNewGuideData(fGuide);
                            }
                        }
                        else if (curBuildInfo.BuildTable.m_key == "Arc100033")
                        {
                            if (fGuide.CurGuideID == "Task00704")
                            {
                                ListGuildGenerate TableData2 = DataGenerateManager<ListGuildGenerate>.GetData(fGuide.NextGuideID);
                                fGuide.CurGuideID = TableData2.m_key;
                                fGuide.NextGuideID = TableData2.m_NextID;
                                GameManager.Instance.GuideData.SetNewGuideData(fGuide);
                            }
                        }
                        else if (curBuildInfo.BuildTable.m_key == "Arc100016")
                        {
                            if (fGuide !=null && fGuide.CurGuideID == "Task00711")
                            {
                                ListGuildGenerate TableData2 = DataGenerateManager<ListGuildGenerate>.GetData(fGuide.NextGuideID);
                                fGuide.CurGuideID = TableData2.m_key;
                                fGuide.NextGuideID = TableData2.m_NextID;
                                GameManager.Instance.GuideData.SetNewGuideData(fGuide);
                            }
                        }
                        else if (curBuildInfo.BuildTable.m_key == "Arc100012")
                        {
                            if (fGuide!=null && fGuide.CurGuideID == "Task00802")
                            {
                                ListGuildGenerate TableData2 = DataGenerateManager<ListGuildGenerate>.GetData(fGuide.NextGuideID);
                                fGuide.CurGuideID = TableData2.m_key;
                                fGuide.NextGuideID = TableData2.m_NextID;
                                GameManager.Instance.GuideData.SetNewGuideData(fGuide);
                            }
                        }
                    }
                    // Type 3 buildings play Sou20303; all other types play Sou20302.
                    if (curBuildInfo.BuildTable.m_Type == 3)
                    {
                        SoundTableGenerate SoundTableData2 = DataGenerateManager<SoundTableGenerate>.GetData("Sou20303");
                        AudioPlayManager.PlaySFX2D(SoundTableData2.m_Resource);
                    }
                    else
                    {
                        SoundTableGenerate SoundTableData2 = DataGenerateManager<SoundTableGenerate>.GetData("Sou20302");
                        AudioPlayManager.PlaySFX2D(SoundTableData2.m_Resource);
                    }
                    // Each cost is taken from the backpack first and from the warehouse for the
                    // rest: needing 5 with 3 in the backpack uses those 3 and takes 2 from the
                    // warehouse.
                    foreach (var require in curBuildInfo.BuildTable.m_Requirement)
                    {
                        if (require != "0")
                        {
                            string[] data = require.Replace("\"", string.Empty).Split(',');
                            if (data[0] != "Amg101001")
                            {
                                int itemNum = int.Parse(data[1]);
                                if (GameManager.Instance.BackpackData.GetItem(data[0]) != null)
                                {
                                    int bagItemNum = GameManager.Instance.BackpackData.GetItem(data[0]).goodsCount;
                                    if (bagItemNum >= itemNum)
                                    {
                                        GameManager.Instance.BackpackData.UseItem(data[0], itemNum);
                                        itemNum = 0;
                                    }
                                    else
                                    {
                                        itemNum -= bagItemNum;
                                        GameManager.Instance.BackpackData.UseItem(data[0], bagItemNum);
                                        
                                    }
                                }
                                if(itemNum!=0)
                                {
                                    GameManager.Instance.WarehouseData.SubItem(data[0], itemNum);
                                }
                            }
                        }
                    }
                    // Once paid for, Arc100012 switches its sprite to ARC1000121 from the build
                    // atlas.
                    if (curBuildInfo.BuildTable.m_key == "Arc100012")
                    {
                        curBuildInfo.GetComponent<SpriteRenderer>().sprite = GameManager.Instance.ResBuildAtlas.GetSprite("ARC1000121");
                    }
                }
                else
                {
                    // After a failed cost check the window stays open with the Place_10004 hint
                    // and the Sou20309 sound, and nothing is saved.
                    GetText("HintText").text = GameManager.Instance.GetLanguageByString("Place_10004");
                    GetGameObject("Hint").SetActive(true);
                    SoundTableGenerate SoundTableData = DataGenerateManager<SoundTableGenerate>.GetData("Sou20309");
                    AudioPlayManager.PlaySFX2D(SoundTableData.m_Resource); 
                    return;
                }
            }
            // An existing record only gets its new position. A new building gets a fresh
            // FBuildData at LV 1 with zero water values and no O2 links, and is registered in
            // BuildData with its BuildInfo and CollectionItem.
            Vector3 pos = GameManager.Instance.CurrBuild.transform.position;
            if (GameManager.Instance.BuildData.BuidDatas.ContainsKey(curBuildInfo.UUID.ToString()))
            {
                tempBuidData = GameManager.Instance.BuildData.BuidDatas[curBuildInfo.UUID.ToString()];
                tempBuidData.Pos = pos;
            }
            else
            {
                tempBuidData = new FBuildData
                {
                    UUID = curBuildInfo.UUID,
                    BuildID = curBuildInfo.BuildID,
                    Station = curBuildInfo.Station,
                    LV = 1,
                    WaterCurNumber = 0,
                    WaterTime = 0,
                    WaterCurTime = 0,
                    Pos = pos,
                    OldO2UUID = string.Empty
                };
                GameManager.Instance.BuildData.AndBuildInfo(curBuildInfo.UUID.ToString(), curBuildInfo);
                GameManager.Instance.BuildData.AndWaterInfo(curBuildInfo.UUID.ToString(), curBuildInfo.CollectionItem);
            }
            // A non-provider first drops its uuid from every provider in the old OldO2UUID list.
            // The list is then cleared and rebuilt from O2RangeObjs, so the links match where the
            // building now stands.
            if (!curBuildInfo.O2Obj)
            {
                string[] oldO2UUid = tempBuidData.OldO2UUID.Split(',');
                string Uuid = curBuildInfo.UUID.ToString();
                foreach (var item in oldO2UUid)
                {
                    if (item != string.Empty)
                    {
                        List<string> temp = GameManager.Instance.BuildData.HaveBuilds[item];
                        if (temp.Contains(Uuid))
                        {
                            temp.Remove(Uuid);
                            GameManager.Instance.BuildData.HaveBuilds[item] = temp;
                        }
                    }
                }
            }
            tempBuidData.OldO2UUID = string.Empty;
            if (!curBuildInfo.O2Obj)
            {
                string o2BuildUuid = curBuildInfo.UUID.ToString();
                // The parent of each O2RangeObjs entry holds the provider's BuildInfo. Its uuid is
                // appended to OldO2UUID with a trailing comma, and this building's uuid is added
                // once to that provider's HaveBuilds list, which is created if absent.
                foreach (var o2 in curBuildInfo.O2RangeObjs)
                {
                    if (o2)
                    {
                        BuildInfo tempInfo = o2.transform.parent.GetComponent<BuildInfo>();
                        tempBuidData.OldO2UUID = tempBuidData.OldO2UUID + tempInfo.UUID.ToString() + ",";

                        string key = tempInfo.UUID.ToString();
                        if (GameManager.Instance.BuildData.HaveBuilds.ContainsKey(key))
                        {
                            List<string> temp = GameManager.Instance.BuildData.HaveBuilds[key];
                            if (!temp.Contains(o2BuildUuid))
                            {
                                temp.Add(o2BuildUuid);
                            }
                            GameManager.Instance.BuildData.HaveBuilds[key] = temp;
                        }
                        else
                        {
                            GameManager.Instance.BuildData.HaveBuilds.Add(key, new List<string> { o2BuildUuid });
                        }
                    }
                }
            }
            // The saved data and the BuildInfo copy of OldO2UUID are kept equal, since
            // OnQueDingClick and OnCloseClick read the BuildInfo copy.
            GameManager.Instance.BuildData.UpDataValue(tempBuidData);
            curBuildInfo.BuildData = tempBuidData;
            curBuildInfo.OldO2UUID = tempBuidData.OldO2UUID;
            // Ends placement on the building: hides its placement look, reactivates ObstacleObj,
            // clears RangeCode.IsChecked and refreshes its monster and water state.
            curBuildInfo.Hide();
            curBuildInfo.ObstacleObj.SetActive(true);
            curBuildInfo.RangeCode.IsChecked = false;
            curBuildInfo.ChangeMonsteState();
            curBuildInfo.ResetWater();
            // Only new buildings gain buffs and raise the placed count. A provider's BoxCollider
            // is enabled only once the building is confirmed.
            if (curBuildInfo.IsNew)
            {
                curBuildInfo.AddBuildBuff();
                FBuildListData fBuildListData = GameManager.Instance.BuildListData.BuildList[curBuildInfo.BuildTable.m_MainID];
                fBuildListData.CurNumber += 1;
                GameManager.Instance.BuildListData.SetValue(fBuildListData);
                BuildIconDrag tempData = GameManager.Instance.BuildList[curBuildInfo.BuildID];
                tempData.SetCurBuildNumber(fBuildListData.CurNumber);
                if (GameManager.Instance.MainUiWindow)
                {
                    GameManager.Instance.MainUiWindow.InitBuildItem();
                }

                if (curBuildInfo.O2Obj)
                {
                    curBuildInfo.O2Obj.GetComponent<BoxCollider>().enabled = true;
                }
            }
        }
        // For new buildings the main window's build list is shown again, using
        // ShowBuildScrollView1 for Arc100016 and Arc100012 during the tutorial. After the
        // tutorial, an ad load is also requested through the SDK object.
        if (curBuildInfo.IsNew)
        {
            if (!GameManager.Instance.DeathRecordData.IsGuideOver)
            {
                if (curBuildInfo.BuildTable.m_key == "Arc100016" || curBuildInfo.BuildTable.m_key == "Arc100012")
                {
                    GameManager.Instance.MainUiWindow.ShowBuildScrollView1();
                }
                else
                {
                    GameManager.Instance.MainUiWindow.ShowBuildScrollView();
                }  
            }
            else
            {
                GameManager.Instance.MainUiWindow.ShowBuildScrollView();
            }
            if (GameManager.Instance.DeathRecordData.IsGuideOver)
            {
                GameManager.Instance.VivoSDK.VivoNativeLoadAd();
            }
        }

        GameManager.Instance.CurrBuild = null;
        GameManager.Instance.Buildinfo = null;
        GameManager.Instance.HideGrid();
        GameManager.Instance.IsPlace = false;
        if (GameManager.Instance.MainUiWindow&& !GameManager.Instance.MainUiWindow.IsBuildOpen)
        {
            GameManager.Instance.JoystickObj.SetActive(true);
        }
        GameManager.Instance.BuildSetZhengChangMaterial();
        if (!GameManager.Instance.DeathRecordData.IsGuideOver)
        {
            FGuideData newGuideData = GameManager.Instance.GuideData.Task;
            if (newGuideData.CurGuideID == "Task00208")
            {
                ListGuildGenerate TableData2 = DataGenerateManager<ListGuildGenerate>.GetData(newGuideData.NextGuideID);
                newGuideData.CurGuideID = TableData2.m_key;
                newGuideData.NextGuideID = TableData2.m_NextID;
                GameManager.Instance.GuideData.SetNewGuideData(newGuideData);
            }
        }
        
        GameManager.Instance.player.PlayerLand.MonsterCoverNum();

        UIManager.CloseUIWindow<PlaceWindow>(true, (UI, objs) => { UIManager.DestroyUI(this); });
    }
    /// <summary>
    /// Cancels the placement and restores the earlier state. Links toward providers now in range
    /// are undone, a new building is destroyed, and an existing one goes back to its saved position
    /// and links.
    /// </summary>
    void OnCloseClick(InputUIOnClickEvent e)
    {
        if (GameManager.Instance.CurrBuild)
        {
            string BuildUid = curBuildInfo.UUID.ToString();
            string oldO2 = curBuildInfo.OldO2UUID;
            if (!curBuildInfo.O2Obj)
            {
                // Removes this uuid from the HaveBuilds list of each provider now in range;
                // providers without an entry are skipped.
                foreach (var o2 in curBuildInfo.O2RangeObjs)
                {
                    if (o2)
                    {
                        BuildInfo tempInfo = o2.transform.parent.GetComponent<BuildInfo>();
                        if (GameManager.Instance.BuildData.HaveBuilds.ContainsKey(tempInfo.UUID.ToString()))
                        {
                            List<string> temp = GameManager.Instance.BuildData.HaveBuilds[tempInfo.UUID.ToString()];
                            if (temp.Contains(BuildUid))
                            {
                                temp.Remove(BuildUid);
                                GameManager.Instance.BuildData.HaveBuilds[tempInfo.UUID.ToString()] = temp;
                            }
                        }
                    }
                }
            }
            if (curBuildInfo.IsNew)
            {
                Destroy(GameManager.Instance.CurrBuild);
            }
            else
            {
                // An existing non-provider re-adds its uuid to every provider recorded in
                // OldO2UUID, which was read before the removals above, so the links saved by the
                // last OK come back.
                if (!curBuildInfo.O2Obj)
                {
                    string[] oldO2UUid = oldO2.Split(',');
                    foreach (var item in oldO2UUid)
                    {
                        if (item != string.Empty)
                        {
                            List<string> temp = GameManager.Instance.BuildData.HaveBuilds[item];
                            if (!temp.Contains(BuildUid))
                            {
                                temp.Add(BuildUid);
                                GameManager.Instance.BuildData.HaveBuilds[item] = temp;
                            }
                        }
                    }
                }
                // BuildOldPos is set first, then replaced by the saved Pos whenever a BuidDatas
                // record exists, so the record takes priority.
                GameManager.Instance.CurrBuild.transform.position = GameManager.Instance.BuildOldPos;
                if (GameManager.Instance.BuildData.BuidDatas.ContainsKey(curBuildInfo.UUID.ToString()))
                {
                    FBuildData tempBuidData = GameManager.Instance.BuildData.BuidDatas[curBuildInfo.UUID.ToString()];

                    GameManager.Instance.CurrBuild.transform.position = tempBuidData.Pos;
                }
                // When the building being cancelled is a provider, its O2Obj is tinted cyan
                // (0,1,1,1).
                if (GameManager.Instance.CurrBuild && GameManager.Instance.Buildinfo && GameManager.Instance.Buildinfo.O2Obj)
                {
                    GameManager.Instance.Buildinfo.O2Obj.GetComponent<SpriteRenderer>().color = new Color(0f,1f,1f, 1f);
                }
            }
            curBuildInfo.Hide();
            curBuildInfo.ObstacleObj.SetActive(true);
            curBuildInfo.RangeCode.IsChecked = false;
        }

        // Reopens the build list the same way as OnOKClick, but without the ad request.
        if (curBuildInfo.IsNew)
        {
            if (!GameManager.Instance.DeathRecordData.IsGuideOver)
            {
                if (curBuildInfo.BuildTable.m_key == "Arc100016" || curBuildInfo.BuildTable.m_key == "Arc100012")
                {
                    GameManager.Instance.MainUiWindow.ShowBuildScrollView1();
                }
                else
                {
                    GameManager.Instance.MainUiWindow.ShowBuildScrollView();
                }
            }
            else
            {
                GameManager.Instance.MainUiWindow.ShowBuildScrollView();
            }
        }

        GameManager.Instance.CurrBuild = null;
        GameManager.Instance.Buildinfo = null;
        GameManager.Instance.HideGrid();
        GameManager.Instance.IsPlace = false;
        if (GameManager.Instance.MainUiWindow&& !GameManager.Instance.MainUiWindow.IsBuildOpen)
        {
            GameManager.Instance.JoystickObj.SetActive(true);
        }
        GameManager.Instance.BuildSetZhengChangMaterial();
        if (!GameManager.Instance.DeathRecordData.IsGuideOver)
        {
            FGuideData newGuideData = GameManager.Instance.GuideData.Task;
            if (newGuideData.CurGuideID == "Task00208")
            {
                ListGuildGenerate TableData2 = DataGenerateManager<ListGuildGenerate>.GetData(newGuideData.NextGuideID);
                newGuideData.CurGuideID = TableData2.m_key;
                newGuideData.NextGuideID = TableData2.m_NextID;
                GameManager.Instance.GuideData.SetNewGuideData(newGuideData);
            }
        }
        
        UIManager.CloseUIWindow<PlaceWindow>(true, (UI, objs) => { UIManager.DestroyUI(this); });
    }

   
    /// <summary>
    /// Each frame while a building is held, the button group follows the building, and OK is
    /// enabled only when the placement is allowed.
    /// </summary>
    private void Update()
    {
        if (GameManager.Instance.CurrBuild)
        {
            Vector2 temp = Vector2.zero;
            // The world position goes to the screen through the main camera, then into the UI
            // root's local space through UICamera; that point anchors the Pos object.
            Vector2 posi = Camera.main.WorldToScreenPoint(GameManager.Instance.CurrBuild.transform.position);
            RectTransformUtility.ScreenPointToLocalPointInRectangle(m_uiRoot.GetComponent<RectTransform>(), posi, UICamera, out temp);
            GetRectTransform("Pos").anchoredPosition3D = temp;

            // OK needs RangeCode.IsLayDown plus either IsO2 or type 3. When a player exists, the
            // building must also be within 11 units of it, so at 12 units OK is off.
            if (curBuildInfo.RangeCode.IsLayDown && (curBuildInfo.RangeCode.IsO2||curBuildInfo.BuildTable.m_Type==3))
            {
                GetButton("OK").interactable = true;
                if (GameManager.Instance.player)
                {
                    if ((curBuildInfo.transform.position - GameManager.Instance.player.transform.position).magnitude > 11f)
                    {
                        GetButton("OK").interactable = false;
                    }
                    else
                    {
                        GetButton("OK").interactable = true;
                    }
                }
                    
            }
            else
            {
                GetButton("OK").interactable = false;
            }
            // Type 1 buildings are also refused more than 50 units from the world origin. This
            // check runs after the ones above, so it can only turn OK off.
            if(curBuildInfo.BuildTable.m_Type == 1)
            {
                if(curBuildInfo.transform.position.magnitude>50f)
                {
                    GetButton("OK").interactable = false;
                }
            }
        }
        // Any left click or touch start hides the Hint panel.
        if (Input.GetMouseButtonDown(0))
        {
            GetGameObject("Hint").SetActive(false);
        }
    }

    /// <summary>
    /// Clears Begin while the window is shown. The base animation runs as its own coroutine, and
    /// this one only waits for the end of the frame.
    /// </summary>
    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, object[] objs)
    {
        GameManager.Instance.Begin = false;
        StartCoroutine(base.EnterAnim(animComplete, callBack, objs));

        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Sets Begin back and unregisters CloseGameUI before the base exit animation starts, matching
    /// the registration in InitEvent.
    /// </summary>
    public override IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, object[] objs)
    {
        GameManager.Instance.Begin = true;
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
        StartCoroutine(base.ExitAnim(animComplete, callBack, objs));

        yield return new WaitForEndOfFrame();
    }

}
