/*
 * Lets the player assign workers to the current building, taking them from or returning them to
 * the idle pool. OnOpen loads the three sprite atlases before SetState uses them, then the Add and
 * Sub handlers move CurrNum between 0 and NumMax while swapping button sprites at the limits.
 * Confirm writes the new count back to the building and adjusts the idle count by the difference.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

public class WorkersInWindow:UIWindowBase
{
    private SpriteAtlas BtnAtlas;
    private SpriteAtlas EnterIcon;
    private SpriteAtlas BuildIconAtlas;
    FBuildData fBuildData;
    BuildTableGenerate buildTable;
    int CurrNum = 0;
    /// <summary>
    /// Replaced in SetState before the buttons can use it.
    /// </summary>
    int NumMax=6;
    public override void OnOpen()
    {
        BtnAtlas= ResourceManager.Load<SpriteAtlas>("WarehouseBtnIcon");
        EnterIcon= ResourceManager.Load<SpriteAtlas>("EnterIcon");
        BuildIconAtlas= ResourceManager.Load<SpriteAtlas>("BuildIcon");
        InitEvent();
        SetState();
    }

    void SetState()
    {
        fBuildData = GameManager.Instance.Buildinfo.BuildData;
        buildTable = GameManager.Instance.Buildinfo.BuildTable;

        GetText("Title").text = buildTable.m_Name;
        GetImage("Icon").sprite = BuildIconAtlas.GetSprite(buildTable.m_IconImg);
        GetText("Intro").text = GameManager.Instance.GetLanguageByString(buildTable.m_TDID);
        // NumMax is the smaller of the building's capacity and the workers available to it,
        // meaning those already stationed plus the idle ones. Capacity 5, station 2, idle 1 gives
        // 3.
        if (buildTable.m_InPeople <= fBuildData.Station+GameManager.Instance.PlayerData.IdlerNumber)
        {
            NumMax = buildTable.m_InPeople;
        }
        else
        {
            NumMax = fBuildData.Station + GameManager.Instance.PlayerData.IdlerNumber;
        }

        CurrNum = fBuildData.Station;


        GetText("Num").text = CurrNum.ToString();
        // When CurrNum is 0 and NumMax is above 0, neither branch runs and both buttons keep their
        // existing sprites.
        if (CurrNum== NumMax)
        {
            GetImage("Add").sprite= BtnAtlas.GetSprite("Add_OFF");
            GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_ON");
        }
        else if(CurrNum>0&& CurrNum<NumMax)
        {
            GetImage("Add").sprite = BtnAtlas.GetSprite("Add_ON");
            GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_ON");
        }
        // The status text and dot change only for an unstaffed building; otherwise they are left
        // as they were.
        if (fBuildData.Station == 0)
        {
            GetText("StateText").text = "<color=#C35A57>未工作中</color>";
            GetImage("DianState").sprite=EnterIcon.GetSprite("CR");
        }
        GetText("IdlerNum").text = string.Format("{0}", GameManager.Instance.PlayerData.IdlerNumber);
    }

    void InitEvent()
    {
        AddOnClickListener("Cancle", (e) =>
        {
            UIManager.CloseUIWindow(this, true, (UI, objs) =>
            {
                UIManager.DestroyUI(this);
                GameManager.Instance.CloseWindowSFX();
            });

        });
        AddOnClickListener("Sub", OnClickSub);
        AddOnClickListener("Add", OnClickAdd);
        AddOnClickListener("Confirm", OnClickConfirm);
        GlobalEvent.AddEvent(UIEventType.CloseGameUI, CloseGameUI);
    }

    private void CloseGameUI(params object[] args)
    {
        UIManager.CloseUIWindow(this, true, (UI, objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }

    private void OnClickSub(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        // Stops at zero; the Sub sprite turns off on reaching zero, and Add turns back on after
        // leaving the maximum.
        if (CurrNum==0)
        {
            return;
        }

        CurrNum--;
        GetText("Num").text = CurrNum.ToString();
        if (CurrNum == 0)
        {
            GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_OFF");
        }
        if (CurrNum== NumMax-1)
        {
            GetImage("Add").sprite = BtnAtlas.GetSprite("Add_ON");
        }
    }
    private void OnClickAdd(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        // Stops at NumMax; Add turns off on reaching it, and Sub turns on when leaving zero.
        if (CurrNum == NumMax)
        {
            return;
        }
        CurrNum++;
        GetText("Num").text = CurrNum.ToString();
        if (CurrNum== NumMax)
        {
            GetImage("Add").sprite = BtnAtlas.GetSprite("Add_OFF");
        }
        if (CurrNum==1)
        {
            GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_ON");
        }
    }


    /// <summary>
    /// 确认分配
    /// </summary>
    /// <param name="e"></param>
    private void OnClickConfirm(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();

        // A positive difference returns workers to the idle pool and a negative one takes them:
        // station 2 raised to 3 gives -1, so idle 1 becomes 0.
        int idlerChange = fBuildData.Station - CurrNum;//原来的数据
        fBuildData.Station = CurrNum;//新数据
        GameManager.Instance.PlayerData.IdlerNumber += idlerChange;

        // The modified building data is handed to the build data store before the window closes.
        GameManager.Instance.BuildData.UpDataValue(fBuildData);

        UIManager.CloseUIWindow(this, true, (UI, objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }

    public override  void OnRefresh()
    {
    }

    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }
    public override IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        // Removes the CloseGameUI handler that InitEvent added.
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
        StartCoroutine(base.ExitAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }
}
