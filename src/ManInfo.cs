/*
 * Shows one companion entry in the backpack list. Init stores the item key, count, slot index and
 * owning window, and fills in name, count and icon. A click highlights the entry and hides the
 * window's Command object. When count is positive, the click also assigns the key to slot 1 or 2
 * and applies the buff effects from the item's buff table row.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.U2D;
using UnityEngine.Events;

public class ManInfo : MonoBehaviour, IPointerClickHandler
{
    public Image BG;
    public Text ManCount;
    public Text ManName;
    public Image Icon;
    private BackpackWindow backpackWindow;   //弹窗UI
    private SpriteAtlas BackpackAtlas;
    private ItemTableGenerate itemTable;
    private int index;
    /// <summary>
    /// Captured in Init, these decide in OnPointerClick whether a slot is assigned and whether
    /// buffs apply.
    /// </summary>
    private int count;
    // Use this for initialization
    void Awake()
    {
        BackpackAtlas = ResourceManager.Load<SpriteAtlas>("BackPackUI");
    }
    /// <summary>
    /// BG always starts with the "adbg2" sprite, and a click switches it to "adbg1".
    /// </summary>
    public void Init(string itemId,int count ,BackpackWindow backpackWindow,int index,bool isChoose = false)
    {

        this.backpackWindow = backpackWindow;
        this.index = index;
        this.count = count;
        itemTable = DataGenerateManager<ItemTableGenerate>.GetData(itemId);   //道具表对象

            ManName.text = GameManager.Instance.GetLanguageByString(itemTable.m_Tid);
            ManCount.text = count.ToString();
            Icon.sprite = BackpackAtlas.GetSprite(itemTable.m_Icon);
            BG.sprite = BackpackAtlas.GetSprite("adbg2");
    }

    
	public void OnPointerClick (PointerEventData eventData) {
        BG.sprite = BackpackAtlas.GetSprite("adbg1");
        backpackWindow.GetGameObject("Command").SetActive(false);
        if (count > 0)
        {
            // Only indexes 1 and 2 store a key and pass -1 to ManData.SetValue. Other indexes skip
            // that step but still reach the buff loop below.
            if (index == 1)
            {
                GameManager.Instance.PlayerData.man1Key = itemTable.m_key; ;
                GameManager.Instance.ManData.SetValue(itemTable.m_key, -1);
            }
            else if (index == 2)
            {
                GameManager.Instance.PlayerData.man2Key = itemTable.m_key; ;
                GameManager.Instance.ManData.SetValue(itemTable.m_key, -1);
            }

        }
        // The buff only comes with a companion actually placed in a slot.
        if (count <= 0)
        {
            return;
        }
        // m_UseNum is the buff table key, and each effect type is paired with the param at the
        // same index.
        BuffTableGenerate buffData = DataGenerateManager<BuffTableGenerate>.GetData(itemTable.m_UseNum);
        for (int i = 0; i < buffData.m_EffectType.Length; i++)
        {
            // Each effect type is passed as its string form, together with the parameter at the
            // same index.
            GameManager.Instance.BackpackData.AddPerproty(buffData.m_EffectType[i].ToString(), buffData.m_effectParam1[i]);
        }

	}



}
