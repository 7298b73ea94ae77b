/*
 * Fills the building tip panel from one manual row: name, an icon from the caller's atlas, an
 * owned or not-owned label, description text, and icons for the items listed in m_key1. Awake
 * loads the item atlas and wires the close button. Slots are switched on in InitTips and all
 * switched off in OnDisable.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;

//建筑tips

public class BuildTips : MonoBehaviour
{
    public Text Name;
    public Image Icon;
    public Text HaveLab;
    public Text Content;
    public Text LaiyuanText;
    public List<GameObject> NeedItems;

    private SpriteAtlas ItemAtlas;

    public Button Button;

    void Awake()
    {
        ItemAtlas = ResourceManager.Load<SpriteAtlas>("ItemIcon");
        Button.onClick.AddListener(OnBtnClick);
        LaiyuanText.text = GameManager.Instance.GetLanguageByString("BaseTips_10007");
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
        Name.text = GameManager.Instance.GetLanguageByString(manual.m_TNId);
        Icon.sprite=atlas.GetSprite(manual.m_Icon);
        // m_RelationId is the id checked against BuildData; the result chooses between the
        // BaseTips_10005 and BaseTips_10006 labels.
        bool isHave = GameManager.Instance.BuildData.IsHaveBuild(manual.m_RelationId);
        if (isHave)
        {
            HaveLab.text = GameManager.Instance.GetLanguageByString("BaseTips_10005");
        }
        else
        {
            HaveLab.text = GameManager.Instance.GetLanguageByString("BaseTips_10006");
        }
        Content.text = GameManager.Instance.GetLanguageByString(manual.m_TK2Id);
        //消耗道具
        for (int i = 0; i < manual.m_key1.Length; i++)
        {
            // As in the resource tip, only the first entry decides whether any slot is shown.
            if (manual.m_key1[0]!="0")
            {
               
                NeedItems[i].SetActive(true);
                // Quotes are stripped from each entry and the text before the first comma is used
                // as the item id; for example, "\"x,3\"" becomes x.
                ItemTableGenerate itemData = DataGenerateManager<ItemTableGenerate>.GetData(manual.m_key1[i].Replace("\"", string.Empty).Split(',')[0]);
                // The icon goes on the slot's own Image, not on a child object.
                NeedItems[i].GetComponent<Image>().sprite = ItemAtlas.GetSprite(itemData.m_Icon);
            }
        }

    }

    /// <summary>
    /// Resets every slot so the next InitTips starts with all slots hidden.
    /// </summary>
    private void OnDisable()
    {
        for (int i = 0; i < NeedItems.Count; i++)
        {
            NeedItems[i].gameObject.SetActive(false);
        }
    }
}
