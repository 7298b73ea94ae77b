/*
 * Keeps screen-space labels pinned over world objects and drives a few pop-up widgets, all in
 * response to GlobalEvent messages subscribed in OnEnable. Native buttons and item name labels are
 * cloned from templates, and both kinds go into one dictionary keyed by the world object's name.
 * Update then moves each label to its object every frame: the object's anchor is projected through
 * Camera.main to a screen point, then into the label parent's local rect using the UI camera.
 * Dialogue bubbles, the collection name and the long-press ring are placed once, when shown.
 * OnDisable, which ExitAnim also calls, unsubscribes every handler and destroys all labels.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class AboriginalNativesWindow : UIWindowBase
{
    /// <summary>
    /// Holds labels from both CreateItem and CreateItemName, keyed by the world object's name.
    /// Because the two share keys, a native and an item with the same name end up with one entry,
    /// and the later create destroys the earlier label.
    /// </summary>
    public Dictionary<string, GameObject> ToggleDic = new Dictionary<string, GameObject>();
    public RectTransform LongPressTF;
    public Image LongPressImg;

    /// <summary>
    /// DestoryItemName goes to the same DestoryItem handler as DestoryNativeToggle, since both
    /// label kinds live in ToggleDic. Each AddEvent here is paired with a RemoveEvent in OnDisable,
    /// so keep the two lists matched.
    /// </summary>
    void OnEnable()
    {
        GlobalEvent.AddEvent(UIEventType.CreateNativeToggle, CreateItem);
        GlobalEvent.AddEvent(UIEventType.DestoryNativeToggle, DestoryItem);
        GlobalEvent.AddEvent(UIEventType.CreateItemName, CreateItemName);
        GlobalEvent.AddEvent(UIEventType.DestoryItemName, DestoryItem);
        GlobalEvent.AddEvent(UIEventType.ShowNativeDialogue, ShowNativeDialogue);
        GlobalEvent.AddEvent(UIEventType.HiddleNativeDialogue, HiddleNativeDialogue);

        GlobalEvent.AddEvent(UIEventType.ShowCollectionName, ShowCollectionName);
        GlobalEvent.AddEvent(UIEventType.HiddleCollectionName, HiddleCollectionName);

        GlobalEvent.AddEvent(UIEventType.ShowMonsterDialogue, ShowMonsterDialogue);
        GlobalEvent.AddEvent(UIEventType.HiddleMonsterDialogue, HiddleMonsterDialogue);
        GlobalEvent.AddEvent(UIEventType.LongPress, LongPress);


        GlobalEvent.AddEvent(UIEventType.DestoryAllNativeToggle, DesAllItem);

        GlobalEvent.AddEvent(UIEventType.ShowNativeGuide, ShowNativeGuide);
        GlobalEvent.AddEvent(UIEventType.HideNativeGuide, HideNativeGuide);



    }

    /// <summary>
    /// args is [elapsed, total, target Transform], and an empty array hides the ring. Fill is 1
    /// minus progress, so the ring drains as the press goes on: 0.3 of 1.0 gives progress 0.3 and
    /// fill 0.7. The ring is only switched on while progress is below 0.7. At 0.8 the fill and
    /// position still update, but the active state is left as it was.
    /// </summary>
    private void LongPress(object[] args)
    {
        if (args.Length > 0)
        {
            // These are unboxing casts, so each slot must hold a boxed float. A boxed int or
            // double throws InvalidCastException.
            float longPressProductPercentage = (float)args[0] / (float)args[1];
            LongPressImg.fillAmount = 1 - longPressProductPercentage;

            Transform target = args[2] as Transform;
            Vector2 vector = Vector2.zero;
            Vector2 vector2 = Camera.main.WorldToScreenPoint(target.transform.position);
            RectTransformUtility.ScreenPointToLocalPointInRectangle(LongPressTF.parent.GetComponent<RectTransform>(), vector2, GameManager.Instance.UICamera, out vector);
            // Assigning a Vector2 to anchoredPosition3D sets z to 0.
            LongPressTF.anchoredPosition3D = vector;

            if (longPressProductPercentage < 0.7f)
            {
                LongPressTF.gameObject.SetActive(true);
            }
        }
        else
        {
            LongPressTF.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Every ToggleDic entry, name labels included, needs a child named "Guide", or Find returns
    /// null and the SetActive call throws.
    /// </summary>
    private void ShowNativeGuide(object[] args)
    {
        Dictionary<string, GameObject>.ValueCollection colection = ToggleDic.Values;
        foreach (GameObject UI in colection)
        {
            UI.transform.Find("Guide").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Unlike ShowNativeGuide, this also needs a NativesItem on every entry, with a Recruit button
    /// that has a "Guide" child.
    /// </summary>
    private void HideNativeGuide(object[] args)
    {
        Dictionary<string, GameObject>.ValueCollection colection = ToggleDic.Values;
        foreach (GameObject UI in colection)
        {
            UI.transform.Find("Guide").gameObject.SetActive(false);
            UI.GetComponent<NativesItem>().Recruit.transform.Find("Guide").gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// args is [display string, world Vector3]. The label is placed once and does not follow the
    /// point afterwards, because Update only moves ToggleDic entries.
    /// </summary>
    private void ShowCollectionName(object[] args)
    {
        GetGameObject("Collection").gameObject.SetActive(true);

        GetText("CollectionName").text = (string) args[0];

        //计算屏幕坐标转锚点坐标
        Vector2 newPos = Vector2.zero;
        Vector2 screenPoint = Camera.main.WorldToScreenPoint((Vector3)args[1]);
        RectTransformUtility.ScreenPointToLocalPointInRectangle(GetRectTransform("Collection").parent.GetComponent<RectTransform>(), screenPoint, GameManager.Instance.UICamera, out newPos);
        GetGameObject("Collection").GetComponent<RectTransform>().anchoredPosition3D = newPos;
    }

    private void HiddleCollectionName(object[] args)
    {
        GetGameObject("Collection").gameObject.SetActive(false);
    }

    private void HiddleNativeDialogue(object[] args)
    {
        GetGameObject("NPCDialogue").gameObject.SetActive(false);
    }


    /// <summary>
    /// args is [world Vector3, dialog key], the reverse order of ShowCollectionName. The key
    /// selects a DialogTableGenerate row, its m_TID is localized, and the result goes into the
    /// panel's first child Text.
    /// </summary>
    private void ShowNativeDialogue(object[] args)
    {
        GetGameObject("NPCDialogue").gameObject.SetActive(true);
        GetGameObject("NPCDialogue").transform.GetChild(0).GetComponent<Text>().text = GameManager.Instance.GetLanguageByString(DataGenerateManager<DialogTableGenerate>.GetData((string)args[1]).m_TID);
        //计算屏幕坐标转锚点坐标
        Vector2 newPos = Vector2.zero;
        Vector2 screenPoint = Camera.main.WorldToScreenPoint((Vector3)args[0]);
        RectTransformUtility.ScreenPointToLocalPointInRectangle(GetRectTransform("NPCDialogue").parent.GetComponent<RectTransform>(), screenPoint, GameManager.Instance.UICamera, out newPos);
        GetGameObject("NPCDialogue").GetComponent<RectTransform>().anchoredPosition3D = newPos;
    }

    private void HiddleMonsterDialogue(object[] args)
    {
        GetGameObject("MonsterDialogue").gameObject.SetActive(false);
    }


    /// <summary>
    /// Works like ShowNativeDialogue with the same argument order, but on the "MonsterDialogue"
    /// panel.
    /// </summary>
    private void ShowMonsterDialogue(object[] args)
    {
        GetGameObject("MonsterDialogue").gameObject.SetActive(true);
        GetGameObject("MonsterDialogue").transform.GetChild(0).GetComponent<Text>().text = GameManager.Instance.GetLanguageByString(DataGenerateManager<DialogTableGenerate>.GetData((string)args[1]).m_TID);
        //计算屏幕坐标转锚点坐标
        Vector2 newPos = Vector2.zero;
        Vector2 screenPoint = Camera.main.WorldToScreenPoint((Vector3)args[0]);
        RectTransformUtility.ScreenPointToLocalPointInRectangle(GetRectTransform("MonsterDialogue").parent.GetComponent<RectTransform>(), screenPoint, GameManager.Instance.UICamera, out newPos);
        GetGameObject("MonsterDialogue").GetComponent<RectTransform>().anchoredPosition3D = newPos;
    }


    void OnDisable()
    {
        GlobalEvent.RemoveEvent(UIEventType.CreateNativeToggle, CreateItem);
        GlobalEvent.RemoveEvent(UIEventType.DestoryNativeToggle, DestoryItem);
        GlobalEvent.RemoveEvent(UIEventType.DestoryAllNativeToggle, DesAllItem);

        GlobalEvent.RemoveEvent(UIEventType.CreateItemName, CreateItemName);
        GlobalEvent.RemoveEvent(UIEventType.DestoryItemName, DestoryItem);

        GlobalEvent.RemoveEvent(UIEventType.ShowNativeDialogue, ShowNativeDialogue);
        GlobalEvent.RemoveEvent(UIEventType.HiddleNativeDialogue, HiddleNativeDialogue);

        GlobalEvent.RemoveEvent(UIEventType.ShowMonsterDialogue, ShowMonsterDialogue);
        GlobalEvent.RemoveEvent(UIEventType.HiddleMonsterDialogue, HiddleMonsterDialogue);


        GlobalEvent.RemoveEvent(UIEventType.LongPress, LongPress);

        GlobalEvent.RemoveEvent(UIEventType.ShowNativeGuide, ShowNativeGuide);
        GlobalEvent.RemoveEvent(UIEventType.HideNativeGuide, HideNativeGuide);

        GlobalEvent.RemoveEvent(UIEventType.ShowCollectionName, ShowCollectionName);
        GlobalEvent.RemoveEvent(UIEventType.HiddleCollectionName, HiddleCollectionName);

        // Destroying the labels here means none outlive the window once it stops listening for
        // DestoryNativeToggle.
        DesAllItem();
    }

    /// <summary>
    /// Declared params so OnDisable can call it with no arguments while it also serves as an event
    /// handler. Entries are removed by Clear after the loop, because removing keys inside the
    /// foreach would break the enumeration.
    /// </summary>
    private void DesAllItem(params object[] args)
    {
        foreach (KeyValuePair<string, GameObject> kv in ToggleDic)
        {
            Destroy(ToggleDic[kv.Key]);
        }

        ToggleDic.Clear();
    }

    private void DestoryItem(object[] args)
    {
        // A name with no entry is ignored. args[0] is converted to string, so a non-string id
        // matches by its ToString form.
        if (ToggleDic.ContainsKey(Convert.ToString(args[0])))
        {
            Destroy(ToggleDic[Convert.ToString(args[0])]);
            ToggleDic.Remove(Convert.ToString(args[0]));
        }
    }

    /// <summary>
    /// args is [object name, NPCType]. A second create for the same name destroys the earlier
    /// label and replaces the dictionary entry.
    /// </summary>
    private void CreateItem(object[] args)
    {
        // The clone of the "Button" template goes under "root", and its scale is reset to one.
        GameObject item = GameObjectManager.CreateGameObject(GetGameObject("Button"), GetGameObject("root"));
        item.transform.localScale = Vector3.one;
        item.name = Convert.ToString(args[0]);
        // InitItem adds the click listeners and stores the name, which later lets the item find
        // its world native and request its own removal.
        item.GetComponent<NativesItem>().InitItem(item.name, (NPCType)args[1]);


        if (ToggleDic.ContainsKey(item.name))
        {
            Destroy(ToggleDic[item.name]);
            ToggleDic[item.name] = item;
        }
        else
        {
            ToggleDic.Add(item.name, item);
        }



    }

    /// <summary>
    /// args is [object name, label text, unused here, ItemTableGenerate row, count]. The label
    /// reads "{args[1]} x {args[4]}", for example "A x 3". While the guide is unfinished, the Guide
    /// marker is turned on for the listed guide steps. Separately, it is always turned on for one
    /// item key.
    /// </summary>
    private void CreateItemName(object[] args)
    {

        GameObject item = GameObjectManager.CreateGameObject(GetGameObject("Name"), GetGameObject("root"));
        item.transform.localScale = Vector3.one;

        item.name = Convert.ToString(args[0]);
        item.transform.GetChild(0).GetComponent<Text>().text = string.Format("{0} x {1}", args[1], args[4]);


        if(!GameManager.Instance.DeathRecordData.IsGuideOver)
        {
            FGuideData t_Data = GameManager.Instance.GuideData.Task;
            if(t_Data!=null && t_Data.CurGuideID== "Task00504")
            {
                // args[3] must be an ItemTableGenerate. With the as-cast, any other type gives
                // null, and reading m_key then throws.
                ItemTableGenerate t_Itemdata = args[3] as ItemTableGenerate;
                if(t_Itemdata.m_key== "Amg301004")
                {
                    item.transform.Find("Guide").gameObject.SetActive(true);
                }
            }
            //打开冒险家背包图纸
            else if(t_Data != null && t_Data.CurGuideID == "Task00809")
            {
                item.transform.Find("Guide").gameObject.SetActive(true);
            }
        }


        ItemTableGenerate t_ItemData = args[3] as ItemTableGenerate;
        if (t_ItemData.m_key == "Amg401000")
        {
            item.transform.Find("Guide").gameObject.SetActive(true);
        }
        // Replaces an existing label the same way CreateItem does: the old GameObject is destroyed
        // and the entry now points at the new one.
        if (ToggleDic.ContainsKey(item.name))
        {
            Destroy(ToggleDic[item.name]);
            ToggleDic[item.name] = item;
        }
        else
        {
            ToggleDic.Add(item.name, item);
        }
    }

    /// <summary>
    /// Runs every frame. Tagged objects whose name has no ToggleDic entry are skipped. Matching
    /// "Natives" objects must carry AboriginalNatives, whose NativeToggle is the anchor. Matching
    /// "Item" objects must carry ItemInfo, whose Toggle is the anchor.
    /// </summary>
    public void Update()
    {
        //计算屏幕坐标转锚点坐标
        GameObject[] nativesObjs = GameObject.FindGameObjectsWithTag("Natives");
        if (nativesObjs.Length > 0)
        {
            for (int i = 0; i < nativesObjs.Length; i++)
            {
                if (ToggleDic.ContainsKey(nativesObjs[i].name))
                {
                    Vector2 newPos = Vector2.zero;
                    Vector2 screenPoint = Camera.main.WorldToScreenPoint(nativesObjs[i].GetComponent<AboriginalNatives>().NativeToggle.transform.position);
                    RectTransformUtility.ScreenPointToLocalPointInRectangle(ToggleDic[nativesObjs[i].name].transform.parent.GetComponent<RectTransform>(), screenPoint, GameManager.Instance.UICamera, out newPos);
                    ToggleDic[nativesObjs[i].name].transform.GetComponent<RectTransform>().anchoredPosition3D = newPos;

                }
            }

        }

        GameObject[] itemObjs = GameObject.FindGameObjectsWithTag("Item");
        if (itemObjs.Length > 0)
        {

            for (int i = 0; i < itemObjs.Length; i++)
            {
                if (ToggleDic.ContainsKey(itemObjs[i].name))
                {
                    Vector2 newPos = Vector2.zero;
                    Vector2 screenPoint = Camera.main.WorldToScreenPoint(itemObjs[i].GetComponent<ItemInfo>().Toggle.transform.position);
                    RectTransformUtility.ScreenPointToLocalPointInRectangle(ToggleDic[itemObjs[i].name].transform.parent.GetComponent<RectTransform>(), screenPoint, GameManager.Instance.UICamera, out newPos);
                    ToggleDic[itemObjs[i].name].transform.GetComponent<RectTransform>().anchoredPosition3D = newPos;
                }
            }


        }
    }

    #region 打开关闭动画
    /// <summary>
    /// No animation of its own: the base enter routine runs as a separate coroutine, and this one
    /// only waits one frame.
    /// </summary>
    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }

    public override IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        // Unsubscribing and destroying the labels here means they are gone before the exit routine
        // starts, not only when the component is disabled.
        OnDisable();
        StartCoroutine(base.ExitAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }
    #endregion
}
