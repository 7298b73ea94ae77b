using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

/// <summary>
/// One requirement row of MainUiWindow's build popup: the item's icon, name and "held/needed",
/// red while short. Its children are named Icon (Image), Name (Text) and Num (Text).
/// </summary>
public class UpGradeInfo
{
    public GameObject gameobject;

    private Image Icon;
    private Text Name;
    private Text Num;

    public UpGradeInfo(GameObject go)
    {
        gameobject = go;
        Icon = Utils.FindBehaviour<Image>(go.transform, "Icon");
        Name = Utils.FindBehaviour<Text>(go.transform, "Name");
        Num = Utils.FindBehaviour<Text>(go.transform, "Num");
    }

    public void InitData(string itemId, int count)
    {
        gameobject.SetActive(true);
        ItemTableGenerate itemTable = DataGenerateManager<ItemTableGenerate>.GetData(itemId);
        Icon.sprite = ResourceManager.Load<SpriteAtlas>("ItemIcon").GetSprite(itemTable.m_Icon);
        Name.text = GameManager.Instance.GetLanguageByString(itemTable.m_Tid);
        int have = BuildIconDrag.GetHaveCount(itemId);
        Num.text = string.Format("{0}/{1}", have, count);
        Num.color = have >= count ? Color.white : Color.red;
    }
}
