/*
 * Shows the warehouse's current level and grid count. If the build table has a next level, it
 * lists that level's requirements with the amounts the player holds and enables upgrading only
 * when every row passes. Init reads WarehouseData.LVID to find the current and next
 * BuildTableGenerate rows, fills reusable requirement rows and sets IsOk. OnUpgradeClick relies on
 * IsOk and NextbuildTable to consume the items, advance the level and call Init again to redraw.
 * Holdings count both backpack and warehouse, and consumption draws on the backpack first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

/// <summary>
/// 仓库升级UI
/// </summary>
public class WarehouseUpgradeWindow : UIWindowBase
{
 

    /// <summary>
    /// Row for the current level. NextbuildTable stays null at the top level, where m_NextID is
    /// "0".
    /// </summary>
    private BuildTableGenerate buildTable;
    private BuildTableGenerate NextbuildTable;
    private SpriteAtlas ItemAtlas;

    private SpriteAtlas CookAtlas;

    /// <summary>
    /// Set by Init: true only when a next level exists and no requirement row failed.
    /// OnUpgradeClick upgrades only when it is true.
    /// </summary>
    private bool IsOk = true;

    /// <summary>
    /// Pool of six requirement rows, created once and reused by each Init. All rows are hidden
    /// first, then one is shown per listed requirement.
    /// </summary>
    private List<WarehouseUpgradeItem> ItemInfos = new List<WarehouseUpgradeItem>();
    /// <summary>
    /// 初始化接口
    /// </summary>
    public override void OnOpen()
    {
        GameManager.Instance.ClickButtonSFX();
        ItemAtlas = ResourceManager.Load<SpriteAtlas>("ItemIcon");
        CookAtlas = ResourceManager.Load<SpriteAtlas>("CookIcon");
        Init();
        InitEvent();
        GameManager.Instance.VivoSDK.ShowProb();
    }

 

    private void InitEvent()
    {
        AddOnClickListener("Close", OnCloseClick);
        AddOnClickListener("CloseTips", OnCloseTipsClick);
        AddOnClickListener("Upgrade", OnUpgradeClick);
        GlobalEvent.AddEvent(UIEventType.CloseGameUI, CloseGameUI);
        GetText("Text").text = GameManager.Instance.GetLanguageByString("WarehouseUpgrade_10001");
    }

    /// <summary>
    /// Answers the global CloseGameUI event with the same close-and-destroy steps as the Close
    /// button.
    /// </summary>
    private void CloseGameUI(object[] args)
    {
        //关闭当前UI
        UIManager.CloseUIWindow(this, true, (UI, objs) =>
        {
            //销毁UI预设
            UIManager.DestroyUI(this);
        });
    }

    //点击关闭按钮
    private void OnCloseClick(InputUIOnClickEvent e)
    {

        //关闭当前UI
        UIManager.CloseUIWindow(this, true, (UI, objs) =>
        {
            //销毁UI预设
            UIManager.DestroyUI(this);
        });
    }

    private void OnCloseTipsClick(InputUIOnClickEvent e)
    {
        GetGameObject("Tips").SetActive(false);
    }

    private void Init()
    {
        buildTable = null;
        NextbuildTable = null;
        buildTable = DataGenerateManager<BuildTableGenerate>.GetData(GameManager.Instance.WarehouseData.LVID);
        // A next id of "0" marks the highest level.
        if (buildTable.m_NextID != "0")
        {
            NextbuildTable = DataGenerateManager<BuildTableGenerate>.GetData(buildTable.m_NextID);
        }
       
        GetText("LVText").text = string.Format(GameManager.Instance.GetLanguageByString("WarehouseUpgrade_10002"),
            GameManager.Instance.WarehouseData.LV);
        GetText("CurPropertyTextL").text = string.Format(GameManager.Instance.GetLanguageByString("WarehouseUpgrade_10003"),
            GameManager.Instance.WarehouseData.GirdNum);
        foreach (WarehouseUpgradeItem item in ItemInfos)
        {
            item.gameObject.SetActive(false);
        }
        
        if (NextbuildTable!=null)
        {
            IsOk = true;
            GetText("NextPropertyTextL").text = string.Format(GameManager.Instance.GetLanguageByString("WarehouseUpgrade_10004"), NextbuildTable.m_Population);
            GetImage("Upgrade").sprite= CookAtlas.GetSprite("End_ON");
            // Rows are instantiated only on the first Init, so later refreshes after an upgrade
            // reuse them.
            if (ItemInfos.Count==0)
            {
                for (int i = 0; i < 6; i++)
                {
                    GameObject Item = Instantiate(GetGameObject("ItemOriginal"), GetRectTransform("Content"));
                    Item.name = i.ToString();
                    Item.GetComponent<RectTransform>().localScale = Vector3.one;
                    ItemInfos.Add(Item.GetComponent<WarehouseUpgradeItem>());
                }
               
            }
          
            int index = 0;
            // Each requirement is an "id,count" string that may be quoted. Quotes are stripped
            // before splitting, and an entry of "0" is skipped without taking a row.
            foreach (string item in NextbuildTable.m_Requirement)
            {
                if(item!="0")
                {
                    string[] Group= item.Replace("\"", string.Empty).Split(',');

                    ItemTableGenerate itemTable = DataGenerateManager<ItemTableGenerate>.GetData(Group[0]);
                    int CurrNum = 0;
                    // For this id the current amount is the player's population instead of item
                    // holdings, and OnUpgradeClick does not consume it.
                    if (Group[0]=="Amg101001")
                    {
                        CurrNum = GameManager.Instance.PlayerData.Population;
                    } else
                    {
                        // Other items count both the backpack stack and the warehouse stock: 3 in
                        // the backpack plus 5 stored gives 8.
                        if (GameManager.Instance.BackpackData.GetItem(Group[0])!=null)
                        {
                            CurrNum += GameManager.Instance.BackpackData.GetItem(Group[0]).goodsCount;
                        }
                      
                        CurrNum += GameManager.Instance.WarehouseData.GetItemNum(Group[0]);
                    }
                    WarehouseUpgradeItem itemObj = ItemInfos[index];
                    itemObj.gameObject.SetActive(true);
                    index++;
                    // A false result from Info for any row clears IsOk and switches the button to
                    // the off sprite.
                    if (!itemObj.Info(GetScrollRect("ScrollView"), itemTable,this, ItemAtlas.GetSprite(itemTable.m_Icon), CurrNum, int.Parse(Group[1])))
                    {
                        IsOk = false;
                        GetImage("Upgrade").sprite = CookAtlas.GetSprite("Begin_OFF");
                    }
                }
            }
            GetRectTransform("Upgrade").Find("Text").GetComponent<Text>().text= GameManager.Instance.GetLanguageByString("WarehouseUpgrade_10006");
        }
        else
        {
            // At the top level the next-level panel is hidden and the button stays off, with a
            // different label.
            IsOk = false;
            GetGameObject("NextInfoObj").SetActive(false);
            GetImage("Upgrade").sprite = CookAtlas.GetSprite("Begin_OFF");
            GetRectTransform("Upgrade").Find("Text").GetComponent<Text>().text = GameManager.Instance.GetLanguageByString("WarehouseUpgrade_10005");
        }
    }

    private void OnUpgradeClick(InputUIOnClickEvent e)
    {
        if (IsOk)
        {
            // Consumption parses requirements the same way Init does and skips the population
            // requirement.
            foreach (string item in NextbuildTable.m_Requirement)
            {
                if (item != "0")
                {
                    string[] Group = item.Replace("\"", string.Empty).Split(',');
                    if (Group[0] != "Amg101001")
                    {
                        //优先消耗玩家包裹第一位是若果大于的话就消耗第二位页
                        int SubNum = int.Parse(Group[1]);

                        // Backpack stock is used first. Needing 10 with 4 in the backpack uses all
                        // 4 and leaves 6 for the warehouse, while 12 in the backpack covers all 10
                        // and the warehouse is not touched.
                        if (GameManager.Instance.BackpackData.GetItem(Group[0]) != null)
                        {
                            int PlayerNum = GameManager.Instance.BackpackData.GetItem(Group[0]).goodsCount;

                            if (PlayerNum >= SubNum)
                            {
                                GameManager.Instance.BackpackData.UseItem(Group[0], SubNum);
                                SubNum = 0;
                            }else
                            {
                                SubNum -= PlayerNum;
                                GameManager.Instance.BackpackData.UseItem(Group[0], PlayerNum);
                            }
                        }
                        if (SubNum==0)
                        {
                            continue;
                        }
                        GameManager.Instance.WarehouseData.SubItem(Group[0], SubNum);
                    
                    }
                }
            }
            // Moves to the next row's key, raises LV by one and adds that row's m_Population to
            // the grid count. Init then redraws for the new level, and RefreshItemView is
            // dispatched to other listeners.
            GameManager.Instance.WarehouseData.LVID = NextbuildTable.m_key;
            GameManager.Instance.WarehouseData.LV++;
            GameManager.Instance.WarehouseData.AddGirdNum(NextbuildTable.m_Population);
            Init();
            GlobalEvent.DispatchEvent(UIEventType.RefreshItemView);
        }
        else
        {
            // When upgrading is off because of shortages, the Tips panel opens. At the top level
            // nothing happens.
            if (NextbuildTable!=null)
            {
                GetGameObject("Tips").SetActive(true);
            }
          
        }
    }
    
        
    /// <summary>
    /// Shows the localized text for the item's m_Tid at world position ver. HideTips hides it
    /// again.
    /// </summary>
    public void ShowTips(Vector3 ver,ItemTableGenerate itemTable)
    {
        GetRectTransform("ItemTips").Find("Text").GetComponent<Text>().text=
            GameManager.Instance.GetLanguageByString(itemTable.m_Tid);
        GetRectTransform("ItemTips").position = ver;
        GetGameObject("ItemTips").SetActive(true);
    }
    
    public void HideTips()
    {
        GetGameObject("ItemTips").SetActive(false);
    }

    /// <summary>
    /// 入场动画
    /// </summary>
    /// <param name="animComplete">动画完成回调</param>
    /// <param name="callBack">UI入场逻辑和数据处理回调</param>
    /// <param name="objs">参数列表</param>
    /// <returns></returns>
    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, object[] objs)
    {
        // The base animation runs as its own coroutine, so this one only waits for the end of the
        // frame.
        StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// 出场动画
    /// </summary>
    /// <param name="animComplete">动画完成回调</param>
    /// <param name="callBack">UI出场逻辑和数据处理回调</param>
    /// <param name="objs">参数列表</param>
    /// <returns></returns>
    public override IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, object[] objs)
    {
        GameManager.Instance.CloseWindowSFX();
        // Removes the listener added in InitEvent, so a closed window no longer reacts to
        // CloseGameUI.
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
        StartCoroutine(base.ExitAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }

}
