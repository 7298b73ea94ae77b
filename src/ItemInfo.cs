using UnityEngine;
using UnityEngine.U2D;

/// <summary>
/// An item lying on the map, picked up by the player. While it is shown, the native window
/// keeps a name label ("name x count") over its Toggle, matched by this object's name.
/// </summary>
public class ItemInfo : MonoBehaviour
{
    public string ItemId;
    public int count;
    public long UUID;

    /// <summary>
    /// Anchor of the name label; the object itself when not set.
    /// </summary>
    public GameObject Toggle;

    public SpriteRenderer Icon;

    void Awake()
    {
        if (!Toggle)
        {
            Toggle = gameObject;
        }
        if (!Icon)
        {
            Icon = GetComponent<SpriteRenderer>();
        }
    }

    void OnEnable()
    {
        // A pooled item shown again gets its label back.
        if (ItemId != null)
        {
            ShowName();
        }
    }

    void OnDisable()
    {
        GlobalEvent.DispatchEvent(UIEventType.DestoryItemName, gameObject.name);
    }

    /// <summary>
    /// Call after the object is named (by its UUID), since the label is matched by that name.
    /// </summary>
    public void InitItemInfo(string itemId, int count)
    {
        ItemId = itemId;
        this.count = count;
        if (Icon)
        {
            ItemTableGenerate itemTable = DataGenerateManager<ItemTableGenerate>.GetData(itemId);
            Icon.sprite = ResourceManager.Load<SpriteAtlas>("ItemIcon").GetSprite(itemTable.m_Icon);
        }
        ShowName();
    }

    private void ShowName()
    {
        ItemTableGenerate itemTable = DataGenerateManager<ItemTableGenerate>.GetData(ItemId);
        // Arguments: label name, shown name, world position, item row, count.
        GlobalEvent.DispatchEvent(UIEventType.CreateItemName, gameObject.name,
            GameManager.Instance.GetLanguageByString(itemTable.m_Tid), transform.position, itemTable, count);
    }
}
