/*
 * Runs a backpack window that lists the player's items by tab, runs a count dialog for storing or
 * dropping a chosen item, and dresses a Spine character preview to match the current weapon and
 * equipment. OnOpen wires button and global-event handlers, sets the skeleton skin, builds the
 * list for the starting tab and calls RefreshWeapon. RefreshWeapon swaps slot attachments by
 * loading sprites whose names come from the equipped item's table key. Tab clicks change
 * OldBtnType and dispatch RefreshItemView, which reaches OnRefresh and reuses a pool of GoodsItem
 * views. ShowTips, the plus and minus buttons, OnValueChange and OnClickConfirm share CurrNum and
 * NumMax, while GuideBackpack and NextGuide show guide markers and advance the guide; ExitAnim
 * removes the three global events that InitEvent adds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using Spine.Unity.Modules.AttachmentTools;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

/// <summary>
/// Widgets are looked up by child name through the UIWindowBase helpers, so renaming a child object
/// means updating every string here that refers to it.
/// </summary>
public class BackpackWindow : UIWindowBase
{
    /// <summary>
    /// Loaded in OnOpen; every _ON and _OFF sprite for the tab buttons and the four count buttons
    /// is taken from this atlas by key.
    /// </summary>
    private SpriteAtlas BtnAtlas;
    /// <summary>
    /// Pool of GoodsItem views filled by InitGoodsItem. Entries are never removed, only hidden by
    /// OnRefresh and reused, so the pool's size is the longest list shown so far.
    /// </summary>
    private List<GoodsItem> ItemList = new List<GoodsItem>();
    /// <summary>
    /// Item the count dialog acts on; it must be set before ShowTips and OnClickConfirm, which both
    /// read its Item.goodsId.
    /// </summary>
    public GoodsItem CurGoodsItem;
    /// <summary>
    /// Passed as RemoveItem's third argument in OnClickConfirm and also chooses which confirm sound
    /// plays.
    /// </summary>
    public bool IsMoveToWareHouse;
    /// <summary>
    /// Selected tab. It starts at Base to match the BaseBtn highlight set in OnOpen, and it decides
    /// which item type InitGoodsItem lists.
    /// </summary>
    private GoodsType OldBtnType = GoodsType.Base;
    /// <summary>
    /// Count shown in the dialog, kept within 1..NumMax by the four buttons and by OnValueChange.
    /// </summary>
    private int CurrNum;
    /// <summary>
    /// Upper bound for CurrNum, taken in ShowTips from the backpack's goodsCount for the selected
    /// item.
    /// </summary>
    private int NumMax;
    /// <summary>
    /// Preview character; the Change methods re-skin its skeleton slots one by one.
    /// </summary>
    public SkeletonAnimation SkeletonAnimation;
    /// <summary>
    /// Animation state of the preview; ChangeAnim queues looping idle animations on track 0 through
    /// it.
    /// </summary>
    public Spine.AnimationState SpineAnimationState;
    /// <summary>
    /// Views filled by OnClickAddPeople, one per ManDic entry, in enumeration order.
    /// </summary>
    public List<ManInfo> manLists;
    /// <summary>
    /// Image of the highlighted tab button; each tab handler sets it to its _OFF sprite before
    /// pointing it at the new button.
    /// </summary>
    private Image OldBtnImg;
    /// <summary>
    /// RectTransform of the highlighted tab button, moved under ON while selected and back under
    /// OFF when another tab is chosen.
    /// </summary>
    private RectTransform OldBtnRectTransform;
    /// <summary>
    /// Cached in OnOpen; the Change methods read the current weapon and equipment ids from it.
    /// </summary>
    private PlayerData playerData;

    // 引导相关
    public Text TipsText;
    /// <summary>
    /// Overlay shown for guide steps Task00310 and Task00510 and hidden again by OnCloseClick.
    /// </summary>
    public GameObject GuideBG;
    public GameObject Guide;
    /// <summary>
    /// Guide table row for the current step, set by GuideBackpack, NextGuide or OnCloseClick and
    /// handed to NativeDialogueWindow on close.
    /// </summary>
    ListGuildGenerate ListGuide;
    /// <summary>
    /// Guide progress object; NextGuide changes its ids in place and passes it back to GuideData.
    /// </summary>
    FGuideData fGuide;
    /// <summary>
    /// Item view marked during guide steps, found by FindItem on first need and kept so later steps
    /// can hide its marker.
    /// </summary>
    GoodsItem RefGuideItem;

    /// <summary>
    /// Sets up handlers, the preview character, the Base tab with its item list, the dressed
    /// preview and the translated labels, in an order that later steps depend on.
    /// </summary>
    public override void OnOpen()
    {
        BtnAtlas = ResourceManager.Load<SpriteAtlas>("WarehouseBtnIcon");

        // Handlers are registered before anything below can dispatch RefreshItemView.
        InitEvent();
        SkeletonAnimation = GetGameObject("Player").GetComponent<SkeletonAnimation>();
        // Setting a skin gives the skeleton an active Skin; every Change method writes its cloned
        // attachment into skeleton.Skin, so this must run before RefreshWeapon.
        SkeletonAnimation.Skeleton.SetSkin("default");
        SpineAnimationState = SkeletonAnimation.state;
        // Numeric keypad on touch devices. OnValueChange leaves text that does not parse as it is,
        // and Confirm then removes nothing.
        GetInputField("Num").keyboardType = TouchScreenKeyboardType.NumberPad;
        // Base is the starting tab, so the tab handlers later treat BaseBtn as the button to
        // switch off.
        OldBtnImg = GetImage("BaseBtn");
        OldBtnRectTransform = GetRectTransform("BaseBtn");
        OldBtnType = GoodsType.Base;
        // On first open the pool is empty, so every Base item gets a newly created view.
        InitGoodsItem();
        // Must stay ahead of RefreshWeapon, whose first step reads playerData.
        playerData = GameManager.Instance.PlayerData;
        // Null is fine here because RefreshWeapon does not read its args.
        RefreshWeapon(null);
        Translate();

        GameManager.Instance.VivoSDK.ShowProb();
    }

    /// <summary>
    /// Fills the fixed labels from the language table, one key per label; a new label needs its own
    /// line here.
    /// </summary>
    private void Translate()
    {
        GetText("Name").text = GameManager.Instance.GetLanguageByString("Backpack_10001");
        GetText("Title").text = GameManager.Instance.GetLanguageByString("Backpack_10002");
        GetText("CancleText").text = GameManager.Instance.GetLanguageByString("Backpack_10003");
        GetText("ConfirmText").text = GameManager.Instance.GetLanguageByString("Backpack_10004");
        GetText("BaseText").text = GameManager.Instance.GetLanguageByString("Backpack_10005");
        GetText("FoodText").text = GameManager.Instance.GetLanguageByString("Backpack_10006");
        GetText("EweaponlText").text = GameManager.Instance.GetLanguageByString("Backpack_10007");
        GetText("EquiplText").text = GameManager.Instance.GetLanguageByString("Backpack_10008");
        GetText("WarehouseText").text = GameManager.Instance.GetLanguageByString("BuildN_100043");
    }

    /// <summary>
    /// Redraws the preview. ChangeWeapon sets the weapon and hand slots first, then the equipment
    /// row's m_ResourcePath chooses which body parts take equipment sprites. Rows are found by the
    /// part of goodsId before the first underscore, so an id K_2 looks up K, and an id with no
    /// underscore uses the whole id. A value outside "1" to "11" leaves every body part as it was.
    /// </summary>
    public void RefreshWeapon(object[] args = null)
    {
        ChangeWeapon();

        // Equipped: in each branch below, true loads the sprite named equipment key plus slot name
        // and false loads the plain slot-name sprite.
        if (playerData.CurEquipItem.goodsId != null)
        {
            EquipTableGenerate equipTable =
                DataGenerateManager<EquipTableGenerate>.GetData(playerData.CurEquipItem.goodsId.Split('_')[0]);
            // For example, "3" passes true to every Change method, while "4" passes true only to
            // ChangeMain, so only slot qugan takes an equipment sprite.
            if (equipTable.m_ResourcePath == "1")
            {
                // ChangeUpArm ends by calling ChangeColdWeapon, so every branch here redraws the
                // hand slots and queues another idle animation through ChangeAnim.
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
                // Branches "5" and "9" pass identical flags.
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
            // No equipment: every part goes back to its plain sprite, and all flags are false, so
            // no method splits the null goodsId.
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
    /// Handles the weapon before any equipment. A non-cold weapon is drawn straight into slot shou
    /// 1-1 from the weapon row's m_ResourcePath, leaving the other hand slots and the animation as
    /// they are. A cold weapon or no weapon goes through ChangeColdWeapon, which sets all three
    /// hand slots and queues an idle animation.
    /// </summary>
    private void ChangeWeapon()
    {
        if (playerData.CurWeaponItem.goodsId != null)
        {
            EquipTableGenerate weaponTable =
                DataGenerateManager<EquipTableGenerate>.GetData(playerData.CurWeaponItem.goodsId.Split('_')[0]);
            // Compared with the int value of EquipType.ColdWeapon because the table stores the
            // type as an int.
            if (weaponTable.m_EquipType == (int)EquipType.ColdWeapon) //冷兵器
            {
                ChangeColdWeapon();
            }
            else
            {
                string name = "shou 1-1";
                Slot slot = SkeletonAnimation.skeleton.FindSlot(name);

                // A missing slot ends the method after a log line, so nothing is swapped.
                if (slot == null)
                {
                    Debug.Log("未找到Slot");
                    return;
                }

                Debug.Log("找到Slot");
                int index = slot.Data.Index;
                Attachment attachment = slot.Attachment;
                //修改图片
                Sprite sprite = ResourceManager.Load<Sprite>(weaponTable.m_ResourcePath);
                // GetRemappedClone copies the slot's current attachment with the new sprite and
                // the skeleton's first atlas material; the same find, clone, store and reapply
                // steps repeat in every Change method below.
                Attachment newAttachment = attachment.GetRemappedClone(sprite,
                    SkeletonAnimation.SkeletonDataAsset.atlasAssets[0]
                        .PrimaryMaterial);
                // Stored in the active skin under the slot index and the current attachment name,
                // so the clone replaces the old image for that key.
                SkeletonAnimation.skeleton.Skin.SetAttachment(index, attachment.Name, newAttachment);
                //刷新，关键！！
                SkeletonAnimation.skeleton.SetAttachment(name, attachment.Name);
            }
        }
        else
        {
            ChangeColdWeapon();
        }
    }

    /// <summary>
    /// Looks up the weapon and equipment rows, each null when nothing is held, and assigns the
    /// three hand slots. Nothing held passes false to all three; equipment only passes true to
    /// ChangeEquipHand; a weapon passes false to ChangeEquipHand and true to ChangeCoolHand for
    /// cold weapons or ChangeHeatHand for others. It always ends with ChangeAnim.
    /// </summary>
    private void ChangeColdWeapon()
    {
        EquipTableGenerate weaponTable = null;
        EquipTableGenerate equipTable = null;
        if (playerData.CurWeaponItem.goodsId != null)
        {
            weaponTable =
                DataGenerateManager<EquipTableGenerate>.GetData(playerData.CurWeaponItem.goodsId.Split('_')[0]);
        }
        else
        {
            weaponTable = null;
        }

        if (playerData.CurEquipItem.goodsId != null)
        {
            equipTable =
                DataGenerateManager<EquipTableGenerate>.GetData(playerData.CurEquipItem.goodsId.Split('_')[0]);
        }
        else
        {
            equipTable = null;
        }

        // Both rows null: shou 2a-1 gets its plain sprite because the weapon row is null, and the
        // other two hand slots get Share_BG1.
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

            // Example: a cold weapon gives shou 2a-2 a weapon or equipment sprite and shou 1-1
            // Share_BG1; any other weapon gives the reverse.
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

        ChangeAnim();
    }

    /// <summary>
    /// Queues a looping idle on track 0 with zero delay: PLAYER_Idle5 with no weapon or a cold
    /// weapon, PLAYER_Combat Idle otherwise. AddAnimation appends after the current entry rather
    /// than replacing it, so each call adds one more queued entry.
    /// </summary>
    private void ChangeAnim()
    {
        if (GameManager.Instance.PlayerData.CurWeaponItem.goodsId != null)
        {
            // Reads GameManager.Instance.PlayerData directly rather than the cached playerData
            // field.
            string itemKey = GameManager.Instance.PlayerData.CurWeaponItem.goodsId.Split('_')[0];
            EquipTableGenerate weaponTable = DataGenerateManager<EquipTableGenerate>.GetData(itemKey);

            if (weaponTable.m_EquipType == (int)EquipType.ColdWeapon) //冷兵器
            {
                SpineAnimationState.AddAnimation(0, "PLAYER_Idle5", true, 0);
            }
            else
            {
                SpineAnimationState.AddAnimation(0, "PLAYER_Combat Idle", true, 0);
            }
        }
        else
        {
            SpineAnimationState.AddAnimation(0, "PLAYER_Idle5", true, 0);
        }
    }

    /// <summary>
    /// Sets slot shou 2a-1. ChangeColdWeapon passes true only when the weapon row is null, which is
    /// the only case where true picks a sprite. With isChange false, the plain shou 2a-1 sprite is
    /// used when no weapon is held and Share_BG1 when one is.
    /// </summary>
    private void ChangeEquipHand(bool isChange, EquipTableGenerate weaponTable, EquipTableGenerate equipTable)
    {
        string name = "shou 2a-1";
        Slot slot = SkeletonAnimation.skeleton.FindSlot(name);

        if (slot == null)
        {
            Debug.Log("未找到Slot");
            return;
        }

        Debug.Log("找到Slot");
        int index = slot.Data.Index;
        Attachment attachment = slot.Attachment;
        //修改图片
        Sprite sprite = null;

        if (isChange)
        {
            if (weaponTable == null)
            {
                if (equipTable != null)
                {
                    // These three keys keep the plain shou 2a-1 sprite; any other key loads key
                    // plus "shou 2a-1", so key K gives "Kshou 2a-1".
                    if (equipTable.m_key == "Amg302014" || equipTable.m_key == "Amg302022" ||
                        equipTable.m_key == "Amg302009")
                    {
                        sprite = ResourceManager.Load<Sprite>("shou 2a-1");
                    }
                    else
                    {
                        sprite = ResourceManager.Load<Sprite>($"{equipTable.m_key}shou 2a-1");
                    }
                }
            }
        }
        else
        {
            if (weaponTable == null)
            {
                sprite = ResourceManager.Load<Sprite>("shou 2a-1");
            }
            else
            {
                sprite = ResourceManager.Load<Sprite>("Share_BG1");
            }
        }

        Attachment newAttachment = attachment.GetRemappedClone(sprite,
            SkeletonAnimation.SkeletonDataAsset.atlasAssets[0]
                .PrimaryMaterial);
        SkeletonAnimation.skeleton.Skin.SetAttachment(index, attachment.Name, newAttachment);
        //刷新，关键！！
        SkeletonAnimation.skeleton.SetAttachment(name, attachment.Name);
    }

    /// <summary>
    /// Sets slot shou 2a-2. True needs a non-null weapon row, which ChangeColdWeapon ensures; false
    /// loads Share_BG1.
    /// </summary>
    private void ChangeCoolHand(bool isChange, EquipTableGenerate weaponTable, EquipTableGenerate equipTable)
    {
        string name = "shou 2a-2";
        Slot slot = SkeletonAnimation.skeleton.FindSlot(name);

        if (slot == null)
        {
            Debug.Log("未找到Slot");
            return;
        }

        Debug.Log("找到Slot");
        int index = slot.Data.Index;
        Attachment attachment = slot.Attachment;
        //修改图片
        Sprite sprite = null;

        if (isChange)
        {
            // No equipment, or equipment whose m_ResourcePath is 9, 22, 14, 4 or 5, shows the
            // weapon's own sprite path.
            if (equipTable == null || equipTable.m_ResourcePath == "9" || equipTable.m_ResourcePath == "22" ||
                equipTable.m_ResourcePath == "14" || equipTable.m_ResourcePath == "4" || equipTable.m_ResourcePath == "5")
            {
                sprite = ResourceManager.Load<Sprite>($"{weaponTable.m_ResourcePath}");
            }
            else if (weaponTable.m_key == "Amg301001")
            {
                // Otherwise the sprite comes from the equipment key: plus " 2" for weapon
                // Amg301001 and plus " 1" for any other weapon, so key K gives "K 2" or "K 1".
                sprite = ResourceManager.Load<Sprite>($"{playerData.CurEquipItem.goodsId.Split('_')[0]} 2");
            }
            else
            {
                sprite = ResourceManager.Load<Sprite>($"{playerData.CurEquipItem.goodsId.Split('_')[0]} 1");
            }
        }
        else
        {
            sprite = ResourceManager.Load<Sprite>("Share_BG1");
        }

        Attachment newAttachment = attachment.GetRemappedClone(sprite,
            SkeletonAnimation.SkeletonDataAsset.atlasAssets[0]
                .PrimaryMaterial);
        SkeletonAnimation.skeleton.Skin.SetAttachment(index, attachment.Name, newAttachment);
        //刷新，关键！！
        SkeletonAnimation.skeleton.SetAttachment(name, attachment.Name);
    }

    /// <summary>
    /// Sets slot shou 1-1, the same slot ChangeWeapon writes for non-cold weapons. True loads the
    /// weapon row's m_ResourcePath sprite and needs a non-null weapon row; false loads Share_BG1.
    /// </summary>
    private void ChangeHeatHand(bool isChange, EquipTableGenerate weaponTable, EquipTableGenerate equipTable)
    {
        string name = "shou 1-1";
        Slot slot = SkeletonAnimation.skeleton.FindSlot(name);

        if (slot == null)
        {
            Debug.Log("未找到Slot");
            return;
        }

        Debug.Log("找到Slot");
        int index = slot.Data.Index;
        Attachment attachment = slot.Attachment;
        //修改图片
        Sprite sprite = null;

        if (isChange)
        {
            sprite = ResourceManager.Load<Sprite>($"{weaponTable.m_ResourcePath}");
        }
        else
        {
            sprite = ResourceManager.Load<Sprite>("Share_BG1");
        }

        Attachment newAttachment = attachment.GetRemappedClone(sprite,
            SkeletonAnimation.SkeletonDataAsset.atlasAssets[0]
                .PrimaryMaterial);
        SkeletonAnimation.skeleton.Skin.SetAttachment(index, attachment.Name, newAttachment);
        //刷新，关键！！
        SkeletonAnimation.skeleton.SetAttachment(name, attachment.Name);
    }

    /// <summary>
    /// Sets slot qugan. True needs a current equipment id and loads key plus "qugan", so key K
    /// gives "Kqugan"; false loads the plain "qugan" sprite.
    /// </summary>
    private void ChangeMain(bool isChange)
    {
        string name = "qugan";
        Slot slot = SkeletonAnimation.skeleton.FindSlot(name);

        if (slot == null)
        {
            Debug.Log("未找到Slot");
            return;
        }

        Debug.Log("找到Slot");
        int index = slot.Data.Index;
        Attachment attachment = slot.Attachment;
        //修改图片
        Sprite sprite;
        if (isChange)
        {
            sprite = ResourceManager.Load<Sprite>($"{playerData.CurEquipItem.goodsId.Split('_')[0]}qugan");
        }
        else
        {
            sprite = ResourceManager.Load<Sprite>("qugan");
        }

        Attachment newAttachment = attachment.GetRemappedClone(sprite,
            SkeletonAnimation.SkeletonDataAsset.atlasAssets[0]
                .PrimaryMaterial);
        SkeletonAnimation.skeleton.Skin.SetAttachment(index, attachment.Name, newAttachment);
        //刷新，关键！！
        SkeletonAnimation.skeleton.SetAttachment(name, attachment.Name);
    }

    /// <summary>
    /// Has an empty body, so the flags RefreshWeapon passes to it change nothing.
    /// </summary>
    private void ChangeHand(bool isChange)
    {
    }

    /// <summary>
    /// Sets three slots, shou 1a-1, shoubi 1-2 and shoubi 2-2, each from equipment key plus slot
    /// name when true or from the plain slot-name sprite when false. A missing slot is logged and
    /// skipped without stopping the others, so the closing ChangeColdWeapon call runs on every
    /// path.
    /// </summary>
    private void ChangeUpArm(bool isChange)
    {
        string name = "shou 1a-1";
        Slot slot = SkeletonAnimation.skeleton.FindSlot(name);

        if (slot == null)
        {
            Debug.Log("未找到Slot");
        }
        else
        {
            Debug.Log("找到Slot");
            int index = slot.Data.Index;
            Attachment attachment = slot.Attachment;
            //修改图片
            Sprite sprite;
            if (isChange)
            {
                sprite = ResourceManager.Load<Sprite>($"{playerData.CurEquipItem.goodsId.Split('_')[0]}shou 1a-1");
            }
            else
            {
                sprite = ResourceManager.Load<Sprite>("shou 1a-1");
            }

            Attachment newAttachment = attachment.GetRemappedClone(sprite,
                SkeletonAnimation.SkeletonDataAsset.atlasAssets[0]
                    .PrimaryMaterial);
            SkeletonAnimation.skeleton.Skin.SetAttachment(index, attachment.Name, newAttachment);
            //刷新，关键！！
            SkeletonAnimation.skeleton.SetAttachment(name, attachment.Name);
        }

        string upArmHandLname = "shoubi 1-2";
        Slot upArmSlot = SkeletonAnimation.skeleton.FindSlot(upArmHandLname);

        if (upArmSlot == null)
        {
            Debug.Log("未找到Slot");
        }
        else
        {
            Debug.Log("找到Slot");
            int upArmSlotIndex = upArmSlot.Data.Index;
            Attachment upArmSlotAttachment = upArmSlot.Attachment;
            //修改图片
            Sprite upArmSlotSprite;
            if (isChange)
            {
                upArmSlotSprite = ResourceManager.Load<Sprite>($"{playerData.CurEquipItem.goodsId.Split('_')[0]}shoubi 1-2");
            }
            else
            {
                upArmSlotSprite = ResourceManager.Load<Sprite>("shoubi 1-2");
            }

            Attachment upArmSlotNewAttachment = upArmSlotAttachment.GetRemappedClone(upArmSlotSprite,
                SkeletonAnimation.SkeletonDataAsset.atlasAssets[0]
                    .PrimaryMaterial);
            SkeletonAnimation.skeleton.Skin.SetAttachment(upArmSlotIndex, upArmSlotAttachment.Name,
                upArmSlotNewAttachment);
            //刷新，关键！！
            SkeletonAnimation.skeleton.SetAttachment(upArmHandLname, upArmSlotAttachment.Name);
        }

        string tuiName2 = "shoubi 2-2";
        Slot tuiSlot2 = SkeletonAnimation.skeleton.FindSlot(tuiName2);

        if (tuiSlot2 == null)
        {
            Debug.Log("未找到Slot");
        }
        else
        {
            Debug.Log("找到Slot");
            int index2 = tuiSlot2.Data.Index;
            Attachment attachment2 = tuiSlot2.Attachment;
            //修改图片
            Sprite sprite2;
            if (isChange)
            {
                sprite2 = ResourceManager.Load<Sprite>($"{playerData.CurEquipItem.goodsId.Split('_')[0]}shoubi 2-2");
            }
            else
            {
                sprite2 = ResourceManager.Load<Sprite>("shoubi 2-2");
            }

            Attachment newAttachment2 = attachment2.GetRemappedClone(sprite2,
                SkeletonAnimation.SkeletonDataAsset.atlasAssets[0]
                    .PrimaryMaterial);
            SkeletonAnimation.skeleton.Skin.SetAttachment(index2, attachment2.Name, newAttachment2);
            //刷新，关键！！
            SkeletonAnimation.skeleton.SetAttachment(tuiName2, attachment2.Name);
        }

        // Redraws the hand slots after the arm slots change and queues another idle animation
        // through ChangeAnim.
        ChangeColdWeapon();
    }

    /// <summary>
    /// Sets shoubi 2-1, then shoubi 1-1, by the same key-plus-slot-name rule. A missing first slot
    /// is only logged, while a missing second slot returns early.
    /// </summary>
    private void ChangeArm(bool isChange)
    {
        string name = "shoubi 2-1";
        Slot slot = SkeletonAnimation.skeleton.FindSlot(name);

        if (slot == null)
        {
            Debug.Log("未找到Slot");
        }
        else
        {
            Debug.Log("找到Slot");
            int index = slot.Data.Index;
            Attachment attachment = slot.Attachment;
            //修改图片
            Sprite sprite;
            if (isChange)
            {
                sprite = ResourceManager.Load<Sprite>($"{playerData.CurEquipItem.goodsId.Split('_')[0]}shoubi 2-1");
            }
            else
            {
                sprite = ResourceManager.Load<Sprite>($"shoubi 2-1");
            }

            Attachment newAttachment = attachment.GetRemappedClone(sprite,
                SkeletonAnimation.SkeletonDataAsset.atlasAssets[0]
                    .PrimaryMaterial);
            SkeletonAnimation.skeleton.Skin.SetAttachment(index, attachment.Name, newAttachment);
            //刷新，关键！！
            SkeletonAnimation.skeleton.SetAttachment(name, attachment.Name);
        }

        string name2 = "shoubi 1-1";
        Slot slot2 = SkeletonAnimation.skeleton.FindSlot(name2);

        if (slot2 == null)
        {
            Debug.Log("未找到Slot");
            return;
        }

        Debug.Log("找到Slot");
        int index2 = slot2.Data.Index;
        Attachment attachment2 = slot2.Attachment;
        //修改图片
        Sprite sprite2;
        if (isChange)
        {
            sprite2 = ResourceManager.Load<Sprite>($"{playerData.CurEquipItem.goodsId.Split('_')[0]}shoubi 1-1");
        }
        else
        {
            sprite2 = ResourceManager.Load<Sprite>("shoubi 1-1");
        }

        Attachment newAttachment2 = attachment2.GetRemappedClone(sprite2,
            SkeletonAnimation.SkeletonDataAsset.atlasAssets[0]
                .PrimaryMaterial);
        SkeletonAnimation.skeleton.Skin.SetAttachment(index2, attachment2.Name, newAttachment2);
        //刷新，关键！！
        SkeletonAnimation.skeleton.SetAttachment(name2, attachment2.Name);
    }

    /// <summary>
    /// Sets slot tou: key plus "tou" when true, plain "tou" when false; a missing slot returns
    /// before any load.
    /// </summary>
    private void ChangeHead(bool isChange)
    {
        string name = "tou";
        Slot slot = SkeletonAnimation.skeleton.FindSlot(name);

        if (slot == null)
        {
            Debug.Log("未找到Slot");
            return;
        }

        Debug.Log("找到Slot");
        int index = slot.Data.Index;
        Attachment attachment = slot.Attachment;
        //修改图片
        Sprite sprite;
        if (isChange)
        {
            sprite = ResourceManager.Load<Sprite>($"{playerData.CurEquipItem.goodsId.Split('_')[0]}tou");
        }
        else
        {
            sprite = ResourceManager.Load<Sprite>("tou");
        }

        Attachment newAttachment = attachment.GetRemappedClone(sprite,
            SkeletonAnimation.SkeletonDataAsset.atlasAssets[0]
                .PrimaryMaterial);
        SkeletonAnimation.skeleton.Skin.SetAttachment(index, attachment.Name, newAttachment);
        //刷新，关键！！
        SkeletonAnimation.skeleton.SetAttachment(name, attachment.Name);
    }

    /// <summary>
    /// Sets tui 1-1, then tui 2-1. A missing first slot is skipped, and a missing second slot ends
    /// the method.
    /// </summary>
    private void ChangeLeg(bool isChange)
    {
        string name = "tui 1-1";
        Slot slot = SkeletonAnimation.skeleton.FindSlot(name);

        if (slot == null)
        {
            Debug.Log("未找到Slot");
        }
        else
        {
            Debug.Log("找到Slot");
            int index = slot.Data.Index;
            Attachment attachment = slot.Attachment;
            //修改图片
            Sprite sprite;
            if (isChange)
            {
                sprite = ResourceManager.Load<Sprite>($"{playerData.CurEquipItem.goodsId.Split('_')[0]}tui 1-1");
            }
            else
            {
                sprite = ResourceManager.Load<Sprite>("tui 1-1");
            }

            Attachment newAttachment = attachment.GetRemappedClone(sprite,
                SkeletonAnimation.SkeletonDataAsset.atlasAssets[0]
                    .PrimaryMaterial);
            SkeletonAnimation.skeleton.Skin.SetAttachment(index, attachment.Name, newAttachment);
            //刷新，关键！！
            SkeletonAnimation.skeleton.SetAttachment(name, attachment.Name);
        }

        string tuiName2 = "tui 2-1";
        Slot tuiSlot2 = SkeletonAnimation.skeleton.FindSlot(tuiName2);

        if (tuiSlot2 == null)
        {
            Debug.Log("未找到Slot");
            return;
        }

        Debug.Log("找到Slot");
        int index2 = tuiSlot2.Data.Index;
        Attachment attachment2 = tuiSlot2.Attachment;
        //修改图片
        Sprite sprite2;
        if (isChange)
        {
            sprite2 = ResourceManager.Load<Sprite>($"{playerData.CurEquipItem.goodsId.Split('_')[0]}tui 2-1");
        }
        else
        {
            sprite2 = ResourceManager.Load<Sprite>("tui 2-1");
        }

        Attachment newAttachment2 = attachment2.GetRemappedClone(sprite2,
            SkeletonAnimation.SkeletonDataAsset.atlasAssets[0]
                .PrimaryMaterial);
        SkeletonAnimation.skeleton.Skin.SetAttachment(index2, attachment2.Name, newAttachment2);
        //刷新，关键！！
        SkeletonAnimation.skeleton.SetAttachment(tuiName2, attachment2.Name);
    }

    /// <summary>
    /// Sets tui 1-2, then tui 2-2, by the same rule and missing-slot handling as ChangeLeg.
    /// </summary>
    private void ChangeFoot(bool isChange)
    {
        string name = "tui 1-2";
        Slot slot = SkeletonAnimation.skeleton.FindSlot(name);

        if (slot == null)
        {
            Debug.Log("未找到Slot");
        }
        else
        {
            Debug.Log("找到Slot");
            int index = slot.Data.Index;
            Attachment attachment = slot.Attachment;
            //修改图片
            Sprite sprite;
            if (isChange)
            {
                sprite = ResourceManager.Load<Sprite>($"{playerData.CurEquipItem.goodsId.Split('_')[0]}tui 1-2");
            }
            else
            {
                sprite = ResourceManager.Load<Sprite>("tui 1-2");
            }

            Attachment newAttachment = attachment.GetRemappedClone(sprite,
                SkeletonAnimation.SkeletonDataAsset.atlasAssets[0]
                    .PrimaryMaterial);
            SkeletonAnimation.skeleton.Skin.SetAttachment(index, attachment.Name, newAttachment);
            //刷新，关键！！
            SkeletonAnimation.skeleton.SetAttachment(name, attachment.Name);
        }

        string tuiName2 = "tui 2-2";
        Slot tuiSlot2 = SkeletonAnimation.skeleton.FindSlot(tuiName2);

        if (tuiSlot2 == null)
        {
            Debug.Log("未找到Slot");
            return;
        }

        Debug.Log("找到Slot");
        int index2 = tuiSlot2.Data.Index;
        Attachment attachment2 = tuiSlot2.Attachment;
        //修改图片
        Sprite sprite2;
        if (isChange)
        {
            sprite2 = ResourceManager.Load<Sprite>($"{playerData.CurEquipItem.goodsId.Split('_')[0]}tui 2-2");
        }
        else
        {
            sprite2 = ResourceManager.Load<Sprite>("tui 2-2");
        }

        Attachment newAttachment2 = attachment2.GetRemappedClone(sprite2,
            SkeletonAnimation.SkeletonDataAsset.atlasAssets[0]
                .PrimaryMaterial);
        SkeletonAnimation.skeleton.Skin.SetAttachment(index2, attachment2.Name, newAttachment2);
        //刷新，关键！！
        SkeletonAnimation.skeleton.SetAttachment(tuiName2, attachment2.Name);
    }

    /// <summary>
    /// Lists the selected tab's items by reusing pooled views. The local ItemList hides the field
    /// of the same name, so the field is written as this.ItemList. An index past the pool's end
    /// creates a view from the GoodsInfo template under Content; lower indexes reactivate and
    /// re-init an existing view. Views past the new count are not hidden here, because OnRefresh
    /// hides them first.
    /// </summary>
    private void InitGoodsItem()
    {
        List<Item> ItemList = GameManager.Instance.BackpackData.GetItemListByType((int) OldBtnType);

        for (int i = 0; i < ItemList.Count; i++)
        {
            Item _GoodsItem = ItemList[i];
            // Example: with 4 pooled views and 6 items, i = 0..3 reuse views, then i = 4 (5 > 4)
            // and i = 5 (6 > 5) each create one, leaving 6 pooled.
            if (i + 1 > this.ItemList.Count)
            {
                GameObject go = GameObjectManager.CreateGameObject(GetGameObject("GoodsInfo"), GetGameObject("Content"));
                go.GetComponent<RectTransform>().localScale = Vector3.one;
                go.GetComponent<GoodsItem>().Init(_GoodsItem, GetScrollRect("ScrollView"), false);
                this.ItemList.Add(go.GetComponent<GoodsItem>());
            }
            else
            {
                this.ItemList[i].gameObject.SetActive(true);
                this.ItemList[i].GetComponent<GoodsItem>().Init(_GoodsItem, GetScrollRect("ScrollView"), false);
            }
        }

        // Shows SelfChequerCount and AllChequerCount joined by a slash, for example 12/40.
        GetText("GridNum").text = $"{GameManager.Instance.BackpackData.SelfChequerCount}/{GameManager.Instance.BackpackData.AllChequerCount}";
    }

    /// <summary>
    /// Registers click handlers by child name and three global events. ExitAnim holds a matching
    /// RemoveEvent for each global event, so any new AddEvent here needs a RemoveEvent there. Close
    /// and BG share OnCloseClick, and AddPeople1 and AddPeople2 share OnClickAddPeople, which tells
    /// them apart by name.
    /// </summary>
    private void InitEvent()
    {
        AddOnClickListener("Close", OnCloseClick, null);
        AddOnClickListener("BG", OnCloseClick, null);
        AddOnClickListener("Sub", OnClickSub, null);
        AddOnClickListener("SubMin", OnClickSubMin, null);
        AddOnClickListener("Add", OnClickAdd, null);
        AddOnClickListener("AddMax", OnClickAddMax, null);
        AddOnClickListener("Cancle", OnClickCancle, null);
        AddOnClickListener("Confirm", OnClickConfirm, null);
        AddOnClickListener("AddPeople1", OnClickAddPeople, null);
        AddOnClickListener("AddPeople2", OnClickAddPeople, null);
        AddOnClickListener("BaseBtn", OnBaseBtnClick, null);
        AddOnClickListener("FoodBtn", OnFoodBtnClick, null);
        AddOnClickListener("EweaponlBtn", OnEweaponlBtnClick, null);
        AddOnClickListener("EquiplBtn", OnEquiplBtnClick, null);
        // This window's own tab handlers dispatch RefreshItemView, so a tab change rebuilds the
        // list through this event.
        GlobalEvent.AddEvent(UIEventType.RefreshItemView, OnRefresh);
        GlobalEvent.AddEvent(GuideWindowName.BackpackWindow, GuideBackpack);
        GlobalEvent.AddEvent(UIEventType.CloseGameUI, CloseGameUI);
    }

    /// <summary>
    /// Answers the global CloseGameUI event by closing the window and destroying it once the close
    /// finishes. It skips OnCloseClick's sound, guide handling and CloseBackpack dispatch.
    /// </summary>
    private void CloseGameUI(params object[] args)
    {
        UIManager.CloseUIWindow(this, true, (UI, objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }

    /// <summary>
    /// Switches to the Equip tab; clicking the active tab does nothing. The old button gets its
    /// _OFF sprite and moves under OFF, the new one gets Equipl_ON and moves under ON, and the
    /// dispatch rebuilds the list for the new type. The switch has no Equip case because the guard
    /// rules it out.
    /// </summary>
    private void OnEquiplBtnClick(InputUIOnClickEvent inputEvent)
    {
        GameManager.Instance.ClickButtonSFX();
        if (OldBtnType != GoodsType.Equip)
        {
            string SpriteKey = string.Empty;

            switch (OldBtnType)
            {
                case GoodsType.Weapon:
                    SpriteKey = "Eweaponl_OFF";
                    break;
                case GoodsType.Food:
                    SpriteKey = "Food_OFF";
                    break;
                case GoodsType.Base:
                    SpriteKey = "Base_OFF";
                    break;
            }

            OldBtnImg.sprite = BtnAtlas.GetSprite(SpriteKey);
            OldBtnImg = GetImage("EquiplBtn");
            OldBtnImg.sprite = BtnAtlas.GetSprite("Equipl_ON");
            // OldBtnRectTransform still points at the previous button here, so it must be
            // reparented before the next line reassigns it.
            OldBtnRectTransform.parent = GetRectTransform("OFF");
            OldBtnRectTransform = GetRectTransform("EquiplBtn");
            OldBtnRectTransform.parent = GetRectTransform("ON");
            OldBtnType = GoodsType.Equip;
            GlobalEvent.DispatchEvent(UIEventType.RefreshItemView);
        }
    }

    /// <summary>
    /// Same tab switch for Weapon. During guide step Task00507 it also hides the tab's Guide marker
    /// that GuideBackpack showed and advances to the next step.
    /// </summary>
    private void OnEweaponlBtnClick(InputUIOnClickEvent inputEvent)
    {
        GameManager.Instance.ClickButtonSFX();
        if (OldBtnType != GoodsType.Weapon)
        {
            string SpriteKey = string.Empty;

            switch (OldBtnType)
            {
                case GoodsType.Equip:
                    SpriteKey = "Equipl_OFF";
                    break;
                case GoodsType.Food:
                    SpriteKey = "Food_OFF";
                    break;
                case GoodsType.Base:
                    SpriteKey = "Base_OFF";
                    break;
            }

            OldBtnImg.sprite = BtnAtlas.GetSprite(SpriteKey);
            OldBtnImg = GetImage("EweaponlBtn");
            OldBtnImg.sprite = BtnAtlas.GetSprite("Eweaponl_ON");
            OldBtnRectTransform.parent = GetRectTransform("OFF");
            OldBtnRectTransform = GetRectTransform("EweaponlBtn");
            OldBtnRectTransform.parent = GetRectTransform("ON");
            OldBtnType = GoodsType.Weapon;
            GlobalEvent.DispatchEvent(UIEventType.RefreshItemView);
            // (引导)武器栏图标
            if (!GameManager.Instance.DeathRecordData.IsGuideOver)
            {
                fGuide = GameManager.Instance.GuideData.Task;
                // fGuide is read again from GuideData here rather than relying on the value
                // GuideBackpack stored.
                if (fGuide != null && fGuide.CurGuideID == "Task00507")
                {
                    GetRectTransform("EweaponlBtn").Find("Guide").gameObject.SetActive(false);
                    NextGuide(fGuide);
                }
            }
        }
    }

    /// <summary>
    /// Same tab switch for Food. At guide step Task00305 it hides the tab's Guide marker and
    /// advances the guide.
    /// </summary>
    private void OnFoodBtnClick(InputUIOnClickEvent inputEvent)
    {
        GameManager.Instance.ClickButtonSFX();
        if (OldBtnType != GoodsType.Food)
        {
            string SpriteKey = string.Empty;
            switch (OldBtnType)
            {
                case GoodsType.Equip:
                    SpriteKey = "Equipl_OFF";
                    break;
                case GoodsType.Weapon:
                    SpriteKey = "Eweaponl_OFF";
                    break;
                case GoodsType.Base:
                    SpriteKey = "Base_OFF";
                    break;
            }

            OldBtnImg.sprite = BtnAtlas.GetSprite(SpriteKey);
            OldBtnImg = GetImage("FoodBtn");
            OldBtnImg.sprite = BtnAtlas.GetSprite("Food_ON");
            OldBtnRectTransform.parent = GetRectTransform("OFF");
            OldBtnRectTransform = GetRectTransform("FoodBtn");
            OldBtnRectTransform.parent = GetRectTransform("ON");
            OldBtnType = GoodsType.Food;
            GlobalEvent.DispatchEvent(UIEventType.RefreshItemView);
            // (引导)食物栏图标
            if (!GameManager.Instance.DeathRecordData.IsGuideOver)
            {
                fGuide = GameManager.Instance.GuideData.Task;
                if (fGuide != null && fGuide.CurGuideID == "Task00305")
                {
                    GetRectTransform("FoodBtn").Find("Guide").gameObject.SetActive(false);
                    NextGuide(fGuide);
                }
            }
        }
    }

    /// <summary>
    /// Same tab switch for Base, with no guide check.
    /// </summary>
    private void OnBaseBtnClick(InputUIOnClickEvent inputEvent)
    {
        GameManager.Instance.ClickButtonSFX();
        if (OldBtnType != GoodsType.Base)
        {
            string SpriteKey = string.Empty;

            switch (OldBtnType)
            {
                case GoodsType.Equip:
                    SpriteKey = "Equipl_OFF";
                    break;
                case GoodsType.Weapon:
                    SpriteKey = "Eweaponl_OFF";
                    break;
                case GoodsType.Food:
                    SpriteKey = "Food_OFF";
                    break;
            }

            OldBtnImg.sprite = BtnAtlas.GetSprite(SpriteKey);

            OldBtnImg = GetImage("BaseBtn");
            OldBtnImg.sprite = BtnAtlas.GetSprite("Base_ON");
            OldBtnRectTransform.parent = GetRectTransform("OFF");
            OldBtnRectTransform = GetRectTransform("BaseBtn");
            OldBtnRectTransform.parent = GetRectTransform("ON");
            OldBtnType = GoodsType.Base;
            GlobalEvent.DispatchEvent(UIEventType.RefreshItemView);
        }
    }

    /// <summary>
    /// Shared by AddPeople1 and AddPeople2. Substring(9) takes the text after the nine-letter
    /// prefix, so "AddPeople1" gives "1". If that position already has a key in PlayerData, a
    /// message box opens instead. Otherwise the Command panel opens and manLists is filled in
    /// ManDic order with the parsed position, so manLists needs at least as many entries as ManDic.
    /// </summary>
    private void OnClickAddPeople(InputUIOnClickEvent inputEvent)
    {
        GameManager.Instance.ClickButtonSFX();
        if (inputEvent.m_compName.Substring(9) == "1" &&
            !string.IsNullOrEmpty(GameManager.Instance.PlayerData.man1Key))
        {
            OpenMessageBox();
            return;
        }

        if (inputEvent.m_compName.Substring(9) == "2" && !string.IsNullOrEmpty(GameManager.Instance.PlayerData.man2Key))
        {
            OpenMessageBox();
            return;
        }

        // Each manLists entry gets its dictionary key and value, this window, and position 1 or 2
        // from the same suffix.
        GetGameObject("Command").gameObject.SetActive(true);
        int index = 0;
        foreach (var item in GameManager.Instance.ManData.ManDic)
        {
            manLists[index].Init(item.Key, item.Value, this, int.Parse(inputEvent.m_compName.Substring(9)), false);
            index++;
        }
    }

    /// <summary>
    /// Close and BG handler. Begin is set to true first. At guide steps Task00310 and Task00510 it
    /// also hides the overlay, loads that step's guide row and opens NativeDialogueWindow with it.
    /// Then CloseBackpack is dispatched and the window is closed and destroyed.
    /// </summary>
    private void OnCloseClick(InputUIOnClickEvent e)
    {
        GameManager.Instance.CloseWindowSFX();
        GameManager.Instance.Begin = true;
        if (!GameManager.Instance.DeathRecordData.IsGuideOver)
        {
            fGuide = GameManager.Instance.GuideData.Task;
            if (fGuide != null && (fGuide.CurGuideID == "Task00310" || fGuide.CurGuideID == "Task00510"))
            {
                GameManager.Instance.Begin = true;
                GuideBG.SetActive(false);
                Guide.SetActive(false);
                ListGuide = DataGenerateManager<ListGuildGenerate>.GetData(fGuide.CurGuideID);

                // The callback sets TipsObj, ListGuide and fGuide and hides the mask, then calls
                // the dialogue window's OnOpen itself, so those fields are already set when it
                // runs.
                UIManager.OpenUIWindow("NativeDialogueWindow", (UI, objs) =>
                                           {
                                               NativeDialogueWindow NativeDialogueWindow = UI as NativeDialogueWindow;

                                               if (NativeDialogueWindow)
                                               {
                                                   NativeDialogueWindow.TipsObj = GameManager.Instance.player.TipsObj;
                                                   NativeDialogueWindow.ListGuide = ListGuide;
                                                   NativeDialogueWindow.fGuide = fGuide;
                                                   NativeDialogueWindow.m_bgMask.SetActive(false);
                                                   NativeDialogueWindow.OnOpen();
                                               }
                                           });
            }
        }

        // Dispatched before the close starts, whether or not a guide step matched.
        GlobalEvent.DispatchEvent(UIEventType.CloseBackpack);

        UIManager.CloseUIWindow(this, true, (UI, objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }

    /// <summary>
    /// Opens the message box only when there is no instance or the existing one is inactive, so
    /// repeated clicks do not open another while one is shown.
    /// </summary>
    private void OpenMessageBox()
    {
        if (MessageBoxWindow.Instance == null || !MessageBoxWindow.Instance.gameObject.activeSelf)
        {
            UIManager.OpenUIWindow("MessageBoxWindow", (UI, objs) =>
            {
                MessageBoxWindow.ShowMessagePage(GameManager.Instance.GetLanguageByString("MessageBox_10001"));
            });
        }
    }

    /// <summary>
    /// Hides every pooled view, then InitGoodsItem shows as many as the current tab has. Example: 6
    /// pooled views and 2 items leave views 0 and 1 shown and views 2 to 5 hidden.
    /// </summary>
    void OnRefresh(object[] args)
    {
        for (int i = 0; i < ItemList.Count; i++)
        {
            ItemList[i].gameObject.SetActive(false);
        }

        InitGoodsItem();
    }

    /// <summary>
    /// Jumps to 1. Sub and SubMin go OFF because no lower value is allowed, and Add and AddMax go
    /// ON.
    /// </summary>
    void OnClickSubMin(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        if (CurrNum == 1)
            return;

        CurrNum = 1;
        GetInputField("Num").text = CurrNum.ToString();
        GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_OFF");
        GetImage("SubMin").sprite = BtnAtlas.GetSprite("SubMin_OFF");
        GetImage("Add").sprite = BtnAtlas.GetSprite("Add_ON");
        GetImage("AddMax").sprite = BtnAtlas.GetSprite("AddMax_ON");
    }

    /// <summary>
    /// Jumps to NumMax, with the sprites the reverse of OnClickSubMin.
    /// </summary>
    void OnClickAddMax(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        if (CurrNum == NumMax)
            return;

        CurrNum = NumMax;
        GetInputField("Num").text = CurrNum.ToString();
        GetImage("Add").sprite = BtnAtlas.GetSprite("Add_OFF");
        GetImage("AddMax").sprite = BtnAtlas.GetSprite("AddMax_OFF");
        GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_ON");
        GetImage("SubMin").sprite = BtnAtlas.GetSprite("SubMin_ON");
    }

    /// <summary>
    /// Steps down by one, never below 1. Example: 2 becomes 1 and the lower pair switches OFF; 4
    /// becomes 3 and all four buttons stay ON.
    /// </summary>
    void OnClickSub(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        if (CurrNum == 1)
            return;

        CurrNum--;
        GetInputField("Num").text = CurrNum.ToString();
        if (CurrNum == 1)
        {
            GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_OFF");
            GetImage("SubMin").sprite = BtnAtlas.GetSprite("SubMin_OFF");
            GetImage("Add").sprite = BtnAtlas.GetSprite("Add_ON");
            GetImage("AddMax").sprite = BtnAtlas.GetSprite("AddMax_ON");
        }
        else
        {
            GetImage("Add").sprite = BtnAtlas.GetSprite("Add_ON");
            GetImage("AddMax").sprite = BtnAtlas.GetSprite("AddMax_ON");
            GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_ON");
            GetImage("SubMin").sprite = BtnAtlas.GetSprite("SubMin_ON");
        }
    }

    /// <summary>
    /// Steps up by one, never above NumMax. Example with NumMax 5: 4 becomes 5 and Add and AddMax
    /// switch OFF; 2 becomes 3 and all four buttons are ON.
    /// </summary>
    void OnClickAdd(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        if (CurrNum == NumMax)
            return;

        CurrNum++;
        GetInputField("Num").text = CurrNum.ToString();
        if (CurrNum == NumMax)
        {
            GetImage("Add").sprite = BtnAtlas.GetSprite("Add_OFF");
            GetImage("AddMax").sprite = BtnAtlas.GetSprite("AddMax_OFF");
            GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_ON");
            GetImage("SubMin").sprite = BtnAtlas.GetSprite("SubMin_ON");
        }
        else
        {
            GetImage("Add").sprite = BtnAtlas.GetSprite("Add_ON");
            GetImage("AddMax").sprite = BtnAtlas.GetSprite("AddMax_ON");
            GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_ON");
            GetImage("SubMin").sprite = BtnAtlas.GetSprite("SubMin_ON");
        }
    }

    /// <summary>
    /// Called when the count field changes. It clamps the typed value to 1..NumMax and writes the
    /// clamped value back to the field. For example, with NumMax of 5, typing 9 gives 5 and typing
    /// 0 gives 1. Text that does not parse as an integer, such as an emptied field, is left as it is.
    /// </summary>
    public void OnValueChange()
    {
        // A single item forces the field to 1 and turns all four buttons OFF before any parsing.
        if (NumMax == 1)
        {
            GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_OFF");
            GetImage("SubMin").sprite = BtnAtlas.GetSprite("SubMin_OFF");
            GetImage("Add").sprite = BtnAtlas.GetSprite("Add_OFF");
            GetImage("AddMax").sprite = BtnAtlas.GetSprite("AddMax_OFF");
            GetInputField("Num").text = "1";
            CurrNum = 1;
            return;
        }

        if (!int.TryParse(GetInputField("Num").text, out int value))
        {
            return;
        }
        // The upper bound is checked first, so with NumMax 5, typing 5 or 9 both end at 5 with the
        // upper pair OFF.
        if (value >= NumMax)
        {
            GetInputField("Num").text = NumMax.ToString();
            CurrNum = NumMax;
            GetImage("Add").sprite = BtnAtlas.GetSprite("Add_OFF");
            GetImage("AddMax").sprite = BtnAtlas.GetSprite("AddMax_OFF");
            GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_ON");
            GetImage("SubMin").sprite = BtnAtlas.GetSprite("SubMin_ON");
        }
        else if (value <= 1)
        {
            GetInputField("Num").text = 1.ToString();
            CurrNum = 1;
            GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_OFF");
            GetImage("SubMin").sprite = BtnAtlas.GetSprite("SubMin_OFF");
            GetImage("Add").sprite = BtnAtlas.GetSprite("Add_ON");
            GetImage("AddMax").sprite = BtnAtlas.GetSprite("AddMax_ON");
        }
        else
        {
            // An in-range value is kept as typed; with NumMax 5, typing 3 sets CurrNum to 3 and
            // turns all four buttons ON.
            CurrNum = value;
            GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_ON");
            GetImage("SubMin").sprite = BtnAtlas.GetSprite("SubMin_ON");
            GetImage("Add").sprite = BtnAtlas.GetSprite("Add_ON");
            GetImage("AddMax").sprite = BtnAtlas.GetSprite("AddMax_ON");
        }
    }

    /// <summary>
    /// Closes the count dialog without touching the backpack.
    /// </summary>
    void OnClickCancle(InputUIOnClickEvent e)
    {
        GameManager.Instance.ClickButtonSFX();
        HideTips();
    }

    /// <summary>
    /// Store and drop play different sounds. Base and food items are removed by the typed count,
    /// except when storing into a full warehouse, where they stay. Weapons and armour are removed
    /// only when their table row has m_IsDiscard set to 1; otherwise the dialog just closes. The
    /// dialog closes on every path.
    /// </summary>
    void OnClickConfirm(InputUIOnClickEvent e)
    {
        if (IsMoveToWareHouse)
        {
            GameManager.Instance.ClickButtonSFX();
        }
        else
        {
            // The drop path plays sound row Sou20307 at volume 1.
            var soundTable = DataGenerateManager<SoundTableGenerate>.GetData("Sou20307");
            AudioPlayManager.PlaySFX2D(soundTable.m_Resource, 1f);
        }

        // The count comes from the field text, not from CurrNum, and zero or negative values skip
        // removal.
        if (int.TryParse(GetInputField("Num").text, out int num) && num > 0)
        {
            switch ((GoodsType) CurGoodsItem.Item.goodsType)
            {
                case GoodsType.Base:
                case GoodsType.Food:
                    GameManager.Instance.BackpackData.RemoveItem(CurGoodsItem.Item.goodsId,
                        num, IsMoveToWareHouse);
                    break;
                case GoodsType.Weapon:
                case GoodsType.Equip:
                    // Weapon and armour rows are looked up by the id part before the first
                    // underscore, and only m_IsDiscard 1 lets the item leave.
                    EquipTableGenerate equipTable =
                        DataGenerateManager<EquipTableGenerate>.GetData(
                            CurGoodsItem.Item.goodsId.Split('_')[0]);
                    if (equipTable.m_IsDiscard == 1)
                    {
                        GameManager.Instance.BackpackData.RemoveItem(CurGoodsItem.Item.goodsId,
                            num, IsMoveToWareHouse);
                    }

                    break;
            }
        }

        HideTips();
    }

    /// <summary>
    /// Opens the count dialog for CurGoodsItem, which the caller must set first. It resets CurrNum
    /// and the field to 1 with the lower pair OFF, then reads NumMax from the backpack's goodsCount
    /// for the item's key.
    /// </summary>
    public void ShowTips()
    {
        CurrNum = 1;
        GetInputField("Num").text = 1.ToString();
        GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_OFF");
        GetImage("SubMin").sprite = BtnAtlas.GetSprite("SubMin_OFF");
        GetImage("Add").sprite = BtnAtlas.GetSprite("Add_ON");
        GetImage("AddMax").sprite = BtnAtlas.GetSprite("AddMax_ON");

        NumMax = GameManager.Instance.BackpackData.GetItem(CurGoodsItem.Item.goodsId.Split('_')[0]).goodsCount;

        // With only one item, every button goes OFF, matching OnValueChange's single-item branch.
        if (NumMax == 1)
        {
            GetImage("Sub").sprite = BtnAtlas.GetSprite("Sub_OFF");
            GetImage("SubMin").sprite = BtnAtlas.GetSprite("SubMin_OFF");
            GetImage("Add").sprite = BtnAtlas.GetSprite("Add_OFF");
            GetImage("AddMax").sprite = BtnAtlas.GetSprite("AddMax_OFF");
        }

        GetGameObject("NumTips").SetActive(true);
        // Scales from the current scale to one over 0.25 seconds, so reopening while HideTips is
        // still shrinking grows from that size.
        AnimSystem.Scale(GetGameObject("NumTips"), GetRectTransform("NumTips").localScale, Vector3.one, 0.25f);
    }

    private void HideTips()
    {
        // Shrinks to zero over 0.25 seconds; the panel is deactivated only in the finish callback,
        // so it stays active until the shrink ends.
        AnimSystem.Scale(GetGameObject("NumTips"), GetRectTransform("NumTips").localScale, Vector3.zero, 0.25f, InterpType.Default,
            false, RepeatType.Once, -1, 0, (obj) =>
          {
              GetGameObject("NumTips").SetActive(false);
          });
    }

    /// <summary>
    /// Starts the base enter animation as its own coroutine and waits one end of frame, so this
    /// coroutine does not wait for the base animation to finish.
    /// </summary>
    public override IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, object[] objs)
    {
        StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Removes each global event that InitEvent added and sets Begin back to true before running
    /// the base exit animation as a separate coroutine.
    /// </summary>
    public override IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, object[] objs)
    {
        GlobalEvent.RemoveEvent(GuideWindowName.BackpackWindow, GuideBackpack);
        GlobalEvent.RemoveEvent(UIEventType.RefreshItemView, OnRefresh);
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
        GameManager.Instance.Begin = true;
        StartCoroutine(base.ExitAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Handles the BackpackWindow guide event, whose two arguments are the guide row and the guide
    /// progress object; any other count is ignored. Each matched step shows its markers and sets
    /// Begin to false, except Task00508 once RefGuideItem is set. Task00307 and Task00509 hide
    /// RefGuideItem's marker, so they expect an earlier step to have found it.
    /// </summary>
    private void GuideBackpack(params object[] args)
    {
        if (args.Length == 2)
        {
            // An as cast gives null for a wrong type, and the fGuide null checks then skip every
            // step.
            ListGuide = args[0] as ListGuildGenerate;
            fGuide = args[1] as FGuideData;
            if (fGuide != null && fGuide.CurGuideID == "Task00305")
            {
                GameManager.Instance.Begin = false;
                // (引导)食物栏图标
                GetRectTransform("FoodBtn").Find("Guide").gameObject.SetActive(true);
            }
            else if (fGuide != null && fGuide.CurGuideID == "Task00306")
            {
                GameManager.Instance.Begin = false;
                // (引导)AI说话
                TipsText.text = GameManager.Instance.GetLanguageByString(ListGuide.m_TCId);
                TipsText.transform.parent.gameObject.SetActive(true);
                // (引导)物品
                if (!RefGuideItem)
                {
                    // Amg112006 is searched among all pooled views, hidden ones included.
                    FindItem("Amg112006");
                    RefGuideItem.Guide.SetActive(true);
                }
            }
            else if (fGuide != null && fGuide.CurGuideID == "Task00307")
            {
                GameManager.Instance.Begin = false;
                // (引导)物品
                TipsText.transform.parent.gameObject.SetActive(false);
                // Hides the item marker and moves the marker to the Use button of ItemTips.
                RefGuideItem.Guide.SetActive(false);
                GetGameObject("ItemTips").GetComponent<ItemTips>().UseBtn.transform.Find("Guide").gameObject
                                         .SetActive(true);
            }
            else if (fGuide != null && fGuide.CurGuideID == "Task00308")
            {
                GameManager.Instance.Begin = false;
                // (引导)物品
                if (!RefGuideItem)
                {
                    FindItem("Amg112006");
                    RefGuideItem.Guide.SetActive(true);
                }
                else
                {
                    RefGuideItem.Guide.SetActive(true);
                }
            }
            else if (fGuide != null && fGuide.CurGuideID == "Task00309")
            {
                GameManager.Instance.Begin = false;
                // (引导)物品
                TipsText.transform.parent.gameObject.SetActive(false);
                // Unlike Task00307, this step checks RefGuideItem before hiding its marker.
                if (RefGuideItem)
                {
                    RefGuideItem.Guide.SetActive(false);
                }

                GetGameObject("ItemTips").GetComponent<ItemTips>().UseBtn.transform.Find("Guide").gameObject
                                         .SetActive(true);
            }
            else if (fGuide != null && fGuide.CurGuideID == "Task00310")
            {
                GameManager.Instance.Begin = false;
                // (引导)蒙板和AI
                GuideBG.SetActive(true);
                Guide.SetActive(true);
            }
            else if (fGuide != null && fGuide.CurGuideID == "Task00507")
            {
                GameManager.Instance.Begin = false;
                // (引导)AI说话
                TipsText.text = GameManager.Instance.GetLanguageByString(ListGuide.m_TCId);
                TipsText.transform.parent.gameObject.SetActive(true);
                // (引导)武器栏图标
                GetRectTransform("EweaponlBtn").Find("Guide").gameObject.SetActive(true);
            }
            else if (fGuide != null && fGuide.CurGuideID == "Task00508")
            {
                // (引导)物品
                if (!RefGuideItem)
                {
                    // Begin is set to false only on the first pass, when the item still has to be
                    // found.
                    GameManager.Instance.Begin = false;
                    FindItem("Amg301004");
                    RefGuideItem.Guide.SetActive(true);
                }
            }
            else if (fGuide != null && fGuide.CurGuideID == "Task00509")
            {
                GameManager.Instance.Begin = false;
                RefGuideItem.Guide.SetActive(false);
                GetGameObject("ItemTips").GetComponent<ItemTips>().UseBtn.transform.Find("Guide").gameObject
                                         .SetActive(true);
            }
            else if (fGuide != null && fGuide.CurGuideID == "Task00510")
            {
                GameManager.Instance.PlayerData.GameTime = 0;
                GameManager.Instance.Begin = false;
                // (引导)蒙板和AI
                GuideBG.SetActive(true);
                Guide.SetActive(true);
            }
            else if (fGuide != null && fGuide.CurGuideID == "Task01903")
            {
                GameManager.Instance.Begin = false;
                // Turns off vertical scrolling of the list while the list and Warehouse markers
                // are shown.
                GetScrollRect("ScrollView").vertical = false;
                GetRectTransform("ScrollView").Find("Guide").gameObject.SetActive(true);
                GetRectTransform("Warehouse").parent.Find("Guide").gameObject.SetActive(true);
            }
            else if (fGuide != null && fGuide.CurGuideID == "Task01904")
            {
                GameManager.Instance.Begin = false;
                // Task01904 and Task01905 mark the Add and Confirm buttons of the count dialog.
                GetRectTransform("Add").Find("Guide").gameObject.SetActive(true);
            }
            else if (fGuide != null && fGuide.CurGuideID == "Task01905")
            {
                GameManager.Instance.Begin = false;
                GetRectTransform("Confirm").Find("Guide").gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Sets RefGuideItem to the first pooled view whose table key matches, hidden views included;
    /// with no match RefGuideItem keeps its earlier value.
    /// </summary>
    private void FindItem(string key)
    {
        foreach (var item in ItemList)
        {
            if (item.ItemTable.m_key == key)
            {
                RefGuideItem = item;
                break;
            }
        }
    }

    // 进入下一个引导
    private void NextGuide(FGuideData fGuideData)
    {
        if (fGuideData == null)
        {
            return;
        }
        // Moves the progress object forward in place: the row for NextGuideID becomes current and
        // its m_NextID becomes the next id, then the object goes to SetNewGuideData. Example:
        // current A and next B, with row B's m_NextID set to C, give current B and next C.
        ListGuide = DataGenerateManager<ListGuildGenerate>.GetData(fGuideData.NextGuideID);
        fGuideData.CurGuideID = ListGuide.m_key;
        fGuideData.NextGuideID = ListGuide.m_NextID;
        GameManager.Instance.GuideData.SetNewGuideData(fGuideData);
    }
}
