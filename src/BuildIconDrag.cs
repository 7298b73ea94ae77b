using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// One building icon in MainUiWindow's build bar. A tap, or a drag upward out of the bar, starts
/// placing that building (GameManager.CreateBuildFromShop); a long press shows its requirement
/// popup until release; sideways drags scroll the bar. Grey icons (locked) cannot be placed.
/// </summary>
public class BuildIconDrag : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public Image Icon;
    public Text Name;
    public Text Number;
    public GameObject GuideObj;

    /// <summary>
    /// Long-press hint, with a child "Tips" (Text).
    /// </summary>
    public GameObject ChangAnObj;

    private BuildTableGenerate buildTable;
    private ScrollRect scrollRect;
    private Material grayMat;
    private MainUiWindow window;

    private OptState optState;
    private bool isLongPress;
    private bool isPlacing;
    private Vector2 startPos;
    private Coroutine longPressCoroutine;

    public void InitIconInfo(BuildTableGenerate build, Sprite icon, ScrollRect scrollRect, Material grayMat, MainUiWindow window)
    {
        buildTable = build;
        this.scrollRect = scrollRect;
        this.grayMat = grayMat;
        this.window = window;
        Icon.sprite = icon;
        Name.text = GameManager.Instance.GetLanguageByString(build.m_TID);
        RefreshState();
        // The red dot counts the unlocked buildings whose materials are at hand.
        if (IsUnlocked() && CanAfford())
        {
            window.buildNum++;
            window.ShowBuildDian();
        }
    }

    /// <summary>
    /// number: how many of this building stand; shown as "number/MaxNumber", the cap as research
    /// has raised it.
    /// </summary>
    public void SetCurBuildNumber(int number)
    {
        FBuildListData data;
        int max = GameManager.Instance.BuildListData.BuildList.TryGetValue(buildTable.m_key, out data) ? data.MaxNumber : buildTable.m_MaxNumber;
        Number.text = string.Format("{0}/{1}", number, max);
        RefreshState();
    }

    public void ShowGuideObj()
    {
        GuideObj.SetActive(true);
    }

    /// <summary>
    /// Held count of an item as placing a building counts it: people for Amg101001, otherwise the
    /// backpack's first stack plus the warehouse.
    /// </summary>
    public static int GetHaveCount(string itemId)
    {
        if (itemId == "Amg101001")
        {
            return GameManager.Instance.PlayerData.Population;
        }
        Item item = GameManager.Instance.BackpackData.GetItem(itemId);
        return (item != null ? item.goodsCount : 0) + GameManager.Instance.WarehouseData.GetItemNum(itemId);
    }

    private bool IsUnlocked()
    {
        FBuildListData data;
        return GameManager.Instance.BuildListData.BuildList.TryGetValue(buildTable.m_key, out data) && data.BuildSort == 1;
    }

    private bool CanAfford()
    {
        foreach (string require in buildTable.m_Requirement)
        {
            if (require == "0")
            {
                continue;
            }
            string[] data = require.Replace("\"", string.Empty).Split(',');
            if (GetHaveCount(data[0]) < int.Parse(data[1]))
            {
                return false;
            }
        }
        return true;
    }

    private void RefreshState()
    {
        Icon.material = IsUnlocked() ? null : grayMat;
    }

    /// <summary>
    /// Starts placing this building near the player, unless one is being placed already, it is
    /// locked, or a tutorial step highlights another icon.
    /// </summary>
    private bool StartBuild()
    {
        if (GameManager.Instance.CurrBuild || !IsUnlocked())
        {
            return false;
        }
        bool isGuided = GuideObj.activeSelf;
        if (window.BuildIconGuideBG && window.BuildIconGuideBG.activeSelf && !isGuided)
        {
            return false;
        }
        if (isGuided)
        {
            GuideObj.SetActive(false);
            window.BuildIconGuideBG.SetActive(false);
        }
        GameManager.Instance.ClickButtonSFX();
        GameManager.Instance.CreateBuildFromShop(buildTable.m_key);
        if (GameManager.Instance.CurrBuild && GameManager.Instance.player)
        {
            Vector3 pos = MapManager.TilemapPosToWorldPos(MapManager.WorldPosToTilemapPos(GameManager.Instance.player.transform.position));
            GameManager.Instance.CurrBuild.transform.position = new Vector3(pos.x, 0.1f, pos.z + 2);
        }
        return true;
    }

    //松手时放到手指下的格子上
    private void MoveToPointer(Vector2 screenPos)
    {
        if (!GameManager.Instance.CurrBuild)
        {
            return;
        }
        Ray ray = Camera.main.ScreenPointToRay(new Vector3(screenPos.x, screenPos.y, 0));
        foreach (RaycastHit hit in Physics.RaycastAll(ray))
        {
            if (hit.transform.CompareTag("Grid"))
            {
                GameManager.Instance.CurrBuild.transform.position = hit.transform.position;
                return;
            }
        }
    }

    #region 事件处理
    public void OnPointerDown(PointerEventData eventData)
    {
        startPos = eventData.position;
        optState = OptState.Down;
        isLongPress = false;
        isPlacing = false;
        Utils.DownAnim(Icon.gameObject);
        StopLongPress();
        longPressCoroutine = StartCoroutine(OnLongPress());
    }

    /// <summary>
    /// Releasing a press that neither moved nor became a long press is a tap.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        StopLongPress();
        Utils.UpAnim(Icon.gameObject);
        if (isLongPress)
        {
            window.HideUpGrade();
        }
        else if (optState == OptState.Down)
        {
            StartBuild();
        }
        optState = OptState.None;
        isLongPress = false;
    }

    private IEnumerator OnLongPress()
    {
        yield return new WaitForSeconds(0.5f);
        if (optState == OptState.Down)
        {
            isLongPress = true;
            optState = OptState.None;
            window.InitUpGrade(buildTable, transform.position);
        }
    }

    private void StopLongPress()
    {
        if (longPressCoroutine != null)
        {
            StopCoroutine(longPressCoroutine);
            longPressCoroutine = null;
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        scrollRect.OnBeginDrag(eventData);
    }

    /// <summary>
    /// Moving 60 pixels more up than sideways picks the building up; any other move scrolls.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
        if (optState == OptState.Down)
        {
            Vector2 move = eventData.position - startPos;
            if (move.magnitude > 60)
            {
                StopLongPress();
                optState = OptState.None;
                isPlacing = move.y > Mathf.Abs(move.x) && StartBuild();
                if (isPlacing)
                {
                    optState = OptState.Drag;
                }
            }
        }
        if (optState != OptState.Drag)
        {
            scrollRect.OnDrag(eventData);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        scrollRect.OnEndDrag(eventData);
        if (isPlacing)
        {
            MoveToPointer(eventData.position);
            isPlacing = false;
        }
    }
    #endregion
}
