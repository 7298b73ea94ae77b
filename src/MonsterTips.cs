/*
 * Shows a popup for one monster manual entry. It displays the localized name, an icon from the
 * given atlas, a description built from two localized texts, and an icon for each item key in
 * m_key3. The popup's button hides it, and OnDisable hides all item slots so the next entry shows
 * only its own items.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

public class MonsterTips : MonoBehaviour
{
    public Text Name;
    public Image Icon;
    public Text des;
    public Text delectText; // 删除文本
    public List<GameObject> MainItems;

    private SpriteAtlas ItemAtlas;

    public Button Button;

    private void Awake()
    {
        // Item icons come from this "ItemIcon" atlas; the monster icon uses the atlas passed to
        // InitTips.
        ItemAtlas = ResourceManager.Load<SpriteAtlas>("ItemIcon");
        Button.onClick.AddListener(OnBtnClick);
        delectText.text = GameManager.Instance.GetLanguageByString("MonsterTips_10001");
    }

    private void OnBtnClick()
    {
        gameObject.SetActive(false);
    }

    public void InitTips(string manualKey, SpriteAtlas atlas)
    {
        var manualTable = DataGenerateManager<ManualTableGenerate>.GetData(manualKey);
        Name.text = GameManager.Instance.GetLanguageByString(manualTable.m_TNId);
        Icon.sprite = atlas.GetSprite(manualTable.m_Icon);
        string str = null;
        // The localized m_TK1Id text is split on '|', and one piece per m_key1 entry is appended
        // with a leading space. For example, two keys with text "A|B|C" give " A B", since str
        // starts as null. There must be at least as many pieces as m_key1 entries.
        var tStr = GameManager.Instance.GetLanguageByString(manualTable.m_TK1Id).Split('|');
        for (int i = 0; i < manualTable.m_key1.Length; i++)
        {
            str = str + " " + tStr[i];
        }
        // The joined pieces fill {0} and the localized m_TK2Id text fills {1} of the
        // "MonsterTips_10002" pattern.
        des.text = string.Format(GameManager.Instance.GetLanguageByEnter("MonsterTips_10002"), str,
            GameManager.Instance.GetLanguageByString(manualTable.m_TK2Id));

        // Slot i shows the icon of item m_key3[i], so MainItems needs at least m_key3.Length
        // slots; any slots past that count remain hidden from OnDisable.
        for (int i = 0; i < manualTable.m_key3.Length; i++)
        {
            MainItems[i].SetActive(true);
            var itemTable = DataGenerateManager<ItemTableGenerate>.GetData(manualTable.m_key3[i]);
            MainItems[i].transform.GetChild(0).GetComponent<Image>().sprite = ItemAtlas.GetSprite(itemTable.m_Icon);
        }
    }

    private void OnDisable()
    {
        for (int i = 0; i < MainItems.Count; i++)
        {
            MainItems[i].gameObject.SetActive(false);
        }
    }
}
