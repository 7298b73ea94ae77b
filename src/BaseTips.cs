/*
 * Fills the resource tip panel from a manual row and the collection row it links to: name, an icon
 * from the caller's atlas, a description, and item icons for m_key3 and m_key4. Awake loads the
 * "ItemIcon" atlas used for those item icons and wires the button to close the panel. Item slots
 * are switched on only in InitTips and switched off in OnDisable, so closing the panel clears them
 * for the next call.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;

//资源tips

public class BaseTips : MonoBehaviour
{
    public Text Name;
    public Image Icon;
    public Text des;
    public Text delectText;
    public Text MainText;
    public List<GameObject> MainItems;
    public List<GameObject> DelectItems;

    private SpriteAtlas ItemAtlas;

    public Button Button;

    void Awake()
    {
        ItemAtlas = ResourceManager.Load<SpriteAtlas>("ItemIcon");
        Button.onClick.AddListener(OnBtnClick);
        MainText.text = GameManager.Instance.GetLanguageByString("BaseTips_10004");
    }

    private void OnBtnClick()
    {
        GameManager.Instance.ClickButtonSFX();
        gameObject.SetActive(false);
    }

    //数据初始化
    public void InitTips(string manualKey,SpriteAtlas atlas)
    {
        ManualTableGenerate manual = DataGenerateManager<ManualTableGenerate>.GetData(manualKey);
        // m_RelationId links this manual row to the collection row that supplies the name and icon
        // keys.
        CollectionTableGenerate data = DataGenerateManager<CollectionTableGenerate>.GetData(manual.m_RelationId);
        Name.text = GameManager.Instance.GetLanguageByString(data.m_NameId);
        Icon.sprite=atlas.GetSprite(data.m_SourcesCol);
        //设置说明
        string str = null;
        // The localized m_TK1Id text is split on '|' and one piece is taken for each m_key1 entry,
        // each with a leading space; for example, two entries and "A|B|C" give " A B".
        string[] subStr = GameManager.Instance.GetLanguageByString(manual.m_TK1Id).Split('|'); ;
        
        for (int i = 0; i < manual.m_key1.Length; i++)
        {
            str = str+ " "+subStr[i];
        }
        // The joined text and the localized m_TK2Id are the first and second format arguments of
        // the BaseTips_10001 template.
        des.text = string.Format(GameManager.Instance.GetLanguageByEnter("BaseTips_10001"), str, GameManager.Instance.GetLanguageByString(manual.m_TK2Id));
        //掉落道具
        for (int i = 0; i < manual.m_key3.Length; i++)
        {
            // One slot is shown for each m_key3 entry, so MainItems needs at least that many
            // slots.
            MainItems[i].SetActive(true);
            ItemTableGenerate itemData = DataGenerateManager<ItemTableGenerate>.GetData(manual.m_key3[i]);
            MainItems[i].transform.GetChild(0).GetComponent<Image>().sprite = ItemAtlas.GetSprite(itemData.m_Icon);
        }
        //消耗道具
        for (int i = 0; i < manual.m_key4.Length; i++)
        {
            // Only the first entry is tested, so every iteration takes the same branch. Either
            // each listed item gets a slot and the BaseTips_10002 label, or only the
            // BaseTips_10003 label is set.
            if (manual.m_key4[0]!="0")
            {
                delectText.text = GameManager.Instance.GetLanguageByString("BaseTips_10002");
                DelectItems[i].SetActive(true);
                ItemTableGenerate itemData = DataGenerateManager<ItemTableGenerate>.GetData(manual.m_key4[i]);
                DelectItems[i].transform.GetChild(0).GetComponent<Image>().sprite = ItemAtlas.GetSprite(itemData.m_Icon);
            }
            else
            {
                delectText.text = GameManager.Instance.GetLanguageByString("BaseTips_10003");
            }
             
        }

    }

    /// <summary>
    /// Hiding every slot keeps a later InitTips with fewer items from showing stale icons.
    /// </summary>
    private void OnDisable()
    {
        for (int i = 0; i < MainItems.Count; i++)
        {
            MainItems[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < DelectItems.Count; i++)
        {
            DelectItems[i].gameObject.SetActive(false);
        }
    }
}
