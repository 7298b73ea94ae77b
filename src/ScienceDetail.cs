using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

/// <summary>
/// Detail panel for one research entry: its cost items, unlock conditions and research button.
/// </summary>
public class ScienceDetail : MonoBehaviour
{
    public Text Name;
    public RectTransform ContentRect;
    public GameObject ContentObj;
    public Text Need;
    public Text Word;
    public Button ResearchBtn;
    public Text ResearchText;

    public FScience ScienceData;
    public ScienceTableGenerate ScienceTable;

    public ScienceWindow ScienceWindow;
    public ScrollRect ParentScroll;
    UnityEngine.U2D.SpriteAtlas ItemAtlas;


    private int State = 0;

    GameObject ScienceItem;
    private static Dictionary<string, int> lKeys;
    /// <summary>
    /// The table may be omitted; then the table from the previous call is reused, so the first call
    /// must pass one.
    /// </summary>
    public void SetDetail(FScience scienceData, ScienceTableGenerate scienceTable = null)
    {
        if (!ItemAtlas)
        {
            ItemAtlas = ResourceManager.Load<UnityEngine.U2D.SpriteAtlas>("ItemIcon");
        }
        // Old cost items are destroyed before rebuilding; Destroy is deferred, so they stay until
        // the end of the frame.
        foreach (Transform chlid in ContentRect)
        {
            Destroy(chlid.gameObject);
        }

        ScienceItem = null;
        ScienceData = scienceData;
        if (scienceTable != null)
            ScienceTable = scienceTable;
        Name.text = ScienceTable.m_Name;
        // Quotes are stripped and spaces become line breaks for display.
        Word.text = ScienceTable.m_Des.Replace("\"", string.Empty).Replace(" ","\n");
        // Each cost entry reads "itemId,amount"; the value "0" marks an empty slot.
        for (int i = 0; i < ScienceTable.m_UseProps.Length; i++)
        {
            if (ScienceTable.m_UseProps[i] != "0")
            {
                string key = ScienceTable.m_UseProps[i].Replace("\"", string.Empty);
                string[] keys = key.Split(',');
                ItemTableGenerate item = DataGenerateManager<ItemTableGenerate>.GetData(keys[0]);
                // The first item comes from the prefab under ContentObj, and later ones are cloned
                // from the previous item into ContentRect.
                if (!ScienceItem)
                {
                    ScienceItem = GameObjectManager.CreateGameObject("ScienceItem", ContentObj);
                }
                else
                {
                    ScienceItem = Instantiate(ScienceItem, ContentRect);
                }
                ScienceItem.GetComponent<RectTransform>().localScale = Vector3.one;
                ScienceItem.GetComponent<ScienceItem>().Info(ParentScroll, item, ScienceWindow, ItemAtlas.GetSprite(item.m_Icon),
                    keys[0], int.Parse(keys[1]));
            }
        }
        // Condition 1 is always the survival days, so table conditions are numbered from 2.
        string str = string.Format("1: 需要存活{0}天\n", ScienceTable.m_Lifetime);
        for (int i = 0; i < ScienceTable.m_PreId.Length; i++)
        {
            // A "0" ends the prerequisite list; nothing after it is read.
            if (ScienceTable.m_PreId[i] == "0")
            {
                break;
            }
            // Type 1 means prior research, type 2 means buildings as "buildId,count", and type 3
            // means items as "itemId,count", with Amg101001 meaning population.
            if (ScienceTable.m_PreType==1)
            {
                ScienceTableGenerate ScienceTableGenerate = DataGenerateManager<ScienceTableGenerate>.GetData(ScienceTable.m_PreId[i]);
                str += string.Format("{0}: 需要解锁{1}{2}\n", i + 2, ScienceTableGenerate.m_Name,ScienceTableGenerate.m_LV);
            }
            else if (ScienceTable.m_PreType == 2)
            {
                string key = ScienceTable.m_PreId[i].Replace("\"", string.Empty); ;
                string[] keys = key.Split(',');
                BuildTableGenerate BuildTableGenerate = DataGenerateManager<BuildTableGenerate>.GetData(keys[0]);
                str += string.Format("{0}: 需要建造{1}{2}个\n", i + 2, BuildTableGenerate.m_Name, keys[1]);
            }
            else if (ScienceTable.m_PreType == 3)
            {
                string key = ScienceTable.m_PreId[i].Replace("\"", string.Empty); ;
                string[] keys = key.Split(',');
                if (keys[0]== "Amg101001")
                {
                    str += string.Format("{0}: 需要人口达到{1}\n", i + 2, keys[1]);
                } else
                {
                    ItemTableGenerate item = DataGenerateManager<ItemTableGenerate>.GetData(keys[0]);
                    str += string.Format("{0}: 需要解锁{1}{2}\n", i + 2, item.m_Name, keys[1]);
                }
            }
        }
        Need.text = str;
        // State 0 is locked, 1 is researchable and 2 is done; a researchable entry still shows as
        // locked until enough days have passed.
        State = ScienceData.State;
        if (State == 1)
        {
            // GameTime divided by 480 gives whole days using integer division, for example 1000
            // gives 2.
            if (ScienceTable.m_Lifetime > GameManager.Instance.PlayerData.GameTime / 480)
            {
                State = 0;
            }
        }
        if (State==0)
        {
            ResearchBtn.interactable = false;
            ResearchText.text = "不可研究";
        }
        else if (State == 1)
        {
            ResearchBtn.interactable = true;
            ResearchText.text = "研究";
        } else
        {
            ResearchBtn.interactable = false;
            ResearchText.text = "已研究";
        }
        gameObject.SetActive(true);
    }
    public void OnResearchClick()
    {
        if (State==1)
        {
            // The warehouse must hold every cost item, as ScienceItem shows it; the costs are taken
            // only once all are covered.
            bool CanStudy = true;
            List<KeyValuePair<string, int>> costs = new List<KeyValuePair<string, int>>();
            foreach (string prop in ScienceTable.m_UseProps)
            {
                if (prop != "0")
                {
                    string[] keys = prop.Replace("\"", string.Empty).Split(',');
                    int num = Cost(int.Parse(keys[1]));
                    if (GameManager.Instance.WarehouseData.GetItemNum(keys[0]) < num)
                    {
                        CanStudy = false;
                    }
                    costs.Add(new KeyValuePair<string, int>(keys[0], num));
                }
            }
            if (CanStudy)
            {
                foreach (var cost in costs)
                {
                    GameManager.Instance.WarehouseData.SubItem(cost.Key, cost.Value);
                }
                Succeed();

            }
            else
            {
                ScienceWindow.Tips.SetActive(true);
            }
        }
    }
    /// <summary>
    /// The Buff20001 NPC buff cuts the cost by m_effectParam1[0] ten-thousandths, truncated; with
    /// 2000 a cost of 7 drops by 1, to 6.
    /// </summary>
    public static int Cost(int num)
    {
        if (GameManager.Instance.PlayerData.NPCBuffID == "Buff20001") {
            num -= (int)(num * (DataGenerateManager<BuffTableGenerate>.GetData("Buff20001").m_effectParam1[0] / 10000f));
        }
        return num;
    }
    /// <summary>
    /// Records the research, applies its bonus, marks it done and registers each research it
    /// unlocks.
    /// </summary>
    private void Succeed()
    {
        GameManager.Instance.ScienceData.SetStudyScienceValue(ScienceData.ScienceID);
        AddBuff(ScienceData.ScienceID);
        // Only entries with Upgrade 0 are marked done; other entries stay researchable and are
        // replaced below by their next level.
        if (ScienceTable.m_Upgrade==0) {
            ScienceData.State = 2;
            ScienceData.Upgrade = 0;
            GameManager.Instance.ScienceData.SetFScienceValue(ScienceData);
            SetDetail(ScienceData);
        }

        string[] CanUnlockID = ScienceTable.m_CanUnlockID;
        foreach (var item in CanUnlockID)
        {
            if (item != "0")
            {
                ScienceTableGenerate scienceTableGenerate = DataGenerateManager<ScienceTableGenerate>.GetData(item);
                string preID = string.Empty;
                foreach (var PreId in scienceTableGenerate.m_PreId)
                {
                    preID += string.Format("{0}|", PreId);
                }

                // PreId is rebuilt as a "|"-joined string with a trailing "|", as ScienceWindow writes it.
                FScience scienceData = new FScience()
                { Classify = scienceTableGenerate.m_Classify,ID= scienceTableGenerate.m_Classify1, ScienceID= scienceTableGenerate.m_key,Upgrade= scienceTableGenerate.m_Upgrade ,State=0,PreId=preID,PreType=scienceTableGenerate.m_PreType,Lifetime= scienceTableGenerate.m_Lifetime };
                int state = 0;
                // The state already stored for the same classify and slot is kept, so unlocking
                // never resets progress; classify values outside 1 to 4 leave the state at 0.
                switch (scienceData.Classify)
                {
                    case 1:
                        state = GameManager.Instance.ScienceData.Survivals[scienceData.ID].State;
                        break;
                    case 2:
                        state = GameManager.Instance.ScienceData.Manages[scienceData.ID].State;
                        break;
                    case 3:
                        state = GameManager.Instance.ScienceData.Livelihoods[scienceData.ID].State;
                        break;
                    case 4:
                        state = GameManager.Instance.ScienceData.Technologys[scienceData.ID].State;
                        break;
                    default:
                        break;
                }
                scienceData.State =state;
                GameManager.Instance.ScienceData.SetFScienceValue(scienceData);
                // When the unlocked entry shares this panel's classify and slot, the panel
                // switches to it, which shows the next level of the same research.
                if (this.ScienceData.ID == scienceTableGenerate.m_Classify1 && this.ScienceData.Classify == scienceTableGenerate.m_Classify)
                {
                    ScienceTable = scienceTableGenerate;
                    this.ScienceData = scienceData;
                    SetDetail(this.ScienceData);
                }
            }
        }
        ScienceWindow.InitScience();
    }
    /// <summary>
    /// 添加加成类科技研究完成后直接加成到建筑身上
    /// </summary>
    /// <param name="ScienceID"></param>
    private void AddBuff(string ScienceID) {
        ScienceTableGenerate ScienceTableGenerate = DataGenerateManager<ScienceTableGenerate>.GetData(ScienceData.ScienceID);
        switch (ScienceTableGenerate.m_SType)
        {
            case "1":
                // Type 1 lists building ids and Type 2 lists added maximum counts, one for each
                // building; the bonus is skipped if the lengths differ.
                if (ScienceTableGenerate.m_Type1.Length == ScienceTableGenerate.m_Type2.Length)
                {
                    for (int i = 0; i < ScienceTableGenerate.m_Type1.Length; i++)
                    {
                        FBuildListData buildListData = GameManager.Instance.BuildListData.BuildList[ScienceTableGenerate.m_Type1[i]];
                        buildListData.MaxNumber += int.Parse(ScienceTableGenerate.m_Type2[i]);
                        GameManager.Instance.BuildListData.SetValue(buildListData);
                    }
                }
                break;
            case "2":
                foreach (var item in ScienceTableGenerate.m_Type1)
                {
                    GameManager.Instance.BuildListData.SetValue(GameManager.Instance.BuildListData.BuildList[item]);
                }
                break;
            case "3":
                if (ScienceTableGenerate.m_Type1.Length > 0 && ScienceTableGenerate.m_Type2.Length > 0 && ScienceTableGenerate.m_Type3.Length > 0)
                {
                    float GoodNum = 0;
                    if (ScienceTableGenerate.m_Type2[0] == "2")
                    {
                        // A value of 2 in Type2 treats Type3 as a fraction in ten-thousandths, so
                        // 500 gives 0.05.
                        GoodNum = float.Parse(ScienceTableGenerate.m_Type3[0]) / 10000;
                    }
                    if (ScienceTableGenerate.m_Type1[0] == "101")
                    {

                    }
                    else if (ScienceTableGenerate.m_Type1[0] == "102")
                    {
                    }
                    else
                    {

                    }
                }
                break;
            case "4"://产量加成
                if (ScienceTableGenerate.m_Type1.Length > 0 && ScienceTableGenerate.m_Type2.Length > 0 && ScienceTableGenerate.m_Type3.Length > 0 && ScienceTableGenerate.m_Type4.Length > 0)
                {
                    FBuildListData buildListData = GameManager.Instance.BuildListData.BuildList[ScienceTableGenerate.m_Type1[0]];
                    float NUm = 0;
                    if (ScienceTableGenerate.m_Type3[0] == "1") {
                        NUm = float.Parse(ScienceTableGenerate.m_Type4[0]);
                    } else {
                        // When Type3 is not "1", Type4 is read as ten-thousandths, so 2500 gives
                        // 0.25.
                        NUm = float.Parse(ScienceTableGenerate.m_Type4[0]) / 10000;
                    }
                    GameManager.Instance.BuildListData.SetValue(buildListData);
                }
                break;
            case "5"://增加倍数
                // Sets the goods multiple, replacing the old one rather than adding to it, and
                // creates the goods entry if it is missing.
                if (ScienceTableGenerate.m_Type1.Length == ScienceTableGenerate.m_Type2.Length)
                {
                    for (int i = 0; i < ScienceTableGenerate.m_Type1.Length; i++)
                    {
                        if (GameManager.Instance.GoodsData.GoodsDic.ContainsKey(ScienceTableGenerate.m_Type1[i]))
                        {
                            
                            FGoodsData goodsData = GameManager.Instance.GoodsData.GoodsDic[ScienceTableGenerate.m_Type1[i]];
                            goodsData.Multiple = int.Parse(ScienceTableGenerate.m_Type2[i]);
                            GameManager.Instance.GoodsData.SetValue(goodsData);
                        }
                        else
                        {
                            GameManager.Instance.GoodsData.SetValue(new FGoodsData()
                            { GoodsID = ScienceTableGenerate.m_Type1[i], Type = ScienceTableGenerate.m_SType, Multiple = int.Parse(ScienceTableGenerate.m_Type2[i]) });
                        }
                    }
                }

                break;
            case "6":
                break;
            case "7":
                break;
            case "8":
                break;
            case "9":
                break;
            case "10":
                // Sets the goods number, replacing the old one; only Type1 and Type2 are read, but
                // all four lists must be non-empty.
                if (ScienceTableGenerate.m_Type1.Length > 0 && ScienceTableGenerate.m_Type2.Length > 0 && ScienceTableGenerate.m_Type3.Length > 0 && ScienceTableGenerate.m_Type4.Length > 0)
                {
                    for (int i = 0; i < ScienceTableGenerate.m_Type1.Length; i++)
                    {
                        if (GameManager.Instance.GoodsData.GoodsDic.ContainsKey(ScienceTableGenerate.m_Type1[i]))
                        {

                            FGoodsData goodsData = GameManager.Instance.GoodsData.GoodsDic[ScienceTableGenerate.m_Type1[i]];
                            goodsData.Number = int.Parse(ScienceTableGenerate.m_Type2[i]);
                            GameManager.Instance.GoodsData.SetValue(goodsData);
                        }
                        else
                        {
                            GameManager.Instance.GoodsData.SetValue(new FGoodsData()
                            { GoodsID = ScienceTableGenerate.m_Type1[i], Type = ScienceTableGenerate.m_SType, Number = int.Parse(ScienceTableGenerate.m_Type2[i]) });
                        }
                    }
                }

                break;
            case "11":
                break;
            case "12":
                break;
            case "13":
                break;
            case "14":
                break;
            case "15":
                break;
            case "16":

                break;
            case "17":

                break;
            case "18":
                break;
            case "19":
                break;
            case "20":

                break;
            case "21":
                break;
            case "22":
                break;
            case "23":
                break;
            case "24":
                break;
            case "25":
                break;
        }
    }
}

/// <summary>
/// One research tile; its background and colours show the locked, researchable or done state.
/// </summary>
public class ScienceInfo : MonoBehaviour
{
    public Image BG;
    public Image Icon;
    public Text LV;
    public Text Name;
    public FScience ScienceData;
    public ScienceTableGenerate ScienceTable;

    public ScienceWindow ScienceWindow;
    UnityEngine.U2D.SpriteAtlas ScienceAtlas;
    /// <summary>
    /// The atlas and window are kept from earlier calls when passed as null, so the first call must
    /// supply both.
    /// </summary>
    public void InitInfo(FScience scienceData,UnityEngine.U2D.SpriteAtlas scienceAtlas=null, ScienceWindow scienceWindow = null)
    {
        ScienceData = scienceData;
        if (scienceWindow)
            ScienceWindow = scienceWindow;
        if (scienceAtlas)
            ScienceAtlas = scienceAtlas;
        ScienceTable = DataGenerateManager<ScienceTableGenerate>.GetData(scienceData.ScienceID);
        int State = ScienceData.State;
        // The day check matches ScienceDetail, so the tile and the detail panel always agree on
        // the state.
        if (State == 1)
        {
            if (ScienceTable.m_Lifetime > GameManager.Instance.PlayerData.GameTime / 480)
            {
                State = 0;
            }
        }
        if (State == 0)
        {
            BG.sprite = ScienceAtlas.GetSprite("tecicon004");
            Name.text=string.Format("<color=#829098>{0}</color>", ScienceTable.m_Name);
            Icon.color = new Color(133 / 255f, 144 / 255f, 151 / 255f, 1);
            LV.text = string.Empty;
        }
        else if (State == 1)
        {
             BG.sprite = ScienceAtlas.GetSprite("tecicon003"); 
            LV.text = string.Format("<color=#406071>{0}</color>", ScienceTable.m_LV);
            Name.text=string.Format("<color=#587A8B>{0}</color>", ScienceTable.m_Name);
            Icon.color = new Color(188 / 255f, 202 / 255f, 209 / 255f, 1);
        }
        else
        {
            BG.sprite = ScienceAtlas.GetSprite("tecicon002");
            LV.text = string.Format("<color=#CDF2FF>{0}</color>", ScienceTable.m_LV);
            Name.text= string.Format("<color=#395766>{0}</color>", ScienceTable.m_Name);
            Icon.color = new Color(156 / 255f, 216 / 255f, 244 / 255f, 1);
        }
    }
    public void OnClick()
    {
        ScienceWindow.ScienceDetail.SetDetail(ScienceData,ScienceTable);
    }

}
/// <summary>
/// Cost item tile: a long press shows item tips, and drags are passed to the parent scroll so the
/// list still scrolls.
/// </summary>
public class ScienceItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler
{
    public Image Image;
    public Text Text;

    ItemTableGenerate ItemTable;
    ScienceWindow ScienceWindow;
    ScrollRect ParentScroll;
    OptState OptState;
    public void Info(ScrollRect parentScroll, ItemTableGenerate itemTable, ScienceWindow scienceWindow, Sprite sprite, string key, int num)
    {
        ParentScroll = parentScroll;
        ItemTable = itemTable;
        ScienceWindow = scienceWindow;
        Image.sprite = sprite;
        num = ScienceDetail.Cost(num);
        // A missing stock entry shows as 0; red text marks stock below the cost.
        if (GameManager.Instance.WarehouseData.BaseItems.ContainsKey(key))
        {
            if (GameManager.Instance.WarehouseData.BaseItems[key] >= num)
            {
                Text.text = string.Format("{0}/{1}", GameManager.Instance.WarehouseData.BaseItems[key], num);
            }
            else
            {
                Text.text = string.Format("<color=#711A1F>{0}</color>/{1}",GameManager.Instance.WarehouseData.BaseItems[key],num);
            }
        }
        else
        {
            Text.text = string.Format("<color=#711A1F>{0}</color>/{1}", 0, num);
        }
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        OptState = OptState.Down;
        StartCoroutine(OnLongPress(eventData));
       
    }


    public void OnPointerUp(PointerEventData eventData)
    {
        OptState = OptState.None;
        ScienceWindow.HideTips();
    }

    public IEnumerator OnLongPress(PointerEventData eventData)
    {
        // A press counts as long after 0.25 s, provided no pointer-up or drag has changed OptState
        // in the meantime.
        yield return new WaitForSeconds(0.25f);
        if (OptState == OptState.Down)
        {
            Vector3 worldPos;
            Camera Camera = GameObject.Find("UICamera").GetComponent<Camera>();
            //屏幕坐标转世界坐标
            if (RectTransformUtility.ScreenPointToWorldPointInRectangle(transform as RectTransform, Input.mousePosition, Camera, out worldPos))
            {
                ScienceWindow.ShowTips(worldPos,ItemTable);
            }
        }
    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        ScienceWindow.HideTips();
        ParentScroll.OnBeginDrag(eventData);
        // Setting Drag cancels a pending long press, so tips never open during a scroll.
        OptState = OptState.Drag;
    }

    public void OnDrag(PointerEventData eventData)
    {
        ParentScroll.OnDrag(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        ParentScroll.OnEndDrag(eventData);
    }
}
