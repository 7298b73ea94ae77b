/*
 * Lets the player set how many workers staff the current building, from 0 up to a cap, and applies
 * the change only on confirm. OnOpen reads the building's saved data and table row from
 * GameManager.Instance.Buildinfo, works out NumMax, and sets the count text and the Add and Sub
 * sprites. OnClickSub and OnClickAdd move CurrNum by one and keep those sprites in step.
 * OnClickConfirm writes CurrNum back, moves the difference to or from the idle population, saves
 * and closes. The CloseGameUI listener added in InitEvent is removed again in ExitAnim.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class BroadcastWindow : UIWindowBase
{
    private Animator Animator;// 播音机动画
    private Sprite StopSprite;// 没动画时的图
    private UnityEngine.U2D.SpriteAtlas BtnAtlas;//逻辑按钮对应的图集
    private UnityEngine.U2D.SpriteAtlas BuildIconAtlas;//建筑对应图集
    private FBuildData fBuildData;//本地数据
    private BuildTableGenerate buildTable;//表数据
    private int CurrNum = 0;// 当前工作值
    private int NumMax = 2;// 最大工作值

    /// <summary>
    /// 窗口加载时会调用一次
    /// </summary>
    public override void OnOpen()
    {
        //加载图集
        BtnAtlas = ResourceManager.Load<UnityEngine.U2D.SpriteAtlas>("WarehouseBtnIcon");
        BuildIconAtlas = ResourceManager.Load<UnityEngine.U2D.SpriteAtlas>("BuildIcon");

        //获取停转提前保存的图
        StopSprite = GetImage("Animator").sprite;

        //获取动画
        Animator = GetGameObject("Animator").GetComponent<Animator>();

        //把数据保存到本地
        fBuildData = GameManager.Instance.Buildinfo.BuildData;

        //获取表
        buildTable = GameManager.Instance.Buildinfo.BuildTable;

        //判断是否工作中
        if (fBuildData.Station > 0)
        {
            //开启动画
            Animator.enabled = true;
        }

        //最大值取决于是建筑人容量和闲置人口谁小取谁，闲置人口是包括动画中的人也加上了的
        if (buildTable.m_InPeople <= fBuildData.Station + GameManager.Instance.PlayerData.IdlerNumber)
        {
            // The cap is the smaller of the building's capacity and the workers available, where
            // available counts the building's current workers plus the idle ones. Example:
            // m_InPeople 3, Station 1 and IdlerNumber 1 make the test 3 <= 2 false, so NumMax is
            // 2.
            NumMax = buildTable.m_InPeople;
        }
        else
        {
            NumMax = fBuildData.Station + GameManager.Instance.PlayerData.IdlerNumber;
        }

        //保存当工作值
        CurrNum = fBuildData.Station;

        //修改文本
        GetText("Num").text = CurrNum.ToString();

        //修改标题
        GetText("Title").text = buildTable.m_Name;

        //最大值的时候，要把对应的逻辑改为灰色
        if (CurrNum == NumMax)
        {
            // This branch also covers CurrNum and NumMax both being 0. No branch handles CurrNum 0
            // below NumMax, so in that case the sprites keep what the window already shows.
            GetImage("Add").sprite = BtnAtlas.GetSprite("Add_OFF");
            GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_ON");
        }
        //否则都为开启
        else if (CurrNum > 0 && CurrNum < NumMax)
        {
            GetImage("Add").sprite = BtnAtlas.GetSprite("Add_ON");
            GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_ON");
        }

        //修改图标
        GetImage("Icon").sprite = BuildIconAtlas.GetSprite(buildTable.m_IconImg);

        InitEvent();

        GameManager.Instance.VivoSDK.ShowProb();
    }

    /// <summary>
    /// 监听按钮
    /// </summary>
    private void InitEvent()
    {
        // 关闭按钮
        AddOnClickListener("Cancle", (e) =>
        {
            // Cancel closes without saving, so any CurrNum change is dropped. The callback
            // destroys the window and plays the close sound once the close finishes.
            UIManager.CloseUIWindow(this, true, (UI, objs) => { UIManager.DestroyUI(this); GameManager.Instance.CloseWindowSFX(); });
        });
        // 逻辑按钮 减少
        AddOnClickListener("Sub", OnClickSub,null);
        // 逻辑按钮 增加
        AddOnClickListener("Add", OnClickAdd, null);
        // 确认按钮
        AddOnClickListener("Confirm", OnClickConfirm, null);
        // 监听是否需要关闭UI
        GlobalEvent.AddEvent(UIEventType.CloseGameUI, CloseGameUI);
    }

    // 关闭UI
    private void CloseGameUI(params System.Object[] args)
    {
        // Runs on the global CloseGameUI event and also discards unsaved changes, but unlike
        // Cancel it plays no close sound.
        UIManager.CloseUIWindow(this, true, (UI, objs) => { UIManager.DestroyUI(this); });
    }

    // 逻辑按钮 减少
    private void OnClickSub(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();

        //如果工作值为0就没有必要继续
        if (CurrNum == 0)
        {
            // The click sound has already played even when the count cannot go lower.
            return;
        }

        //工作值自减1
        CurrNum--;

        //修改文本
        GetText("Num").text = CurrNum.ToString();

        //工作值为0的时候，图标改为灰色
        if (CurrNum == 0)
        {
            GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_OFF");
        }

        //当工作值从最大值减少时，开启增加
        if (CurrNum == NumMax - 1)
        {
            // Only the step down from the cap turns Add back on; with NumMax 2, going from 2 to 1
            // matches NumMax - 1.
            GetImage("Add").sprite = BtnAtlas.GetSprite("Add_ON");
        }
    }

    // 逻辑按钮 增加
    private void OnClickAdd(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        //如果工作值为最大值就没有必要继续
        if (CurrNum == NumMax)
        {
            // Guards the upper bound, so CurrNum never passes NumMax.
            return;
        }

        //工作值自增1
        CurrNum++;

        //修改文本
        GetText("Num").text = CurrNum.ToString();

        //工作值为最大值的时候，图标改为灰色
        if(CurrNum == NumMax)
        {
            GetImage("Add").sprite = BtnAtlas.GetSprite("Add_OFF");
        }

        //当工作值从0增加时，开启减少
        if (CurrNum == 1)
        {
            // Only the step up from 0 turns Sub back on.
            GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_ON");
        }
    }

    //确定按钮
    private void OnClickConfirm(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        //获取本次工作值与上次工作值差值
        int num = fBuildData.Station - CurrNum;
        //更新本地数据
        fBuildData.Station = CurrNum;
        //更新闲置角色
        GameManager.Instance.PlayerData.IdlerNumber += num;
        //更新数据
        GameManager.Instance.BuildData.UpDataValue(fBuildData);
        // The player data also keeps the confirmed count in BroadcastMan.
        GameManager.Instance.PlayerData.BroadcastMan = CurrNum;
        //判断工作值是否大于0
        if (fBuildData.Station > 0)
        {
            //开启动画
            Animator.enabled = true;
        }
        else
        {
            //停止动画
            Animator.enabled = false;
            //功能值转为初始图
            GetImage("Animator").sprite = StopSprite;
        }

        // The window closes only after all the data is written, so the saved building state
        // matches what the window last showed.
        UIManager.CloseUIWindow(this, true, (UI, objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }

    /// <summary>
    /// ui界面重新启动时执行
    /// </summary>
    public override void OnRefresh()
    {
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
        // The base enter animation runs as a separate coroutine. This one only waits for the end
        // of the frame and does not wait for the base animation to finish.
        StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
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
        // This pairs with the AddEvent in InitEvent, so a closed window stops reacting to
        // CloseGameUI.
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
        StartCoroutine(base.ExitAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }
}
