/*
 * Fills the monster list panel. It takes every manual table row with m_Type 2, sorts the rows by
 * m_Sort, and shows one ResItem per row. Items already made are reused, and new ones are created
 * only when there are more rows than items. When the panel is disabled, the window's tip popups
 * are hidden.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

public class MonsterCon : MonoBehaviour
{
    public GameObject prefab;
    public GameObject parent;

    public UIWindowBase BaseWindow;

    /// <summary>
    /// Rows of the current listing, rebuilt on every InitItem.
    /// </summary>
    private List<ManualTableGenerate> manualList = new List<ManualTableGenerate>();

    /// <summary>
    /// Pool of row items that is kept across calls; it only grows, and extra items stay hidden.
    /// </summary>
    private List<ResItem> resList = new List<ResItem>();

    private void Start()
    {
        InitItem();
    }

    public void InitWindow(UIWindowBase uIWindow)
    {
        BaseWindow = uIWindow;
    }

    private void InitItem()
    {
        // Hides every pooled item first, so items beyond the new row count stay hidden.
        manualList.Clear();
        for (int i = 0; i < resList.Count; i++)
        {
            resList[i].gameObject.SetActive(false);
        }
        foreach (var item in DataGenerateManager<ManualTableGenerate>.GetAllData())
        {
            if (item.Value.m_Type == 2)
            {
                manualList.Add(item.Value);
            }
        }
        // Ascending m_Sort order, done by subtracting the two sort values.
        manualList.Sort((ManualTableGenerate a, ManualTableGenerate b) => { return a.m_Sort - b.m_Sort; });

        foreach (var item in manualList)
        {
            // IndexOf gives the row's position. For example, with 3 pooled items and 5 rows,
            // positions 3 and 4 create new items and positions 0 to 2 reuse pooled ones.
            if (manualList.IndexOf(item) + 1 > resList.Count)
            {
                var tempGameObject = GameObjectManager.CreateGameObject(prefab, parent);
                tempGameObject.GetComponent<RectTransform>().localScale = Vector3.one;
                var resItem = tempGameObject.GetComponent<ResItem>();
                // The type passed in is m_Type cast to ManualType, so every row here is a monster
                // entry that opens MonsterTips through BaseWindow.
                resItem.InitItem(item, (ManualType)item.m_Type, this.gameObject, BaseWindow);
                resList.Add(resItem);
            }
            else
            {
                resList[manualList.IndexOf(item)].gameObject.SetActive(true);
                resList[manualList.IndexOf(item)].InitItem(item, (ManualType)item.m_Type, this.gameObject, BaseWindow);
            }
        }
    }

    private void OnDisable()
    {
        // BaseWindow is null until InitWindow has run; after that, hiding this panel (as a tab
        // switch does) also hides both tip popups.
        if (BaseWindow != null)
        {
            BaseWindow.GetGameObject("MonsterTips").gameObject.SetActive(false);
            BaseWindow.GetGameObject("BaseTips").gameObject.SetActive(false);
        }
    }
}
