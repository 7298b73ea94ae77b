using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;
using UnityEngine.EventSystems;
using UnityEngine.Events;

/// <summary>
/// Backpack detail popup for one item: shows name, icon, count or durability, stats and source
/// icons, and runs the use, equip or open action. The last enabled instance is kept in Instance.
/// </summary>
public class ItemTips : MonoBehaviour {
    private SpriteAtlas GoodsAtlas;
    private SpriteAtlas BuildAtlas;
    private SpriteAtlas CollectionAtlas;
    private SpriteAtlas NPCAtlas;
    private SpriteAtlas MonsterAtlas;

    public Image Icon;
    public Text nameText;
    public Text NumText;
    public Button UseBtn;
    public Text UseText;
    public Text CancleText;
    public Button CancleBtn;
    public Button CancleBg;
    public static ItemTips Instance;
    private GoodsType type;
    private Item Item;
    public Text Content;
    public Text LaiYuanText;
    public GameObject PropertyCon;
    public List<GameObject> PropertyList;
    public List<Image> GetList;
    private BackpackWindow BackpackWindow;
    private ItemTableGenerate itemTable;
    public GameObject goodTips;
    public Text goodTipName;
    public Text TimeText;
    public Text WatchVideoText;
    public Image WatchVideoImg;
    public string boxId;
    /// <summary>
    /// Atlases are loaded once here so the Init methods can look sprites up without reloading them.
    /// </summary>
    void Awake()
	{
        Instance = this;

        GoodsAtlas = ResourceManager.Load<SpriteAtlas>("ItemIcon");
        BuildAtlas = ResourceManager.Load<SpriteAtlas>("BuildIcon");
        CollectionAtlas = ResourceManager.Load<SpriteAtlas>("CollectionIcon");
        NPCAtlas = ResourceManager.Load<SpriteAtlas>("BuffIcon");
        MonsterAtlas = ResourceManager.Load<SpriteAtlas>("MonsterIcon");
    }

    // Use this for initialization
    void Start () {
        LaiYuanText.text = GameManager.Instance.GetLanguageByString("ItemTips_10014");

    }

    /// <summary>
    /// Listeners are added on every enable. OnDisable removes the use and cancel listeners, so
    /// they do not pile up when the popup is reopened.
    /// </summary>
    private void OnEnable()
    {
        InitEvent();
    }
    //初始化数据
    public void InitGoods(Item item, BackpackWindow backpackWindow)
    {
        Item = item;
        BackpackWindow = backpackWindow;
        itemTable = DataGenerateManager<ItemTableGenerate>.GetData(item.goodsId.Split(new char[] { '_' })[0]);   //道具表对象
        // During the Halloween event box items use the sprite named after the icon with "1"
        // appended.
        if (GameManager.Instance.isHalloween && GameManager.Instance.boxData.isBox(item))
        {
            Icon.sprite = GoodsAtlas.GetSprite(itemTable.m_Icon + "1");
        }
        else
        {
            Icon.sprite = GoodsAtlas.GetSprite(itemTable.m_Icon);
        }
        Content.text = GameManager.Instance.GetLanguageByString(itemTable.m_DesId);
        nameText.text = GameManager.Instance.GetLanguageByString(itemTable.m_Tid);
        type = (GoodsType)itemTable.m_Type;
        // Reset the shared widgets first, because the popup is reused and an earlier item may have
        // hidden or shown them.
        UseBtn.gameObject.SetActive(true);
        UseText.gameObject.SetActive(true);
        TimeText.gameObject.SetActive(false);
        WatchVideoText.gameObject.SetActive(false);
        WatchVideoImg.gameObject.SetActive(false);

        // Items with m_ItemType 401 always show a count of 1 and return before the type switch.
        // InitGetWay is skipped, so the source icons are not refreshed for them.
        if (itemTable.m_ItemType == 401)
        {
            Icon.SetNativeSize();
            NumText.text = string.Format(GameManager.Instance.GetLanguageByString("ItemTips_10002"), 1);
            PropertyCon.SetActive(false);
            Content.gameObject.SetActive(true);
            UseText.text = GameManager.Instance.GetLanguageByString("ItemTips_10001");
            CancleText.text = GameManager.Instance.GetLanguageByString("ItemTips_10013");
            return;
        }
        CancleText.text = GameManager.Instance.GetLanguageByString("ItemTips_10013");
        // Cleared for every other item so RefreshLight only counts down a box chosen in this call.
        boxId = null;
        switch (type)
        {
            case GoodsType.Base:
                UseText.text = GameManager.Instance.GetLanguageByString("ItemTips_10001");
                NumText.text = string.Format(GameManager.Instance.GetLanguageByString("ItemTips_10002"), item.goodsCount);
                UseBtn.gameObject.SetActive(false);
                Content.gameObject.SetActive(true);
                 PropertyCon.gameObject.SetActive(false);
                // For a box, RefreshLight takes over the use label and timer text every tick.
                if (GameManager.Instance.boxData.isBox(item))
                {
                    boxId = item.goodsId;
                    UseBtn.gameObject.SetActive(true);
                    TimeText.gameObject.SetActive(true);
                    StartCoroutine("RefreshLight");
                }
                break;
            case GoodsType.Food:
                UseText.text = GameManager.Instance.GetLanguageByString("ItemTips_10003");
                NumText.text = string.Format(GameManager.Instance.GetLanguageByString("ItemTips_10002"), item.goodsCount);
                 UseBtn.gameObject.SetActive(true);
                Content.gameObject.SetActive(true);
                PropertyCon.gameObject.SetActive(false);
                break;
            case GoodsType.Weapon:
            case GoodsType.Equip:
                if (item.itemType == 303)
                {  //消耗品

                    EquipTableGenerate equipData = DataGenerateManager<EquipTableGenerate>.GetData(item.goodsId.Split(new char[] { '_' })[0]);
                    UseText.text = GameManager.Instance.GetLanguageByString("ItemTips_10001");

                    // For these ids the shown value is curO2 as a percentage of m_UseNum, only for
                    // the instance whose full id matches CurO2UUID. For example, curO2 45 with
                    // m_UseNum 60 gives "75.00". Any other copy shows 100.
                    if (item.goodsId.Split(new char[] { '_' })[0] == "Amg303000" || item.goodsId.Split(new char[] { '_' })[0] == "Amg303007" || item.goodsId.Split(new char[] { '_' })[0] == "Amg303008" || item.goodsId.Split(new char[] { '_' })[0] == "Amg303009")
                    {
                        if (item.goodsId == GameManager.Instance.PlayerData.CurO2UUID)
                            NumText.text = string.Format(GameManager.Instance.GetLanguageByString("ItemTips_10004"), ((System.Convert.ToSingle(GameManager.Instance.PlayerData.curO2) / int.Parse(itemTable.m_UseNum)) * 100).ToString("F2"));
                        else
                            NumText.text = string.Format(GameManager.Instance.GetLanguageByString("ItemTips_10004"), 100);
                    }
                    else if (item.goodsId.Split(new char[] { '_' })[0] == "Amg303010" || item.goodsId.Split(new char[] { '_' })[0] == "Amg303011" || item.goodsId.Split(new char[] { '_' })[0] == "Amg303012")
                    {
                        // For the instance whose id matches CurLightUUID, RefreshLight keeps
                        // rewriting NumText with curLightTime. Other copies show the table's
                        // m_UseNum.
                        if (item.goodsId == GameManager.Instance.PlayerData.CurLightUUID)
                        {
                            StartCoroutine("RefreshLight");
                        }
                        else
                        {
                            NumText.text = string.Format(GameManager.Instance.GetLanguageByString("ItemTips_10005"), itemTable.m_UseNum);
                        }
                    }
                    else
                        NumText.text = string.Format(GameManager.Instance.GetLanguageByString("ItemTips_10006"), ((System.Convert.ToSingle(item.persistence) / DataGenerateManager<EquipTableGenerate>.GetData(item.goodsId.Split(new char[] { '_' })[0]).m_Durability) * 100).ToString("F2"));

                    UseBtn.gameObject.SetActive(false);
                    Content.gameObject.SetActive(true);
                    PropertyCon.gameObject.SetActive(false);
                }
                else
                {   //装备
                    Content.gameObject.SetActive(false);
                    PropertyCon.gameObject.SetActive(true);

                    UseBtn.gameObject.SetActive(true);
                    // useType true means the item is currently equipped, so the button offers the
                    // opposite action.
                    if (item.useType)
                    {
                        UseText.text = GameManager.Instance.GetLanguageByString("ItemTips_10007");
                    }
                    else
                        UseText.text = GameManager.Instance.GetLanguageByString("ItemTips_10008");
                    NumText.text = string.Format(GameManager.Instance.GetLanguageByString("ItemTips_10006"), ((System.Convert.ToSingle(item.persistence) / DataGenerateManager<EquipTableGenerate>.GetData(item.goodsId.Split(new char[] { '_' })[0]).m_Durability) * 100).ToString("F2"));
                    InitProperty(item.goodsId.Split(new char[] { '_' })[0]);
                }
                break;
        }
    
       InitGetWay();
    }
    /// <summary>
    /// Fills the popup from a table key alone, with no owned instance, so both buttons are hidden
    /// and full values are shown (100% or the table numbers).
    /// </summary>
    public void InitTips(string key) {
        itemTable = DataGenerateManager<ItemTableGenerate>.GetData(key);   //道具表对象
        if (GameManager.Instance.isHalloween && GameManager.Instance.boxData.isCase(key))
        {
            Icon.sprite = GoodsAtlas.GetSprite(itemTable.m_Icon + "1");
        }
        else
        {
            Icon.sprite = GoodsAtlas.GetSprite(itemTable.m_Icon);
        }
        Content.gameObject.SetActive(false);
        nameText.text = GameManager.Instance.GetLanguageByString(itemTable.m_Tid);
        type = (GoodsType)itemTable.m_Type;
        UseBtn.gameObject.SetActive(false);
        // Hiding CancleBtn here persists, because InitGoods never shows it again.
        CancleBtn.gameObject.SetActive(false);

        switch (type)
        {
            case GoodsType.Equip:
            case GoodsType.Weapon:
                if (itemTable.m_ItemType == 303)
                {  //消耗品
                    UseText.text = GameManager.Instance.GetLanguageByString("ItemTips_10001");
                    if (itemTable.m_key == "Amg303000" || itemTable.m_key == "Amg303007" || itemTable.m_key == "Amg303008" || itemTable.m_key == "Amg303009")
                        NumText.text = string.Format(GameManager.Instance.GetLanguageByString("ItemTips_10004"), 100);
                    else if (itemTable.m_key == "Amg303010" || itemTable.m_key == "Amg303011" || itemTable.m_key == "Amg303012")
                    {
                        NumText.text = string.Format(GameManager.Instance.GetLanguageByString("ItemTips_10005"), itemTable.m_UseNum);
                    }
                    else
                        NumText.text = string.Format(GameManager.Instance.GetLanguageByString("ItemTips_10006"), DataGenerateManager<EquipTableGenerate>.GetData(itemTable.m_key).m_Durability);
                    UseBtn.gameObject.SetActive(false);
                    Content.gameObject.SetActive(true);
                    PropertyCon.gameObject.SetActive(false);
                }
                else
                {   //装备
                    Content.gameObject.SetActive(false);
                    PropertyCon.gameObject.SetActive(true);
                    UseBtn.gameObject.SetActive(false);
                    NumText.text = string.Format(GameManager.Instance.GetLanguageByString("ItemTips_10006"), 100);
                    InitProperty(itemTable.m_key);
                }
                break;
        }
     
        InitGetWay();

    }

  
    /// <summary>
    /// Started by name so that StopCoroutine("RefreshLight") in OnDisable can stop it. It loops
    /// until then, waiting GameManager.Instance.delay between updates.
    /// </summary>
    private IEnumerator RefreshLight()
    {
        while (true)
        {
            yield return GameManager.Instance.delay;
            // A non-null boxId means a box countdown; otherwise the loop shows the remaining light
            // time.
            if (boxId != null)
            {
                if (GameManager.Instance.boxData.getBoxTime(boxId) > 0)
                {
                    // When VivoProb is 0 the button keeps its text label. Otherwise it shows the
                    // watch-video image and text instead.
                    if (GameManager.Instance.VivoProb == 0)
                    {
                        UseText.text = GameManager.Instance.GetLanguageByString("ItemTips_10016");
                        UseText.gameObject.SetActive(true);
                        WatchVideoImg.gameObject.SetActive(false);
                        WatchVideoText.gameObject.SetActive(false);
                    }
                    else
                    {
                        WatchVideoText.text = GameManager.Instance.GetLanguageByString("ItemTips_10015");
                        UseText.gameObject.SetActive(false);
                        WatchVideoImg.gameObject.SetActive(true);
                        WatchVideoText.gameObject.SetActive(true);

                    }
                    int curTime = GameManager.Instance.boxData.getBoxTime(boxId);
                    // Remaining seconds split into hh:mm:ss, e.g. 3725 gives 01:02:05. Hours are
                    // not capped at 24.
                    int hor = curTime / (60 * 60);
                    int min = curTime % (60 * 60) / 60;
                    int sec = curTime % 60;
                    TimeText.text = string.Format("{0:D2}:{1:D2}:{2:D2}", hor, min, sec);
                    NumText.text = string.Format(GameManager.Instance.GetLanguageByString("ItemTips_10002"), 1);
                }
                else
                {
                    UseText.gameObject.SetActive(true);
                    UseText.text = GameManager.Instance.GetLanguageByString("ItemTips_10016");
                    WatchVideoImg.gameObject.SetActive(false);
                    WatchVideoText.gameObject.SetActive(false);
                }
            }
            else
            {
                // Once curLightTime reaches 0, NumText keeps its last value.
                if (GameManager.Instance.PlayerData.curLightTime > 0)
                {
                    NumText.text = string.Format(GameManager.Instance.GetLanguageByString("ItemTips_10005"), GameManager.Instance.PlayerData.curLightTime);
                    WatchVideoImg.gameObject.SetActive(false);
                    WatchVideoText.gameObject.SetActive(false);
                }
            }

        }
    }
    /// <summary>
    /// Each m_ByBuild entry is "type,key" (quotes stripped): 1 = building, 2 = collection, 3 =
    /// monster, 4 = NPC, each icon taken from its own atlas. A single "0" entry means there is no
    /// source. There must be at least as many GetList slots as entries.
    /// </summary>
    private void InitGetWay()
    {
        if (itemTable.m_ByBuild.Length != 0 && itemTable.m_ByBuild[0] != "0")
        {
            for (int i = 0; i < itemTable.m_ByBuild.Length; i++)
            {
                string key = itemTable.m_ByBuild[i].Replace("\"", string.Empty).Split(',')[1];
                switch (itemTable.m_ByBuild[i].Replace("\"", string.Empty).Split(',')[0])
                {
                    case "1":
                        GetList[i].sprite = BuildAtlas.GetSprite(DataGenerateManager<BuildTableGenerate>.GetData(key).m_IconImg);
                        break;
                    case "2":
                        GetList[i].sprite = CollectionAtlas.GetSprite(DataGenerateManager<CollectionTableGenerate>.GetData(key).m_SourcesCol);
                        break;
                    case "3":
                        GetList[i].sprite = MonsterAtlas.GetSprite(DataGenerateManager<MonsterTableGenerate>.GetData(key).m_PrefabName);
                        break;
                    case "4":
                        GetList[i].sprite = NPCAtlas.GetSprite(DataGenerateManager<NPCTableGenerate>.GetData(key).m_NPCIcon);
                        break;
                }
            }
        }
    }
    /// <summary>
    /// Runs the action shown on UseBtn and then closes the popup through BackpackWindow.
    /// </summary>
    private void OnUseClick() {
        switch (type)
        {
            case GoodsType.Base:
            case GoodsType.Food:
                if (itemTable.m_ItemType == 401)
                {
                    // Undo the native size set in InitGoods before the popup is reused.
                    Icon.rectTransform.sizeDelta = Vector2.one * 160;
                    GameManager.Instance.BackpackData.UseItem(Item.goodsId);
                    // For these items m_UseNum holds a drop table key. The item is consumed before
                    // its reward is rolled.
                    DropTableGenerate dropData = DataGenerateManager<DropTableGenerate>.GetData(itemTable.m_UseNum);
                    if (dropData.m_DropType == 1)
                    { //权重
                      //权重随机方法
                        int GuessIndex = Utils.RandomItemByWeight(dropData.m_DropPro.ToList());
                        string itemName = dropData.m_DropItem[GuessIndex];
                        // m_DropNum is "min_max" with max included, as in the per-chance branch
                        // below: "1_3" gives 1 to 3.
                        int itemCount = UnityEngine.Random.Range(int.Parse(dropData.m_DropNum[GuessIndex].Split('_')[0]), int.Parse(dropData.m_DropNum[GuessIndex].Split('_')[1]) + 1);
                        if (GameManager.Instance.isHalloween)
                        {
                            // The Halloween event doubles weighted rewards only.
                            itemCount *= 2;
                        }
                        // These two ids are credited to gold and diamond instead of being added to
                        // the backpack.
                        if (itemName == "Amg101012")
                            GameManager.Instance.PlayerData.Gold += itemCount;
                        else if (itemName == "Amg101013")
                            GameManager.Instance.PlayerData.Diamond += itemCount;
                        else
                            GameManager.Instance.BackpackData.AddItem(itemName, itemCount);
                    }
                    else
                    {  //概率
                       //概率随机方法
                        for (int i = 0; i < dropData.m_DropItem.Length; i++)
                        {
                            // Each entry rolls on its own out of 10000. Because <= is used, a
                            // chance of 0 still hits when the roll is 0, and 9999 or more always
                            // hits.
                            bool isDrop = UnityEngine.Random.Range(0, 10000) <= dropData.m_DropPro[i];
                            if (isDrop)
                            {
                                //掉落道具Or掉落金币Or掉落钻石
                                if (dropData.m_DropItem[i] == "Amg101012")
                                    GameManager.Instance.PlayerData.Gold += UnityEngine.Random.Range(int.Parse(dropData.m_DropNum[i].Split('_')[0]), int.Parse(dropData.m_DropNum[i].Split('_')[1]) + 1);
                                else if (dropData.m_DropItem[i] == "Amg101013")
                                    GameManager.Instance.PlayerData.Diamond += UnityEngine.Random.Range(int.Parse(dropData.m_DropNum[i].Split('_')[0]), int.Parse(dropData.m_DropNum[i].Split('_')[1]) + 1);
                                else
                                    GameManager.Instance.BackpackData.AddItem(dropData.m_DropItem[i], UnityEngine.Random.Range(int.Parse(dropData.m_DropNum[i].Split('_')[0]), int.Parse(dropData.m_DropNum[i].Split('_')[1]) + 1));
                            }
                        }
                    }
                    GameManager.Instance.ClickButtonSFX();
                    BackpackWindow.GetGameObject("ItemTips").gameObject.SetActive(false);

                    // Returns early, so the guide step and the shared close code below are
                    // skipped.
                    return;
                }   
                if (GameManager.Instance.boxData.isBox(Item)) {
                    if (GameManager.Instance.boxData.getBoxTime(Item.goodsId) > 0) {
                        // A box still on its timer opens a rewarded video when VivoProb is not 0.
                        // Otherwise a message with the remaining seconds is shown, and only if no
                        // message box is already visible.
                        if (GameManager.Instance.VivoProb != 0)
                        {
                            GameManager.Instance.ClickButtonSFX();
                            GameManager.Instance.ADVideoMode = ADVideoMode.Box;
                            GameManager.Instance.VivoSDK.VivoVideoLoadAd();
                        }
                        else
                        {
                            if (MessageBoxWindow.Instance == null || !MessageBoxWindow.Instance.gameObject.activeSelf)
                            {
                                UIManager.OpenUIWindow("MessageBoxWindow", (UI, objs) =>
                                {
                                    MessageBoxWindow.ShowMessagePage(string.Format(GameManager.Instance.GetLanguageByString("MessageBox_10009"), GameManager.Instance.boxData.getBoxTime(Item.goodsId)));
                                });
                            }
                        }
                    } else {
                        // An expired timer opens the reward window. The box is not consumed here.
                        UIManager.OpenUIWindow<RewardWindow>();
                    }
                } else {
                    GameManager.Instance.BackpackData.UseItem(Item.goodsId);
                    SoundTableGenerate data = DataGenerateManager<SoundTableGenerate>.GetData("Sou20308");
                    AudioPlayManager.PlaySFX2D(data.m_Resource);
                }
                //引导点击
                if (!GameManager.Instance.DeathRecordData.IsGuideOver)
                {
                    FGuideData temGuideData = GameManager.Instance.GuideData.Task;
                    if (temGuideData != null && (temGuideData.CurGuideID == "Task00307" || temGuideData.CurGuideID == "Task00309"))
                    {
                        UseBtn.transform.Find("Guide").gameObject.SetActive(false);
                        ListGuildGenerate listData = DataGenerateManager<ListGuildGenerate>.GetData(temGuideData.NextGuideID);
                        temGuideData.CurGuideID = listData.m_key;
                        temGuideData.NextGuideID = listData.m_NextID;
                        GameManager.Instance.GuideData.SetNewGuideData(temGuideData);
                    }
                }
                break;
            case GoodsType.Weapon:
            case GoodsType.Equip:
                GameManager.Instance.ClickButtonSFX();
                // Toggles equip. Both directions refresh the backpack weapon list and raise
                // RefreshWeapon for other listeners.
                if (Item.useType)
                {
                    GameManager.Instance.BackpackData.CancleItem(Item.goodsId);
                    BackpackWindow.RefreshWeapon();
                }
                else
                {
                    GameManager.Instance.BackpackData.UseItem(Item.goodsId);
                    switch ((GoodsType)Item.goodsType)
                    {
                        case GoodsType.Weapon:
                        case GoodsType.Equip:
                            BackpackWindow.RefreshWeapon();
                            break;
                    }
                }
                GlobalEvent.DispatchEvent(UIEventType.RefreshWeapon);
                //引导点击
                if (!GameManager.Instance.DeathRecordData.IsGuideOver)
                {
                    FGuideData temGuideData = GameManager.Instance.GuideData.Task;
                    if (temGuideData != null && temGuideData.CurGuideID == "Task00509")
                    {
                        UseBtn.transform.Find("Guide").gameObject.SetActive(false);
                        // Saves the item equipped during this guide step so it survives a restart.
                        PlayerPrefs.SetString("CurEquip", Item.goodsId);
                        PlayerPrefs.Save();
                        ListGuildGenerate listData = DataGenerateManager<ListGuildGenerate>.GetData(temGuideData.NextGuideID);
                        temGuideData.CurGuideID = listData.m_key;
                        temGuideData.NextGuideID = listData.m_NextID;
                        GameManager.Instance.GuideData.SetNewGuideData(temGuideData);
                    }
                }
                break;
            default:
                break;
        }
        // Shared close for every type that did not return early. The equip branch has already
        // played the click sound once.
        GameManager.Instance.ClickButtonSFX();
        BackpackWindow.GetGameObject("ItemTips").gameObject.SetActive(false);
    }
    /// <summary>
    /// There must be at least as many PropertyList slots as the equipment has m_BaseType entries.
    /// Slots left over from an earlier item are not hidden.
    /// </summary>
    private void InitProperty(string equipId) {
        EquipTableGenerate equipData = DataGenerateManager<EquipTableGenerate>.GetData(equipId);
        for (int i = 0; i < equipData.m_BaseType.Length; i++)
        {
            PropertyList[i].gameObject.SetActive(true);
            PropertyItem proper = new PropertyItem(PropertyList[i]);
            proper.InitData(equipData.m_BaseType[i], equipData.m_BaseNum[i]);
        }
    }
    /// <summary>
    /// Stops the countdown, resets the source icons to the placeholder, and removes the use and
    /// cancel listeners so reopening does not call them twice.
    /// </summary>
    private void OnDisable()
    {
        StopCoroutine("RefreshLight");
        for (int i = 0; i < GetList.Count; i++)
        {
            GetList[i].sprite = ResourceManager.Load<Sprite>("Share_BG1");
        }
        GameManager.Instance.VivoSDK.ShowProb();
        UseBtn.onClick.RemoveListener(OnUseClick);
        CancleBtn.onClick.RemoveListener(OnCancleClick);
        CancleBg.onClick.RemoveListener(OnCancleClick);
    }
    private void InitEvent() {
        UseBtn.onClick.AddListener(OnUseClick);
        CancleBtn.onClick.AddListener(OnCancleClick);
        CancleBg.onClick.AddListener(OnCancleClick);


    }
    private void OnCancleClick()
    {
        GameManager.Instance.ClickButtonSFX();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Press handler for a source icon: shows its name at that icon's position. Index must be below
    /// the entry count, otherwise nothing opens.
    /// </summary>
    public void OnGoodItemDown(int index)
    {
        if (itemTable.m_ByBuild.Length != 0 && index < itemTable.m_ByBuild.Length)
        {
            goodTips.gameObject.SetActive(true);
            goodTips.transform.position = GetList[index].transform.position;
            for (int i = 0; i < itemTable.m_ByBuild.Length; i++)
            {
                if (index == i)
                {
                    string key = itemTable.m_ByBuild[i].Replace("\"", string.Empty).Split(',')[1];
                    switch (itemTable.m_ByBuild[i].Replace("\"", string.Empty).Split(',')[0])
                    {
                        case "1":
                            goodTipName.text = GameManager.Instance.GetLanguageByString(DataGenerateManager<BuildTableGenerate>.GetData(key).m_TID);
                            break;
                        case "2":
                            goodTipName.text = GameManager.Instance.GetLanguageByString(DataGenerateManager<CollectionTableGenerate>.GetData(key).m_NameId);
                            break;
                        case "3":
                            goodTipName.text = GameManager.Instance.GetLanguageByString(DataGenerateManager<MonsterTableGenerate>.GetData(key).m_TId);
                            break;
                        case "4":
                            goodTipName.text = GameManager.Instance.GetLanguageByString(DataGenerateManager<NPCTableGenerate>.GetData(key).m_TNId);
                            break;
                    }
                }
            }
        }

    }
    public void OnGoodItemUp(int index)
    {
        goodTips.gameObject.SetActive(false);

    }
}
