/*
 * One row of the language list: Init stores its type, label, owning LanguageWindow and sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageInfo : MonoBehaviour
{
    public int Type;
    public Image BGImg;
    public Text Name;
    LanguageWindow Super;
    public void Init(int type, string name, LanguageWindow super, Sprite img)
    {
        Type = type;
        Name.text = name;
        Super = super;
        BGImg.sprite = img;
    }
    /// <summary>
    /// Swaps the checked sprite from the previous row to this one, saves Type under LanguageType,
    /// broadcasts RefreshLogin and relabels the window. Needs Super.OldlanguageInfo set.
    /// </summary>
    public void OnClick()
    {
        GameManager.Instance.ClickButtonSFX();
        Super.OldlanguageInfo.BGImg.sprite = Super.LanguageAtlas.GetSprite("Unchecked");
        BGImg.sprite = Super.LanguageAtlas.GetSprite("Checked");
        Super.OldlanguageInfo = this;
        PlayerPrefs.SetInt("LanguageType", Type);
        GlobalEvent.DispatchEvent(UIEventType.RefreshLogin);
        Super.GetText("Text").text = GameManager.Instance.GetLanguageByString("Language_10001");
    }
}
