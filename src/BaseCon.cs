/*
 * Builds the tabbed list of manual entries. Start loads the button atlas, finds the owning window
 * three parents up and opens tab 0. OnBtnClick restyles every tab button and calls InitItem for
 * the chosen tab. InitItem filters the manual table, sorts the rows and fills pooled ResItem
 * views, creating new ones from prefab only when the pool is too small. BaseWindow goes to each
 * item and is used in OnDisable to hide two tip panels.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;

//图鉴系统

public class BaseCon : MonoBehaviour
{
    public List<Button> btnList;
    public GameObject prefab;
    public GameObject parent;

    private SpriteAtlas BtnAtlas;
    private List<ManualTableGenerate> manualList = new List<ManualTableGenerate>();
    private List<ResItem> resList = new List<ResItem>();
    public UIWindowBase BaseWindow;


    private void Start()
    {
        BtnAtlas = ResourceManager.Load<SpriteAtlas>("WarehouseBtnIcon");
        // Found by walking three levels up the hierarchy; both OnDisable and every ResItem receive
        // this reference.
        BaseWindow = transform.parent.parent.parent.GetComponent<UIWindowBase>();
        // Tab 0 applies no subtype filter, so the list opens with every type-1 entry.
        OnBtnClick(0);
    }

    public void InitWindow(UIWindowBase uIWindow)
    {
        BaseWindow = uIWindow;
    }


    /// <summary>
    /// index is a position in btnList. Only the matching button gets the "IHbu1" sprite and dark
    /// text, and every other button gets "IHbu2" and light text. InitItem is called only from
    /// inside the loop, so an index outside btnList leaves every button unselected and the list
    /// unchanged.
    /// </summary>
    public void OnBtnClick(int index)
    {
        GameManager.Instance.ClickButtonSFX();
        for (int i = 0; i < btnList.Count; i++)
        {
            if (index == i)
            {
                Image img = btnList[i].GetComponent<Image>();
                Text txt = btnList[i].transform.GetChild(0).GetComponent<Text>();
                txt.text = string.Format("<color=#6D5200>{0}</color>", GetType(i));
                img.sprite = BtnAtlas.GetSprite("IHbu1");
                InitItem(index);
            }
            else
            {
                Image img = btnList[i].GetComponent<Image>();
                img.sprite = BtnAtlas.GetSprite("IHbu2");
                Text txt = btnList[i].transform.GetChild(0).GetComponent<Text>();
                txt.text = string.Format("<color=#E0DBA8>{0}</color>", GetType(i));
            }
        }
    }

    /// <summary>
    /// Maps tab positions 0 to 3 to localized labels. Any other index returns null, which
    /// string.Format renders as an empty label inside the color tag.
    /// </summary>
    private string GetType(int index)
    {
        string type = null;
        switch (index)
        {
            case 0:
                type = GameManager.Instance.GetLanguageByString("BaseCon_10001");
                break;
            case 1:
                type = GameManager.Instance.GetLanguageByString("BaseCon_10002");
                break;
            case 2:
                type = GameManager.Instance.GetLanguageByString("BaseCon_10003");
                break;
            case 3:
                type = GameManager.Instance.GetLanguageByString("BaseCon_10004");
                break;
        }
        return type;
    }
    private void InitItem(int index)
    {
        // Every pooled view is hidden first, so views left over from a longer previous list stay
        // hidden.
        manualList.Clear();
        for (int i = 0; i < resList.Count; i++)
        {
            resList[i].gameObject.SetActive(false);
        }
        foreach (var item in DataGenerateManager<ManualTableGenerate>.GetAllData())
        {
            // Only rows with m_Type 1 are listed: tab 0 takes all of them, and tab n takes those
            // whose m_Subtype equals n.
            if (item.Value.m_Type == 1)
            {
                if (index == 0)
                {
                    manualList.Add(item.Value);
                }
                else if (index == item.Value.m_Subtype)
                {
                    manualList.Add(item.Value);
                }
            }
        }
        // Sorts ascending by m_Sort; for example, values 5 and 2 give 5 - 2 = 3 > 0, so the row
        // with 2 comes first. List.Sort is unstable, so rows with equal m_Sort have no fixed
        // order.
        manualList.Sort((a, b) =>
        {
            return a.m_Sort - b.m_Sort;
        });
        for (int i = 0; i < manualList.Count; i++)
        {
            ManualTableGenerate item = manualList[i];
            // The pool grows only when i reaches resList.Count. With 3 pooled views and 5 entries,
            // indices 0 to 2 are reused and 3 and 4 create new views.
            if (i + 1 > resList.Count)
            {
                GameObject obj = GameObjectManager.CreateGameObject(prefab, parent);
                // The scale is reset to one after the object is created under parent.
                obj.GetComponent<RectTransform>().localScale = Vector3.one;
                ResItem resItem = obj.GetComponent<ResItem>();
                resItem.InitItem(item, (ManualType)item.m_Type, gameObject, BaseWindow, null);
                resList.Add(resItem);
            }
            else
            {
                resList[i].gameObject.SetActive(true);
                resList[i].InitItem(item, (ManualType)item.m_Type, gameObject, BaseWindow, null);
            }
        }
    }

    private void OnDisable()
    {
        // BaseWindow is null until Start or InitWindow has set it.
        if (BaseWindow!=null)
        {
            BaseWindow.GetGameObject("MonsterTips").gameObject.SetActive(false);
            BaseWindow.GetGameObject("BaseTips").gameObject.SetActive(false);
        }
    }
}
