/*
 * Holds a monster's combat, movement, respawn and drop settings on a Unity component, plus an
 * eight-flag direction struct. Init looks up one table row by m_nMonsterID and copies its values
 * into the fields, so m_nMonsterID must be assigned before Init runs. Current health starts equal
 * to maximum health, and the attack-speed counter starts at zero while its ceiling comes from the
 * table.
 */
using System;
using UnityEngine;

public struct Direction
{
    /// <summary>
    /// The argument is ignored and every flag is set to false, the same as the struct's zero value.
    /// </summary>
    public Direction(bool a = false)
    {
        this.Up = false;
        this.Down = false;
        this.Left = false;
        this.Right = false;
        this.UpLeft = false;
        this.UpRight = false;
        this.DownLeft = false;
        this.DownRight = false;
    }

    public bool Up;

    public bool Down;

    public bool Left;

    public bool Right;

    public bool UpLeft;

    public bool UpRight;

    public bool DownLeft;

    public bool DownRight;
}

public class Actor : MonoBehaviour
{

    //服务器数据（可擦除）
    public long UUID;
    public string m_nMonsterID;
    public string m_LandID;
    // 怪物名
    public string m_nMonsterName;

    // 最大血量
    protected int m_MaxHp;
    // 怪物类型
    protected int m_Type;
    // 当前血量
    protected int m_Hp;
    //伤害
    protected int m_Attack;
    //防御
    public int m_Defense;
    // 攻击速度
    protected float m_AtkSpeed;
    // 最大攻击速度
    protected float m_MaxAtkSpeed;
    // 移动速度
    protected float m_MoveSpeed;

    // 警戒范围
    protected float m_WaringRange;
    // 游荡范围
    protected float m_WarderRange;
    // 追击范围
    protected float m_PursuitRange;
    //攻击类型
    public int m_AttackType;

    //生命类型
    public int m_LifeTimeType;

    public bool m_IsSafeArea;

    //逃逸类型
    public int m_EscapeTye;

    //重生时间
    protected float m_NorMalRefreshTime;
    //刷新时间
    protected float m_RefreshTime;
    //掉落类型
    protected string[] m_DropTypeArr;
    //掉落ID
    protected string[] m_DropGroupIdArr;

    //是否玩家正在导航他
    public bool isPlayerTarget;
    //是否死亡
    protected bool isDie;
    // 状态
    public MonsterState currentState;

    public string m_PrefabName;
    //不攻击他的时间      进入丛林（无巡逻）：3秒     进入草坪：5秒
    public float NoFightTime = 3;

    protected string atkDialog;
    protected string dieDialog;




    /// <summary>
    /// 初始
    /// </summary>
    public void Init()
    {
        // Looks up the row by the string ID; the displayed name is resolved through the language
        // lookup from the row's text key rather than copied directly.
        MonsterTableGenerate data = DataGenerateManager<MonsterTableGenerate>.GetData(m_nMonsterID);

        m_nMonsterName = GameManager.Instance.GetLanguageByString(data.m_TId);
        m_MaxHp = data.m_HP;
        m_Type = data.m_Type;
        m_Hp = data.m_HP;
        m_Attack = data.m_ATK;
        m_Defense = data.m_DEF;
        // Starts at zero, while the table's attack speed goes to m_MaxAtkSpeed instead.
        m_AtkSpeed = 0;
        m_MaxAtkSpeed =data.m_ATKSpeed;
        m_MoveSpeed = data.m_MoveSpeed;
        m_WaringRange =data.m_waringRange;
        m_PursuitRange = data.m_PursuitRange;
        m_WarderRange = data.m_WanderRange;
        m_AttackType = data.m_AttackType;
        m_LifeTimeType = data.m_LifeTimeType;
        m_EscapeTye = data.m_EscapeType;
        m_IsSafeArea = Convert.ToBoolean(data.m_IsSafeArea);
        // Both refresh fields start from the same table value, giving m_NorMalRefreshTime its own
        // copy of the initial refresh time.
        m_NorMalRefreshTime = data.m_RefreshTime;
        m_RefreshTime = data.m_RefreshTime;
        m_DropTypeArr = data.m_DropType;
        m_DropGroupIdArr = data.m_DropGroupId;
        m_PrefabName = data.m_PrefabName;
        atkDialog = data.m_AttackDialogue;//台词
        dieDialog = data.m_DeadDialogue;//台词

    }


    /// <summary>
    /// The base implementation ignores the attack value and changes no state.
    /// </summary>
    public virtual void TakeDamage(int attack)
    {

    }
}
