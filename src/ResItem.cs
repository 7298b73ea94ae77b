/*
 * Displays one clickable manual row. InitItem stores the entry, its type, the owning panel object
 * and the window, chooses the icon atlas by type, and sets the icon and localized name. For Equip
 * rows it also marks the item that is currently worn or wielded. A click opens the tip popup for
 * that type: Collection, Monster, Build and NPC popups are found on the window by name, while
 * Equip uses the EquipCon on the owning object and updates its selection.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.U2D;

public class ResItem : MonoBehaviour, IPointerClickHandler
{
    public Image Icon;
    public Text Name;
    public Image isHave;

    /// <summary>
    /// Atlas chosen in InitItem; it is also passed to the popup on click so the popup icon matches
    /// the row icon.
    /// </summary>
    private SpriteAtlas resAtlas;
    /// <summary>
    /// Owning panel object; an Equip click gets its EquipCon component from here.
    /// </summary>
    private GameObject obj;

    private ManualType ManualType;

    /// <summary>
    /// Set only for Equip rows, from the optional equipCon argument; the Equip click writes the
    /// selected id into it.
    /// </summary>
    private EquipCon EquipCon;

    private ManualTableGenerate manualTable;

    private UIWindowBase UIWindowBase;

    public void InitItem(ManualTableGenerate manual, ManualType type, GameObject mono, UIWindowBase UIWindowBase, EquipCon equipCon = null)
    {
        manualTable = manual;
        ManualType = type;
        obj = mono;
        this.UIWindowBase = UIWindowBase;
        // NPC rows use the "BuffIcon" atlas. A type with no case leaves the fields from an earlier
        // InitItem in place, which matters because rows are reused.
        switch (type)
        {
            case ManualType.Collection:
                resAtlas = ResourceManager.Load<SpriteAtlas>("CollectionIcon");
                Icon.sprite = resAtlas.GetSprite(manual.m_Icon);
                Name.text = GameManager.Instance.GetLanguageByString(manual.m_TNId);
                isHave.gameObject.SetActive(false);
                break;
            case ManualType.Monster:
                resAtlas = ResourceManager.Load<SpriteAtlas>("MonsterIcon");
                Icon.sprite = resAtlas.GetSprite(manual.m_Icon);
                Name.text = GameManager.Instance.GetLanguageByString(manual.m_TNId);
                isHave.gameObject.SetActive(false);
                break;
            case ManualType.Equip:
                resAtlas = ResourceManager.Load<SpriteAtlas>("ItemIcon");
                Icon.sprite = resAtlas.GetSprite(manual.m_Icon);
                Name.text = GameManager.Instance.GetLanguageByString(manual.m_TNId);
                isHave.gameObject.SetActive(false);
                // The mark appears when the part of the current equip or weapon goodsId before the
                // first '_' equals m_RelationId; for example, "W01_3" is compared as "W01". The
                // equip slot is checked first.
                if (GameManager.Instance.PlayerData.CurEquipItem.goodsId != null && GameManager.Instance.PlayerData.CurEquipItem.goodsId.Split('_')[0] == manual.m_RelationId)
                {
                    isHave.gameObject.SetActive(true);
                }else if(GameManager.Instance.PlayerData.CurWeaponItem.goodsId != null && GameManager.Instance.PlayerData.CurWeaponItem.goodsId.Split('_')[0] == manual.m_RelationId)
                {
                    isHave.gameObject.SetActive(true);
                }
                EquipCon = equipCon;
                break;
            case ManualType.Build:
                resAtlas = ResourceManager.Load<SpriteAtlas>("BuildIcon");
                Icon.sprite = resAtlas.GetSprite(manual.m_Icon);
                Name.text = GameManager.Instance.GetLanguageByString(manual.m_TNId);
                isHave.gameObject.SetActive(false);
                break;
            case ManualType.NPC:
                resAtlas = ResourceManager.Load<SpriteAtlas>("BuffIcon");
                Icon.sprite = resAtlas.GetSprite(manual.m_Icon);
                Name.text = GameManager.Instance.GetLanguageByString(manual.m_TNId);
                isHave.gameObject.SetActive(false);
                break;
            default:
                break;
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Branches on the type stored by InitItem, so InitItem must run before the first click.
        switch (ManualType)
        {
            case ManualType.Collection:
                var tips = UIWindowBase.GetGameObject("BaseTips").GetComponent<BaseTips>();
                tips.gameObject.SetActive(true);
                tips.InitTips(manualTable.m_key, resAtlas);
                break;
            case ManualType.Monster:
                var tips1 = UIWindowBase.GetGameObject("MonsterTips").GetComponent<MonsterTips>();
                tips1.gameObject.SetActive(true);
                tips1.InitTips(manualTable.m_key, resAtlas);
                break;
            case ManualType.Equip:
                // The Equip popup takes the RelationId of the entry looked up again by its key,
                // which here is the same row as manualTable.
                var tips2 = obj.GetComponent<EquipCon>().Tips.GetComponent<ItemTips>();
                tips2.gameObject.SetActive(true);
                tips2.InitTips(DataGenerateManager<ManualTableGenerate>.GetData(manualTable.m_key).m_RelationId);
                // Subtype 1 entries set the clicked weapon id and every other subtype sets the
                // clicked equip id; RefreshWeapon then redraws using that id.
                if (manualTable.m_Subtype == 1)
                { 
                    EquipCon.clickWeaponId = manualTable.m_RelationId;
                }
                else
                {
                    EquipCon.clickEquipId = manualTable.m_RelationId;
                }
                EquipCon.RefreshWeapon(null);
                break;
            case ManualType.Build:
                var tips3 = UIWindowBase.GetGameObject("BuildTips").GetComponent<BuildTips>();
                tips3.gameObject.SetActive(true);
                tips3.InitTips(manualTable.m_key, resAtlas);
                break;
            case ManualType.NPC:
                var tips4 = UIWindowBase.GetGameObject("NPCTips").GetComponent<NPCTips>();
                tips4.gameObject.SetActive(true);
                // NPC rows pass m_RelationId as the NPC table key and m_TK1Id as the description's
                // language id.
                tips4.InitData(manualTable.m_RelationId, resAtlas, manualTable.m_TK1Id);
                break;
            default:
                break;
        }
    }
}
