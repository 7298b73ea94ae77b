using System;
using System.Collections;
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using Spine.Unity.Modules.AttachmentTools;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Player : MonoBehaviour
{
    public GameObject TipsObj;
    //正
    private SkeletonAnimation SkeletonAnimation;
    //动画监听器
    private Spine.AnimationState m_spineAnimationState;

    //背
    private SkeletonAnimation m_BackskeletonAnimation;
    //动画监听器
    private Spine.AnimationState m_BackspineAnimationState;

    private PlayerStatusType PlayerStatus { get; set; }


    private GameObject normalObj;
    private GameObject backObj;

    private bool isOnUI;
    //攻击范围
    private float PlayerRange = 5f;

    public List<buff> buffList = new List<buff>();


    public NavMeshAgent navMeshAgent;
    public PlayerData playerData;

    //是否拾取物品
    public bool IsPickup;
    //拾取物品的唯一ID
    private long ItemUUID;

    //当前目的地
    private Vector3 PinkUpPos;

    //目标NPC
    public GameObject Target;

    private bool IsAutoFight;

    //玩家脚下所在陆地模块
    public Land PlayerLand;

    //角色朝向
    public SkeletonDir SkeletonDir = SkeletonDir.Front;

    public Light OwnLight;

    private List<GameObject> lists = new List<GameObject>();

    //射击特效
    public Animator Shoot;

    private bool IsNextFPS;

    private bool isBuild;

    //是否触发自动跑动
    private bool IsZTTX;

    //遥感移动方向
    private Vector3 Normalized;

    //最后踩到哪块陆地的唯一ID
    private long LandUUID;
    public Texture2D runtimeAtlas;
    public Material runtimeMaterial;

    void Awake()
    {
        OwnLight = Utils.FindRecursively(transform, "Point Light").GetComponent<Light>();
    }

    // Start is called before the first frame update
    void Start()
    {
        // The front and back skeletons are children named after this object, with "_Back" added
        // for the back one. Exactly one of them is active at a time.
        normalObj = transform.Find(this.name).gameObject;
        backObj = transform.Find(this.name + "_Back").gameObject;
        navMeshAgent = GetComponent<NavMeshAgent>();
        navMeshAgent.enabled = true;
        playerData = GameManager.Instance.PlayerData;
        navMeshAgent.speed = playerData.MoveSpeed;
        SkeletonAnimation = normalObj.GetComponent<SkeletonAnimation>();
        m_spineAnimationState = SkeletonAnimation.state;

        m_BackskeletonAnimation = backObj.GetComponent<SkeletonAnimation>();
        m_BackspineAnimationState = m_BackskeletonAnimation.state;
        PlayerIdle();
        // The player survives scene loads. The Start setup below therefore runs only once per
        // instance.
        DontDestroyOnLoad(this.gameObject);
        // Outside the oxygen zone, the stat effects of both man slots are added here.
        // OnTriggerEnter on O2range subtracts the same values and clears the slots, so the two
        // sides must stay paired.
        if (GameManager.Instance.PlayerData.InO2Range == 0)
        {
            if (!string.IsNullOrEmpty(GameManager.Instance.PlayerData.man1Key))
            {
                ItemTableGenerate item1 = DataGenerateManager<ItemTableGenerate>.GetData(GameManager.Instance.PlayerData.man1Key);
                BuffTableGenerate buffT = DataGenerateManager<BuffTableGenerate>.GetData(item1.m_UseNum);
                for (int i = 0; i < buffT.m_EffectType.Length; i++)
                {
                    GameManager.Instance.BackpackData.AddPerproty(buffT.m_EffectType[i].ToString(), buffT.m_effectParam1[i]);
                }
            }
            if (!string.IsNullOrEmpty(GameManager.Instance.PlayerData.man2Key))
            {
                ItemTableGenerate item2 = DataGenerateManager<ItemTableGenerate>.GetData(GameManager.Instance.PlayerData.man2Key);
                BuffTableGenerate buffT = DataGenerateManager<BuffTableGenerate>.GetData(item2.m_UseNum);
                for (int i = 0; i < buffT.m_EffectType.Length; i++)
                {
                    GameManager.Instance.BackpackData.AddPerproty(buffT.m_EffectType[i].ToString(), buffT.m_effectParam1[i]);
                }
            }
        }
        normalObj.SetActive(true);
        backObj.SetActive(false);
        // Both skeletons start on the default skin, because the Change* methods write remapped
        // attachments into the active skin.
        SkeletonAnimation.state.Interrupt += OnComplete;
        m_BackskeletonAnimation.state.Interrupt += OnComplete;
        SkeletonAnimation.Skeleton.SetSkin("default");
        m_BackskeletonAnimation.Skeleton.SetSkin("default");
        RefreshWeapon();
        RefreshHp();
        PlayerIdle();
    }


    private void OnEnable()
    {
        GlobalEvent.AddEvent(UIEventType.RefreshWeapon, RefreshWeapon);
        GlobalEvent.AddEvent(UIEventType.RefreshHP, RefreshHp);
    }
    private void OnDisable()
    {
        GlobalEvent.RemoveEvent(UIEventType.RefreshHP, RefreshHp);
        // Registration must stay paired with OnEnable. The persistent object would otherwise
        // receive events twice after being re-enabled.
        GlobalEvent.RemoveEvent(UIEventType.RefreshWeapon);
    }


    private void OnComplete(TrackEntry trackEntry)
    {
    }


    private void RefreshHp(params object[] args)
    {
        // IsAlive makes the death branch run once. Later HP refreshes are ignored until
        // PlayerRevive.
        if (!GameManager.Instance.PlayerData.IsAlive)
            return;
        if (GameManager.Instance.PlayerData.HP <= 0)
        {
            m_spineAnimationState.ClearTracks();
            normalObj.gameObject.SetActive(true);
            backObj.gameObject.SetActive(false);
            m_BackspineAnimationState.SetEmptyAnimation(0, 0);
            m_spineAnimationState.SetAnimation(0, "PLAYER_Died1", false);
            //检查本局战斗
            SoundTableGenerate temp = DataGenerateManager<SoundTableGenerate>.GetData("Sou20402");
            AudioPlayManager.PlaySFX2D(temp.m_Resource);
            playerData.IsAlive = false;
            PlayerStatus = PlayerStatusType.Die;
            GameManager.Instance.PlayerData.IsOpenLight = false;
            // Dying during a fight ends it as a loss and empties energy before the fight window
            // opens.
            if (GameManager.Instance.FightData.isStartFight)
            {
                GameManager.Instance.FightData.isOver = true;
                GameManager.Instance.FightData.isWin = false;
                GameManager.Instance.PlayerData.EnergyValue = 0;
                UIManager.OpenUIWindow<FightWindow>();
            }
        }
    }


    public void SetPos()
    {
        GameManager.Instance.PlayerData.MapPos = transform.position;
    }

    /// <summary>
    /// The part after '_' in goodsId is dropped to get the table key. m_ResourcePath names a code
    /// for which body parts take the armour's own sprites. Codes not listed leave all parts as they
    /// were.
    /// </summary>
    private void RefreshWeapon(object[] args = null)
    {
        if (playerData.CurEquipItem.goodsId != null)
        {
            var equipTable = DataGenerateManager<EquipTableGenerate>.GetData(playerData.CurEquipItem.goodsId.Split('_')[0]);
            if (equipTable.m_ResourcePath == "1")
            {
                ChangeUpArm(true);
                ChangeArm(true);
                ChangeHead(false);
                ChangeFoot(false);
                ChangeHand(false);
                ChangeEnclosure(false);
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
                ChangeEnclosure(false);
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
                ChangeEnclosure(true);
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
                ChangeEnclosure(false);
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
                ChangeEnclosure(false);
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
                ChangeEnclosure(false);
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
                ChangeEnclosure(false);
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
                ChangeEnclosure(false);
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
                ChangeEnclosure(false);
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
                ChangeEnclosure(true);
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
                ChangeEnclosure(false);
                ChangeLeg(true);
                ChangeMain(true);
            }
        }
        else
        {
            // With no armour, every part goes back to its plain sprite.
            ChangeMain(false);
            ChangeUpArm(false);
            ChangeArm(false);
            ChangeHead(false);
            ChangeFoot(false);
            ChangeHand(false);
            ChangeEnclosure(false);
            ChangeLeg(false);
        }
        ChangeColdWeapon();
    }

    public void ChangeColdWeapon()
    {
        EquipTableGenerate weaponTable = null;
        EquipTableGenerate equipTable = null;
        if (playerData.CurWeaponItem.goodsId != null)
        {
            weaponTable = DataGenerateManager<EquipTableGenerate>.GetData(playerData.CurWeaponItem.goodsId.Split('_')[0]);
        }
        else
        {
            weaponTable = null;
        }
        if (playerData.CurEquipItem.goodsId != null)
        {
            equipTable = DataGenerateManager<EquipTableGenerate>.GetData(playerData.CurEquipItem.goodsId.Split('_')[0]);
        }
        else
        {
            equipTable = null;
        }
        // No weapon and no armour shows the bare hand. Armour without a weapon shows the armoured
        // hand. With any weapon, type 11 goes in the cold-weapon hand and other types in the
        // hot-weapon hand.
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
        // The weapon kind may have changed, so the current animation is swapped for the matching
        // variant.
        ChangeAnim();
    }
    //改变装备手动作
    private void ChangeEquipHand(bool isChange, EquipTableGenerate weaponTable, EquipTableGenerate equipTable)
    {
        string spineSlotString = "shou 2a-1";
        var spineSlot = SkeletonAnimation.skeleton.FindSlot(spineSlotString);
        if (spineSlot == null)
        {
            Debug.Log("未找到Slot");
            return;
        }
        else
        {
            Debug.Log("找到Slot");
        }
        int slotIndex = spineSlot.Data.Index;
        Attachment originalAttachment = spineSlot.Attachment;
        Sprite realSprite = null;
        if (isChange)
        {
            if (weaponTable == null && equipTable != null)
            {
                // These three armours use the plain hand sprite instead of an armour-specific one.
                if (equipTable.m_key == "Amg302014" || equipTable.m_key == "Amg302022" || equipTable.m_key == "Amg302009")
                {
                    realSprite = ResourceManager.Load<Sprite>($"shou 2a-1");
                }
                else
                {
                    realSprite = ResourceManager.Load<Sprite>($"{equipTable.m_key}shou 2a-1");
                }
            }
        }
        else
        {
            if (weaponTable == null)
            {
                realSprite = ResourceManager.Load<Sprite>($"shou 2a-1");
            }
            else
            {
                realSprite = ResourceManager.Load<Sprite>($"Share_BG1");
            }
        }
        // The sprite is wrapped as a clone of the slot's current attachment, using the first atlas
        // material. It is stored in the skin under the original attachment name, so animations
        // that switch to that name show the new sprite. SetAttachment then shows it on the slot
        // right away.
        Attachment attachment = originalAttachment.GetRemappedClone(realSprite, SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial);
        SkeletonAnimation.skeleton.Skin.SetAttachment(slotIndex, originalAttachment.Name, attachment);
        SkeletonAnimation.skeleton.SetAttachment(spineSlotString, originalAttachment.Name);
    }

    private void ChangeAnim()
    {
        // Weapon type 11 uses the plain walk and attack set. Any other weapon uses the _q1 walk,
        // Combat Idle and Shoot animations.
        if (GameManager.Instance.PlayerData.CurWeaponItem.goodsId != null)
        {
            string goodsId = GameManager.Instance.PlayerData.CurWeaponItem.goodsId.Split('_')[0];
            var tableData = DataGenerateManager<EquipTableGenerate>.GetData(goodsId);
            if (tableData.m_EquipType == (int)EquipType.ColdWeapon)
            {
                // Dropping the last character matches PLAYER_Idle1 to PLAYER_Idle5 with one
                // comparison. This assumes the current animation name has at least one character.
                if (SkeletonAnimation.AnimationName.Substring(0, SkeletonAnimation.AnimationName.Length - 1) == "PLAYER_Idle" || SkeletonAnimation.AnimationName == "PLAYER_Combat Idle")
                {
                    // Random.Range with int bounds excludes the upper bound, so this picks
                    // PLAYER_Idle1 to PLAYER_Idle5.
                    m_spineAnimationState.SetAnimation(0, $"PLAYER_Idle{UnityEngine.Random.Range(1, 6)}", true);
                }
                else if (SkeletonAnimation.AnimationName == "PLAYER_Walk_f12" || m_BackskeletonAnimation.AnimationName == "PLAYER_Back_Walk" || SkeletonAnimation.AnimationName == "PLAYER_Walk_q1")
                {
                    if (normalObj.activeSelf)
                    {
                        m_spineAnimationState.SetAnimation(0, "PLAYER_Walk_f12", true);
                    }
                    else
                    {
                        m_BackspineAnimationState.SetAnimation(0, "PLAYER_Back_Walk", true);
                    }
                }
                else if (SkeletonAnimation.AnimationName == "PLAYER_Attack" || SkeletonAnimation.AnimationName == "PLAYER_Shoot" || m_BackskeletonAnimation.AnimationName == "PLAYER_Back_Attack" || m_BackskeletonAnimation.AnimationName == "PLAYER_Back_Shoot")
                {
                    StopCoroutine("AutoFight");
                    navMeshAgent.isStopped = false;
                    PlayerAttack();
                    if (normalObj.activeSelf)
                    {
                        m_spineAnimationState.SetAnimation(0, $"PLAYER_Attack", true);
                    }
                    else
                    {
                        m_BackspineAnimationState.SetAnimation(0, $"PLAYER_Back_Attack", true);
                    }
                }
                else
                {
                    Debug.Log(SkeletonAnimation.AnimationName);
                };
            }
            else
            {
                if (SkeletonAnimation.AnimationName.Substring(0, SkeletonAnimation.AnimationName.Length - 1) == "PLAYER_Idle" || SkeletonAnimation.AnimationName == "PLAYER_Combat Idle")
                {
                    m_spineAnimationState.SetAnimation(0, "PLAYER_Combat Idle", true);
                }
                else if (SkeletonAnimation.AnimationName == "PLAYER_Walk_f12" || m_BackskeletonAnimation.AnimationName == "PLAYER_Back_Walk" || SkeletonAnimation.AnimationName == "PLAYER_Walk_q1")
                {
                    if (normalObj.activeSelf)
                    {
                        m_spineAnimationState.SetAnimation(0, "PLAYER_Walk_q1", true);
                    }
                    else
                    {
                        m_BackspineAnimationState.SetAnimation(0, "PLAYER_Back_Walk", true);
                    }
                }
                else if (SkeletonAnimation.AnimationName == "PLAYER_Attack" || SkeletonAnimation.AnimationName == "PLAYER_Shoot" || m_BackskeletonAnimation.AnimationName == "PLAYER_Back_Attack" || m_BackskeletonAnimation.AnimationName == "PLAYER_Back_Shoot")
                {
                    if (normalObj.activeSelf)
                    {
                        m_spineAnimationState.SetAnimation(0, "PLAYER_Shoot", true);
                    }
                    else
                    {
                        m_BackspineAnimationState.SetAnimation(0, "PLAYER_Back_Shoot", true);
                    }
                }
            }
        }
        else
        {
            if (SkeletonAnimation.AnimationName.Substring(0, SkeletonAnimation.AnimationName.Length - 1) == "PLAYER_Idle" || SkeletonAnimation.AnimationName == "PLAYER_Combat Idle")
            {
                m_spineAnimationState.SetAnimation(0, $"PLAYER_Idle{UnityEngine.Random.Range(1, 6)}", true);
            }
            else if (SkeletonAnimation.AnimationName == "PLAYER_Walk_f12" || m_BackskeletonAnimation.AnimationName == "PLAYER_Back_Walk" || SkeletonAnimation.AnimationName == "PLAYER_Walk_q1")
            {
                if (normalObj.activeSelf)
                {
                    m_spineAnimationState.SetAnimation(0, "PLAYER_Walk_f12", true);
                }
                else
                {
                    m_BackspineAnimationState.SetAnimation(0, "PLAYER_Back_Walk", true);
                }
            }
            else if (SkeletonAnimation.AnimationName == "PLAYER_Attack" || SkeletonAnimation.AnimationName == "PLAYER_Shoot" || m_BackskeletonAnimation.AnimationName == "PLAYER_Back_Attack" || m_BackskeletonAnimation.AnimationName == "PLAYER_Back_Shoot")
            {
                StopCoroutine("AutoFight");
                navMeshAgent.isStopped = false;
                PlayerAttack();
                if (normalObj.activeSelf)
                {
                    m_spineAnimationState.SetAnimation(0, "PLAYER_Attack", true);
                }
                else
                {
                    m_BackspineAnimationState.SetAnimation(0, "PLAYER_Back_Attack", true);
                }
            }
        }
    }

    //改变冷兵器
    private void ChangeCoolHand(bool isChange, EquipTableGenerate weaponTable, EquipTableGenerate equipTable)
    {
        string spineSlotString = "shou 2a-2";
        var spineSlot = SkeletonAnimation.skeleton.FindSlot(spineSlotString);
        if (spineSlot == null)
        {
            Debug.Log("未找到Slot");
            return;
        }
        else
        {
            Debug.Log("找到Slot");
        }
        int slotIndex = spineSlot.Data.Index;
        Attachment originalAttachment = spineSlot.Attachment;
        Sprite realSprite = null;
        if (isChange)
        {
            // With these armour codes, or no armour, the weapon's own sprite is shown. Otherwise
            // the sprite comes from the armour id, with suffix " 2" for Amg301001 and " 1" for
            // every other weapon.
            if (equipTable == null || equipTable.m_ResourcePath == "9" || equipTable.m_ResourcePath == "22" || equipTable.m_ResourcePath == "14" || equipTable.m_ResourcePath == "4" || equipTable.m_ResourcePath == "5")
            {
                realSprite = ResourceManager.Load<Sprite>(weaponTable.m_ResourcePath);
            }
            else
            {
                if (weaponTable.m_key == "Amg301001")
                {
                    realSprite = ResourceManager.Load<Sprite>($"{playerData.CurEquipItem.goodsId.Split('_')[0]} 2");
                }
                else
                {
                    realSprite = ResourceManager.Load<Sprite>($"{playerData.CurEquipItem.goodsId.Split('_')[0]} 1");
                }
            }

        }
        else
        {
            realSprite = ResourceManager.Load<Sprite>($"Share_BG1");
        }
        Attachment attachment = originalAttachment.GetRemappedClone(realSprite, SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial);
        SkeletonAnimation.skeleton.Skin.SetAttachment(slotIndex, originalAttachment.Name, attachment);
        SkeletonAnimation.skeleton.SetAttachment(spineSlotString, originalAttachment.Name);
    }
    //改变热兵器
    public void ChangeHeatHand(bool isChange, EquipTableGenerate weaponTable = null, EquipTableGenerate equipTable = null)
    {
        string spineSlotString = "shou 1-1";
        var spineSlot = SkeletonAnimation.skeleton.FindSlot(spineSlotString);
        if (spineSlot == null)
        {
            Debug.Log("未找到Slot");
            return;
        }
        else
        {
            Debug.Log("找到Slot");
        }
        int slotIndex = spineSlot.Data.Index;
        Attachment originalAttachment = spineSlot.Attachment;
        Sprite realSprite = null;
        if (isChange)
        {
            realSprite = ResourceManager.Load<Sprite>(weaponTable.m_ResourcePath);
        }
        else
        {
            realSprite = ResourceManager.Load<Sprite>($"Share_BG1");
        }
        Attachment attachment = originalAttachment.GetRemappedClone(realSprite, SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial);
        SkeletonAnimation.skeleton.Skin.SetAttachment(slotIndex, originalAttachment.Name, attachment);
        SkeletonAnimation.skeleton.SetAttachment(spineSlotString, originalAttachment.Name);
    }

    //脊柱
    private void ChangeMain(bool isChange)
    {
        string spineSlotString = "qugan";
        var spineSlot = SkeletonAnimation.skeleton.FindSlot(spineSlotString);
        if (spineSlot == null)
        {
            Debug.Log("未找到Slot");
        }
        else
        {
            Debug.Log("找到Slot");
            int slotIndex = spineSlot.Data.Index;
            Attachment originalAttachment = spineSlot.Attachment;
            Sprite realSprite;
            if (isChange)
            {
                // Sprite names are the armour key followed by the slot name. The back skeleton
                // uses a "back" prefix before the slot name.
                realSprite = ResourceManager.Load<Sprite>($"{playerData.CurEquipItem.goodsId.Split('_')[0]}qugan");
            }
            else
            {
                realSprite = ResourceManager.Load<Sprite>($"qugan");
            }
            Attachment attachment = originalAttachment.GetRemappedClone(realSprite, SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial);
            SkeletonAnimation.skeleton.Skin.SetAttachment(slotIndex, originalAttachment.Name, attachment);
            SkeletonAnimation.skeleton.SetAttachment(spineSlotString, originalAttachment.Name);
        }

        string backSpineSlotString = "qugan";
        var backSpineSlot = m_BackskeletonAnimation.skeleton.FindSlot(backSpineSlotString);
        if (backSpineSlot == null)
        {
            Debug.Log("未找到Slot");
            return;
        }
        else
        {
            Debug.Log("找到Slot");
        }
        int backSlotIndex = backSpineSlot.Data.Index;
        Attachment backOriginalAttachment = backSpineSlot.Attachment;
        Sprite realBackSprite;
        if (isChange)
        {
            realBackSprite = ResourceManager.Load<Sprite>($"{playerData.CurEquipItem.goodsId.Split('_')[0].Split('_')[0]}backqugan");
        }
        else
        {
            realBackSprite = ResourceManager.Load<Sprite>($"backqugan");
        }
        Attachment backAttachment = backOriginalAttachment.GetRemappedClone(realBackSprite, m_BackskeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial);
        m_BackskeletonAnimation.skeleton.Skin.SetAttachment(backSlotIndex, backOriginalAttachment.Name, backAttachment);
        m_BackskeletonAnimation.skeleton.SetAttachment(backSpineSlotString, backOriginalAttachment.Name);
    }

    //改变屁股掩身部位
    private void ChangeEnclosure(bool isChange)
    {
        string backSpineSlotString = "fujian 2";
        var backSpineSlot = m_BackskeletonAnimation.skeleton.FindSlot(backSpineSlotString);
        if (backSpineSlot == null)
        {
            Debug.Log("未找到Slot");
            return;
        }
        else
        {
            Debug.Log("找到Slot");
        }
        int backSlotIndex = backSpineSlot.Data.Index;
        Attachment backOriginalAttachment = backSpineSlot.Attachment;
        Sprite realBackSprite = null;
        if (isChange)
        {
            if (playerData.CurEquipItem.goodsId != null)
            {
                if (playerData.CurEquipItem.goodsId.Split('_')[0] == "Amg302019")
                {
                    realBackSprite = ResourceManager.Load<Sprite>($"{playerData.CurEquipItem.goodsId.Split('_')[0]}fujian 2");
                }
                else
                {
                    realBackSprite = ResourceManager.Load<Sprite>($"fujian 2");
                }

            }
            else
            {
                realBackSprite = ResourceManager.Load<Sprite>($"fujian 2");
            }
        }
        else
        {
            realBackSprite = ResourceManager.Load<Sprite>($"fujian 2");
        }
        Attachment backAttachment = backOriginalAttachment.GetRemappedClone(realBackSprite, m_BackskeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial);
        m_BackskeletonAnimation.skeleton.Skin.SetAttachment(backSlotIndex, backOriginalAttachment.Name, backAttachment);
        m_BackskeletonAnimation.skeleton.SetAttachment(backSpineSlotString, backOriginalAttachment.Name);
    }
    //改变手的样式
    private void ChangeHand(bool isChange)
    {
    }

    //改变上臂样式
    private void ChangeUpArm(bool isChange)
    {
        //正脸
        string spineSlotString1 = "shou 1a-1";
        var spineSlot = SkeletonAnimation.skeleton.FindSlot(spineSlotString1);
        if (spineSlot == null)
        {
            Debug.Log("未找到Slot");
        }
        else
        {
            Debug.Log("找到Slot");
            int slotIndex = spineSlot.Data.Index;
            Attachment originalAttachment = spineSlot.Attachment;
            Sprite realSprite;
            if (isChange)
            {
                realSprite = ResourceManager.Load<Sprite>($"{playerData.CurEquipItem.goodsId.Split('_')[0]}shou 1a-1");
            }
            else
            {
                realSprite = ResourceManager.Load<Sprite>($"shou 1a-1");
            }
            Attachment attachment = originalAttachment.GetRemappedClone(realSprite, SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial);
            SkeletonAnimation.skeleton.Skin.SetAttachment(slotIndex, originalAttachment.Name, attachment);
            SkeletonAnimation.skeleton.SetAttachment(spineSlotString1, originalAttachment.Name);
        }

        //正脸shou 1-2改变
        string spineSlotString = "shoubi 1-2";
        spineSlot = SkeletonAnimation.skeleton.FindSlot(spineSlotString);
        if (spineSlot == null)
        {
            Debug.Log("未找到Slot");
        }
        else
        {
            Debug.Log("找到Slot");
            int slotIndex = spineSlot.Data.Index;
            Attachment originalAttachment = spineSlot.Attachment;
            Sprite realSprite;
            if (isChange)
            {
                realSprite = ResourceManager.Load<Sprite>($"{playerData.CurEquipItem.goodsId.Split('_')[0]}shoubi 1-2");
            }
            else
            {
                realSprite = ResourceManager.Load<Sprite>($"shoubi 1-2");
            }
            Attachment attachment = originalAttachment.GetRemappedClone(realSprite, SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial);
            SkeletonAnimation.skeleton.Skin.SetAttachment(slotIndex, originalAttachment.Name, attachment);
            SkeletonAnimation.skeleton.SetAttachment(spineSlotString, originalAttachment.Name);
        }

        //正脸shoay 2-2改变
        string spineSlotString31 = "shoubi 2-2";
        var spineSlot31 = SkeletonAnimation.skeleton.FindSlot(spineSlotString31);
        if (spineSlot31 == null)
        {
            Debug.Log("未找到Slot");
        }
        else
        {
            Debug.Log("找到Slot");
            int slotIndex31 = spineSlot31.Data.Index;
            Attachment originalAttachment31 = spineSlot31.Attachment;
            // Some slots may have no attachment in the current pose. Those are skipped, because
            // there is nothing to clone.
            if (originalAttachment31 != null)
            {
                Sprite realSprite31;
                if (isChange)
                {
                    realSprite31 = ResourceManager.Load<Sprite>($"{playerData.CurEquipItem.goodsId.Split('_')[0]}shoubi 2-2");
                }
                else
                {
                    realSprite31 = ResourceManager.Load<Sprite>($"shoubi 2-2");
                }
                Attachment attachment31 = originalAttachment31.GetRemappedClone(realSprite31, SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial);
                SkeletonAnimation.skeleton.Skin.SetAttachment(slotIndex31, originalAttachment31.Name, attachment31);
                SkeletonAnimation.skeleton.SetAttachment(spineSlotString31, originalAttachment31.Name);
            }
        }


        //背面shoubi1-1改变
        string spineSlotString8 = "shoubi 1";
        var spineSlot8 = m_BackskeletonAnimation.skeleton.FindSlot(spineSlotString8);
        if (spineSlot8 == null)
        {
            Debug.Log("未找到Slot");
        }
        else
        {
            Debug.Log("找到Slot");
            int slotIndex8 = spineSlot8.Data.Index;
            Attachment originalAttachment8 = spineSlot8.Attachment;
            Sprite realSprite8;
            if (isChange)
            {
                realSprite8 = ResourceManager.Load<Sprite>($"{playerData.CurEquipItem.goodsId.Split('_')[0]}shoubi 1");
            }
            else
            {
                realSprite8 = ResourceManager.Load<Sprite>($"shoubi 1");
            }
            Attachment attachment8 = originalAttachment8.GetRemappedClone(realSprite8, m_BackskeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial);
            m_BackskeletonAnimation.skeleton.Skin.SetAttachment(slotIndex8, originalAttachment8.Name, attachment8);
            m_BackskeletonAnimation.skeleton.SetAttachment(spineSlotString8, originalAttachment8.Name);
        }

        //背面shoubi1-2改变
        string spineSlotString9 = "shoubi 2";
        var spineSlot9 = m_BackskeletonAnimation.skeleton.FindSlot(spineSlotString9);
        if (spineSlot9 == null)
        {
            Debug.Log("未找到Slot");
        }
        else
        {
            Debug.Log("找到Slot");
            int slotIndex9 = spineSlot9.Data.Index;
            Attachment originalAttachment9 = spineSlot9.Attachment;
            Sprite realSprite9;
            if (isChange)
            {
                realSprite9 = ResourceManager.Load<Sprite>($"{playerData.CurEquipItem.goodsId.Split('_')[0]}shoubi 2");
            }
            else
            {
                realSprite9 = ResourceManager.Load<Sprite>($"shoubi 2");
            }
            Attachment attachment9 = originalAttachment9.GetRemappedClone(realSprite9, m_BackskeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial);
            m_BackskeletonAnimation.skeleton.Skin.SetAttachment(slotIndex9, originalAttachment9.Name, attachment9);
            m_BackskeletonAnimation.skeleton.SetAttachment(spineSlotString9, originalAttachment9.Name);
        }

        //背面shoubi4-1改变
        string spineSlotString10 = "shoubi 4-1";
        var spineSlot10 = m_BackskeletonAnimation.skeleton.FindSlot(spineSlotString10);
        if (spineSlot10 == null)
        {
            Debug.Log("未找到Slot");
        }
        else
        {
            Debug.Log("找到Slot");
            int slotIndex10 = spineSlot10.Data.Index;
            Attachment originalAttachment10 = spineSlot10.Attachment;
            Sprite realSprite10;
            if (isChange)
            {
                realSprite10 = ResourceManager.Load<Sprite>($"{playerData.CurEquipItem.goodsId.Split('_')[0]}shoubi 4-1");
            }
            else
            {
                realSprite10 = ResourceManager.Load<Sprite>($"shoubi 4-1");
            }
            Attachment attachment10 = originalAttachment10.GetRemappedClone(realSprite10, m_BackskeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial);
            m_BackskeletonAnimation.skeleton.Skin.SetAttachment(slotIndex10, originalAttachment10.Name, attachment10);
            m_BackskeletonAnimation.skeleton.SetAttachment(spineSlotString10, originalAttachment10.Name);
        }

        //背面shoubi3-2改变
        string spineSlotString11 = "shoubi 3-2";
        var spineSlot11 = m_BackskeletonAnimation.skeleton.FindSlot(spineSlotString11);
        if (spineSlot11 == null)
        {
            Debug.Log("未找到Slot");
            return;
        }
        else
        {
            Debug.Log("找到Slot");
        }
        int slotIndex11 = spineSlot11.Data.Index;
        Attachment originalAttachment11 = spineSlot11.Attachment;
        Sprite realSprite11;
        if (isChange)
        {
            realSprite11 = ResourceManager.Load<Sprite>($"{playerData.CurEquipItem.goodsId.Split('_')[0]}shoubi 3-2");
        }
        else
        {
            realSprite11 = ResourceManager.Load<Sprite>($"shoubi 3-2");
        }
        Attachment attachment11 = originalAttachment11.GetRemappedClone(realSprite11, m_BackskeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial);
        m_BackskeletonAnimation.skeleton.Skin.SetAttachment(slotIndex11, originalAttachment11.Name, attachment11);
        m_BackskeletonAnimation.skeleton.SetAttachment(spineSlotString11, originalAttachment11.Name);
    }

    //改变手臂
    private void ChangeArm(bool isChange)
    {
        //正脸shou 2-1改变
        string spineSlotString = "shoubi 2-1";
        var spineSlot = SkeletonAnimation.skeleton.FindSlot(spineSlotString);
        if (spineSlot == null)
        {
            Debug.Log("未找到Slot");
        }
        else
        {
            Debug.Log("找到Slot");
            int slotIndex = spineSlot.Data.Index;
            Attachment originalAttachment = spineSlot.Attachment;
            Sprite realSprite;
            if (isChange)
            {
                realSprite = ResourceManager.Load<Sprite>($"{playerData.CurEquipItem.goodsId.Split('_')[0]}shoubi 2-1");
            }
            else
            {
                realSprite = ResourceManager.Load<Sprite>($"shoubi 2-1");
            }
            Attachment attachment = originalAttachment.GetRemappedClone(realSprite, SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial);
            SkeletonAnimation.skeleton.Skin.SetAttachment(slotIndex, originalAttachment.Name, attachment);
            SkeletonAnimation.skeleton.SetAttachment(spineSlotString, originalAttachment.Name);
        }

        //正脸shoay 1-1改变
        string spineSlotString2 = "shoubi 1-1";
        var spineSlot2 = SkeletonAnimation.skeleton.FindSlot(spineSlotString2);
        if (spineSlot2 == null)
        {
            Debug.Log("未找到Slot");
        }
        else
        {
            Debug.Log("找到Slot");
            int slotIndex2 = spineSlot2.Data.Index;
            Attachment originalAttachment2 = spineSlot2.Attachment;
            if (originalAttachment2 != null)
            {
                Sprite realSprite2;
                if (isChange)
                {
                    realSprite2 = ResourceManager.Load<Sprite>($"{playerData.CurEquipItem.goodsId.Split('_')[0]}shoubi 1-1");
                }
                else
                {
                    realSprite2 = ResourceManager.Load<Sprite>($"shoubi 1-1");
                }
                Attachment attachment2 = originalAttachment2.GetRemappedClone(realSprite2, SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial);
                SkeletonAnimation.skeleton.Skin.SetAttachment(slotIndex2, originalAttachment2.Name, attachment2);
                SkeletonAnimation.skeleton.SetAttachment(spineSlotString2, originalAttachment2.Name);
            }
        }


        //背面shoubi4-2改变
        string spineSlotString5 = "shoubi 4-2";
        var spineSlot5 = m_BackskeletonAnimation.skeleton.FindSlot(spineSlotString5);
        if (spineSlot5 == null)
        {
            Debug.Log("未找到Slot");
        }
        else
        {
            Debug.Log("找到Slot");
            int slotIndex5 = spineSlot5.Data.Index;
            Attachment originalAttachment5 = spineSlot5.Attachment;
            Sprite realSprite5;
            if (isChange)
            {
                realSprite5 = ResourceManager.Load<Sprite>($"{playerData.CurEquipItem.goodsId.Split('_')[0]}shoubi 4-2");
            }
            else
            {
                realSprite5 = ResourceManager.Load<Sprite>($"shoubi 4-2");
            }
            Attachment attachment5 = originalAttachment5.GetRemappedClone(realSprite5, m_BackskeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial);
            m_BackskeletonAnimation.skeleton.Skin.SetAttachment(slotIndex5, originalAttachment5.Name, attachment5);
            m_BackskeletonAnimation.skeleton.SetAttachment(spineSlotString5, originalAttachment5.Name);
        }

        //背面shoubi3-1改变
        string spineSlotString6 = "shoubi 3-1";
        var spineSlot6 = m_BackskeletonAnimation.skeleton.FindSlot(spineSlotString6);
        if (spineSlot6 == null)
        {
            Debug.Log("未找到Slot");
            return;
        }
        else
        {
            Debug.Log("找到Slot");
        }
        int slotIndex6 = spineSlot6.Data.Index;
        Attachment originalAttachment6 = spineSlot6.Attachment;
        Sprite realSprite6;
        if (isChange)
        {
            realSprite6 = ResourceManager.Load<Sprite>($"{playerData.CurEquipItem.goodsId.Split('_')[0]}shoubi 3-1");
        }
        else
        {
            realSprite6 = ResourceManager.Load<Sprite>($"shoubi 3-1");
        }
        Attachment attachment6 = originalAttachment6.GetRemappedClone(realSprite6, m_BackskeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial);
        m_BackskeletonAnimation.skeleton.Skin.SetAttachment(slotIndex6, originalAttachment6.Name, attachment6);
        m_BackskeletonAnimation.skeleton.SetAttachment(spineSlotString6, originalAttachment6.Name);
    }

    //改变头部样式
    private void ChangeHead(bool isChange)
    {
        string spineSlotString = "tou";
        var spineSlot = SkeletonAnimation.skeleton.FindSlot(spineSlotString);
        if (spineSlot == null)
        {
            Debug.Log("未找到Slot");
        }
        else
        {
            Debug.Log("找到Slot");
            int slotIndex = spineSlot.Data.Index;
            Attachment originalAttachment = spineSlot.Attachment;
            Sprite realSprite;
            if (isChange)
            {
                realSprite = ResourceManager.Load<Sprite>($"{playerData.CurEquipItem.goodsId.Split('_')[0]}tou");
            }
            else
            {
                realSprite = ResourceManager.Load<Sprite>($"tou");
            }
            Attachment attachment = originalAttachment.GetRemappedClone(realSprite, SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial);
            SkeletonAnimation.skeleton.Skin.SetAttachment(slotIndex, originalAttachment.Name, attachment);
            SkeletonAnimation.skeleton.SetAttachment(spineSlotString, originalAttachment.Name);
        }

        string backSpineSlotString = "tou";
        var backSpineSlot = m_BackskeletonAnimation.skeleton.FindSlot(backSpineSlotString);
        if (backSpineSlot == null)
        {
            Debug.Log("未找到Slot");
        }
        else
        {
            Debug.Log("找到Slot");
            int backSlotIndex = backSpineSlot.Data.Index;
            Attachment backOriginalAttachment = backSpineSlot.Attachment;
            Sprite realBackSprite;
            if (isChange)
            {
                realBackSprite = ResourceManager.Load<Sprite>($"{playerData.CurEquipItem.goodsId.Split('_')[0]}backtou");
            }
            else
            {
                realBackSprite = ResourceManager.Load<Sprite>($"backtou");
            }
            Attachment backAttachment = backOriginalAttachment.GetRemappedClone(realBackSprite, m_BackskeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial);
            m_BackskeletonAnimation.skeleton.Skin.SetAttachment(backSlotIndex, backOriginalAttachment.Name, backAttachment);
            m_BackskeletonAnimation.skeleton.SetAttachment(backSpineSlotString, backOriginalAttachment.Name);
        }

        //背面toufa1
        string spineSlotString2 = "toufa 1";
        var spineSlot2 = m_BackskeletonAnimation.skeleton.FindSlot(spineSlotString2);
        if (spineSlot2 == null)
        {
            Debug.Log("未找到Slot");
        }
        else
        {
            Debug.Log("找到Slot");
            int slotIndex2 = spineSlot2.Data.Index;
            Attachment originalAttachment2 = spineSlot2.Attachment;
            Sprite realSprite2;
            if (isChange)
            {
                // While armour that covers the head is worn, the back-view hair slots get the
                // Share_BG1 sprite instead of hair.
                realSprite2 = ResourceManager.Load<Sprite>($"Share_BG1");
            }
            else
            {
                realSprite2 = ResourceManager.Load<Sprite>($"toufa 1");
            }
            Attachment attachment2 = originalAttachment2.GetRemappedClone(realSprite2, m_BackskeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial);
            m_BackskeletonAnimation.skeleton.Skin.SetAttachment(slotIndex2, originalAttachment2.Name, attachment2);
            m_BackskeletonAnimation.skeleton.SetAttachment(spineSlotString2, originalAttachment2.Name);
        }
        //背面toufa2
        string spineSlotString3 = "toufa 2";
        var spineSlot3 = m_BackskeletonAnimation.skeleton.FindSlot(spineSlotString3);
        if (spineSlot3 == null)
        {
            Debug.Log("未找到Slot");
        }
        else
        {
            Debug.Log("找到Slot");
            int slotIndex3 = spineSlot3.Data.Index;
            Attachment originalAttachment3 = spineSlot3.Attachment;
            Sprite realSprite3;
            if (isChange)
            {
                realSprite3 = ResourceManager.Load<Sprite>($"Share_BG1");
            }
            else
            {
                realSprite3 = ResourceManager.Load<Sprite>($"toufa 2");
            }
            Attachment attachment3 = originalAttachment3.GetRemappedClone(realSprite3, m_BackskeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial);
            m_BackskeletonAnimation.skeleton.Skin.SetAttachment(slotIndex3, originalAttachment3.Name, attachment3);
            m_BackskeletonAnimation.skeleton.SetAttachment(spineSlotString3, originalAttachment3.Name);
        }
        //背面toufa3
        string spineSlotString7 = "toufa 3";
        var spineSlot7 = m_BackskeletonAnimation.skeleton.FindSlot(spineSlotString7);
        if (spineSlot7 == null)
        {
            Debug.Log("未找到Slot");
            return;
        }
        else
        {
            Debug.Log("找到Slot");
        }
        int slotIndex7 = spineSlot7.Data.Index;
        Attachment originalAttachment7 = spineSlot7.Attachment;
        Sprite realSprite7;
        if (isChange)
        {
            realSprite7 = ResourceManager.Load<Sprite>($"Share_BG1");
        }
        else
        {
            realSprite7 = ResourceManager.Load<Sprite>($"toufa 3");
        }
        Attachment attachment7 = originalAttachment7.GetRemappedClone(realSprite7, m_BackskeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial);
        m_BackskeletonAnimation.skeleton.Skin.SetAttachment(slotIndex7, originalAttachment7.Name, attachment7);
        m_BackskeletonAnimation.skeleton.SetAttachment(spineSlotString7, originalAttachment7.Name);
    }

    //改变腿部样式
    private void ChangeLeg(bool isChange)
    {
        string spineSlotString = "tui 1-1";
        var spineSlot = SkeletonAnimation.skeleton.FindSlot(spineSlotString);
        if (spineSlot == null)
        {
            Debug.Log("未找到Slot");
        }
        else
        {
            Debug.Log("找到Slot");
            int slotIndex = spineSlot.Data.Index;
            Attachment originalAttachment = spineSlot.Attachment;
            Sprite realSprite;
            if (isChange)
            {
                realSprite = ResourceManager.Load<Sprite>($"{playerData.CurEquipItem.goodsId.Split('_')[0]}tui 1-1");
            }
            else
            {
                realSprite = ResourceManager.Load<Sprite>($"tui 1-1");
            }
            Attachment attachment = originalAttachment.GetRemappedClone(realSprite, SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial);
            SkeletonAnimation.skeleton.Skin.SetAttachment(slotIndex, originalAttachment.Name, attachment);
            SkeletonAnimation.skeleton.SetAttachment(spineSlotString, originalAttachment.Name);
        }

        string spineSlotString2 = "tui 2-1";
        var spineSlot2 = SkeletonAnimation.skeleton.FindSlot(spineSlotString2);
        if (spineSlot2 == null)
        {
            Debug.Log("未找到Slot");
        }
        else
        {
            Debug.Log("找到Slot");
            int slotIndex2 = spineSlot2.Data.Index;
            Attachment originalAttachment2 = spineSlot2.Attachment;
            Sprite realSprite2;
            if (isChange)
            {
                realSprite2 = ResourceManager.Load<Sprite>($"{playerData.CurEquipItem.goodsId.Split('_')[0]}tui 2-1");
            }
            else
            {
                realSprite2 = ResourceManager.Load<Sprite>($"tui 2-1");
            }
            Attachment attachment2 = originalAttachment2.GetRemappedClone(realSprite2, SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial);
            SkeletonAnimation.skeleton.Skin.SetAttachment(slotIndex2, originalAttachment2.Name, attachment2);
            SkeletonAnimation.skeleton.SetAttachment(spineSlotString2, originalAttachment2.Name);
        }

        string spinbackSlotString = "zu 1-2";
        var spinebackSlot = m_BackskeletonAnimation.skeleton.FindSlot(spinbackSlotString);
        if (spinebackSlot == null)
        {
            Debug.Log("未找到Slot");
        }
        else
        {
            Debug.Log("找到Slot");
            int backSlotIndex = spinebackSlot.Data.Index;
            Attachment originalBackAttachment = spinebackSlot.Attachment;
            Sprite realBackSprite;
            if (isChange)
            {
                realBackSprite = ResourceManager.Load<Sprite>($"{playerData.CurEquipItem.goodsId.Split('_')[0]}zu 1-2");
            }
            else
            {
                realBackSprite = ResourceManager.Load<Sprite>($"zu 1-2");
            }
            Attachment attachment3 = originalBackAttachment.GetRemappedClone(realBackSprite, m_BackskeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial);
            m_BackskeletonAnimation.skeleton.Skin.SetAttachment(backSlotIndex, originalBackAttachment.Name, attachment3);
            m_BackskeletonAnimation.skeleton.SetAttachment(spinbackSlotString, originalBackAttachment.Name);
        }

        string spinbackSlotString2 = "zu 2-2";
        var spinebackSlot2 = m_BackskeletonAnimation.skeleton.FindSlot(spinbackSlotString2);
        if (spinebackSlot2 == null)
        {
            Debug.Log("未找到Slot");
            return;
        }
        else
        {
            Debug.Log("找到Slot");
        }
        int backSlotIndex2 = spinebackSlot2.Data.Index;
        Attachment originalBackAttachment2 = spinebackSlot2.Attachment;
        Sprite realBackSprite2;
        if (isChange)
        {
            realBackSprite2 = ResourceManager.Load<Sprite>($"{playerData.CurEquipItem.goodsId.Split('_')[0]}zu 2-2");
        }
        else
        {
            realBackSprite2 = ResourceManager.Load<Sprite>($"zu 2-2");
        }
        Attachment attachment4 = originalBackAttachment2.GetRemappedClone(realBackSprite2, m_BackskeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial);
        m_BackskeletonAnimation.skeleton.Skin.SetAttachment(backSlotIndex2, originalBackAttachment2.Name, attachment4);
        m_BackskeletonAnimation.skeleton.SetAttachment(spinbackSlotString2, originalBackAttachment2.Name);
    }

    //改变足部样式
    private void ChangeFoot(bool isChange)
    {
        string spineSlotString = "tui 1-2";
        var spineSlot = SkeletonAnimation.skeleton.FindSlot(spineSlotString);
        if (spineSlot == null)
        {
            Debug.Log("未找到Slot");
        }
        else
        {
            Debug.Log("找到Slot");
            int slotIndex = spineSlot.Data.Index;
            Attachment originalAttachment = spineSlot.Attachment;
            Sprite realSprite;
            if (isChange)
            {
                realSprite = ResourceManager.Load<Sprite>($"{playerData.CurEquipItem.goodsId.Split('_')[0]}tui 1-2");
            }
            else
            {
                realSprite = ResourceManager.Load<Sprite>($"tui 1-2");
            }
            Attachment attachment = originalAttachment.GetRemappedClone(realSprite, SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial);
            SkeletonAnimation.skeleton.Skin.SetAttachment(slotIndex, originalAttachment.Name, attachment);
            SkeletonAnimation.skeleton.SetAttachment(spineSlotString, originalAttachment.Name);
        }


        string spineSlotString2 = "tui 2-2";
        var spineSlot2 = SkeletonAnimation.skeleton.FindSlot(spineSlotString2);
        if (spineSlot2 == null)
        {
            Debug.Log("未找到Slot");
        }
        else
        {
            Debug.Log("找到Slot");
            int slotIndex2 = spineSlot2.Data.Index;
            Attachment originalAttachment2 = spineSlot2.Attachment;
            Sprite realSprite2;
            if (isChange)
            {
                realSprite2 = ResourceManager.Load<Sprite>($"{playerData.CurEquipItem.goodsId.Split('_')[0]}tui 2-2");
            }
            else
            {
                realSprite2 = ResourceManager.Load<Sprite>($"tui 2-2");
            }
            Attachment attachment2 = originalAttachment2.GetRemappedClone(realSprite2, SkeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial);
            SkeletonAnimation.skeleton.Skin.SetAttachment(slotIndex2, originalAttachment2.Name, attachment2);
            SkeletonAnimation.skeleton.SetAttachment(spineSlotString2, originalAttachment2.Name);
        }

        string spinbackSlotString = "zu 1-1";
        var spinebackSlot = m_BackskeletonAnimation.skeleton.FindSlot(spinbackSlotString);
        if (spinebackSlot == null)
        {
            Debug.Log("未找到Slot");
        }
        else
        {
            Debug.Log("找到Slot");
            int backSlotIndex = spinebackSlot.Data.Index;
            Attachment originalBackAttachment = spinebackSlot.Attachment;
            Sprite realBackSprite;
            if (isChange)
            {
                realBackSprite = ResourceManager.Load<Sprite>($"{playerData.CurEquipItem.goodsId.Split('_')[0]}zu 1-1");
            }
            else
            {
                realBackSprite = ResourceManager.Load<Sprite>($"zu 1-1");
            }
            Attachment attachment3 = originalBackAttachment.GetRemappedClone(realBackSprite, m_BackskeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial);
            m_BackskeletonAnimation.skeleton.Skin.SetAttachment(backSlotIndex, originalBackAttachment.Name, attachment3);
            m_BackskeletonAnimation.skeleton.SetAttachment(spinbackSlotString, originalBackAttachment.Name);
        }

        string spinbackSlotString2 = "zu 2-1";
        var spinebackSlot2 = m_BackskeletonAnimation.skeleton.FindSlot(spinbackSlotString2);
        if (spinebackSlot2 == null)
        {
            Debug.Log("未找到Slot");
            return;
        }
        else
        {
            Debug.Log("找到Slot");
        }
        int backSlotIndex2 = spinebackSlot2.Data.Index;
        Attachment originalBackAttachment2 = spinebackSlot2.Attachment;
        Sprite realBackSprite2;
        if (isChange)
        {
            realBackSprite2 = ResourceManager.Load<Sprite>($"{playerData.CurEquipItem.goodsId.Split('_')[0]}zu 2-1");
        }
        else
        {
            realBackSprite2 = ResourceManager.Load<Sprite>($"zu 2-1");
        }
        Attachment attachment4 = originalBackAttachment2.GetRemappedClone(realBackSprite2, m_BackskeletonAnimation.SkeletonDataAsset.atlasAssets[0].PrimaryMaterial);
        m_BackskeletonAnimation.skeleton.Skin.SetAttachment(backSlotIndex2, originalBackAttachment2.Name, attachment4);
        m_BackskeletonAnimation.skeleton.SetAttachment(spinbackSlotString2, originalBackAttachment2.Name);
    }

    /// <summary>
    /// Plays the second death pose in the front view without marking the player dead.
    /// </summary>
    public void PlayerSyncope()
    {
        normalObj.gameObject.SetActive(true);
        backObj.gameObject.SetActive(false);
        m_BackspineAnimationState.SetEmptyAnimation(0, 0);
        m_spineAnimationState.SetAnimation(0, "PLAYER_Died2", false);
    }


    public void PlayerIdle()
    {
        PlayerStatus = PlayerStatusType.Idle;
        normalObj.gameObject.SetActive(true);
        backObj.gameObject.SetActive(false);
        if (GameManager.Instance.PlayerData.CurWeaponItem.goodsId != null)
        {
            string goodsId = GameManager.Instance.PlayerData.CurWeaponItem.goodsId.Split('_')[0];
            var tableData = DataGenerateManager<EquipTableGenerate>.GetData(goodsId);
            if (tableData.m_EquipType == (int)EquipType.ColdWeapon)
            {
                m_spineAnimationState.SetAnimation(0, $"PLAYER_Idle{UnityEngine.Random.Range(1, 6)}", true);
            }
            else
            {
                m_spineAnimationState.SetAnimation(0, "PLAYER_Combat Idle", true);
            }
        }
        else
        {
            // AddAnimation queues the idle behind the current animation instead of cutting it off.
            m_spineAnimationState.AddAnimation(0, $"PLAYER_Idle{UnityEngine.Random.Range(1, 6)}", true, 0);
        }
        // The back skeleton is cleared because idle always shows the front view.
        m_BackspineAnimationState.SetEmptyAnimation(0, 0);
        if (navMeshAgent.hasPath)
        {
            navMeshAgent.ResetPath();
        }
    }

    public void PlayerWalk()
    {
        IsNextFPS = false;
        PlayerStatus = PlayerStatusType.Walk;
        if (normalObj.activeSelf)
        {
            if (GameManager.Instance.PlayerData.CurWeaponItem.goodsId != null)
            {
                string goodsId = GameManager.Instance.PlayerData.CurWeaponItem.goodsId.Split('_')[0];
                var tableData = DataGenerateManager<EquipTableGenerate>.GetData(goodsId);
                if (tableData.m_EquipType == (int)EquipType.ColdWeapon)
                {
                    m_spineAnimationState.SetAnimation(0, "PLAYER_Walk_f12", true);
                }
                else
                {
                    m_spineAnimationState.SetAnimation(0, "PLAYER_Walk_q1", true);
                }
            }
            else
            {
                m_spineAnimationState.SetAnimation(0, "PLAYER_Walk_f12", true);
            }
        }
        else
        {
            m_BackspineAnimationState.SetAnimation(0, "PLAYER_Back_Walk", true);
        }
    }
    public void PlayerCollect()
    {
        if (!GameManager.Instance.PlayerData.IsAlive)
            return;
        IsNextFPS = false;
        IsZTTX = true;
        PlayerStatus = GetPlayerStatus();
        string tag = string.Empty;
        switch (PlayerStatus)
        {
            case PlayerStatusType.PinkUp:
                tag = "Item";
                PinkUpPos = transform.position;
                break;
            case PlayerStatusType.Collect:
                tag = "Collection";

                break;
            default:
                Debug.Log("没有物品");
                return;
        }
        if (RefreshObjByTag(tag, transform.position))
        {
            if (PlayerStatus == PlayerStatusType.Collect)
            {
                IsPickup = IsCanCollect();
                if (IsPickup)
                {
                    navMeshAgent.isStopped = false;
                    navMeshAgent.SetDestination(Target.transform.position);
                    TrunDir(Target.transform.position - transform.position);
                    if (normalObj.activeSelf)
                    {
                        if (GameManager.Instance.PlayerData.CurWeaponItem.goodsId != null)
                        {
                            string goodsId = GameManager.Instance.PlayerData.CurWeaponItem.goodsId.Split('_')[0];
                            var tableData = DataGenerateManager<EquipTableGenerate>.GetData(goodsId);
                            if (tableData.m_EquipType == (int)EquipType.ColdWeapon)
                            {
                                m_spineAnimationState.SetAnimation(0, "PLAYER_Walk_f12", true);
                            }
                            else
                            {
                                m_spineAnimationState.SetAnimation(0, "PLAYER_Walk_q1", true);
                            }
                        }
                        else
                        {
                            m_spineAnimationState.SetAnimation(0, "PLAYER_Walk_f12", true);
                        }
                    }
                    else
                    {
                        m_BackspineAnimationState.SetAnimation(0, "PLAYER_Back_Walk", true);
                    }
                }
            }
            else
            {
                IsPickup = true;
                navMeshAgent.isStopped = false;
                navMeshAgent.SetDestination(Target.transform.position);
                TrunDir(Target.transform.position - transform.position);
                if (normalObj.activeSelf)
                {
                    if (GameManager.Instance.PlayerData.CurWeaponItem.goodsId != null)
                    {
                        string goodsId = GameManager.Instance.PlayerData.CurWeaponItem.goodsId.Split('_')[0];
                        var tableData = DataGenerateManager<EquipTableGenerate>.GetData(goodsId);
                        if (tableData.m_EquipType == (int)EquipType.ColdWeapon)
                        {
                            m_spineAnimationState.SetAnimation(0, "PLAYER_Walk_f12", true);
                        }
                        else
                        {
                            m_spineAnimationState.SetAnimation(0, "PLAYER_Walk_q1", true);
                        }
                    }
                    else
                    {
                        m_spineAnimationState.SetAnimation(0, "PLAYER_Walk_f12", true);
                    }
                }
                else
                {
                    m_BackspineAnimationState.SetAnimation(0, "PLAYER_Back_Walk", true);
                }
            }
        }
    }

    public void PlayerAttack()
    {
        if (!GameManager.Instance.PlayerData.IsAlive)
            return;
        //环顾四周
        if (RefreshMonser())
        {
            navMeshAgent.isStopped = false;
            PlayerStatus = PlayerStatusType.Fight;
            if (normalObj.activeSelf)
            {
                if (GameManager.Instance.PlayerData.CurWeaponItem.goodsId != null)
                {
                    string goodsId = GameManager.Instance.PlayerData.CurWeaponItem.goodsId.Split('_')[0];
                    var tableData = DataGenerateManager<EquipTableGenerate>.GetData(goodsId);
                    if (tableData == null || tableData.m_EquipType == (int)EquipType.ColdWeapon)
                    {
                        m_spineAnimationState.SetAnimation(0, "PLAYER_Walk_f12", true);
                    }
                    else
                    {
                        m_spineAnimationState.SetAnimation(0, "PLAYER_Walk_q1", true);
                    }
                }
                else
                {
                    m_spineAnimationState.SetAnimation(0, "PLAYER_Walk_f12", true);
                }
            }
            else
            {
                m_BackspineAnimationState.SetAnimation(0, "PLAYER_Back_Walk", true);
            }
            IsAutoFight = false;
            IsZTTX = true;
            GlobalEvent.DispatchEvent(UIEventType.RefreshHP);
        }
        else
        {
            Debug.Log("该范围内没有攻击目标");
            return;
        }
    }

    public void PlayerRevive()
    {
        if (!GameManager.Instance.PlayerData.IsAlive)
        {
            navMeshAgent.enabled = false;
            // The agent is disabled while the transform is moved. An enabled NavMeshAgent would
            // keep the body on its own position.
            transform.position = new Vector3(-5, 0, 0);
            GameManager.Instance.PlayerData.IsAlive = true;
            PlayerIdle();
            navMeshAgent.enabled = true;
        }
    }

    /// <summary>
    /// Walks the player to the fixed point (0, 0, -4).
    /// </summary>
    public void MoveFeiChuan()
    {
        if (navMeshAgent.isStopped)
        {
            navMeshAgent.isStopped = false;
        }
        IsZTTX = true;
        if (PlayerStatus != PlayerStatusType.Walk)
        {
            PlayerWalk();
        }
        navMeshAgent.SetDestination(new Vector3(0, 0, -4));
    }

    private void Update()
    {
        //保证人物朝向
        transform.localEulerAngles = new Vector3(45, 0, 0);
        //跟踪镜头
        Camera.main.transform.parent.transform.position = new Vector3(transform.position.x, 0, transform.position.z);

        ///使用jostick进行
        if (PlayerPrefs.GetInt("Joystick") == 1)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // Taps on UI, while placing a building, or while dead do not move the player.
                if (CheckUiObject() || GameManager.Instance.IsPlace || !GameManager.Instance.PlayerData.IsAlive || GameManager.Instance.IsPlace)
                    return;
                ResetAutoNav();
                GlobalEvent.DispatchEvent(UIEventType.HideBuildScrollView);
                isBuild = false;
                // Each RaycastAll call casts a new ray from touch 0. Tapping a building, ship or
                // revive point consumes the tap.
                for (int i = 0; i < RaycastAll().Length; i++)
                {
                    //碰到其他东西
                    if (RaycastAll()[i].transform.CompareTag("Build") || RaycastAll()[i].transform.CompareTag("FeiChuan") || RaycastAll()[i].transform.CompareTag("FuHuo"))
                    {
                        isBuild = true;
                        break;
                    }
                }
                if (isBuild)
                    return;
                for (int i = 0; i < RaycastAll().Length; i++)
                {
                    //碰到了敌人
                    if (RaycastAll()[i].transform.CompareTag("Enemy"))
                    {
                        PlayerStatus = PlayerStatusType.Fight;
                        Target = RaycastAll()[i].collider.gameObject;
                        IsZTTX = true;
                        IsAutoFight = false;

                        navMeshAgent.isStopped = false;
                        TrunDir(Target.transform.position - transform.position);
                        if (normalObj.activeSelf)
                        {
                            if (GameManager.Instance.PlayerData.CurWeaponItem.goodsId != null)
                            {
                                string goodsId = GameManager.Instance.PlayerData.CurWeaponItem.goodsId.Split('_')[0];
                                var tableData = DataGenerateManager<EquipTableGenerate>.GetData(goodsId);
                                if (tableData.m_EquipType == (int)EquipType.ColdWeapon)
                                {
                                    m_spineAnimationState.SetAnimation(0, "PLAYER_Walk_f12", true);
                                }
                                else
                                {
                                    m_spineAnimationState.SetAnimation(0, "PLAYER_Walk_q1", true);
                                }
                            }
                            else
                            {
                                m_spineAnimationState.SetAnimation(0, "PLAYER_Walk_f12", true);
                            }
                        }
                        else
                        {
                            m_BackspineAnimationState.SetAnimation(0, "PLAYER_Back_Walk", true);
                        }
                    }
                    //碰到物品
                    else if (RaycastAll()[i].transform.CompareTag("Item"))
                    {
                        if (navMeshAgent.isStopped)
                        {
                            navMeshAgent.isStopped = false;
                        }
                        IsZTTX = true;
                        IsPickup = true;
                        ItemUUID = RaycastAll()[i].transform.GetComponent<ItemInfo>().UUID;
                        if (PlayerStatus != PlayerStatusType.Walk)
                        {
                            PlayerWalk();
                        }
                        navMeshAgent.SetDestination(RaycastAll()[i].transform.position);

                    }
                    //碰到收集物
                    //显示当前资源数量
                    else if (RaycastAll()[i].transform.CompareTag("Collection"))
                    {
                        if (navMeshAgent.isStopped)
                        {
                            navMeshAgent.isStopped = false;
                        }
                        IsZTTX = true;
                        Target = RaycastAll()[i].collider.gameObject;
                        IsPickup = IsCanCollect();
                        if (IsPickup)
                        {
                            TrunDir(Target.transform.position - transform.position);
                            ItemUUID = Convert.ToInt64(RaycastAll()[i].transform.GetComponent<CollectionItem>().Info.UUID);
                            if (PlayerStatus != PlayerStatusType.Walk)
                            {
                                PlayerWalk();
                            }
                            navMeshAgent.SetDestination(RaycastAll()[i].transform.position);
                        }
                    }
                }
            }
            if (GameManager.Instance.Joystick)
            {
                /** 如果使用Joystick控制玩家，设置参数*/
                if (GameManager.Instance.Joystick.isOnDrag == true)
                {
                    if (GameManager.Instance.IsPlace || !GameManager.Instance.PlayerData.IsAlive || GameManager.Instance.IsPlace)
                        return;
                    Vector2 temp = GameManager.Instance.Joystick.thumb.anchoredPosition.normalized;
                    Normalized.y = 0;
                    Normalized.x = temp.x;
                    Normalized.z = temp.y;
                    // The path is cleared and the agent stopped so that Move below, not the
                    // agent's steering, drives the player while the joystick is held.
                    navMeshAgent.ResetPath();
                    //清空路径数据
                    navMeshAgent.path.ClearCorners();
                    if (Normalized.x != 0 || Normalized.z != 0)
                    {
                        ResetAutoNav();
                        IsZTTX = false;
                        if (!navMeshAgent.isStopped)
                        {
                            navMeshAgent.isStopped = true;
                        }
                        if (PlayerStatus != PlayerStatusType.Walk)
                        {
                            PlayerWalk();
                        }
                        TrunDir(Normalized);
                        //朝向静止状态则停止移动
                        if (SkeletonAnimation.AnimationName == "PLAYER_Walk_f12" || m_BackskeletonAnimation.AnimationName == "PLAYER_Back_Walk" || SkeletonAnimation.AnimationName == "PLAYER_Walk_q1")
                        {
                            // Movement is applied only while a walk animation is playing, so the
                            // player does not slide during other animations.
                            navMeshAgent.Move(Normalized * navMeshAgent.speed * Time.deltaTime);
                        }
                    }
                    else
                    {
                        PlayerIdle();
                    }

                }
                else
                {
                    //检测遥杆静止与移动状态
                    if (!IsZTTX && PlayerStatus == PlayerStatusType.Walk)
                    {
                        PlayerIdle();
                    }
                }
            }
        }
        else
        {
            // Multi-touch gestures are left to other handlers.
            if (Input.touchCount > 1)
            {
                return;
            }
            if (Input.GetMouseButtonDown(0))
            {
                if (CheckUiObject() || GameManager.Instance.IsPlace || !GameManager.Instance.PlayerData.IsAlive)
                    return;
                ResetAutoNav();
                GlobalEvent.DispatchEvent(UIEventType.HideBuildScrollView);
                IsZTTX = true;
                isBuild = false;
                for (int i = 0; i < RaycastAll().Length; i++)
                {
                    //碰到其他东西
                    if (RaycastAll()[i].transform.CompareTag("Build"))
                    {
                        isBuild = true;
                        break;
                    }
                    //碰到了敌人
                    if (RaycastAll()[i].transform.CompareTag("Enemy"))
                    {
                        PlayerStatus = PlayerStatusType.Fight;
                        Target = RaycastAll()[i].collider.gameObject;
                        navMeshAgent.isStopped = false;
                        IsZTTX = true;
                        IsAutoFight = false;
                        TrunDir(Target.transform.position - transform.position);
                        if (normalObj.activeSelf)
                        {
                            if (GameManager.Instance.PlayerData.CurWeaponItem.goodsId != null)
                            {
                                string goodsId = GameManager.Instance.PlayerData.CurWeaponItem.goodsId.Split('_')[0];
                                var tableData = DataGenerateManager<EquipTableGenerate>.GetData(goodsId);
                                if (tableData.m_EquipType == (int)EquipType.ColdWeapon)
                                {
                                    m_spineAnimationState.SetAnimation(0, "PLAYER_Walk_f12", true);
                                }
                                else
                                {
                                    m_spineAnimationState.SetAnimation(0, "PLAYER_Walk_q1", true);
                                }
                            }
                            else
                            {
                                m_spineAnimationState.SetAnimation(0, "PLAYER_Walk_f12", true);
                            }
                        }
                        else
                        {
                            m_BackspineAnimationState.SetAnimation(0, "PLAYER_Back_Walk", true);
                        }
                    }
                    //碰到物品
                    else if (RaycastAll()[i].transform.CompareTag("Item"))
                    {
                        navMeshAgent.isStopped = false;
                        IsPickup = true;
                        ItemUUID = RaycastAll()[i].transform.GetComponent<ItemInfo>().UUID;
                        PlayerWalk();
                        navMeshAgent.SetDestination(RaycastAll()[i].transform.position);

                    }
                    //碰到收集物
                    //显示当前资源数量
                    else if (RaycastAll()[i].transform.CompareTag("Collection"))
                    {
                        Target = RaycastAll()[i].collider.gameObject;
                        IsPickup = IsCanCollect();
                        if (IsPickup)
                        {
                            TrunDir(Target.transform.position - transform.position);
                            ItemUUID = Convert.ToInt64(RaycastAll()[i].transform.GetComponent<CollectionItem>().Info.UUID);
                            navMeshAgent.isStopped = false;
                            PlayerWalk();
                            navMeshAgent.SetDestination(RaycastAll()[i].transform.position);
                        }
                    }
                }
                if (isBuild)
                {
                    return;
                }
            }
            else if (Input.GetMouseButton(0))
            {
                // A drag is ignored if its press started on UI or a building. Both flags were set
                // when the press began.
                if (isOnUI || isBuild || GameManager.Instance.IsPlace || !GameManager.Instance.PlayerData.IsAlive)
                    return;
                ResetAutoNav();

                for (int i = 0; i < RaycastAll().Length; i++)
                {
                    // Only hits on colliders tagged Touch serve as ground targets for dragging.
                    if (RaycastAll()[i].transform.tag == "Touch")
                    {
                        navMeshAgent.isStopped = false;
                        if (PlayerStatus != PlayerStatusType.Walk)
                        {
                            PlayerWalk();
                        }
                        navMeshAgent.SetDestination(RaycastAll()[i].point);
                    }
                }
            }
        }

        switch (PlayerStatus)
        {
            // While picking up, a consumed or missing target is replaced by the nearest item
            // around the spot where pickup began. The method returns early, so the IsZTTX idle
            // check never runs in this state.
            case PlayerStatusType.PinkUp:
                IsPickup = true;
                if (Target == null)
                {
                    if (RefreshObjByTag("Item", PinkUpPos))
                    {
                        navMeshAgent.SetDestination(Target.transform.position);
                        m_spineAnimationState.SetAnimation(0, "PLAYER_Walk_f12", true);
                        TrunDir(Target.transform.position - transform.position);
                    }
                }
                return;

            case PlayerStatusType.Collect:
                if (Target == null)
                {
                    PlayerIdle();
                }
                break;

            case PlayerStatusType.Fight:
                if (Target != null && Target.GetComponent<Actor>().currentState != MonsterState.Die)
                {
                    EquipTableGenerate weaponTable = null;
                    if (playerData.CurWeaponItem.goodsId != null)
                    {
                        weaponTable = DataGenerateManager<EquipTableGenerate>.GetData(playerData.CurWeaponItem.goodsId.Split('_')[0]);
                    }
                    if (weaponTable == null || weaponTable.m_EquipType == (int)EquipType.ColdWeapon)
                    {
                        navMeshAgent.SetDestination(Target.transform.position);
                        TrunDir(Target.transform.position - transform.position);
                        // Melee, or no weapon, closes in to under 1.5 units before attacking.
                        // Ranged weapons below start at 5.5 units without moving. IsAutoFight
                        // keeps the coroutine from starting twice.
                        if (Vector3.Distance(Target.transform.position, transform.position) < 1.5f && !IsAutoFight)
                        {
                            IsAutoFight = true;
                            navMeshAgent.isStopped = true;
                            StartCoroutine("AutoFight");
                        }
                    }
                    else
                    {
                        if (Vector3.Distance(Target.transform.position, transform.position) < 5.5f && !IsAutoFight)
                        {
                            IsAutoFight = true;
                            navMeshAgent.isStopped = true;
                            StartCoroutine("AutoFight");
                        }
                    }
                }
                break;
        }
        // IsNextFPS skips one frame after a move order, because desiredVelocity can still be zero
        // in the frame a destination is set and would otherwise drop the player to idle at once.
        if (IsZTTX)
        {
            if (!IsNextFPS)
            {
                IsNextFPS = true;
                return;
            }
            if (PlayerStatus != PlayerStatusType.Walk)
            {
                return;
            }
            TrunDir(navMeshAgent.desiredVelocity);
            // Only a walking player whose agent no longer wants to move is returned to idle.
            if (PlayerStatus != PlayerStatusType.Fight && navMeshAgent.desiredVelocity == Vector3.zero)
            {
                //彻底停止
                PlayerIdle();
            }
        }
    }

    private void ResetAutoNav()
    {
        if (Target != null)
        {
            if (Target.CompareTag("Enemy"))
            {
                // An enemy the player stops chasing gets NoFightTime 3 before the target is
                // dropped.
                Target.GetComponent<Actor>().NoFightTime = 3;
                StopCoroutine("AutoFight");
            }
            Target = null;
        }
    }
    public bool RefreshMonser()
    {
        //只进行距离计算
        lists.Clear();
        bool flag = false;
        Collider[] hits = Physics.OverlapSphere(transform.position, PlayerRange);
        for (int i = 0; i < hits.Length; i++)
        {
            if (hits[i].gameObject.CompareTag("Enemy") && hits[i].GetComponent<Actor>().currentState != MonsterState.Die)
            {
                lists.Add(hits[i].gameObject);
            }
        }
        if (lists.Count != 0)
        {
            flag = true;
            // Picks the nearest living enemy within PlayerRange. Ties keep the earlier collider.
            Target = lists[0].gameObject;
            float tempDis = Vector3.Distance(Target.transform.position, transform.position);
            for (int i = 0; i < lists.Count; i++)
            {
                if (tempDis > Vector3.Distance(lists[i].transform.position, transform.position))
                {
                    Target = lists[i].gameObject;
                    tempDis = Vector3.Distance(lists[i].transform.position, transform.position);
                }
            }
            TrunDir(Target.transform.position - transform.position);
        }
        return flag;
    }

    IEnumerator AutoFight()
    {
        // The 5-unit limit here is tighter than the 5.5-unit start range for ranged weapons, so a
        // target between 5 and 5.5 ends the loop at once and the player returns to idle.
        while (Target != null && Target.GetComponent<Actor>() != null && Target.GetComponent<Actor>().currentState != MonsterState.Die && PlayerStatus != PlayerStatusType.Die && Vector3.Distance(Target.transform.position, transform.position) < 5f)
        {
            if (GameManager.Instance.PlayerData.CurWeaponItem.goodsId != null)
            {
                string goodsId = GameManager.Instance.PlayerData.CurWeaponItem.goodsId.Split('_')[0];
                var tableData = DataGenerateManager<EquipTableGenerate>.GetData(goodsId);
                if (tableData.m_EquipType == (int)EquipType.ColdWeapon)
                {
                    if (normalObj.activeSelf)
                    {
                        m_spineAnimationState.SetAnimation(0, "PLAYER_Attack", true);
                    }
                    else
                    {
                        m_BackspineAnimationState.SetAnimation(0, "PLAYER_Back_Attack", true);
                    }
                    Shoot.gameObject.SetActive(false);
                }
                else
                {
                    if (normalObj.activeSelf)
                    {
                        m_spineAnimationState.SetAnimation(0, "PLAYER_Shoot", true);
                        Shoot.gameObject.SetActive(true);
                        Shoot.Play("Shoot");
                    }
                    else
                    {
                        m_BackspineAnimationState.SetAnimation(0, "PLAYER_Back_Shoot", true);
                        Shoot.gameObject.SetActive(false);
                    }
                }
                if (tableData.m_Sound != "0")
                {
                    AudioPlayManager.PlaySFX2D(tableData.m_Sound);
                }
            }
            else
            {
                if (normalObj.activeSelf)
                {
                    m_spineAnimationState.SetAnimation(0, "PLAYER_Attack", true);
                }
                else
                {
                    m_BackspineAnimationState.SetAnimation(0, "PLAYER_Back_Attack", true);
                }
                Shoot.gameObject.SetActive(false);
            }

            // Damage is ATK² / (ATK + monster defense), rounded up. With ATK 10 and defense 10
            // this gives 100 / 20 = 5, so higher defense lowers each hit without reaching zero.
            int fightDamage = Mathf.CeilToInt(playerData.ATK * playerData.ATK / (playerData.ATK + Target.GetComponent<Actor>().m_Defense));
            var monster = Target.GetComponent<Actor>();
            monster.TakeDamage(fightDamage);
            monster.isPlayerTarget = true;
            playerData.CurWeaponItem.time++;
            // The weapon loses durability once per persistenceTime hits, not on every hit. The
            // counter is reset to 0 below, so the == test fires again after the next full cycle.
            if (playerData.CurWeaponItem.time == playerData.CurWeaponItem.persistenceTime)
            {
                int num = int.Parse(DataGenerateManager<ConstTableGenerate>.GetData("Con0032").m_Note);
                Season season = playerData.CurrSeason;
                // In the rainy season the loss is multiplied by the Con0032 constant. A
                // persistenceReduce of 2 with a factor of 3 costs 6 instead of 2.
                if (season == Season.RainySeason)
                {
                    playerData.CurWeaponItem.persistence -= (int)(playerData.CurWeaponItem.persistenceReduce * num);
                }
                else
                {
                    playerData.CurWeaponItem.persistence -= (int)(playerData.CurWeaponItem.persistenceReduce);
                }
                GameManager.Instance.BackpackData.UpdateValue(playerData.CurWeaponItem);
                playerData.CurWeaponItem.time = 0;
                GlobalEvent.DispatchEvent(UIEventType.RefreshATK);
                if (playerData.CurWeaponItem.persistence <= 0)
                {
                    // The id is cached because the backpack calls below act on the item while
                    // CurWeaponItem is about to be replaced.
                    string cacheID = playerData.CurWeaponItem.goodsId;
                    GameManager.Instance.BackpackData.CancleItem(cacheID);
                    GameManager.Instance.BackpackData.RemoveItem(cacheID, 1);
                    RefreshWeapon();
                    playerData.CurWeaponItem = null;
                    // CurWeaponItem is set to an empty Item rather than left null, because every
                    // caller reads CurWeaponItem.goodsId and treats a null goodsId as "no weapon".
                    playerData.CurWeaponItem = new Item();
                    StopCoroutine("AutoFight");
                    navMeshAgent.isStopped = false;
                    // With the weapon gone, the loop restarts through PlayerAttack so the nearest
                    // monster is chosen again under the bare-handed rules.
                    PlayerAttack();
                }
            }

            // One hit every 0.5 s while the target stays alive, not dead and within 5 units.
            yield return new WaitForSeconds(0.5f);
        }
        // Runs once the loop ends for any reason, so the agent keeps no path that would drag the
        // player after a dead or distant target.
        StopCoroutine("AutoFight");
        //清空路径缓存
        navMeshAgent.ResetPath();
        //清空路径数据
        navMeshAgent.path.ClearCorners();
        // A dead player must keep the death pose, so idle is restored only while alive.
        if (PlayerStatus != PlayerStatusType.Die)
        {
            PlayerIdle();
        }
    }


    /// <summary>
    /// 获取目标玩家状态
    /// </summary>
    /// <returns></returns>
    private PlayerStatusType GetPlayerStatus()
    {
        var status = PlayerStatusType.Idle;
        // Items within 5 units take priority over collectables. Idle means neither was found.
        var hits = Physics.OverlapSphere(transform.position, 5);
        for (int i = 0; i < hits.Length; i++)
        {
            if (hits[i].gameObject.CompareTag("Item"))
            {
                status = PlayerStatusType.PinkUp;
                break;
            }
        }
        if (status != PlayerStatusType.PinkUp)
        {
            for (int i = 0; i < hits.Length; i++)
            {
                if (hits[i].gameObject.CompareTag("Collection"))
                {
                    status = PlayerStatusType.Collect;
                    break;
                }
            }
        }
        return status;
    }
    /// <summary>
    /// 范围内物体（暂采用距离计算）
    /// </summary>
    /// <param name="tag"></param>
    /// <returns></returns>
    public bool RefreshObjByTag(string tag, Vector3 pos)
    {
        //只进行距离计算
        Collider[] hits = Physics.OverlapSphere(pos, 5);
        bool flag = false;
        lists.Clear();
        if (hits.Length != 0)
        {
            for (int i = 0; i < hits.Length; i++)
            {
                if (hits[i].gameObject.CompareTag(tag))
                {
                    lists.Add(hits[i].gameObject);
                }
            }
        }
        if (lists.Count != 0)
        {
            // Both branches pick the nearest match to pos. The second also sets IsPickup.
            if (PlayerStatus == PlayerStatusType.PinkUp)
            {
                flag = true;
                Target = lists[0].gameObject;
                float tempDis = Vector3.Distance(Target.transform.position, pos);

                for (int i = 0; i < lists.Count; i++)
                {
                    if (tempDis > Vector3.Distance(lists[i].transform.position, pos))
                    {
                        tempDis = Vector3.Distance(lists[i].transform.position, pos);
                        Target = lists[i].gameObject;
                    }

                }
            }
            else
            {
                IsPickup = true;
                flag = true;
                Target = lists[0].gameObject;
                float tempDis = Vector3.Distance(Target.transform.position, pos);

                for (int i = 0; i < lists.Count; i++)
                {
                    if (tempDis > Vector3.Distance(lists[i].transform.position, pos))
                    {
                        tempDis = Vector3.Distance(lists[i].transform.position, pos);
                        Target = lists[i].gameObject;
                    }

                }
            }
        }
        if (flag)
        {
            switch (PlayerStatus)
            {
                case PlayerStatusType.PinkUp:
                    ItemUUID = Target.GetComponent<ItemInfo>().UUID;
                    break;
                case PlayerStatusType.Collect:
                    ItemUUID = Convert.ToInt64(Target.GetComponent<CollectionItem>().Info.UUID);
                    break;
            }
        }
        else
        {
            IsPickup = false;
            navMeshAgent.isStopped = true;
        }
        return flag;
    }

    /// <summary>
    /// 是否可以收集
    /// </summary>
    private bool IsCanCollect()
    {
        bool isCanCollect = false;
        string id = Target.GetComponent<CollectionItem>().Info.ItemId;
        // During the tutorial, the collectable with UUID "1" only advances guide steps and is
        // never harvested.
        if (!GameManager.Instance.DeathRecordData.IsGuideOver && Target.GetComponent<CollectionItem>().Info.UUID == "1")
        {
            FGuideData guildData = GameManager.Instance.GuideData.Task;
            if (guildData != null && guildData.CurGuideID == "Task00302")
            {
                UIManager.CloseUIWindow<HintCollectionWindow>();
                Target.SetActive(false);
                Target.transform.parent = GameManager.Instance.collectionParent.transform;
                ListGuildGenerate guildGenerate = DataGenerateManager<ListGuildGenerate>.GetData(guildData.NextGuideID);
                guildData.CurGuideID = guildGenerate.m_key;
                guildData.NextGuideID = guildGenerate.m_NextID;
                GameManager.Instance.GuideData.SetNewGuideData(guildData);
            }
            else if (guildData != null && guildData.CurGuideID == "Task00702")
            {
                UIManager.CloseUIWindow<HintCollectionWindow>();
                Target.SetActive(false);
                Target.transform.parent = GameManager.Instance.collectionParent.transform;
                ListGuildGenerate guildGenerate = DataGenerateManager<ListGuildGenerate>.GetData(guildData.NextGuideID);
                guildData.CurGuideID = guildGenerate.m_key;
                guildData.NextGuideID = guildGenerate.m_NextID;
                GameManager.Instance.GuideData.SetNewGuideData(guildData);
                // This tutorial step also grants 10 of this item.
                GameManager.Instance.BackpackData.AddItem("Amg111004", 10);
            }
            return false;
        }
        // GHP above 0 means the node can still be harvested. At 0 or below, the deletion rules
        // further down apply.
        int hp = Target.GetComponent<CollectionItem>().Info.GHP;
        CollectionTableGenerate cot = DataGenerateManager<CollectionTableGenerate>.GetData(id);
        if (hp > 0)
        {
            // For types other than 2, m_GetLimit[0] names the one required tool, and "0" means no
            // tool is needed. Type 2 accepts the first listed tool the backpack holds with
            // durability left.
            if (cot.m_Type != 2)
            {
                if (cot.m_GetLimit[0] == "0")
                {
                    isCanCollect = true;
                }
                else
                {
                    Item item = GameManager.Instance.BackpackData.GetItem(cot.m_GetLimit[0]);
                    if (item != null && item.persistence > 0)
                    {
                        isCanCollect = true;
                        // Tools wear every persistenceTime uses, the same cycle as weapons. Here a
                        // tool reaching 0 is removed from the backpack.
                        item.time++;
                        if (item.time == item.persistenceTime)
                        {
                            item.time = 0;
                            item.persistence -= item.persistenceReduce;
                            if (item.persistence <= 0)
                            {
                                GameManager.Instance.BackpackData.RemoveItem(item.goodsId, 1);
                            }
                        }
                    }
                    else
                    {
                        ItemTableGenerate temp = DataGenerateManager<ItemTableGenerate>.GetData(cot.m_GetLimit[0]);
                        string _tips = "";

                        if (temp.m_ByBuild.Length != 0)
                        {
                            if (temp.m_ByBuild[0] != "0")
                            {
                                // m_ByBuild[0] is "kind,id" with quotes removed. The kind selects
                                // the table whose name explains where the missing tool comes from.
                                string[] build = temp.m_ByBuild[0].Replace("\"", "").Split(',');
                                switch (build[0])
                                {
                                    case "1":
                                        _tips = GameManager.Instance.GetLanguageByString(DataGenerateManager<BuildTableGenerate>.GetData(build[1]).m_TID);
                                        break;
                                    case "2":
                                        _tips = GameManager.Instance.GetLanguageByString(DataGenerateManager<CollectionTableGenerate>.GetData(build[1]).m_NameId);
                                        break;
                                    case "3":
                                        _tips = GameManager.Instance.GetLanguageByString(DataGenerateManager<MonsterTableGenerate>.GetData(build[1]).m_TId);
                                        break;
                                    case "4":
                                        _tips = GameManager.Instance.GetLanguageByString(DataGenerateManager<NPCTableGenerate>.GetData(build[1]).m_TNId);
                                        break;
                                }
                            }
                        }
                        GameManager.Instance.PlayerData.CollectionTipsText = string.Format(GameManager.Instance.GetLanguageByString("DiaU_10008"), GameManager.Instance.GetLanguageByString(temp.m_Tid), _tips);
                    }
                }
            }
            else
            {
                for (int i = 0; i < cot.m_GetLimit.Length; i++)
                {
                    Item item = GameManager.Instance.BackpackData.GetItem(cot.m_GetLimit[i]);
                    if (item != null && item.persistence > 0)
                    {
                        isCanCollect = true;
                        item.time++;
                        if (item.time == item.persistenceTime)
                        {
                            item.time = 0;
                            item.persistence -= item.persistenceReduce;
                        }
                        break;
                    }
                }
                if (!isCanCollect)
                {
                    ItemTableGenerate temp = DataGenerateManager<ItemTableGenerate>.GetData(cot.m_GetLimit[0]);
                    string _tips = "";

                    if (temp.m_ByBuild.Length != 0)
                    {
                        if (temp.m_ByBuild[0] != "0")
                        {
                            string[] build = temp.m_ByBuild[0].Replace("\"", "").Split(',');
                            switch (build[0])
                            {
                                case "1":
                                    _tips = GameManager.Instance.GetLanguageByString(DataGenerateManager<BuildTableGenerate>.GetData(build[1]).m_TID);
                                    break;
                                case "2":
                                    _tips = GameManager.Instance.GetLanguageByString(DataGenerateManager<CollectionTableGenerate>.GetData(build[1]).m_NameId);
                                    break;
                                case "3":
                                    _tips = GameManager.Instance.GetLanguageByString(DataGenerateManager<MonsterTableGenerate>.GetData(build[1]).m_TId);
                                    break;
                                case "4":
                                    _tips = GameManager.Instance.GetLanguageByString(DataGenerateManager<NPCTableGenerate>.GetData(build[1]).m_TNId);
                                    break;
                            }
                        }
                    }
                    GameManager.Instance.PlayerData.CollectionTipsText = string.Format(GameManager.Instance.GetLanguageByString("DiaU_10008"), GameManager.Instance.GetLanguageByString(temp.m_Tid), _tips);
                }
            }
        }
        else
        {
            // m_DeleteLimit "0" means no tool is needed to clear a depleted node, and m_IsRemove 0
            // means it cannot be cleared at all.
            if (cot.m_DeleteLimit == "0")
            {
                if (cot.m_IsRemove == 0)
                {
                    GameManager.Instance.PlayerData.CollectionTipsText = GameManager.Instance.GetLanguageByString("Player_10002");
                    isCanCollect = false;
                }
                else
                {
                    isCanCollect = true;
                }
            }
            else
            {
                Item item = GameManager.Instance.BackpackData.GetItem(cot.m_DeleteLimit);
                if (item != null && item.persistence > 0)
                {
                    isCanCollect = true;
                    item.time++;
                    if (item.time == item.persistenceTime)
                    {
                        item.persistence -= item.persistenceReduce;
                        item.time = 0;

                    }
                }
                else
                {
                    isCanCollect = false;
                    ItemTableGenerate temp = DataGenerateManager<ItemTableGenerate>.GetData(cot.m_DeleteLimit);
                    string _tips = "";

                    if (temp.m_ByBuild.Length != 0)
                    {
                        if (temp.m_ByBuild[0] != "0")
                        {
                            string[] build = temp.m_ByBuild[0].Replace("\"", "").Split(',');
                            switch (build[0])
                            {
                                case "1":
                                    _tips = GameManager.Instance.GetLanguageByString(DataGenerateManager<BuildTableGenerate>.GetData(build[1]).m_TID);
                                    break;
                                case "2":
                                    _tips = GameManager.Instance.GetLanguageByString(DataGenerateManager<CollectionTableGenerate>.GetData(build[1]).m_NameId);
                                    break;
                                case "3":
                                    _tips = GameManager.Instance.GetLanguageByString(DataGenerateManager<MonsterTableGenerate>.GetData(build[1]).m_TId);
                                    break;
                                case "4":
                                    _tips = GameManager.Instance.GetLanguageByString(DataGenerateManager<NPCTableGenerate>.GetData(build[1]).m_TNId);
                                    break;
                            }
                        }
                    }
                    GameManager.Instance.PlayerData.CollectionTipsText = string.Format(GameManager.Instance.GetLanguageByString("DiaU_10008"), GameManager.Instance.GetLanguageByString(temp.m_Tid), _tips);
                }
            }
        }
        return isCanCollect;
    }
    private void TrunDir(Vector3 dir)
    {
        // A direction with z of 0.7 or more shows the back skeleton. Everything else uses the
        // front one.
        if (dir.x >= -0.7f || dir.x <= 0.7f)
        {
            if (dir.z >= 0.7f)
            {
                if (!backObj.activeSelf)
                {
                    backObj.gameObject.SetActive(true);
                    normalObj.gameObject.SetActive(false);
                    // This swaps in the back view without the front skeleton keeping its walk.
                    m_spineAnimationState.SetAnimation(0, "PLAYER_Idle1", false);
                    if (PlayerStatus != PlayerStatusType.Fight)
                    {
                        PlayerWalk();
                    }
                }
                return;
            }
        }
        if (!normalObj.gameObject.activeSelf)
        {
            backObj.gameObject.SetActive(false);
            normalObj.gameObject.SetActive(true);
            m_BackspineAnimationState.SetEmptyAnimation(0, 0);
            if (PlayerStatus != PlayerStatusType.Fight)
            {
                PlayerWalk();
            }
        }

        if (dir.x <= -0.7f)
        {
            if (dir.z >= -0.7f || dir.z <= 0.7f)
            {
                // ScaleX 1 faces left and -1 mirrors to face right. The shoot effect is moved to
                // the matching hand each time.
                SkeletonAnimation.skeleton.ScaleX = 1;
                Shoot.transform.localPosition = new Vector3(-1.15f, 0.55f, -0.68f);
                Shoot.transform.localEulerAngles = new Vector3(-45, 0, 180);
                return;
            }
        }
        if (dir.x >= 0.7f)
        {
            if (dir.z >= -0.7f || dir.z <= 0.7f)
            {
                SkeletonAnimation.skeleton.ScaleX = -1;
                Shoot.transform.localPosition = new Vector3(1.16f, 0.516f, -0.64f);
                Shoot.transform.localEulerAngles = new Vector3(-45, 0, 0);
                return;
            }
        }
        // This is the fallback for small x: the sign of x alone picks the side.
        if (dir.x < 0)
        {
            SkeletonAnimation.skeleton.ScaleX = 1;
            Shoot.transform.localPosition = new Vector3(-1.15f, 0.55f, -0.68f);
            Shoot.transform.localEulerAngles = new Vector3(-45, 0, 180);
        }
        else
        {
            SkeletonAnimation.skeleton.ScaleX = -1;
            Shoot.transform.localPosition = new Vector3(1.16f, 0.516f, -0.64f);
            Shoot.transform.localEulerAngles = new Vector3(-45, 0, 0);
        }
    }
    //陷阱
    private void OnTriggerEnter(Collider other)
    {
        // This value is parsed on every trigger entry, before the tag is known.
        int addHp = int.Parse(DataGenerateManager<ConstTableGenerate>.GetData("Con0031").m_Note);

        if (other.CompareTag("Wind"))
        {
            // Wind traps cost a fixed 3 HP. DiedCause.Trap tells the HP handler the cause.
            playerData.HP = playerData.HP - 3;
            GlobalEvent.DispatchEvent(UIEventType.RefreshHP, DiedCause.Trap);
        }
        else if (other.CompareTag("O2range"))
        {
            if (!GameManager.Instance.CurrBuild)
            {
                GameManager.Instance.PlayerData.InO2Range = 1;
            }
            // Leaving the zone lowers curInO2Range. When the two values differ on entry, the
            // man-slot bonuses are removed, the slots cleared and Population reduced by one for
            // each slot.
            if (GameManager.Instance.PlayerData.InO2Range != GameManager.Instance.PlayerData.curInO2Range && GameManager.Instance.PlayerData.InO2Range > 0)
            {
                if (!string.IsNullOrEmpty(GameManager.Instance.PlayerData.man1Key))
                {
                    ItemTableGenerate item1 = DataGenerateManager<ItemTableGenerate>.GetData(GameManager.Instance.PlayerData.man1Key);
                    BuffTableGenerate buffT = DataGenerateManager<BuffTableGenerate>.GetData(item1.m_UseNum);
                    for (int i = 0; i < buffT.m_EffectType.Length; i++)
                    {
                        GameManager.Instance.BackpackData.AddPerproty(buffT.m_EffectType[i].ToString(), -buffT.m_effectParam1[i]);
                    }
                    GameManager.Instance.PlayerData.man1Key = string.Empty;
                    GameManager.Instance.PlayerData.Population -= 1;
                }
                if (!string.IsNullOrEmpty(GameManager.Instance.PlayerData.man2Key))
                {
                    ItemTableGenerate item2 = DataGenerateManager<ItemTableGenerate>.GetData(GameManager.Instance.PlayerData.man2Key);
                    BuffTableGenerate buffT = DataGenerateManager<BuffTableGenerate>.GetData(item2.m_UseNum);
                    for (int i = 0; i < buffT.m_EffectType.Length; i++)
                    {
                        GameManager.Instance.BackpackData.AddPerproty(buffT.m_EffectType[i].ToString(), -buffT.m_effectParam1[i]);
                    }
                    GameManager.Instance.PlayerData.man2Key = string.Empty;
                    GameManager.Instance.PlayerData.Population -= 1;
                }
            }
        }
        else if (other.CompareTag("Land"))
        {
            Land temp = other.GetComponent<Land>();
            // Tracking LandUUID keeps re-entering the same land from re-initialising it or
            // counting exploration again.
            if (LandUUID != temp.UUID)
            {
                LandUUID = temp.UUID;
                temp.IsCurrentArea = true;
                temp.InitTilemap();
                PlayerLand = temp;
                //刷新地块信息
                GlobalEvent.DispatchEvent(UIEventType.RefreshLand, PlayerLand.PreLandID);
                //更新探索进度，刷新陆地
                PlayerLand.UpdateExplore();
                GlobalEvent.DispatchEvent(UIEventType.RefreshDayState);
            }

        }
        else if (other.CompareTag("Collection"))
        {
            if (!GameManager.Instance.DeathRecordData.IsGuideOver)
            {
                FGuideData guideData = GameManager.Instance.GuideData.Task;
                if (guideData.CurGuideID == "Task00301")
                {
                    ListGuildGenerate guildGenerate = DataGenerateManager<ListGuildGenerate>.GetData(guideData.NextGuideID);

                    guideData.CurGuideID = guildGenerate.m_key;
                    guideData.NextGuideID = guildGenerate.m_NextID;
                    GameManager.Instance.GuideData.SetNewGuideData(guideData);
                }
                else if (guideData.CurGuideID == "Task00702")
                {
                    ListGuildGenerate guildGenerate = DataGenerateManager<ListGuildGenerate>.GetData(guideData.CurGuideID);
                    GlobalEvent.DispatchEvent(GuideWindowName.JoystickWindow, guildGenerate, guideData);
                }

            }
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("O2range"))
        {

            if (!GameManager.Instance.CurrBuild)
            {
                GameManager.Instance.PlayerData.InO2Range = 1;
            }
        }

        // 0 is PlayerStatusType's default member. Pickup only completes on the item whose UUID was
        // chosen, so passing through other items takes nothing.
        if (IsPickup && (PlayerStatus == PlayerStatusType.PinkUp || PlayerStatus == 0) && other.CompareTag("Item"))
        {
            if (ItemUUID == other.GetComponent<ItemInfo>().UUID)
            {

                if (!normalObj.activeSelf)
                {
                    normalObj.SetActive(true);
                    backObj.SetActive(false);
                }
                m_BackspineAnimationState.SetEmptyAnimation(0, 0);
                m_spineAnimationState.SetAnimation(0, "PLAYER_Collection", false);
                if (GameManager.Instance.PlayerData.CurWeaponItem.goodsId != null)
                {
                    string goodsId = GameManager.Instance.PlayerData.CurWeaponItem.goodsId.Split('_')[0];
                    var tableData = DataGenerateManager<EquipTableGenerate>.GetData(goodsId);
                    if (tableData.m_EquipType == (int)EquipType.ColdWeapon)
                    {
                        // The idle animation is queued 1 s after the pickup animation starts.
                        m_spineAnimationState.AddAnimation(0, $"PLAYER_Idle{UnityEngine.Random.Range(1, 6)}", true, 1f);
                    }
                    else
                    {
                        m_spineAnimationState.AddAnimation(0, "PLAYER_Combat Idle", true, 1f);
                    }
                }
                else
                {
                    m_spineAnimationState.AddAnimation(0, $"PLAYER_Idle{UnityEngine.Random.Range(1, 6)}", true, 1f);
                }
                IsPickup = false;
                //收集音效
                SoundTableGenerate temp = DataGenerateManager<SoundTableGenerate>.GetData("Sou20403");
                AudioPlayManager.PlaySFX2D(temp.m_Resource);
                ItemInfo item = other.GetComponent<ItemInfo>();
                if (IsHaveAddItemBuff())
                {
                    // With the Buff20018 slot active, pickups give double the count. The world
                    // item is destroyed only when the backpack accepted it, so a full backpack
                    // leaves it in place.
                    if (GameManager.Instance.BackpackData.AddItem(item.ItemId, item.count * 2))
                    {
                        if (other.GetComponent<ItemInfo>().ItemId == "Amg101011")
                        {
                            GameManager.Instance.PlayerData.CollectionTipsText = GameManager.Instance.GetLanguageByString("Player_10001");
                            GameManager.Instance.PlayerData.isActiveTimeBack = true;
                        }
                        GUIData.AddNotifyData(string.Format(GameManager.Instance.GetLanguageByString("CookingInfo_10023"),
                            GameManager.Instance.GetLanguageByString(DataGenerateManager<ItemTableGenerate>.GetData(other.GetComponent<ItemInfo>().ItemId).m_Tid), item.count * 2));
                        Destroy(other.gameObject);
                    }
                }
                else if (GameManager.Instance.BackpackData.AddItem(item.ItemId, item.count))
                {
                    if (other.GetComponent<ItemInfo>().ItemId == "Amg101011")
                    {
                        GameManager.Instance.PlayerData.CollectionTipsText = GameManager.Instance.GetLanguageByString("Player_10001");
                        GameManager.Instance.PlayerData.isActiveTimeBack = true;
                    }
                    GUIData.AddNotifyData(string.Format(GameManager.Instance.GetLanguageByString("CookingInfo_10023"),
                        GameManager.Instance.GetLanguageByString(DataGenerateManager<ItemTableGenerate>.GetData(other.GetComponent<ItemInfo>().ItemId).m_Tid), item.count));
                    Destroy(other.gameObject);
                }
            }
        }
        else if (IsPickup && (PlayerStatus == PlayerStatusType.Collect || PlayerStatus == 0))
        {
            if (other.CompareTag("Collection"))
            {
                // The collection UUID is a string, so the stored long is compared as text.
                if (ItemUUID.ToString() == other.GetComponent<CollectionItem>().Info.UUID)
                {
                    IsPickup = false;
                    if (!normalObj.activeSelf)
                    {
                        normalObj.SetActive(true);
                        backObj.SetActive(false);
                    }
                    m_BackspineAnimationState.SetEmptyAnimation(0, 0);
                    m_spineAnimationState.SetAnimation(0, "PLAYER_Collection", false);
                    if (GameManager.Instance.PlayerData.CurWeaponItem.goodsId != null)
                    {
                        string goodsId = GameManager.Instance.PlayerData.CurWeaponItem.goodsId.Split('_')[0];
                        var tableData = DataGenerateManager<EquipTableGenerate>.GetData(goodsId);
                        if (tableData.m_EquipType == (int)EquipType.ColdWeapon)
                        {
                            m_spineAnimationState.AddAnimation(0, $"PLAYER_Idle{UnityEngine.Random.Range(1, 6)}", true, 0);
                        }
                        else
                        {
                            m_spineAnimationState.AddAnimation(0, "PLAYER_Combat Idle", true, 0);
                        }
                    }
                    else
                    {
                        m_spineAnimationState.AddAnimation(0, $"PLAYER_Idle{UnityEngine.Random.Range(1, 6)}", true, 0);
                    }
                    // The node updates its own state. The agent stops so the player stays at the
                    // node.
                    other.GetComponent<CollectionItem>().SetDataByState();
                    navMeshAgent.isStopped = true;
                }
            }
        }

    }

    private bool IsHaveAddItemBuff()
    {
        // The double-pickup buff counts when either man slot holds a companion whose buff is it.
        return IsManBuff(GameManager.Instance.PlayerData.man1Key, "Buff20018") || IsManBuff(GameManager.Instance.PlayerData.man2Key, "Buff20018");
    }

    private bool IsManBuff(string manKey, string buffId)
    {
        return !string.IsNullOrEmpty(manKey) && DataGenerateManager<ItemTableGenerate>.GetData(manKey).m_UseNum == buffId;
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("O2range"))
        {
            if (!GameManager.Instance.CurrBuild)
            {
                GameManager.Instance.PlayerData.InO2Range = 0;
                // Inside a building, leaving the zone changes nothing.
                GameManager.Instance.PlayerData.curInO2Range -= 1;
            }
        }
        else if (other.CompareTag("Land"))
        {
            Land temp = other.GetComponent<Land>();
            // Monsters of a land are cleared when the player leaves it.
            temp.ClearMonster();
        }
    }



    /// <summary>
    /// 返回射线碰到的所有物体
    /// </summary>
    private RaycastHit[] RaycastAll()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.touchCount > 0 ? new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0) : Input.mousePosition);
        return Physics.RaycastAll(ray);
    }


    private RaycastHit Raycast()
    {
        Ray ray = Camera.main.ScreenPointToRay(new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0));
        Physics.Raycast(ray, out RaycastHit hit);
        return hit;
    }

    private bool CheckUiObject()
    {
        isOnUI = false;
        // Touch 1 is read whenever a touch begins, so this check assumes a second touch exists at
        // that point.
        if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) ||
            (Input.touchCount > 0 && (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Began)))
        {
            if (EventSystem.current.IsPointerOverGameObject(Input.touchCount > 0 ? Input.GetTouch(0).fingerId : -1)) // 是否点击了UGUI
            {
                isOnUI = true;
            }
            else
                isOnUI = false;
        }
        RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
        // A 2D collider tagged Build under the pointer also blocks world taps.
        if (hit.collider != null && hit.collider.gameObject.tag == "Build")  // 是否点击了2D碰撞器
        {
            isOnUI = true;
        }
        return isOnUI;
    }


    public void TakeDamage(int attack)
    {
        if (playerData.HP > 0)
        {
            if (GameManager.Instance.Begin)
            {
                // Damage is applied in full only when it exceeds DEF. Otherwise every hit still
                // costs exactly 1 HP.
                if (attack > playerData.DEF)
                {
                    playerData.HP -= attack;
                    GlobalEvent.DispatchEvent(UIEventType.RefreshHP, DiedCause.DieBattle);
                }
                else
                {
                    playerData.HP -= 1;
                    GlobalEvent.DispatchEvent(UIEventType.RefreshHP, DiedCause.DieBattle);
                }
            }
        }
        // Armour wears the same way as weapons, on every call including those made while HP is
        // already 0 or before GameManager.Begin.
        playerData.CurEquipItem.time++;
        if (playerData.CurEquipItem.time == playerData.CurEquipItem.persistenceTime)
        {
            playerData.CurEquipItem.persistence -= (int)(playerData.CurEquipItem.persistenceReduce);
            GameManager.Instance.BackpackData.UpdateValue(playerData.CurEquipItem);
            if (playerData.CurEquipItem.persistence <= 0)
            {
                string cacheID = playerData.CurEquipItem.goodsId;
                GameManager.Instance.BackpackData.CancleItem(cacheID);
                GameManager.Instance.BackpackData.RemoveItem(cacheID, 1);
                RefreshWeapon();
                playerData.CurEquipItem = null;
                // CurEquipItem becomes an empty Item so its null goodsId means "nothing worn" to
                // RefreshWeapon and ChangeColdWeapon.
                playerData.CurEquipItem = new Item();
            }
            playerData.CurEquipItem.time = 0;
            GlobalEvent.DispatchEvent(UIEventType.RefreshDEF);
        }
        if (playerData.HP > 0)
        {
            if (Target != null)
            {
                TrunDir(Target.transform.position - transform.position);
            }
            // Range(0,10) >= 8 holds for 8 and 9, so the hit reaction plays on about 2 of 10 hits.
            if (UnityEngine.Random.Range(0, 10) >= 8)
            {
                if (SkeletonAnimation.AnimationName == "PLAYER_Attack" || m_BackskeletonAnimation.AnimationName == "PLAYER_Back_Attack")
                {
                    if (normalObj.activeSelf)
                    {
                        m_spineAnimationState.SetAnimation(0, "PLAYER_Attack", true);
                    }
                    else
                    {
                        m_BackspineAnimationState.SetAnimation(0, "PLAYER_Back_Attack", true);
                    }
                }
                else if (SkeletonAnimation.AnimationName == "PLAYER_Shoot" || m_BackskeletonAnimation.AnimationName == "PLAYER_Back_Shoot")
                {
                    if (normalObj.activeSelf)
                    {
                        m_spineAnimationState.SetAnimation(0, "PLAYER_Shoot", true);
                    }
                    else
                    {
                        m_BackspineAnimationState.SetAnimation(0, "PLAYER_Back_Shoot", true);
                    }
                }
                navMeshAgent.isStopped = true;
                SoundTableGenerate temp = DataGenerateManager<SoundTableGenerate>.GetData("Sou20404");
                AudioPlayManager.PlaySFX2D(temp.m_Resource);
                // If the player was moving when hit, the walk resumes after the reaction.
                // Otherwise the player falls back to an idle loop queued behind it.
                if (navMeshAgent.hasPath)
                {
                    navMeshAgent.Resume();
                    navMeshAgent.ResetPath();
                    //清空路径数据
                    navMeshAgent.path.ClearCorners();
                    navMeshAgent.isStopped = false;
                    PlayerStatus = PlayerStatusType.Walk;
                    if (normalObj.activeSelf)
                    {
                        if (GameManager.Instance.PlayerData.CurWeaponItem.goodsId != null)
                        {
                            string goodsId = GameManager.Instance.PlayerData.CurWeaponItem.goodsId.Split('_')[0];
                            var tableData = DataGenerateManager<EquipTableGenerate>.GetData(goodsId);
                            if (tableData.m_EquipType == (int)EquipType.ColdWeapon)
                            {
                                m_spineAnimationState.AddAnimation(0, "PLAYER_Walk_f12", true, 0);
                            }
                            else
                            {
                                m_spineAnimationState.AddAnimation(0, "PLAYER_Walk_q1", true, 0);
                            }
                        }
                        else
                        {
                            m_spineAnimationState.AddAnimation(0, "PLAYER_Walk_f12", true, 0);
                        }
                    }
                    else
                    {
                        m_BackspineAnimationState.AddAnimation(0, "PLAYER_Back_Walk", true, 0);
                    }
                }
                else
                {
                    navMeshAgent.isStopped = false;
                    PlayerStatus = PlayerStatusType.Idle;
                    normalObj.SetActive(true);
                    backObj.SetActive(false);
                    m_BackspineAnimationState.SetEmptyAnimation(0, 0);

                    if (GameManager.Instance.PlayerData.CurWeaponItem.goodsId != null)
                    {
                        string goodsId = GameManager.Instance.PlayerData.CurWeaponItem.goodsId.Split('_')[0];
                        var tableData = DataGenerateManager<EquipTableGenerate>.GetData(goodsId);
                        if (tableData.m_EquipType == (int)EquipType.ColdWeapon)
                        {
                            m_spineAnimationState.AddAnimation(0, $"PLAYER_Idle{UnityEngine.Random.Range(1, 6)}", true, 0);
                        }
                        else
                        {
                            m_spineAnimationState.AddAnimation(0, "PLAYER_Combat Idle", true, 0);
                        }
                    }
                    else
                    {
                        m_spineAnimationState.AddAnimation(0, $"PLAYER_Idle{UnityEngine.Random.Range(1, 6)}", true, 0);
                    }
                }
            }
        }

    }

    /// <summary>
    /// 陷阱类的buffer(有持续时间的)
    /// </summary>
    /// <param name="buffid"></param>
    public void TrapBuffer(string buffid)
    {
        BuffTableGenerate buffTable = DataGenerateManager<BuffTableGenerate>.GetData(buffid);
        // Buff10011 only has its time extended if already active. Otherwise it is added to the
        // list and its effect applied, negated when m_IsNative is not 0.
        if (buffid == "Buff10011")
        {
            if (GameManager.Instance.BackpackData.IsHaveBuff(buffid))
            {
                GameManager.Instance.BackpackData.AddBuffTime(buffTable.m_key, (int)buffTable.m_PersistTime);
            }
            else
            {
                GameManager.Instance.player.buffList.Add(new buff(buffTable));
                if (buffTable.m_IsNative == 0)
                {
                    GameManager.Instance.BackpackData.AddPerproty(buffTable.m_EffectType[0].ToString(), buffTable.m_effectParam1[0]);
                }
                else
                {
                    GameManager.Instance.BackpackData.AddPerproty(buffTable.m_EffectType[0].ToString(), -buffTable.m_effectParam1[0]);
                }
            }
        }
        else
        {
            // Every other trap buff takes effect immediately as a reduction of property "7".
            GameManager.Instance.BackpackData.AddPerproty("7", -buffTable.m_effectParam1[0]);
        }
    }
}
