/*
 * Drives a two-tab list of manual entries and dresses a Spine skeleton preview from the selected
 * weapon id and equipment id. Start loads the tab atlas, sets the skeleton to its "default" skin,
 * caches the animation state and selects tab 0. OnBtnClick restyles the tabs and calls InitItem,
 * which filters and sorts table rows and then reuses or creates pooled ResItem rows. RefreshWeapon
 * updates the preview: weapon slots first, then body-part slots chosen by the equipment's code.
 * Every slot swap clones the slot's current attachment onto a new sprite, stores the clone in the
 * skin under the same name, and re-applies it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Spine.Unity.Modules.AttachmentTools;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Both clickWeaponId and clickEquipId must hold current values before RefreshWeapon runs, because
/// every slot method reads them directly instead of taking them as parameters.
/// </summary>
public class EquipCon : MonoBehaviour
{
    /// <summary>
    /// A button's position in this list is its tab index. Child 0 of each button must carry a Text
    /// for OnBtnClick.
    /// </summary>
    public List<Button> btnList;
    public GameObject Tips;
    /// <summary>
    /// Rows are instantiated from prefab under parent, and the prefab must carry both a
    /// RectTransform and a ResItem.
    /// </summary>
    public GameObject prefab;
    public GameObject parent;

    /// <summary>
    /// Rebuilt from the table each time a tab is selected; it holds only the rows for the current
    /// tab.
    /// </summary>
    List<ManualTableGenerate> manualList = new List<ManualTableGenerate>();
    /// <summary>
    /// Pool of row components that only ever grows. Rows beyond the current tab's count stay in the
    /// pool but are hidden.
    /// </summary>
    List<ResItem> resList = new List<ResItem>();
    UnityEngine.U2D.SpriteAtlas BtnAtlas;

    /// <summary>
    /// An empty string means nothing is selected. Each Change method tests against string.Empty
    /// before looking the id up in the equipment table.
    /// </summary>
    public string clickWeaponId;
    public string clickEquipId;

    /// <summary>
    /// Set by InitWindow. It is handed to each row on every rebuild, and OnDisable checks it for
    /// null.
    /// </summary>
    public UIWindowBase BaseWindow;

    public Spine.Unity.SkeletonAnimation SkeletonAnimation;
    /// <summary>
    /// Cached in Start. ChangeAnim queues idle loops on track 0 of this state.
    /// </summary>
    public Spine.AnimationState SpineAnimationState;

    /// <summary>
    /// The order matters. BtnAtlas must be loaded before OnBtnClick(0) reads sprites from it, and
    /// SpineAnimationState must be cached before any refresh reaches ChangeAnim.
    /// </summary>
    void Start()
    {
        BtnAtlas = ResourceManager.Load<UnityEngine.U2D.SpriteAtlas>("WarehouseBtnIcon");

        // After this call, skeleton.Skin is the skin that every later slot swap writes its cloned
        // attachments into.
        SkeletonAnimation.skeleton.SetSkin("default");

        SpineAnimationState = SkeletonAnimation.state;

        OnBtnClick(0);
    }

    /// <summary>
    /// Only stores the window. Rows built before this call get a null window until the next tab
    /// rebuild passes the stored one.
    /// </summary>
    public void InitWindow(UIWindowBase uIWindow)
    {
        BaseWindow = uIWindow;
    }
    /// <summary>
    /// Restyles every tab and rebuilds the list for the chosen one. For index 1 with two buttons,
    /// button 0 gets IHbu2 with the first label, and button 1 gets IHbu1 with the second label and
    /// triggers InitItem(1). An index outside the list selects no button, so the list is not
    /// rebuilt.
    /// </summary>
    public void OnBtnClick(int index)
    {
        string Tabtxt1 = GameManager.Instance.GetLanguageByString("EquipCon_10001");
        string Tabtxt2 = GameManager.Instance.GetLanguageByString("EquipCon_10002");

        // This also plays on the first selection made from Start.
        GameManager.Instance.ClickButtonSFX();

        Image img;
        Text txt;
        for (int i = 0; i < btnList.Count; i++)
        {
            if (index == i)
            {
                txt = btnList[i].transform.GetChild(0).GetComponent<Text>();
                // Only button 0 shows the first label. Any other button, including a third one,
                // shows the second label. Selected and unselected tabs use the same colour and
                // differ only in sprite.
                txt.text = string.Format("<color=#6D5200>{0}</color>", i == 0 ? Tabtxt1 : Tabtxt2);
                img = btnList[i].GetComponent<Image>();
                img.sprite = BtnAtlas.GetSprite("IHbu1");
                // Runs once per click, for the single button whose position matches index.
                InitItem(index);
            }
            else
            {
                img = btnList[i].GetComponent<Image>();
                img.sprite = BtnAtlas.GetSprite("IHbu2");
                txt = btnList[i].transform.GetChild(0).GetComponent<Text>();
                txt.text = string.Format("<color=#6D5200>{0}</color>", i == 0 ? Tabtxt1 : Tabtxt2);
            }
        }
    }

    /// <summary>
    /// Rebuilds the visible rows for tab index. It hides the whole pool, collects matching table
    /// rows, sorts them, and then re-shows or creates one row per entry in order.
    /// </summary>
    private void InitItem(int index)
    {
        // The pool is hidden first, so a tab with fewer entries than the last one leaves no stale
        // rows showing.
        manualList.Clear();
        for (int i = 0; i < resList.Count; i++)
        {
            resList[i].gameObject.SetActive(false);
        }

        foreach (var Data in DataGenerateManager<ManualTableGenerate>.GetAllData())
        {
            // Keeps only rows of type Partt whose subtype is one above the tab index. Tab 0
            // matches subtype 1, and tab 1 matches subtype 2.
            if (Data.Value.m_Type == (int)ManualType.Partt && index + 1 == Data.Value.m_Subtype)
            {
                manualList.Add(Data.Value);
            }
        }
        // Ascending by m_Sort. List.Sort is not a stable sort, so rows with equal m_Sort can come
        // out in any order.
        manualList.Sort(new Comparison<ManualTableGenerate>((ManualTableGenerate a, ManualTableGenerate b) =>
        {
            return a.m_Sort - b.m_Sort;
        }));

        for (int i = 0; i < manualList.Count; i++)
        {
            var table = manualList[i];
            // True when no pooled row exists yet at position i. For example, with 3 pooled rows
            // and 5 entries, positions 3 and 4 are created and appended, and positions 0 to 2 are
            // reused.
            if (i + 1 > resList.Count)
            {
                GameObject go = GameObjectManager.CreateGameObject(prefab, parent);
                // Resets the scale to one after the row is parented under parent.
                go.GetComponent<RectTransform>().localScale = Vector3.one;
                ResItem res = go.GetComponent<ResItem>();
                // Each row gets its table data, the type cast back to ManualType, this component's
                // GameObject, the window and this component, so it can call back here.
                res.InitItem(table, (ManualType)table.m_Type, gameObject, BaseWindow,this);
                resList.Add(res);
            }
            else
            {
                resList[i].gameObject.SetActive(true);
                // A reused row is re-shown and re-initialised with the new entry. It keeps no link
                // to its previous entry.
                resList[i].InitItem(table, (ManualType)table.m_Type, gameObject, BaseWindow, this);
            }
        }
    }

    /// <summary>
    /// Hides the tip panels whenever this component is disabled. The window's two named tip objects
    /// are skipped when no window was set, but Tips is always hidden.
    /// </summary>
    private void OnDisable()
    {
        if (BaseWindow != null)
        {
            BaseWindow.GetGameObject("MonsterTips").gameObject.SetActive(false);
            BaseWindow.GetGameObject("BaseTips").gameObject.SetActive(false);
        }
        Tips.gameObject.SetActive(false);
    }

    /// <summary>
    /// args is not read. The weapon is applied first through ChangeWeapon. The equipment's
    /// m_ResourcePath is then read as a layout code from "1" to "11" that decides which body parts
    /// take equipment sprites, and every listed code swaps the torso. A code not listed changes no
    /// body part.
    /// </summary>
    public void RefreshWeapon(object[] args = null)
    {
        ChangeWeapon();

        if (clickEquipId != string.Empty)
        {
            EquipTableGenerate equipTable = DataGenerateManager<EquipTableGenerate>.GetData(clickEquipId);

            // For example, with code "2", the upper arm, arm, leg and torso get equipment sprites,
            // while the head and foot return to defaults.
            if (equipTable.m_ResourcePath == "1")
            {
                // ChangeUpArm runs in every branch here and ends by calling ChangeColdWeapon, so
                // the hand slots and idle animation are re-derived after the weapon step whatever
                // the flag.
                ChangeUpArm(true);
                ChangeArm(true);
                ChangeHead(false);
                ChangeFoot(false);
                ChangeHand(false);
                ChangeLeg(false);
                ChangeMain(true);
            }
            else if (equipTable.m_ResourcePath == "2")
            {
                ChangeUpArm(true);
                ChangeArm(true);
                ChangeHead(false);
                ChangeFoot(false);
                ChangeHand(false);
                ChangeLeg(true);
                ChangeMain(true);
            }
            else if (equipTable.m_ResourcePath == "3")
            {
                ChangeUpArm(true);
                ChangeArm(true);
                ChangeHead(true);
                ChangeFoot(true);
                ChangeHand(true);
                ChangeLeg(true);
                ChangeMain(true);
            }
            else if (equipTable.m_ResourcePath == "4")
            {
                ChangeUpArm(false);
                ChangeArm(false);
                ChangeHead(false);
                ChangeFoot(false);
                ChangeHand(false);
                ChangeLeg(false);
                ChangeMain(true);
            }
            else if (equipTable.m_ResourcePath == "5")
            {
                ChangeUpArm(false);
                ChangeArm(false);
                ChangeHead(true);
                ChangeFoot(false);
                ChangeHand(false);
                ChangeLeg(false);
                ChangeMain(true);
            }
            else if (equipTable.m_ResourcePath == "6")
            {
                ChangeUpArm(true);
                ChangeArm(true);
                ChangeHead(true);
                ChangeFoot(false);
                ChangeHand(false);
                ChangeLeg(false);
                ChangeMain(true);
            }
            else if (equipTable.m_ResourcePath == "7")
            {
                ChangeUpArm(true);
                ChangeArm(false);
                ChangeHead(false);
                ChangeFoot(false);
                ChangeHand(false);
                ChangeLeg(false);
                ChangeMain(true);
            }
            else if (equipTable.m_ResourcePath == "8")
            {
                ChangeUpArm(true);
                ChangeArm(false);
                ChangeHead(false);
                ChangeFoot(false);
                ChangeHand(false);
                ChangeLeg(false);
                ChangeMain(true);
            }
            else if (equipTable.m_ResourcePath == "9")
            {
                ChangeUpArm(false);
                ChangeArm(false);
                ChangeHead(true);
                ChangeFoot(false);
                ChangeHand(false);
                ChangeLeg(false);
                ChangeMain(true);
            }
            else if (equipTable.m_ResourcePath == "10")
            {
                ChangeUpArm(true);
                ChangeArm(true);
                ChangeHead(false);
                ChangeFoot(true);
                ChangeHand(true);
                ChangeLeg(true);
                ChangeMain(true);
            }
            else if (equipTable.m_ResourcePath == "11")
            {
                ChangeUpArm(true);
                ChangeArm(true);
                ChangeHead(true);
                ChangeFoot(false);
                ChangeHand(false);
                ChangeLeg(true);
                ChangeMain(true);
            }
        }
        else
        {
            // With no equipment selected, every part returns to its default sprite.
            // ChangeUpArm(false) still re-applies the hand slots.
            ChangeMain(false);
            ChangeUpArm(false);
            ChangeArm(false);
            ChangeHead(false);
            ChangeFoot(false);
            ChangeHand(false);
            ChangeLeg(false);
        }
    }

    /// <summary>
    /// When no weapon is selected, or the weapon is cold, all three hand slots go through
    /// ChangeColdWeapon. Otherwise the weapon's sprite goes straight onto the "shou 1-1" slot. For
    /// weapons, m_ResourcePath is used as a sprite resource name, not as a layout code.
    /// </summary>
    private void ChangeWeapon()
    {
        if (clickWeaponId != string.Empty)
        {
            EquipTableGenerate equipTable = DataGenerateManager<EquipTableGenerate>.GetData(clickWeaponId);

            if (equipTable.m_EquipType == (int)EquipType.ColdWeapon)
            {
                ChangeColdWeapon();
            }
            else
            {
                string boneName = "shou 1-1";
                var boneSlot1 = SkeletonAnimation.skeleton.FindSlot(boneName);
                if (boneSlot1 == null)
                    Debug.Log("未找到Slot");
                else
                {
                    Debug.Log("找到Slot");
                    // This is the swap pattern every slot method repeats. It takes the slot index
                    // and the attachment now shown, and builds a clone remapped to the new sprite
                    // with the first atlas asset's material. It stores the clone in the skin under
                    // the original attachment name, then sets that name on the slot so the
                    // skeleton resolves the clone. Because the name is unchanged, the next swap
                    // clones this clone.
                    int slotIndex = boneSlot1.Data.Index;
                    var origin = boneSlot1.Attachment;

                    var img = ResourceManager.Load<Sprite>(equipTable.m_ResourcePath);
                    var clone = origin.GetRemappedClone(img, SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial, true);

                    SkinUtilities.SetAttachment(SkeletonAnimation.skeleton.Skin, slotIndex, origin.Name, clone);
                    SkeletonAnimation.skeleton.SetAttachment(boneName, origin.Name);
                }
            }
        }
        else
        {
            ChangeColdWeapon();
        }

    }

    /// <summary>
    /// Looks up both selections, or treats each as null when its id is empty, and assigns the three
    /// hand slots. With neither selected, all three are turned off. With only equipment, the
    /// equipment hand is on. With a weapon, the equipment hand is off and a cold weapon fills the
    /// cool hand while any other weapon fills the heat hand.
    /// </summary>
    private void ChangeColdWeapon()
    {
        EquipTableGenerate weaponTable = null, equipTable = null;
        if (clickWeaponId != string.Empty)
        {
            weaponTable = DataGenerateManager<EquipTableGenerate>.GetData(clickWeaponId);
        }
        else
        {
            weaponTable = null;
        }

        if (clickEquipId != string.Empty)
        {
            equipTable = DataGenerateManager<EquipTableGenerate>.GetData(clickEquipId);
        }
        else
        {
            equipTable = null;
        }


        if (weaponTable == null && equipTable == null)
        {
            ChangeEquipHand(false, weaponTable, equipTable);
            ChangeCoolHand(false, weaponTable, equipTable);
            ChangeHeatHand(false, weaponTable, equipTable);
        }
        else if (weaponTable == null && equipTable != null)
        {
            ChangeEquipHand(true, weaponTable, equipTable);
            ChangeCoolHand(false, weaponTable, equipTable);
            ChangeHeatHand(false, weaponTable, equipTable);
        }
        else
        {
            ChangeEquipHand(false, weaponTable, equipTable);
            // The heat hand uses the same "shou 1-1" slot that ChangeWeapon writes, so a non-cold
            // weapon's sprite ends up there either way.
            if (weaponTable.m_EquipType == (int)EquipType.ColdWeapon)
            {
                ChangeCoolHand(true, weaponTable, equipTable);
                ChangeHeatHand(false, weaponTable, equipTable);
            }
            else
            {
                ChangeCoolHand(false, weaponTable, equipTable);
                ChangeHeatHand(true, weaponTable, equipTable);
            }
        }
        // The animation is chosen only after the slots are set, and it follows the same weapon
        // lookup.
        ChangeAnim();
    }

    /// <summary>
    /// Queues a looping idle on track 0 with no delay. A non-cold weapon gets the combat idle, and
    /// no weapon or a cold weapon gets Idle5. AddAnimation appends to the track's queue instead of
    /// replacing what is playing.
    /// </summary>
    private void ChangeAnim()
    {
        if (clickWeaponId != string.Empty)
        {
            EquipTableGenerate equipTable = DataGenerateManager<EquipTableGenerate>.GetData(clickWeaponId);

            if (equipTable.m_EquipType == (int)EquipType.ColdWeapon)
            {
                SpineAnimationState.AddAnimation(0, $"PLAYER_Idle5", true, 0);
            }
            else
            {
                SpineAnimationState.AddAnimation(0, $"PLAYER_Combat Idle", true, 0);

            }
        }
        else
        {
            SpineAnimationState.AddAnimation(0, $"PLAYER_Idle5", true, 0);
        }
    }

    /// <summary>
    /// Handles the "shou 2a-1" slot. When isChange is false, it restores the default sprite if no
    /// weapon is held, or "Share_BG1" if one is. Callers here pass true only when weaponTable is
    /// null and equipTable is set, so img is always assigned before cloning.
    /// </summary>
    private void ChangeEquipHand(bool isChange, EquipTableGenerate weaponTable, EquipTableGenerate equipTable)
    {
        string boneName = "shou 2a-1";
        var boneSlot1 = SkeletonAnimation.skeleton.FindSlot(boneName);
        if (boneSlot1 == null)
            Debug.Log("未找到Slot");
        else
        {
            Debug.Log("找到Slot");
            int slotIndex = boneSlot1.Data.Index;
            var origin = boneSlot1.Attachment;

            Sprite img = null;
            if (isChange)
            {
                if (weaponTable == null && equipTable != null)
                {
                    // These three equipment keys keep the default hand sprite. Any other key loads
                    // a sprite named by the key followed by the slot name.
                    if ((equipTable.m_key == "Amg302014" || equipTable.m_key == "Amg302022" || equipTable.m_key == "Amg302009"))
                    {
                        img = ResourceManager.Load<Sprite>("shou 2a-1");

                    }
                    else
                    {
                        img = ResourceManager.Load<Sprite>($"{equipTable.m_key}shou 2a-1");
                    }
                }
            }
            else
            {
                if (weaponTable == null)
                {
                    img = ResourceManager.Load<Sprite>("shou 2a-1");
                }
                else
                {
                    img = ResourceManager.Load<Sprite>("Share_BG1");
                }
            }


            var clone = origin.GetRemappedClone(img, SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial, true);

            SkinUtilities.SetAttachment(SkeletonAnimation.skeleton.Skin, slotIndex, origin.Name, clone);
            SkeletonAnimation.skeleton.SetAttachment(boneName, origin.Name);
        }
    }

    /// <summary>
    /// Handles the "shou 2a-2" slot for cold weapons and is called with true only when a weapon is
    /// present. The weapon's own sprite is used when there is no equipment or the equipment code is
    /// 9, 22, 14, 4 or 5. Otherwise the sprite is named from clickEquipId: for example, equipment
    /// code "1" with a weapon other than Amg301001 loads "&lt;equipId&gt; 1".
    /// </summary>
    private void ChangeCoolHand(bool isChange, EquipTableGenerate weaponTable, EquipTableGenerate equipTable)
    {
        string boneName = "shou 2a-2";

        var boneSlot1 = SkeletonAnimation.skeleton.FindSlot(boneName);
        if (boneSlot1 == null)
            Debug.Log("未找到Slot");
        else
        {
            Debug.Log("找到Slot");
            int slotIndex = boneSlot1.Data.Index;
            var origin = boneSlot1.Attachment;

            Sprite img = null;
            if (isChange)
            {
                if (equipTable == null || equipTable.m_ResourcePath == "9" || equipTable.m_ResourcePath == "22" || equipTable.m_ResourcePath == "14" || equipTable.m_ResourcePath == "4" || equipTable.m_ResourcePath == "5")
                {
                    img = ResourceManager.Load<Sprite>(weaponTable.m_ResourcePath);
                }
                else if (weaponTable.m_key == "Amg301001")
                {
                    // This one weapon key takes the variant with suffix " 2". Every other weapon
                    // takes the " 1" variant below.
                    img = ResourceManager.Load<Sprite>($"{clickEquipId} 2");
                }
                else
                {
                    img = ResourceManager.Load<Sprite>($"{clickEquipId} 1");
                }
            }
            else
            {
                img = ResourceManager.Load<Sprite>("Share_BG1");
            }
            var clone = origin.GetRemappedClone(img, SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial, true);

            SkinUtilities.SetAttachment(SkeletonAnimation.skeleton.Skin, slotIndex, origin.Name, clone);
            SkeletonAnimation.skeleton.SetAttachment(boneName, origin.Name);
        }
    }

    /// <summary>
    /// Handles the "shou 1-1" slot for non-cold weapons. It shows the weapon's sprite when isChange
    /// is true, and "Share_BG1" otherwise. Callers pass true only with a non-null weaponTable.
    /// </summary>
    private void ChangeHeatHand(bool isChange, EquipTableGenerate weaponTable, EquipTableGenerate equipTable)
    {
        string boneName = "shou 1-1";
        var boneSlot1 = SkeletonAnimation.skeleton.FindSlot(boneName);
        if (boneSlot1 == null)
            Debug.Log("未找到Slot");
        else
        {
            Debug.Log("找到Slot");
            int slotIndex = boneSlot1.Data.Index;
            var origin = boneSlot1.Attachment;

            Sprite img = null;
            if (isChange)
            {
                img = ResourceManager.Load<Sprite>(weaponTable.m_ResourcePath);
            }
            else
            {
                img = ResourceManager.Load<Sprite>("Share_BG1");
            }
            var clone = origin.GetRemappedClone(img, SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial, true);

            SkinUtilities.SetAttachment(SkeletonAnimation.skeleton.Skin, slotIndex, origin.Name, clone);
            SkeletonAnimation.skeleton.SetAttachment(boneName, origin.Name);
        }
    }

    /// <summary>
    /// Handles the "qugan" slot. Equipment sprites follow the rule of the equipment id followed by
    /// the default sprite name, so id "E1" would load "E1qugan", and false restores "qugan". Every
    /// body-part method below uses the same rule.
    /// </summary>
    private void ChangeMain(bool isChange)
    {
        string boneName = "qugan";
        var boneSlot1 = SkeletonAnimation.skeleton.FindSlot(boneName);
        if (boneSlot1 == null)
            Debug.Log("未找到Slot");
        else
        {
            Debug.Log("找到Slot");
            int slotIndex = boneSlot1.Data.Index;
            var origin = boneSlot1.Attachment;

            Sprite img;
            if (isChange)
            {
                img = ResourceManager.Load<Sprite>($"{clickEquipId}qugan");
            }
            else
            {
                img = ResourceManager.Load<Sprite>("qugan");
            }
            var clone = origin.GetRemappedClone(img, SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial, true);

            SkinUtilities.SetAttachment(SkeletonAnimation.skeleton.Skin, slotIndex, origin.Name, clone);
            SkeletonAnimation.skeleton.SetAttachment(boneName, origin.Name);
        }
    }

    /// <summary>
    /// This method has no body, so the hand flags chosen in RefreshWeapon do not change the
    /// skeleton.
    /// </summary>
    private void ChangeHand(bool isChange)
    {
    }

    /// <summary>
    /// Swaps three arm slots, "shou 1a-1", "shoubi 1-2" and "shoubi 2-2", using the id-prefix rule,
    /// then re-applies the hand slots.
    /// </summary>
    private void ChangeUpArm(bool isChange)
    {
        string boneName = "shou 1a-1";
        var boneSlot1 = SkeletonAnimation.skeleton.FindSlot(boneName);
        if (boneSlot1 == null)
            Debug.Log("未找到Slot");
        else
        {
            Debug.Log("找到Slot");
            int slotIndex = boneSlot1.Data.Index;
            var origin = boneSlot1.Attachment;
            Sprite img;
            if (isChange)
            {
                img = ResourceManager.Load<Sprite>($"{clickEquipId}shou 1a-1");
            }
            else
            {
                img = ResourceManager.Load<Sprite>("shou 1a-1");
            }
            var clone = origin.GetRemappedClone(img, SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial, true);

            SkinUtilities.SetAttachment(SkeletonAnimation.skeleton.Skin, slotIndex, origin.Name, clone);
            SkeletonAnimation.skeleton.SetAttachment(boneName, origin.Name);
        }


        boneName = "shoubi 1-2";
        var boneSlot = SkeletonAnimation.skeleton.FindSlot(boneName);
        if (boneSlot == null)
            Debug.Log("未找到Slot");
        else
        {
            Debug.Log("找到Slot");
            int slotIndex = boneSlot.Data.Index;
            var origin = boneSlot.Attachment;

            Sprite img;
            if (isChange)
            {
                img = ResourceManager.Load<Sprite>($"{clickEquipId}shoubi 1-2");
            }
            else
            {
                img = ResourceManager.Load<Sprite>("shoubi 1-2");
            }
            var clone = origin.GetRemappedClone(img, SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial, true);

            SkinUtilities.SetAttachment(SkeletonAnimation.skeleton.Skin, slotIndex, origin.Name, clone);
            SkeletonAnimation.skeleton.SetAttachment(boneName, origin.Name);
        }


        boneName = "shoubi 2-2";
        var boneSlot2 = SkeletonAnimation.skeleton.FindSlot(boneName);
        if (boneSlot2 == null)
            Debug.Log("未找到Slot");
        else
        {
            Debug.Log("找到Slot");
            int slotIndex = boneSlot2.Data.Index;
            var origin = boneSlot2.Attachment;
            // This slot may have no attachment showing. In that case the swap is skipped, because
            // there is nothing to clone.
            if (origin != null)
            {
                Sprite img;
                if (isChange)
                {
                    img = ResourceManager.Load<Sprite>($"{clickEquipId}shoubi 2-2");
                }
                else
                {
                    img = ResourceManager.Load<Sprite>("shoubi 2-2");
                }
                var clone = origin.GetRemappedClone(img, SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial, true);

                SkinUtilities.SetAttachment(SkeletonAnimation.skeleton.Skin, slotIndex, origin.Name, clone);
                SkeletonAnimation.skeleton.SetAttachment(boneName, origin.Name);
            }
        }

        // Runs for both true and false. This makes the hand slots and a newly queued idle
        // animation follow every RefreshWeapon layout.
        ChangeColdWeapon();
    }

    /// <summary>
    /// Swaps "shoubi 2-1" and "shoubi 1-1". The second slot is skipped when it has no attachment
    /// showing.
    /// </summary>
    private void ChangeArm(bool isChange)
    {
        string boneName = "shoubi 2-1";
        var boneSlot1 = SkeletonAnimation.skeleton.FindSlot(boneName);
        if (boneSlot1 == null)
            Debug.Log("未找到Slot");
        else
        {
            Debug.Log("找到Slot");
            int slotIndex = boneSlot1.Data.Index;
            var origin = boneSlot1.Attachment;

            Sprite img;
            if (isChange)
            {
                img = ResourceManager.Load<Sprite>($"{clickEquipId}shoubi 2-1");
            }
            else
            {
                img = ResourceManager.Load<Sprite>("shoubi 2-1");
            }
            var clone = origin.GetRemappedClone(img, SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial, true);

            SkinUtilities.SetAttachment(SkeletonAnimation.skeleton.Skin, slotIndex, origin.Name, clone);
            SkeletonAnimation.skeleton.SetAttachment(boneName, origin.Name);
        }


        boneName = "shoubi 1-1";
        var boneSlot = SkeletonAnimation.skeleton.FindSlot(boneName);
        if (boneSlot == null)
            Debug.Log("未找到Slot");
        else
        {
            Debug.Log("找到Slot");
            int slotIndex = boneSlot.Data.Index;
            var origin = boneSlot.Attachment;
            if (origin != null)
            {
                Sprite img;
                if (isChange)
                {
                    img = ResourceManager.Load<Sprite>($"{clickEquipId}shoubi 1-1");
                }
                else
                {
                    img = ResourceManager.Load<Sprite>("shoubi 1-1");
                }

                var clone = origin.GetRemappedClone(img, SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial, true);

                SkinUtilities.SetAttachment(SkeletonAnimation.skeleton.Skin, slotIndex, origin.Name, clone);
                SkeletonAnimation.skeleton.SetAttachment(boneName, origin.Name);
            }
        }
    }

    /// <summary>
    /// Swaps the "tou" slot to "&lt;equipId&gt;tou", or back to "tou".
    /// </summary>
    private void ChangeHead(bool isChange)
    {
        string boneName = "tou";
        var boneSlot1 = SkeletonAnimation.skeleton.FindSlot(boneName);
        if (boneSlot1 == null)
            Debug.Log("未找到Slot");
        else
        {
            Debug.Log("找到Slot");
            int slotIndex = boneSlot1.Data.Index;
            var origin = boneSlot1.Attachment;

            Sprite img;
            if (isChange)
            {
                img = ResourceManager.Load<Sprite>($"{clickEquipId}tou");
            }
            else
            {
                img = ResourceManager.Load<Sprite>("tou");
            }
            var clone = origin.GetRemappedClone(img, SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial, true);

            SkinUtilities.SetAttachment(SkeletonAnimation.skeleton.Skin, slotIndex, origin.Name, clone);
            SkeletonAnimation.skeleton.SetAttachment(boneName, origin.Name);
        }
    }

    /// <summary>
    /// Swaps both "tui 1-1" and "tui 2-1" together, with neither guarded against a missing
    /// attachment.
    /// </summary>
    private void ChangeLeg(bool isChange)
    {
        string boneName = "tui 1-1";
        var boneSlot1 = SkeletonAnimation.skeleton.FindSlot(boneName);
        if (boneSlot1 == null)
            Debug.Log("未找到Slot");
        else
        {
            Debug.Log("找到Slot");
            int slotIndex = boneSlot1.Data.Index;
            var origin = boneSlot1.Attachment;

            Sprite img;
            if (isChange)
            {
                img = ResourceManager.Load<Sprite>($"{clickEquipId}tui 1-1");
            }
            else
            {
                img = ResourceManager.Load<Sprite>("tui 1-1");
            }
            var clone = origin.GetRemappedClone(img, SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial, true);

            SkinUtilities.SetAttachment(SkeletonAnimation.skeleton.Skin, slotIndex, origin.Name, clone);
            SkeletonAnimation.skeleton.SetAttachment(boneName, origin.Name);
        }


        boneName = "tui 2-1";
        var boneSlot = SkeletonAnimation.skeleton.FindSlot(boneName);
        if (boneSlot == null)
            Debug.Log("未找到Slot");
        else
        {
            Debug.Log("找到Slot");
            int slotIndex = boneSlot.Data.Index;
            var origin = boneSlot.Attachment;

            Sprite img;
            if (isChange)
            {
                img = ResourceManager.Load<Sprite>($"{clickEquipId}tui 2-1");
            }
            else
            {
                img = ResourceManager.Load<Sprite>("tui 2-1");
            }
            var clone = origin.GetRemappedClone(img, SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial, true);

            SkinUtilities.SetAttachment(SkeletonAnimation.skeleton.Skin, slotIndex, origin.Name, clone);
            SkeletonAnimation.skeleton.SetAttachment(boneName, origin.Name);
        }
    }

    /// <summary>
    /// Swaps "tui 1-2" and "tui 2-2" together by the same prefix rule used for the legs.
    /// </summary>
    private void ChangeFoot(bool isChange)
    {
        string boneName = "tui 1-2";
        var boneSlot1 = SkeletonAnimation.skeleton.FindSlot(boneName);
        if (boneSlot1 == null)
            Debug.Log("未找到Slot");
        else
        {
            Debug.Log("找到Slot");
            int slotIndex = boneSlot1.Data.Index;
            var origin = boneSlot1.Attachment;
            Sprite img;
            if (isChange)
            {
                img = ResourceManager.Load<Sprite>($"{clickEquipId}tui 1-2");
            }
            else
            {
                img = ResourceManager.Load<Sprite>("tui 1-2");
            }
            var clone = origin.GetRemappedClone(img, SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial, true);

            SkinUtilities.SetAttachment(SkeletonAnimation.skeleton.Skin, slotIndex, origin.Name, clone);
            SkeletonAnimation.skeleton.SetAttachment(boneName, origin.Name);
        }


        boneName = "tui 2-2";
        var boneSlot = SkeletonAnimation.skeleton.FindSlot(boneName);
        if (boneSlot == null)
            Debug.Log("未找到Slot");
        else
        {
            Debug.Log("找到Slot");
            int slotIndex = boneSlot.Data.Index;
            var origin = boneSlot.Attachment;

            Sprite img;
            if (isChange)
            {
                img = ResourceManager.Load<Sprite>($"{clickEquipId}tui 2-2");
            }
            else
            {
                img = ResourceManager.Load<Sprite>("tui 2-2");
            }
            var clone = origin.GetRemappedClone(img, SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial, true);

            SkinUtilities.SetAttachment(SkeletonAnimation.skeleton.Skin, slotIndex, origin.Name, clone);
            SkeletonAnimation.skeleton.SetAttachment(boneName, origin.Name);
        }
    }
}
