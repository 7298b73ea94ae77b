/*
 * Shows a popup for one NPC: the icon and name come from the NPC table entry for the key, and the
 * description is the localized text for LanguageId. The button hides the popup. The name is used
 * exactly as stored, without localization.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;

public class NPCTips : MonoBehaviour
{
    public Text nameLab;
    public Image icon;
    public Text des;
    public Button button;

    void Start()
    {
        button.onClick.AddListener(OnCLickClose);
    }

    public void InitData(string key, SpriteAtlas atlas, string LanguageId)
    {
        var npcTableGenerate = DataGenerateManager<NPCTableGenerate>.GetData(key);
        icon.sprite = atlas.GetSprite(npcTableGenerate.m_NPCIcon);
        nameLab.text = npcTableGenerate.m_Name;
        des.text = GameManager.Instance.GetLanguageByString(LanguageId);
    }


    private void OnCLickClose()
    {
        gameObject.SetActive(false);
    }

}
