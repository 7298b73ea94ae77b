using UnityEngine;
using UnityEngine.U2D;
using PathologicalGames;

/// <summary>
/// A node to gather on the map (plant, ore, water spot), spawned from the "Collection" pool. Its
/// CollectionInfo is the saved entry, so gathering writes straight into the save. GHP counts the
/// gathers left, then DHP the strokes that clear the spent node away.
/// </summary>
public class CollectionItem : MonoBehaviour
{
    public CollectionInfo Info;

    public SpriteRenderer Icon;

    private CollectionTableGenerate table;
    private SpriteAtlas atlas;
    private bool isNameShown;

    void Awake()
    {
        if (!Icon)
        {
            Icon = GetComponent<SpriteRenderer>();
        }
    }

    void OnDisable()
    {
        HiddleName();
    }

    public void InitItemInfo(CollectionInfo info, SpriteAtlas atlas)
    {
        Info = info;
        this.atlas = atlas;
        table = DataGenerateManager<CollectionTableGenerate>.GetData(info.ItemId);
        if (table.m_scale > 0)
        {
            transform.localScale = Vector3.one * table.m_scale;
        }
        ShowState();
    }

    /// <summary>
    /// One gather (while GHP is left) or one clearing stroke, after the player's tool check passed.
    /// Gains go to the backpack, or onto the ground when it is full; the node leaves the map once
    /// both counts are spent.
    /// </summary>
    public void SetDataByState()
    {
        if (Info.GHP > 0)
        {
            Info.GHP--;
            for (int i = 0; i < table.m_GetItem.Length; i++)
            {
                // GetPro is a chance out of 10000; a missing entry means always.
                int pro = i < table.m_GetPro.Length ? int.Parse(table.m_GetPro[i].Trim('"')) : 10000;
                if (UnityEngine.Random.Range(0, 10000) < pro)
                {
                    GiveItem(table.m_GetItem[i], i < table.m_GetCount.Length ? int.Parse(table.m_GetCount[i].Trim('"')) : 1);
                }
            }
        }
        else if (Info.DHP > 0)
        {
            Info.DHP--;
            if (Info.DHP == 0)
            {
                GiveItem(table.m_DeleteItem, table.m_DeleteCount);
            }
        }

        if (GameManager.Instance.CollectionData.GetCollections().ContainsKey(Info.LandID))
        {
            GameManager.Instance.CollectionData.SetUseType(Info.LandID, Info.UUID, Info.GHP, Info.DHP);
        }

        if (Info.GHP <= 0 && Info.DHP <= 0)
        {
            HiddleObj();
        }
        else
        {
            ShowState();
            ShowName();
        }
    }

    /// <summary>
    /// Takes the node off the map (back into its pool).
    /// </summary>
    public void HiddleObj()
    {
        SpawnPool pool = PoolManager.Pools["Collection"];
        if (pool.IsSpawned(transform))
        {
            pool.Despawn(transform);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    //满资源显示SourcesCol，采完显示SourcesColB
    private void ShowState()
    {
        if (!Icon || !atlas)
        {
            return;
        }
        bool spent = Info.GHP <= 0 && !string.IsNullOrEmpty(table.m_SourcesColB) && table.m_SourcesColB != "0";
        Icon.sprite = atlas.GetSprite(spent ? table.m_SourcesColB : table.m_SourcesCol);
    }

    //显示名称和剩余采集次数
    private void ShowName()
    {
        string itemName = GameManager.Instance.GetLanguageByString(table.m_NameId);
        string text = Info.GHP > 0 ? string.Format("{0} x {1}", itemName, Info.GHP) : itemName;
        GlobalEvent.DispatchEvent(UIEventType.ShowCollectionName, text, transform.position);
        isNameShown = true;
        CancelInvoke("HiddleName");
        Invoke("HiddleName", 2f);
    }

    private void HiddleName()
    {
        if (isNameShown)
        {
            isNameShown = false;
            GlobalEvent.DispatchEvent(UIEventType.HiddleCollectionName);
        }
    }

    private void GiveItem(string itemId, int count)
    {
        itemId = itemId == null ? null : itemId.Trim('"');
        if (string.IsNullOrEmpty(itemId) || itemId == "0" || count <= 0)
        {
            return;
        }
        if (GameManager.Instance.BackpackData.AddItem(itemId, count))
        {
            ItemTableGenerate itemTable = DataGenerateManager<ItemTableGenerate>.GetData(itemId);
            GUIData.AddNotifyData(string.Format(GameManager.Instance.GetLanguageByString("CookingInfo_10023"),
                GameManager.Instance.GetLanguageByString(itemTable.m_Tid), count));
        }
        else
        {
            GameManager.Instance.CreateItem(itemId, transform.position + new Vector3(1f, 0, -1f), count);
        }
    }
}
