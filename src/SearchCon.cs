/*
 * Runs the search panel. The player types an item name, and OnSearchClick finds the first item
 * table row whose m_Name equals the text exactly. It then lists every manual entry whose m_key3
 * contains that item's id, sorted by m_Sort, in pooled ResItems. If nothing matches, a fixed
 * message is shown and the result area is hidden. The clear button empties the input.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SearchCon : MonoBehaviour
{
    public InputField ItemNametext;
    public GameObject prefab;
    public GameObject parent;

    public Button SearchBtn;

    public Button ShutButton;

    public UIWindowBase BaseWindow;

    public Text SearchResultText;

    public GameObject SearchResult;

    /// <summary>
    /// Entries of the current result; it is rebuilt on every search, while resList keeps its items
    /// between searches.
    /// </summary>
    private List<ManualTableGenerate> manualList = new List<ManualTableGenerate>();

    private List<ResItem> resList = new List<ResItem>();

    private void Start()
    {
        SearchBtn.onClick.AddListener(OnSearchClick);
        ShutButton.onClick.AddListener(OnShutClick);
    }

    /// <summary>
    /// 清除输入内容
    /// </summary>
    private void OnShutClick()
    {
        ItemNametext.text = string.Empty;
    }

    public void InitWindow(UIWindowBase uIWindow)
    {
        BaseWindow = uIWindow;
    }

    /// <summary>
    /// 搜索
    /// </summary>
    private void OnSearchClick()
    {
        GameManager.Instance.ClickButtonSFX();
        if (ItemNametext.text != null)
        {
            // A null id means no item name matched; SearchID never returns any other failure
            // value.
            var itemId = SearchID(ItemNametext.text);
            if (itemId != null)
            {
                SearchResult.gameObject.SetActive(true);
                SearchResultText.gameObject.SetActive(false);
                InitItem(itemId);
            }
            else
            {
                SearchResultText.text = "抱歉，所查找的道具来源不详！";
                SearchResultText.gameObject.SetActive(true);
                SearchResult.gameObject.SetActive(false);
            }
        }
        else
        {
            SearchResultText.text = "抱歉，所查找的道具来源不详！";
            SearchResultText.gameObject.SetActive(true);
            SearchResult.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 查找物品名相同的物品ID
    /// </summary>
    private string SearchID(string name)
    {
        string returnStr = null;
        // Exact, case-sensitive comparison with the raw m_Name, not a localized name. The first
        // match in the table's enumeration order wins.
        foreach (var item in DataGenerateManager<ItemTableGenerate>.GetAllData())
        {
            if (name == item.Value.m_Name)
            {
                returnStr = item.Value.m_key;
                break;
            }
        }
        return returnStr;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    private void InitItem(string ItemId)
    {
        manualList.Clear();
        for (int i = 0; i < resList.Count; i++)
        {
            resList[i].gameObject.SetActive(false);
        }

        // Entries of every manual type can match, so each row's ResItem type comes from its own
        // m_Type and may be Collection, Monster, Equip or another type.
        foreach (var value in DataGenerateManager<ManualTableGenerate>.GetAllData())
        {
            if (isHave(value.Value.m_key3, ItemId))
            {
                manualList.Add(value.Value);
            }
        }

        manualList.Sort((ManualTableGenerate a, ManualTableGenerate b) => { return a.m_Sort - b.m_Sort; });

        foreach (var value in manualList)
        {
            // Same reuse scheme as MonsterCon: a position past the end of the pool creates an
            // item, and any other position reuses a hidden one.
            if (manualList.IndexOf(value) + 1 > resList.Count)
            {
                GameObject LoadedReousce = GameObjectManager.CreateGameObject(prefab, parent);
                LoadedReousce.GetComponent<RectTransform>().localScale = Vector3.one;
                ResItem tempSlot = LoadedReousce.GetComponent<ResItem>();
                tempSlot.InitItem(value, (ManualType)value.m_Type, this.gameObject, BaseWindow);
                resList.Add(tempSlot);
            }
            else
            {
                resList[manualList.IndexOf(value)].gameObject.SetActive(true);
                resList[manualList.IndexOf(value)].InitItem(value, (ManualType)value.m_Type, this.gameObject, BaseWindow);
            }
        }
    }

    /// <summary>
    /// Linear scan of one entry's m_key3; it returns true on the first key equal to itemId, and the
    /// array must not be null.
    /// </summary>
    private bool isHave(string[] key, string itemId)
    {
        var ret = false;
        for (int i = 0; i < key.Length; i++)
        {
            if (itemId == key[i])
            {
                ret = true;
                break;
            }
        }
        return ret;
    }

    private void OnDisable()
    {
        // BaseWindow is set only by InitWindow. Once set, hiding this panel hides both tip popups
        // that a search result may have opened.
        if (BaseWindow != null)
        {
            BaseWindow.GetGameObject("MonsterTips").gameObject.SetActive(false);
            BaseWindow.GetGameObject("BaseTips").gameObject.SetActive(false);
        }
    }
}
