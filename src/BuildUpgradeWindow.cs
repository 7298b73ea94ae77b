/*
 * Shows the selected building's current level and, when its table row names a next level, that
 * level's stats and a list of costs; it then spends those costs and swaps the building for its
 * upgraded row. OnOpen reads the building's save data and table row from the game manager's
 * current build info, looks up the next row, and may advance a guide step. Init then fills the
 * texts and builds one BuildUpgradeItem row per cost, folding each row's result into IsOk.
 * OnUpgradeClick relies on IsOk: it pays and upgrades only when it is true, and otherwise opens
 * the Tips panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;

public class BuildUpgradeWindow : UIWindowBase
{
    /// <summary>
    /// Save data for the building being viewed; its BuildID and LV are rewritten on upgrade and
    /// sent back through BuildData.UpDataValue.
    /// </summary>
    FBuildData fBuildData;
    BuildTableGenerate buildTable;
    /// <summary>
    /// Table row of the next level; it stays null when the current row's m_NextID is "0", which
    /// Init treats as max level.
    /// </summary>
    BuildTableGenerate NextbuildTable;
    SpriteAtlas BuildAtlas;
    SpriteAtlas ItemAtlas;
    /// <summary>
    /// True only while a next level exists and every cost row reported success. OnUpgradeClick
    /// reads it instead of checking again, so it is also what keeps NextbuildTable from being used
    /// when null.
    /// </summary>
    bool IsOk = true;

    public override void OnOpen()
    {
        GameManager.Instance.ClickButtonSFX();

        BuildAtlas = ResourceManager.Load<SpriteAtlas>("BuildIcon");
        ItemAtlas = ResourceManager.Load<SpriteAtlas>("ItemIcon");
        fBuildData = GameManager.Instance.Buildinfo.BuildData;
        buildTable = GameManager.Instance.Buildinfo.BuildTable;
        // An m_NextID of "0" marks the last level, so no next row is loaded.
        if (buildTable.m_NextID != "0")
        {
            NextbuildTable = DataGenerateManager<BuildTableGenerate>.GetData(buildTable.m_NextID);
        }

        GetText("GuideText").text = GameManager.Instance.GetLanguageByString("BuildIcon_10004");
        if (!GameManager.Instance.DeathRecordData.IsGuideOver)
        {
            FGuideData guideData = GameManager.Instance.GuideData.Task;

            if (guideData != null)
            {
                // Only at guide step Task00213 does opening this window show the guide marker and
                // move the guide one step on, writing the next entry's key and NextID back through
                // SetNewGuideData.
                if (guideData.CurGuideID == "Task00213")
                {
                    GetRectTransform("ScrollView").Find("Guide").gameObject.SetActive(true);
                    ListGuildGenerate listGuide = DataGenerateManager<ListGuildGenerate>.GetData(guideData.NextGuideID);
                    guideData.CurGuideID = listGuide.m_key;
                    guideData.NextGuideID = listGuide.m_NextID;
                    GameManager.Instance.GuideData.SetNewGuideData(guideData);
                }
            }
        }

        // Init must run after the table rows and atlases are loaded above, since it reads all of
        // them.
        Init();
        InitEvent();
        GameManager.Instance.VivoSDK.ShowProb();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    private void Init()
    {
        GetText("TipsText").text = GameManager.Instance.GetLanguageByString("BuildUpgrade_10010");
        GetText("Text").text = GameManager.Instance.GetLanguageByString("WarehouseUpgrade_10001");
        GetImage("Icon").sprite = BuildAtlas.GetSprite(buildTable.m_IconImg);
        GetText("Name").text = GameManager.Instance.GetLanguageByString(buildTable.m_TID);
        GetText("NumberText").text = string.Format(GameManager.Instance.GetLanguageByString("BuildUpgrade_10001"), GameManager.Instance.BuildListData.BuildList[buildTable.m_MainID].CurNumber);
        GetText("LVText").text = string.Format(GameManager.Instance.GetLanguageByString("BuildUpgrade_10002"), fBuildData.LV);
        // Row types 1, 2, 4 and 12 each choose their own property text; any other type leaves
        // CurPropertyTextL unchanged.
        if (buildTable.m_Type == 1)
        {
            // m_Output[0] has its quote characters removed and the leading "Amg101002," stripped,
            // so a quoted entry Amg101002,30 displays as 30.
            GetText("CurPropertyTextL").text = string.Format(GameManager.Instance.GetLanguageByString("BuildUpgrade_10003"), buildTable.m_RangeNum, buildTable.m_Output[0].Replace("\"", string.Empty).Replace("Amg101002,", string.Empty));
        }
        else if (buildTable.m_Type == 2)
        {
            GetText("CurPropertyTextL").text = string.Format(GameManager.Instance.GetLanguageByString("BuildUpgrade_10004"), buildTable.m_Output[0].Replace("\"", string.Empty).Replace("Amg101003,", string.Empty));
        }
        else if (buildTable.m_Type == 4)
        {
            GetText("CurPropertyTextL").text = string.Format(GameManager.Instance.GetLanguageByString("BuildUpgrade_10005"), GameManager.Instance.GetLanguageByString(buildTable.m_TDID));
        }
        else if (buildTable.m_Type == 12)
        {
            GetText("CurPropertyTextL").text = string.Format(GameManager.Instance.GetLanguageByString("BuildUpgrade_10006"), buildTable.m_Population);
        }
        //还能升级
        if (NextbuildTable != null)
        {
            GameObject IconItemObj = null;
            // Set before the cost loop so that each row can only clear it.
            IsOk = true;
            GetGameObject("NextInfoObj").SetActive(true);
            GetImage("NextIcon").sprite = BuildAtlas.GetSprite(NextbuildTable.m_IconImg);
            GetText("NextLVText").text = string.Format(GameManager.Instance.GetLanguageByString("BuildUpgrade_10007"), fBuildData.LV + 1);
            if (NextbuildTable.m_Type == 1)
            {
                GetText("NextPropertyTextL").text = string.Format(GameManager.Instance.GetLanguageByString("BuildUpgrade_10003"), NextbuildTable.m_RangeNum, NextbuildTable.m_Output[0].Replace("\"", string.Empty).Replace("Amg101002,", string.Empty));
            }
            else if (NextbuildTable.m_Type == 2)
            {
                GetText("NextPropertyTextL").text = string.Format(GameManager.Instance.GetLanguageByString("BuildUpgrade_10004"), NextbuildTable.m_Output[0].Replace("\"", string.Empty).Replace("Amg101003,", string.Empty));
            }
            else if (NextbuildTable.m_Type == 4)
            {
                GetText("NextPropertyTextL").text = string.Format(GameManager.Instance.GetLanguageByString("BuildUpgrade_10005"), GameManager.Instance.GetLanguageByString(buildTable.m_TDID));
            }
            else if (NextbuildTable.m_Type == 12)
            {
                GetText("NextPropertyTextL").text = string.Format(GameManager.Instance.GetLanguageByString("BuildUpgrade_10006"), NextbuildTable.m_Population);
            }
            // Each requirement is a quoted "itemID,count" string, and "0" entries are skipped. For
            // a quoted ItemA,5, TheIDList becomes ["ItemA", "5"].
            foreach (string str in NextbuildTable.m_Requirement)
            {
                if (str != "0")
                {
                    string[] TheIDList = str.Replace("\"", string.Empty).Split(',');
                    // The first cost row is created from the BuildUpgradeItem prefab under
                    // Content; each later row is a clone of the previous one, and Info then
                    // overwrites its contents.
                    if (IconItemObj == null)
                    {
                        IconItemObj = GameObjectManager.CreateGameObject("BuildUpgradeItem", GetGameObject("Content"));
                    }
                    else
                    {
                        IconItemObj = Instantiate(IconItemObj, GetRectTransform("Content"));
                    }
                    IconItemObj.name = TheIDList[0];
                    IconItemObj.GetComponent<RectTransform>().localScale = Vector3.one;
                    ItemTableGenerate itemTable = DataGenerateManager<ItemTableGenerate>.GetData(TheIDList[0]);
                    int num = 0;
                    // The Amg101001 requirement is measured against the player's population; every
                    // other ID counts backpack plus warehouse stock, so 3 in the backpack and 4 in
                    // the warehouse give 7.
                    if (TheIDList[0] == "Amg101001")
                    {
                        num = GameManager.Instance.PlayerData.Population;
                    }
                    else
                    {
                        if (GameManager.Instance.BackpackData.GetItem(TheIDList[0]) != null)
                        {
                            num += GameManager.Instance.BackpackData.GetItem(TheIDList[0]).goodsCount;
                        }
                        num += GameManager.Instance.WarehouseData.GetItemNum(TheIDList[0]);

                    }
                    // The row receives the amount held and the required count parsed from the
                    // second field; a false return marks the upgrade as not affordable.
                    bool IsTrue = IconItemObj.GetComponent<BuildUpgradeItem>().Info(GetScrollRect("ScrollView"), itemTable, this, ItemAtlas.GetSprite(itemTable.m_Icon), num, int.Parse(TheIDList[1]));
                    if (!IsTrue)
                    {
                        IsOk = false;
                    }
                }
            }
            GetRectTransform("Upgrade").Find("Text").GetComponent<Text>().text = GameManager.Instance.GetLanguageByString("BuildUpgrade_10009");
        }
        //不能升级
        else
        {
            // With no next level, IsOk stays false so the upgrade handler never reads
            // NextbuildTable, the button is disabled and the cost list is hidden.
            IsOk = false;
            GetButton("Upgrade").interactable = false;
            GetRectTransform("Upgrade").Find("Text").GetComponent<Text>().text = "已满级";
            GetRectTransform("Upgrade").Find("Text").GetComponent<Text>().text = GameManager.Instance.GetLanguageByString("BuildUpgrade_10008");
            GetGameObject("ScrollView").SetActive(false);
        }
    }

    /// <summary>
    /// 初始化事件
    /// </summary>
    private void InitEvent()
    {
        AddOnClickListener("Close", OnCloseClick);
        AddOnClickListener("CloseTips", OnCloseTipsClick);
        AddOnClickListener("Upgrade", OnUpgradeClick);

        // Lets a global CloseGameUI event close this window; the matching RemoveEvent is in
        // ExitAnim.
        GlobalEvent.AddEvent(UIEventType.CloseGameUI, CloseGameUI);
    }

    private void CloseGameUI(params object[] args)
    {
        UIManager.CloseUIWindow(this, true,
            (UI, objs) =>
            {
                UIManager.DestroyUI(this); ;
            });
    }

    /// <summary>
    /// 关闭UI窗口
    /// </summary>
    /// <param name="e"></param>
    private void OnCloseClick(InputUIOnClickEvent e)
    {
        // Closing at guide step Task00214 hides the guide marker and advances the guide one step,
        // mirroring the Task00213 step in OnOpen.
        if (!GameManager.Instance.DeathRecordData.IsGuideOver)
        {
            FGuideData guideData = GameManager.Instance.GuideData.Task;

            if (guideData != null)
            {
                if (guideData.CurGuideID == "Task00214")
                {
                    GetRectTransform("ScrollView").Find("Guide").gameObject.SetActive(false);
                    ListGuildGenerate listGuide = DataGenerateManager<ListGuildGenerate>.GetData(guideData.NextGuideID);
                    guideData.CurGuideID = listGuide.m_key;
                    guideData.NextGuideID = listGuide.m_NextID;
                    GameManager.Instance.GuideData.SetNewGuideData(guideData);
                }

            }
        }
        UIManager.CloseUIWindow(this, true,
            (UI, objs) =>
            {
                UIManager.DestroyUI(this);
            });
    }

    /// <summary>
    /// 关闭Tips面板
    /// </summary>
    /// <param name="e"></param>
    private void OnCloseTipsClick(InputUIOnClickEvent e)
    {
        GetGameObject("Tips").SetActive(false);
    }

    /// <summary>
    /// 升级建筑
    /// </summary>
    /// <param name="e"></param>
    private void OnUpgradeClick(InputUIOnClickEvent e)
    {
        // At guide step Task00214, upgrading only hides the marker; unlike closing, it does not
        // advance the guide.
        if (!GameManager.Instance.DeathRecordData.IsGuideOver)
        {
            FGuideData guideData = GameManager.Instance.GuideData.Task;

            if (guideData != null)
            {
                if (guideData.CurGuideID == "Task00214")
                {
                    GetRectTransform("ScrollView").Find("Guide").gameObject.SetActive(false);

                }

            }
        }
        if (IsOk)
        {
            // Costs are paid from the backpack first and the remainder from the warehouse; the
            // Amg101001 entry is not subtracted here. Needing 5 with 3 in the backpack uses those
            // 3 and takes 2 from the warehouse.
            foreach (string str in NextbuildTable.m_Requirement)
            {
                if (str != "0")
                {
                    string[] TheIDList = str.Replace("\"", string.Empty).Split(',');
                    if (TheIDList[0] != "Amg101001")
                    {
                        int num = int.Parse(TheIDList[1]);
                        if (GameManager.Instance.BackpackData.GetItem(TheIDList[0]) != null)
                        {
                            int checknum = GameManager.Instance.BackpackData.GetItem(TheIDList[0]).goodsCount;
                            if (checknum >= num)
                            {
                                GameManager.Instance.BackpackData.UseItem(TheIDList[0], num);
                                num = 0;
                            }
                            else
                            {
                                num -= checknum;
                                GameManager.Instance.BackpackData.UseItem(TheIDList[0], checknum);
                            }
                        }

                        if (num != 0)
                        {
                            GameManager.Instance.WarehouseData.SubItem(TheIDList[0], num);
                        }

                    }
                }
            }
            // The save data takes the next row's key and the raised level before it is written
            // back, so the rebuilt building below uses the new ID.
            fBuildData.BuildID = NextbuildTable.m_key;
            fBuildData.LV++;
            GameManager.Instance.BuildData.UpDataValue(fBuildData);
            GameManager.Instance.Buildinfo.ChangeParent();
            if (NextbuildTable.m_Type == 12)
            {
                // Only the population gain between the two levels is added, so going from 10 to 15
                // raises MaxPopulation by 5.
                GameManager.Instance.PlayerData.MaxPopulation += NextbuildTable.m_Population - buildTable.m_Population;
            }

            // Recreates the building from the new BuildID, passing in the updated save data.
            GameManager.Instance.CreateBuildFromShop(fBuildData.BuildID, true, fBuildData);

            UIManager.CloseUIWindow(this, true,
             (UI, objs) =>
             {
                 UIManager.DestroyUI(this); ;
             });
        }
        else
        {
            // NextbuildTable is null only at max level, where the button is already disabled, so
            // the Tips panel opens only when costs are not met.
            if (NextbuildTable != null)
            {
                GetGameObject("Tips").SetActive(true);
            }
        }
    }

    /// <summary>
    /// 显示信息框
    /// </summary>
    /// <param name="ver"></param>
    /// <param name="itemTable"></param>
    public void ShowTips(Vector3 ver, ItemTableGenerate itemTable)
    {
        // Shows the item tips panel at the given position with the item's localized name; HideTips
        // hides it again.
        GetRectTransform("ItemTips").Find("Text").GetComponent<Text>().text = GameManager.Instance.GetLanguageByString(itemTable.m_Tid);
        GetRectTransform("ItemTips").position = ver;
        GetGameObject("ItemTips").SetActive(true);
    }

    /// <summary>
    /// 隐藏信息框
    /// </summary>
    public void HideTips()
    {
        GetGameObject("ItemTips").SetActive(false);
    }

    #region 动画播放
    /// <summary>
    /// Starts the base enter animation as a separate coroutine and returns after one end-of-frame
    /// wait, without waiting for the animation to finish.
    /// </summary>
    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, object[] objs)
    {
        StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }

    public override IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, object[] objs)
    {
        GameManager.Instance.CloseWindowSFX();

        // Removing the listener here pairs with InitEvent, so a closed window no longer answers
        // CloseGameUI.
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);

        StartCoroutine(base.ExitAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }
    #endregion
}
