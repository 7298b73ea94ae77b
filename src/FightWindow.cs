/*
 * Runs the fight entry panel, which has three child sections: Enter, Fight and Settlement. OnOpen
 * picks which sections show from FightData.isOver and isWin. It then looks up the widgets, wires
 * clicks and global events in InitBtnEvent, and does a first RefreshFightValue. Entering or
 * refreshing rolls a random monster id into FightData, loads its table row, and shows a model and
 * its stats. Fight moves the player to the fight land and closes the window after a delay. End and
 * Continue settle a finished fight and add any rolled item to the backpack.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;

public class FightWindow : UIWindowBase
{
    /// <summary>
    /// Kept across reopens of the same instance, because OnOpen loads it only while the field is
    /// still unset.
    /// </summary>
    private SpriteAtlas FightAtlas;
    private SpriteAtlas ItemAtlas;
    /// <summary>
    /// Shared by SetGray. SetNormal puts the default material back by assigning null.
    /// </summary>
    private Material GrayMat; //灰色Material
    private Image FightImage;
    private Button FightBtn;
    private Text FightLab;
    private Button RefreshBtn;
    private Image EnergySilder;
    private Button EnterBtn;
    /// <summary>
    /// Set when EnergyValue is below 1. While it is set, OnEnterClick only logs and the Enter
    /// button shows the "rprpush" sprite.
    /// </summary>
    private bool isCanFight;

    /// <summary>
    /// Set only by CreateItem after a won fight. End and Continue each add one of it to the
    /// backpack when it is non-null.
    /// </summary>
    private string itemid;

    /// <summary>
    /// Row for the current MonsterId. OnEnterClick and OnRefreshClick load it before calling
    /// RefreshMonsterPro, which reads it.
    /// </summary>
    private MonsterTableGenerate monsterTable;
    /// <summary>
    /// The one displayed monster model. CreateMonster destroys the previous one before making a new
    /// one.
    /// </summary>
    private GameObject monster;

    public override void OnOpen()
    {
        // The atlas and the material are loaded only when unset, while ItemAtlas is reloaded on
        // every open.
        if (!FightAtlas)
        {
            FightAtlas = ResourceManager.Load<SpriteAtlas>("FightIcon");
        }
        ItemAtlas = ResourceManager.Load<SpriteAtlas>("ItemIcon");
        if (!GrayMat)
        {
            GrayMat = ResourceManager.Load<Material>("Default Grey");
        }

        // After a fight, Settlement is shown beside Enter. Because Fight is inactive,
        // CreateMonsterPre places the model under SettleCreatePos.
        if (GameManager.Instance.FightData.isOver)
        {
            GetGameObject("Enter").gameObject.SetActive(true);
            GetGameObject("Fight").gameObject.SetActive(false);
            GetGameObject("Settlement").gameObject.SetActive(true);
            if (GameManager.Instance.FightData.isWin)
            {
                // Random.Range with ints excludes the maximum, so num runs 100001 to 100105,
                // giving ids "Amm100001" to "Amm100105".
                int num = UnityEngine.Random.Range(100001, 100106);
                GameManager.Instance.FightData.MonsterId = "Amm"+num;
                CreateMonsterPre();
                // Only a win rolls a reward item; a loss leaves itemid unset.
                CreateItem();
            }
            else
            {
                CreateMonsterPre();
            }
        }
        else
        {
            GetGameObject("Enter").gameObject.SetActive(true);
            GetGameObject("Fight").gameObject.SetActive(false);
            GetGameObject("Settlement").gameObject.SetActive(false);
        }

        // These fields must be filled before InitBtnEvent, because its RefreshFightValue call uses
        // EnterBtn, FightBtn, RefreshBtn and FightImage.
        FightBtn = GetButton("FightBtn");
        RefreshBtn = GetButton("RefreshBtn");
        EnterBtn = GetButton("EnterBtn");
        FightImage = GetImage("FightImage");

        FightLab = GetText("FightLab");

        EnergySilder = GetImage("EnergySilder");

        InitBtnEvent();

        Translate();

        GameManager.Instance.VivoSDK.ShowProb();
    }

    private void Translate()
    {
        GetText("EnterLab").text = GameManager.Instance.GetLanguageByString("FeiChuan_10001");
        GetText("FightLab").text = GameManager.Instance.GetLanguageByString("FeiChuan_10002");
        GetText("HP").text = GameManager.Instance.GetLanguageByString("FeiChuan_10004");
        GetText("Skill").text = GameManager.Instance.GetLanguageByString("FeiChuan_10005");
        GetText("Attack").text = GameManager.Instance.GetLanguageByString("FeiChuan_10006");
        GetText("EndLab").text = GameManager.Instance.GetLanguageByString("FeiChuan_10007");
        GetText("ContinueLab").text = GameManager.Instance.GetLanguageByString("FeiChuan_10008");
        GetText("FightTime").text = GameManager.Instance.GetLanguageByString("FeiChuan_10009");
    }
    private void InitBtnEvent()
    {
        AddOnClickListener("FightBtn", OnFightClick);
        AddOnClickListener("EnterBtn", OnEnterClick);
        AddOnClickListener("RefreshBtn", OnRefreshClick); 
        AddOnClickListener("CloseBtn", OnCloseClick);
        AddOnClickListener("EndBtn", OnEndClick);
        AddOnClickListener("ContinueBtn", OnContinueClick);
        // Every open registers these again; ExitAnim removes them.
        GlobalEvent.AddEvent(UIEventType.RefreshFightValue, RefreshFightValue);
        GlobalEvent.AddEvent(UIEventType.CloseGameUI, CloseGameUI);
        RefreshFightValue();
    }

    /// <summary>
    /// Handler for the CloseGameUI broadcast: closes the window and destroys it in the close
    /// callback.
    /// </summary>
    private void CloseGameUI(params object[] args)
    {
        UIManager.CloseUIWindow(this, true, (UI, objs) => { UIManager.DestroyUI(this); });
    }

    private void RefreshFightValue(params object[] args)
    {
        // EnergyValue is used directly as the fill fraction; Unity clamps fillAmount to 0 to 1.
        GetImage("EnergySilder").fillAmount = GameManager.Instance.PlayerData.EnergyValue;
        // Example: an EnergyValue of 0.4 sets the flag, which blocks entry; 1 or more clears it.
        isCanFight = GameManager.Instance.PlayerData.EnergyValue < 1 ? true : false;
        // Runs on every refresh, so Fight and Refresh stay greyed and unclickable until
        // OnEnterClick calls SetNormal.
        SetGray();
        if (isCanFight)
        {
            EnterBtn.GetComponent<Image>().sprite = FightAtlas.GetSprite("rprpush");
        }
        else
        {
            EnterBtn.GetComponent<Image>().sprite = FightAtlas.GetSprite("rpgpush");
        }
    }

    private void OnFightClick(InputUIOnClickEvent inputEvent)
    {
        GameManager.Instance.ClickButtonSFX();
        // The NavMeshAgent is off while the transform jumps to InitLand's position. Wait turns it
        // back on after the delay.
        GameManager.Instance.player.navMeshAgent.enabled = false;
        GameManager.Instance.player.transform.position = GameManager.Instance.fightLand.InitLand();
        StartCoroutine("Wait");
    }
    /// <summary>
    /// After GameManager.delay, it marks the fight as started and refills HP to MaxHP. It then
    /// broadcasts RefreshHP, spawns the monster on fightLand, idles the player and closes this
    /// window.
    /// </summary>
    IEnumerator Wait()
    {
        yield return GameManager.Instance.delay;
        GameManager.Instance.player.navMeshAgent.enabled = true;
        GameManager.Instance.FightData.isStartFight = true;
        GameManager.Instance.PlayerData.HP = GameManager.Instance.PlayerData.MaxHP;
        GlobalEvent.DispatchEvent(UIEventType.RefreshHP);
        GameManager.Instance.fightLand.InitMonster();
        GameManager.Instance.player.PlayerIdle();
        UIManager.CloseUIWindow(this, true, (UI, objs) => { UIManager.DestroyUI(this); });
        StopCoroutine("Wait");
    }

    private void OnEnterClick(InputUIOnClickEvent inputEvent)
    {
        // The flag is set when energy is below 1, so entry is refused here.
        if (isCanFight)
        {
            Debug.Log("能量不足");
        }
        else
        {
            GetGameObject("Enter").gameObject.SetActive(false);
            // Fight must be active before CreateMonsterPre runs, so the model goes under CreatePos
            // rather than SettleCreatePos.
            GetGameObject("Fight").gameObject.SetActive(true);
            GetGameObject("Settlement").gameObject.SetActive(false);
            GameManager.Instance.player.SetPos();
            int num = UnityEngine.Random.Range(100001, 100106);
            GameManager.Instance.FightData.MonsterId = "Amm"+num;
            monsterTable = DataGenerateManager<MonsterTableGenerate>.GetData(GameManager.Instance.FightData.MonsterId);
            CreateMonsterPre();
            // Re-enables Fight and Refresh, which RefreshFightValue greyed out.
            SetNormal();
            RefreshMonsterPro();
        }
    }

    /// <summary>
    /// Rerolls the monster without any energy check. It is reachable only once SetNormal has made
    /// the Refresh button clickable.
    /// </summary>
    private void OnRefreshClick(InputUIOnClickEvent inputEvent)
    {
        GameManager.Instance.ClickButtonSFX();
        int num = UnityEngine.Random.Range(100001, 100106);
        GameManager.Instance.FightData.MonsterId = "Amm"+num;
        monsterTable = DataGenerateManager<MonsterTableGenerate>.GetData(GameManager.Instance.FightData.MonsterId);
        Debug.Log(GameManager.Instance.FightData.MonsterId);
        CreateMonsterPre();
        RefreshMonsterPro();
    }

    /// <summary>
    /// The parent is chosen by which section is active, with Fight checked first. If neither is
    /// active, nothing is created and the previous model stays.
    /// </summary>
    private void CreateMonsterPre()
    {
        if (GetGameObject("Fight").activeSelf)
        {
            CreateMonster(GameManager.Instance.FightData.MonsterId, GetGameObject("CreatePos"));
        }
        else if (GetGameObject("Settlement").activeSelf)
        {
            CreateMonster(GameManager.Instance.FightData.MonsterId, GetGameObject("SettleCreatePos"));
        }
    }

    void CreateMonster(string MonsterId, GameObject parentObj)
    {
        if (monster != null)
        {
            Destroy(monster);
        }
        // The "mantis" prefab is created for every id. It takes the parent's world position, a 15
        // degree tilt, a scale of 200 and layer 5, Unity's built-in UI layer.
        monster = GameObjectManager.CreateGameObject("mantis", parentObj);
        monster.transform.position = parentObj.transform.position;
        monster.transform.localEulerAngles = new Vector3(15, 0, 0);
        monster.transform.localScale = new Vector3(200, 200, 200);
        monster.layer = 5;
        monster.tag = "Untagged";
    }

    /// <summary>
    /// Name and description go through the language lookup using the row's text ids. SkillLab shows
    /// m_DEF.
    /// </summary>
    public void RefreshMonsterPro()
    {
        GetText("NameLab").text = GameManager.Instance.GetLanguageByString(monsterTable.m_TId);
        GetText("HPLab").text = monsterTable.m_HP.ToString();
        GetText("SkillLab").text = monsterTable.m_DEF.ToString();
        GetText("AttackLab").text = monsterTable.m_ATK.ToString();
        GetText("DesLab").text = GameManager.Instance.GetLanguageByString(monsterTable.m_TDId);
    }

    private void CreateItem()
    {
        // The maximum is excluded, so ids run "Amg101001" to "Amg101008". The icon sprite comes
        // from that row's m_Icon.
        int item = UnityEngine.Random.Range(101001, 101009);
        itemid = "Amg" + item;
        ItemTableGenerate mSystemTableGenerate = DataGenerateManager<ItemTableGenerate>.GetData(itemid);
        GetImage("getImage").sprite = ItemAtlas.GetSprite(mSystemTableGenerate.m_Icon);
    }

    private void OnCloseClick(InputUIOnClickEvent inputEvent)
    {
        GameManager.Instance.CloseWindowSFX();
        UIManager.CloseUIWindow(this, true, (UI, objs) => { UIManager.DestroyUI(this); });
    }
    /// <summary>
    /// Returns the player to PlayerData.MapPos with the agent switched off during the move. It then
    /// clears isStartFight and isOver so the next open shows plain Enter, removes the fight
    /// monster, grants any item and closes.
    /// </summary>
    private void OnEndClick(InputUIOnClickEvent inputEvent)
    {
        GameManager.Instance.ClickButtonSFX();
        GameManager.Instance.player.navMeshAgent.enabled = false;
        GameManager.Instance.player.transform.position = GameManager.Instance.PlayerData.MapPos;
        GameManager.Instance.player.navMeshAgent.enabled = true;
        GameManager.Instance.FightData.isStartFight = false;
        GameManager.Instance.FightData.isOver = false;
        GameManager.Instance.fightLand.DestoryMonster();
        if (itemid != null)
        {
            GameManager.Instance.BackpackData.AddItem(itemid, 1);
        }
        UIManager.CloseUIWindow(this, true, (UI, objs) => { UIManager.DestroyUI(this); });
    }

    /// <summary>
    /// Acts only after a win: it spawns another monster on fightLand, grants the item and closes.
    /// Otherwise it only logs and the window stays open.
    /// </summary>
    private void OnContinueClick(InputUIOnClickEvent inputEvent)
    {
        GameManager.Instance.ClickButtonSFX();
        Debug.Log(GameManager.Instance.FightData.isWin);
        if (GameManager.Instance.FightData.isWin)
        {
            GameManager.Instance.fightLand.InitMonster();
            if (itemid != null)
            {
                GameManager.Instance.BackpackData.AddItem(itemid, 1);
            }
            UIManager.CloseUIWindow(this, true, (UI, objs) => { UIManager.DestroyUI(this); });
        }
        else
        {
            Debug.Log("没有能量！！！");
        }
    }

    private void SetGray()
    {    //设置UI灰色
        FightBtn.GetComponent<Image>().material = GrayMat;
        // Turning off raycastTarget stops the button image from receiving clicks, so greyed
        // buttons cannot be pressed.
        FightBtn.GetComponent<Image>().raycastTarget = false;
        RefreshBtn.GetComponent<Image>().material = GrayMat;
        RefreshBtn.GetComponent<Image>().raycastTarget = false;
        FightImage.material = GrayMat;
    }
    private void SetNormal()
    {    //恢复UI正常
        FightBtn.GetComponent<Image>().material = null;
        FightBtn.GetComponent<Image>().raycastTarget = true;
        RefreshBtn.GetComponent<Image>().material = null;
        RefreshBtn.GetComponent<Image>().raycastTarget = true;
        FightImage.material = null;
    }

    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, object[] objs)
    {
        // The base animation runs as its own coroutine while this one yields a single frame.
        StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }

    public override IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, object[] objs)
    {
        // Removes the listeners added in InitBtnEvent, so handlers do not stay registered after
        // the window exits.
        GlobalEvent.RemoveEvent(UIEventType.RefreshFightValue, RefreshFightValue);
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
        StartCoroutine(base.ExitAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }

    void OnDisable()
    {
    }

}
