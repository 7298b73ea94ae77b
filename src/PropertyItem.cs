/*
 * Wraps one stat row. The constructor finds the row's Icon, Name and Num children. InitData picks
 * the icon and localized label for stat types "3" to "6" and formats the value.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;
using UnityEngine.Events;

public class PropertyItem
{
    private GameObject gameobject;
    private Image Icon;
    private Text Name;
    private Text Value;
    /// <summary>
    /// As a field initializer, this atlas is loaded each time a PropertyItem is constructed.
    /// </summary>
    private SpriteAtlas UpGradeAtlas = ResourceManager.Load<SpriteAtlas>("Condition");
    public PropertyItem(GameObject obj)
    {
        gameobject = obj;
        Icon = Utils.FindBehaviour<Image>(gameobject.transform, "Icon");
        Name = Utils.FindBehaviour<Text>(gameobject.transform, "Name");
        Value = Utils.FindBehaviour<Text>(gameobject.transform, "Num");

    }

    public void InitData(string type, string upGradeNum)
    {
        // Types 5 and 6 store hundredths of a percent, so "1500" becomes "15%". Types 3 and 4 show
        // the raw string, and any other type leaves the row's previous content.
        switch (type)
        {
            case "3":
                Icon.sprite = UpGradeAtlas.GetSprite("Wt");
                Name.text = GameManager.Instance.GetLanguageByString("ItemTips_10009");
                Value.text = upGradeNum;
                break;
            case "4":
                Icon.sprite = UpGradeAtlas.GetSprite("Wd");
                Name.text = GameManager.Instance.GetLanguageByString("ItemTips_10010");
                Value.text = upGradeNum;
                break;
            case "5":
                Icon.sprite = UpGradeAtlas.GetSprite("Wc");
                Name.text = GameManager.Instance.GetLanguageByString("ItemTips_10011");
                Value.text = string.Format("{0}%", (int.Parse(upGradeNum) / 100f));
                break;
            case "6":
                Icon.sprite = UpGradeAtlas.GetSprite("Wc");
                Name.text = GameManager.Instance.GetLanguageByString("ItemTips_10012");
                Value.text = string.Format("{0}%", (int.Parse(upGradeNum) / 100f));
                break;
        }
        // Resizes the icon to its current sprite, which stays unchanged for unknown types.
        Icon.SetNativeSize();
    }


}
