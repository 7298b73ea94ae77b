using System;
using UnityEngine;
using UnityEngine.AI;
using Spine.Unity;
using UnityEngine.UI;
using Spine;
using PathologicalGames;

/// <summary>
/// Hostile creature driven by a state machine in Update. Its NavMeshAgent moves it and two Spine
/// skeletons show it, a front/side view and a back view.
/// </summary>
public class Monster : Actor
{
    private GameObject playerUnit;

    private SkeletonAnimation SkeletonAnimation;   
    private Spine.AnimationState m_spineAnimationState;

    private SkeletonAnimation m_BackskeletonAnimation;
    private Spine.AnimationState m_BackspineAnimationState;

    public Vector3 initialPosition;
    private float distanceToPlayer;
    private float distanceToInitial;

    private Vector3 target;
    private NavMeshAgent agent;
    /// <summary>
    /// Works as an "entry done" flag for the current state. Any transition sets it false so the
    /// next Update reruns that state's one-time setup: animation, destination and facing.
    /// </summary>
    public bool is_Normal = false;
    private float PatrolTime;

    private int curUpdate = 0;

    public GameObject toggle;
    public GameObject shadow;
    private float showtime;
    private PathologicalGames.SpawnPool monsterPool;
    private float activeTime;

    public GameObject normalObj;
    public GameObject backObj;

    public GameObject BarBG;

    public GameObject Canvas;
    public Animator Hit;
    public Text MonsterName;
    public Image BarAmount;
    public float attackRange = 1.5f;

    //陷阱怪物被点爆则发生爆炸
    private float bufftime = 0;
    private bool isTrap = false;
    private float intervalTime = 0;
    private BuffTableGenerate buffTable;

    private enum TurnDiatance
    {
        NONE,
        PLAYER,
        TOLNITIAL,
    }

    public void Start()
    {
        // A pool named "Monster" must exist before Start runs.
        monsterPool = PathologicalGames.PoolManager.Pools["Monster"];
        agent = GetComponent<NavMeshAgent>();
        showtime = 1;
        // The int overload excludes 7, so the first wander lasts 3 to 6 seconds. Later wanders
        // last 5.
        PatrolTime = UnityEngine.Random.Range(3, 7);
        // A wander range of 0 means the monster never patrols and starts in Stay.
        if (m_WarderRange == 0)
        {
            currentState = MonsterState.Stay;
        }
        SkeletonAnimation = normalObj.GetComponent<SkeletonAnimation>();
        m_spineAnimationState = SkeletonAnimation.state;

        m_BackskeletonAnimation = backObj.GetComponent<SkeletonAnimation>();
        m_BackspineAnimationState = m_BackskeletonAnimation.state;

        // The UI and the back view start hidden; they appear only when the player targets or hits
        // the monster.
        BarBG.SetActive(false);
        Canvas.SetActive(false);
        MonsterName.gameObject.SetActive(false);
        normalObj.SetActive(true);
        backObj.SetActive(false);
        Hit.gameObject.SetActive(false);
    }

    private void ResetRotation(TurnDiatance turn = TurnDiatance.NONE)
    {
        if (turn == TurnDiatance.TOLNITIAL)
        {
            target = initialPosition;
        }
        else if (turn == TurnDiatance.PLAYER)
        {
            target = playerUnit.transform.position;
        }
        else
        {
            // With no explicit target, bosses stand still and other monsters patrol.
            if (m_Type == MonsterType.BOSS.ToInt32())
            {
                currentState = MonsterState.Stay;
            }
            else
            {
                currentState = MonsterState.Patrol;
            }
            target = new Vector3(UnityEngine.Random.Range(transform.position.x - (m_WaringRange * 0.5f), transform.position.x + (m_WaringRange * 0.5f)), 0, UnityEngine.Random.Range(transform.position.z - (m_WaringRange * 0.5f), transform.position.z + (m_WaringRange * 0.5f)));
        }
        agent.SetDestination(target);
        TrunDir(target - transform.position);
    }

    private void TrunDir(Vector3 dir)
    {
        if (dir.x>= -0.7f||dir.x<=0.7f)
        {
            if (dir.z >= 0.7f)
            {
                normalObj.SetActive(false);
                backObj.SetActive(true);
                return;
            }
        }
        if (dir.x <= -0.7f)
        {
            if (dir.z >= -0.7f || dir.z <= 0.7f)
            {
                normalObj.SetActive(true);
                backObj.SetActive(false);
                SkeletonAnimation.skeleton.ScaleX = 1;
                return;
            }
        }
        if (dir.x >= 0.7f)
        {
            if (dir.z >= -0.7f || dir.z <= 0.7f)
            {
                normalObj.SetActive(true);
                backObj.SetActive(false);
                SkeletonAnimation.skeleton.ScaleX = -1;
                return;
            }
        }
        
        if (dir.x<0)
        {
            normalObj.SetActive(true);
            backObj.SetActive(false);
            SkeletonAnimation.skeleton.ScaleX =  1;
        }
        else
        {
            normalObj.SetActive(true);
            backObj.SetActive(false);
            SkeletonAnimation.skeleton.ScaleX = -1;
        }
    }

    protected void Update()
    {
        // The NavMeshAgent can rotate the transform, so the sprite is forced back to a fixed 45
        // degree X tilt every frame.
        transform.localEulerAngles = new Vector3(45, 0, 0);
        curUpdate++;
        // While the agent is off, the monster does nothing but count down. When the timer ends,
        // the current position becomes the new home point. The spawner therefore has to place the
        // monster before the timer runs out.
        if (!agent.enabled)
        {
            activeTime -= Time.deltaTime;
            if (activeTime <= 0)
            {
                agent.enabled = true;
                agent.speed = m_MoveSpeed;
                initialPosition = transform.position;
            }
            return;
        }
        if (!GameManager.Instance.Begin&&(curUpdate) / 5 != 0)  
        {
            return;
        }
        //判断进行怪物追踪对象
        if (GameManager.Instance.IsResidentStation&& GameObject.FindGameObjectsWithTag("Build").Length > 0)
        {
            playerUnit = GameObject.FindGameObjectWithTag("Build");
        }
        else
        {
            playerUnit = GameObject.FindGameObjectWithTag("Player");
        }

        // Trap damage ticks every m_DeltaTime seconds until bufftime runs out or the monster dies.
        // Each tick can kill through MonsterDie.
        if (isTrap)
        {
            intervalTime -= Time.deltaTime;
            bufftime -= Time.deltaTime;
            if (intervalTime <= 0)
            {
                intervalTime = buffTable.m_DeltaTime;
                Debug.Log(buffTable.m_DeltaTime);
                m_Hp -= buffTable.m_effectParam1[0];
                MonsterDie();
            }
            if (bufftime < 0 || currentState == MonsterState.Die)
            {
                isTrap = false;
                bufftime = 0;
            }
        }

        switch (currentState)
        {
            case MonsterState.Stay:
                IsOutFight();
                if (!is_Normal)
                {
                    if (!normalObj.activeSelf)
                    {
                        normalObj.SetActive(true);
                        backObj.SetActive(false);
                    }
                    if (m_Type == MonsterType.BOSS.ToInt32())
                    {
                        switch (name)
                        {
                            case "AMM100047":
                            case "AMM100048":
                                m_spineAnimationState.SetAnimation(0, $"{m_PrefabName}_Idle02", true);
                                break;
                            case "AMM100059":
                                m_spineAnimationState.SetAnimation(0, $"{m_PrefabName}_Idle_3", true);
                                break;
                            case "AMM100084":
                                m_spineAnimationState.SetAnimation(0, $"{m_PrefabName}_Idle", true);
                                break;
                        }
                    }
                    else if (name== "AMM100105")
                    {
                        SpecialIdle();
                    }
                    else
                    {
                        m_spineAnimationState.SetAnimation(0, $"{m_PrefabName}_Idle", true);
                    }
                    is_Normal = true;
                }
                else if (is_Normal && distanceToPlayer >= GameManager.Instance.PlayerData.LightDis - 0.25 && distanceToPlayer <= GameManager.Instance.PlayerData.LightDis + 0.25)
                {
                    agent.isStopped = true;
                    agent.ResetPath();
                    agent.path.ClearCorners();
                }
                StayRadiusCheck();
                break;
            case MonsterState.Retreat:
                IsOutFight();
                if (!is_Normal)
                {
                    agent.isStopped = false;
                    target = GetRangePos();
                    TrunDir(target - transform.position);
                    if (name == "AMM100105")
                    {
                        SpecialWalk();
                    }
                    else if (normalObj.activeSelf)
                    {
                        m_spineAnimationState.SetAnimation(0, $"{m_PrefabName}_Walk", true);
                    }
                    else
                    {
                        m_BackspineAnimationState.SetAnimation(0, $"{m_PrefabName}_Back_Walk", true);
                    }
                    is_Normal = true;
                    agent.SetDestination(target);
                }
                RetreatRadiusCheck();
                break;
            case MonsterState.Patrol:
                IsOutFight();
                PatrolTime -= Time.deltaTime;
                if (PatrolTime <= 0)
                {
                    PatrolTime = 5;
                    is_Normal = false;
                }
                if (!is_Normal)
                {
                    float shortAngle = UnityEngine.Random.Range(-180f, 180f);
                    float X = m_WarderRange * Mathf.Cos(shortAngle);
                    float Z = m_WarderRange * Mathf.Sin(shortAngle);
                    // The patrol target lies on a circle of radius m_WarderRange around the home
                    // point, not around the current position.
                    target = initialPosition + new Vector3(X, 0, Z);
                    TrunDir(target - transform.position);
                    if (name == "AMM100105")
                    {
                        SpecialWalk();
                    }
                    else if (normalObj.activeSelf)
                    {
                        m_spineAnimationState.SetAnimation(0, $"{m_PrefabName}_Walk", true);
                    }
                    else
                    {
                        m_BackspineAnimationState.SetAnimation(0, $"{m_PrefabName}_Back_Walk", true);
                    }
                    is_Normal = true;
                    agent.SetDestination(target);
                }
                WanderRadiusCheck();
                break;
            case MonsterState.Escape:
                IsOutFight();
                if (!is_Normal)
                {
                    is_Normal = true;
                    // The flee target scales the offset away from the player by the warning range.
                    target = transform.position + (transform.position - playerUnit.transform.position) * m_WaringRange;
                    TrunDir(target - transform.position);
                    if (name == "AMM100105")
                    {
                        SpecialWalk();
                    }
                    else if (normalObj.activeSelf)
                    {
                        m_spineAnimationState.SetAnimation(0, $"{m_PrefabName}_Walk", true);
                    }
                    else
                    {
                        m_BackspineAnimationState.SetAnimation(0, $"{m_PrefabName}_Back_Walk", true);
                    }
                    agent.isStopped = false;
                    agent.speed = m_MoveSpeed;
                    agent.SetDestination(target);
                    is_Normal = true;
                }
                //逃离不是需要的是朝远离的方向走
                break;
            case MonsterState.Chase:
                IsOutFight();
                target = playerUnit.transform.position;
                agent.SetDestination(target);
                TrunDir(target - transform.position);
                if (!is_Normal)
                {
                    if (name == "AMM100105")
                    {
                        SpecialWalk();
                    }
                    else if (normalObj.activeSelf)
                    {
                        m_spineAnimationState.SetAnimation(0, $"{m_PrefabName}_Walk", true);
                    }
                    else
                    {
                        m_BackspineAnimationState.SetAnimation(0, $"{m_PrefabName}_Back_Walk", true);
                    }
                    is_Normal = true;
                }
                ChaseRadiusCheck();
                break;
            case MonsterState.Attack:
            case MonsterState.BeAttack:
                if (isPlayerTarget)
                {
                    NoFightTime = 3;
                    Canvas.SetActive(true);
                    BarBG.SetActive(true);
                    MonsterName.gameObject.SetActive(true);
                }
                // m_AtkSpeed counts down to the next swing and is refilled from m_MaxAtkSpeed
                // after each one.
                m_AtkSpeed -= Time.deltaTime;
                agent.isStopped = true;
                agent.ResetPath();
                agent.path.ClearCorners();
                TrunDir(playerUnit.transform.position - transform.position);
                if (m_AtkSpeed <= 0)
                {
                    if (name == "AMM100105")
                    {
                        SpecialAttack();
                    }
                    else if (normalObj.activeSelf)
                    {
                        m_spineAnimationState.SetAnimation(0, $"{m_PrefabName}_Attack", false);
                    }
                    else
                    {
                        m_BackspineAnimationState.SetAnimation(0, $"{m_PrefabName}_Back_Attack", false);
                    }
                    is_Normal = false;
                    if (!is_Normal)
                    {
                        if (name == "AMM100105")
                        {
                            SpecialWalk();
                        }
                        else if (name == "AMM100084")
                        {
                            if (normalObj.activeSelf)
                            {
                                m_spineAnimationState.AddAnimation(0, $"{m_PrefabName}_Idle", true, 0f);
                            }
                        }
                        else if (name == "AMM100047" || name == "AMM100048" || name == "AMM100059")
                        {
                            StayRadiusCheck();
                        }
                        else if (normalObj.activeSelf)
                        {
                            m_spineAnimationState.AddAnimation(0, $"{m_PrefabName}_Idle", true, 0f);
                        }
                        else
                        {
                            m_BackspineAnimationState.AddAnimation(0, $"{m_PrefabName}_Back_Walk", true, 0f);
                        }
                        agent.isStopped = true;
                        agent.ResetPath();
                        agent.path.ClearCorners();
                        is_Normal = true;
                    }
                    m_AtkSpeed = m_MaxAtkSpeed;
                    // Only the Attack state deals damage. A monster that was just hit swings in
                    // BeAttack without hurting anyone; AttackCheck then turns it into Attack, so
                    // later swings hit.
                    if (currentState == MonsterState.Attack)
                    {
                        // Damage is attack squared over attack plus defense. For example, attack
                        // 10 against defense 10 deals 5. Stronger defense lowers damage but never
                        // to zero while attack is positive.
                        int attackvalue = Mathf.CeilToInt((this.m_Attack * this.m_Attack) / (this.m_Attack + GameManager.Instance.PlayerData.DEF));
                        if (GameManager.Instance.IsResidentStation && GameObject.FindGameObjectsWithTag("Build").Length > 0)
                        {
                            // Damage goes to the building under the same condition that picked it
                            // as the target.
                            playerUnit.GetComponent<BuildInfo>().TakeDamage(attackvalue);
                        }
                        else
                        {
                            playerUnit.GetComponent<Player>().TakeDamage(attackvalue);
                        }
                    }
                }
                AttackCheck();
                break;
            case MonsterState.Return:
                IsOutFight();
                target = initialPosition;
                TrunDir(target - transform.position);
                agent.SetDestination(target);
                if (!is_Normal)
                {
                    is_Normal = true;
                    if (name == "AMM100105")
                    {
                        SpecialWalk();
                    }
                    else if (normalObj.activeSelf)
                    {
                        m_spineAnimationState.SetAnimation(0, $"{m_PrefabName}_Walk", true);
                    }
                    else
                    {
                        m_BackspineAnimationState.SetAnimation(0, $"{m_PrefabName}_Back_Walk", true);
                    }
                }
                ReturnCheck();
                break;
            case MonsterState.Die:
                IsOutFight();
                agent.isStopped = true;
                agent.ResetPath();
                agent.path.ClearCorners();
                agent.speed = 0;
                // showtime restarts at 1 on the first Die frame, so the death dialogue stays up
                // for one second.
                if (!isDie)
                {
                    showtime = 1;
                }
                if (isPlayerTarget)
                {
                    showtime -= Time.deltaTime;
                    isDie = true;
                    if (showtime <= 0)
                    {
                        isPlayerTarget = false;
                        GlobalEvent.DispatchEvent(UIEventType.HiddleMonsterDialogue);
                    }
                    else
                    {
                        GlobalEvent.DispatchEvent(UIEventType.ShowMonsterDialogue, toggle.transform.position + new Vector3(0, 0.5f, 0), dieDialog);
                    }
                    Canvas.SetActive(false);
                    BarBG.SetActive(false);
                    MonsterName.gameObject.SetActive(false);
                }
                // A monster that dies inside an O2range zone is destroyed for good. Anywhere else
                // it waits out m_RefreshTime and respawns at initialPosition with full health.
                if (IsAtO2Range(initialPosition))
                {
                    Destroy(gameObject);
                }
                else
                {
                    // m_RefreshTime is refilled from m_NorMalRefreshTime so the next death waits
                    // the full time again.
                    m_RefreshTime -= Time.deltaTime;
                    if (m_RefreshTime <= 0)
                    {
                        showtime = 1;
                        isDie = true;
                        //自动刷新，速度换复原
                        m_RefreshTime = m_NorMalRefreshTime;
                        currentState = MonsterState.Patrol;
                        agent.speed = m_MoveSpeed;
                        transform.position = initialPosition;
                        m_Hp = m_MaxHp;
                        if (name=="AMM100105")
                        {
                            SpecialWalk();
                        }
                        else if (normalObj.activeSelf)
                        {
                            m_spineAnimationState.SetAnimation(0, $"{m_PrefabName}_Walk", true);
                        }
                        else
                        {
                            m_BackspineAnimationState.SetAnimation(0, $"{m_PrefabName}_Back_Walk", true);
                        }
                        // Restores the alpha that the death fade took to 0.
                        Active(1);
                        shadow.gameObject.SetActive(true);
                        isPlayerTarget = false;
                    }
                }
                //只有半径外的情况下才会自动刷新
                break;
        }
        // The dialogue is re-sent every frame while the player is targeting this monster, then
        // hidden when showtime runs out.
        if (isPlayerTarget)
        {
            showtime -= Time.deltaTime;
            GlobalEvent.DispatchEvent(UIEventType.ShowMonsterDialogue, toggle.transform.position + new Vector3(0, 0.5f, 0), atkDialog);
            if (showtime <= 0)
            {
                GlobalEvent.DispatchEvent(UIEventType.HiddleMonsterDialogue);
            }
        }
    }

    //有特殊idle动画的怪物
    private void SpecialIdle()
    {
        switch (m_LandID)
        {
            case "Land10000":
            case "Land10001":
                if (normalObj.activeSelf)
                {
                    m_spineAnimationState.SetAnimation(0, $"{m_PrefabName}_Idle1", true);
                }
                break;
            case "Land10002":
                if (normalObj.activeSelf)
                {
                    m_spineAnimationState.SetAnimation(0, $"{m_PrefabName}_Idle4", true);
                }
                break;
            case "Land10003":
                if (normalObj.activeSelf)
                {
                    m_spineAnimationState.SetAnimation(0, $"{m_PrefabName}_Idle3", true);
                }
                break;
            case "Land10004":
            case "Land10005":
                if (normalObj.activeSelf)
                {
                    m_spineAnimationState.SetAnimation(0, $"{m_PrefabName}_Idle2", true);
                }
                break;
        }
    }

    //有特殊attack动画的怪物
    private void SpecialAttack()
    {
        switch (m_LandID)
        {
            case "Land10000":
            case "Land10001":
                if (normalObj.activeSelf)
                {
                    m_spineAnimationState.SetAnimation(0, $"{m_PrefabName}_Attack1", false);
                }
                else
                {
                    m_BackspineAnimationState.SetAnimation(0, $"{m_PrefabName}_Back_Attack1", false);
                }
                break;
            case "Land10002":
                if (normalObj.activeSelf)
                {
                    m_spineAnimationState.SetAnimation(0, $"{m_PrefabName}_Attack4", false);
                }
                else
                {
                    m_BackspineAnimationState.SetAnimation(0, $"{m_PrefabName}_Back_Attack4", false);
                }
                break;
            case "Land10003":
                if (normalObj.activeSelf)
                {
                    m_spineAnimationState.SetAnimation(0, $"{m_PrefabName}_Attack3", false);
                }
                else
                {
                    m_BackspineAnimationState.SetAnimation(0, $"{m_PrefabName}_Back_Attack3", false);
                }
                break;
            case "Land10004":
            case "Land10005":
                if (normalObj.activeSelf)
                {
                    m_spineAnimationState.SetAnimation(0, $"{m_PrefabName}_Attack2", false);
                }
                else
                {
                    m_BackspineAnimationState.SetAnimation(0, $"{m_PrefabName}_Back_Attack2", false);
                }
                break;
        }
    }

    //有特殊walk动画的怪物
    private void SpecialWalk()
    {
        switch (m_LandID)
        {
            case "Land10000":
            case "Land10001":
                if (normalObj.activeSelf)
                {
                    m_spineAnimationState.SetAnimation(0, $"{m_PrefabName}_Walk1", true);
                }
                else
                {
                    m_BackspineAnimationState.SetAnimation(0, $"{m_PrefabName}_Back_Walk1", true);
                }
                break;
            case "Land10002":
                if (normalObj.activeSelf)
                {
                    m_spineAnimationState.SetAnimation(0, $"{m_PrefabName}_Walk4", true);
                }
                else
                {
                    m_BackspineAnimationState.SetAnimation(0, $"{m_PrefabName}_Back_Walk4", true);
                }
                break;
            case "Land10003":
                if (normalObj.activeSelf)
                {
                    m_spineAnimationState.SetAnimation(0, $"{m_PrefabName}_Walk3", true);
                }
                else
                {
                    m_BackspineAnimationState.SetAnimation(0, $"{m_PrefabName}_Back_Walk3", true);
                }
                break;
            case "Land10004":
            case "Land10005":
                if (normalObj.activeSelf)
                {
                    m_spineAnimationState.SetAnimation(0, $"{m_PrefabName}_Walk2", true);
                }
                else
                {
                    m_BackspineAnimationState.SetAnimation(0, $"{m_PrefabName}_Back_Walk2", true);
                }
                break;
        }
    }

    //有特殊died动画的怪物
    private void SpecialDied()
    {
        switch (m_LandID)
        {
            case "Land10000":
            case "Land10001":
                if (normalObj.activeSelf)
                {
                    m_spineAnimationState.SetAnimation(0, $"{m_PrefabName}_Died1", true);
                }
                break;
            case "Land10002":
                if (normalObj.activeSelf)
                {
                    m_spineAnimationState.SetAnimation(0, $"{m_PrefabName}_Died4", true);
                }
                break;
            case "Land10003":
                if (normalObj.activeSelf)
                {
                    m_spineAnimationState.SetAnimation(0, $"{m_PrefabName}_Died3", true);
                }
                break;
            case "Land10004":
            case "Land10005":
                if (normalObj.activeSelf)
                {
                    m_spineAnimationState.SetAnimation(0, $"{m_PrefabName}_Died2", true);
                }
                break;
        }
    }

    /// <summary>
    /// Hides the name and health bar once NoFightTime runs out after the last exchange of blows.
    /// </summary>
    private void IsOutFight()
    {
        if (isPlayerTarget)
        {
            NoFightTime -= Time.deltaTime;
            if (NoFightTime < 0)
            {
                isPlayerTarget = false;
                Canvas.SetActive(false);
                BarBG.SetActive(false);
                MonsterName.gameObject.SetActive(false);
            }
            else
            {
                Canvas.SetActive(true);
                BarBG.SetActive(true);
                MonsterName.gameObject.SetActive(true);
            }
        
        }
    }

    private void RetreatRadiusCheck()
    {
        distanceToPlayer = Vector3.Distance(playerUnit.transform.position, transform.position);
        // Out of the player's area the monster stops retreating and chases.
        if (GameManager.Instance.PlayerData.IsAtArea())
        {
            if (distanceToPlayer >= GameManager.Instance.PlayerData.LightDis - 0.25 && distanceToPlayer <= GameManager.Instance.PlayerData.LightDis + 0.25)
            {
                currentState = MonsterState.Stay;
                is_Normal = false;
            }
        }
        else
        {
            currentState = MonsterState.Chase;
            is_Normal = false;
        }
        // The pursuit leash wins over the light checks above.
        if (distanceToInitial> m_PursuitRange)
        {
            is_Normal = false;
            currentState = MonsterState.Return;
        }
    }

    private void StayRadiusCheck()
    {
        distanceToPlayer = Vector3.Distance(playerUnit.transform.position, transform.position);
        if (m_Type == MonsterType.BOSS.ToInt32())
        {
            // Bosses enter combat with a one-shot idle played before the next state's animation.
            switch (name)
            {
                case "AMM100047":
                case "AMM100048":
                    if (distanceToPlayer < attackRange)
                    {
                        m_spineAnimationState.AddAnimation(0, $"{m_PrefabName}_Idle03", false, 0f);
                        currentState = MonsterState.Attack;
                        is_Normal = false;
                    }
                    else if (distanceToPlayer < m_WaringRange)
                    {
                        m_spineAnimationState.AddAnimation(0, $"{m_PrefabName}_Idle03", false, 0f);
                        currentState = MonsterState.Chase;
                        is_Normal = false;
                    }
                    break;
                case "AMM100059":
                    if (distanceToPlayer < attackRange)
                    {
                        m_spineAnimationState.AddAnimation(0, $"{m_PrefabName}_Idle_2", false, 0f);
                        currentState = MonsterState.Attack;
                        is_Normal = false;
                    }
                    else if (distanceToPlayer < m_WaringRange)
                    {
                        m_spineAnimationState.AddAnimation(0, $"{m_PrefabName}_Idle_2", false, 0f);
                        currentState = MonsterState.Chase;
                        is_Normal = false;
                    }
                    break;
                case "AMM100084":
                    if (distanceToPlayer < attackRange)
                    {
                        currentState = MonsterState.Attack;
                        is_Normal = false;
                    }
                    break;
            }
        }
        else
        {
            if (GameManager.Instance.PlayerData.IsAtArea())
            {
                // Closer than the band means back off, beyond it means close in, and inside it the
                // state stays unchanged. This keeps the monster at the edge of the player's light.
                if (distanceToPlayer <= GameManager.Instance.PlayerData.LightDis - 0.25)
                {
                    currentState = MonsterState.Retreat;
                    is_Normal = false;
                }
                else if (distanceToPlayer >= GameManager.Instance.PlayerData.LightDis + 0.25)
                {
                    currentState = MonsterState.Chase;
                    is_Normal = false;
                }
            }
            else
            {
                currentState = MonsterState.Chase;
                is_Normal = false;
            }
        }
    }

    private void WanderRadiusCheck()
    {
        distanceToPlayer = Vector3.Distance(playerUnit.transform.position, transform.position);
        distanceToInitial = Vector3.Distance(transform.position, initialPosition);
        // After the player dies, patrolling monsters only head home once they stray past the
        // pursuit range.
        if (!GameManager.Instance.PlayerData.IsAlive)
        {
            if (distanceToInitial > m_PursuitRange)
            {
                ResetRotation(TurnDiatance.TOLNITIAL);
                is_Normal = false;
            }
            return;
        }
        // m_AttackType picks the aggression rule: NoHaveFight only flees, AllDay always engages,
        // Day engages only when the current day state matches, and LateNight engages only at
        // night.
        switch ((MonsterType)m_AttackType)
        {
            case MonsterType.NoHaveFight:
                if (Vector3.Distance(playerUnit.transform.position, initialPosition) < m_WaringRange)
                {
                    EscapeByType();
                }
                break;
            case MonsterType.AllDay:
                if (distanceToPlayer < attackRange)
                {
                    currentState = MonsterState.Attack;
                    is_Normal = false;
                    EscapeByType();
                }
                else if (distanceToPlayer < m_WaringRange)
                {
                    currentState = MonsterState.Chase;
                    is_Normal = false;
                    EscapeByType();
                }
                if (distanceToInitial > m_PursuitRange)
                {
                    ResetRotation(TurnDiatance.TOLNITIAL);
                    is_Normal = false;
                }
                break;
            case MonsterType.Day:
                if (m_AttackType == (int)GameManager.Instance.PlayerData.CurrGameDayState)
                {
                    if (distanceToPlayer < attackRange)
                    {
                        currentState = MonsterState.Attack;
                        is_Normal = false;
                    }
                    else if (distanceToPlayer < m_WaringRange)
                    {
                        currentState = MonsterState.Chase;
                        is_Normal = false;
                    }
                    if (distanceToInitial > m_PursuitRange)
                    {
                        ResetRotation(TurnDiatance.TOLNITIAL);
                        is_Normal = false;
                    }
                }
                EscapeByType();
                break;
            case MonsterType.LateNight:
                if (GameManager.Instance.PlayerData.CurrGameDayState == GameDayState.Night)
                {
                    // While the player's light lasts, a LateNight monster may hold at the light
                    // edge. Without light it attacks or chases like the others.
                    if (GameManager.Instance.PlayerData.LightTime > 0)
                    {
                        if (distanceToPlayer <= GameManager.Instance.PlayerData.LightDis + 0.25 && distanceToPlayer >= GameManager.Instance.PlayerData.LightDis - 0.25)
                        {
                            currentState = MonsterState.Stay;
                            is_Normal = false;
                            EscapeByType();
                        }
                        if (distanceToPlayer < attackRange)
                        {
                            currentState = MonsterState.Attack;
                            is_Normal = false;
                            EscapeByType();
                        }
                        else if (distanceToPlayer < m_WaringRange)
                        {
                            currentState = MonsterState.Chase;
                            is_Normal = false;
                            EscapeByType();
                        }
                        if (distanceToInitial > m_PursuitRange)
                        {
                            ResetRotation(TurnDiatance.TOLNITIAL);
                            is_Normal = false;
                        }
                    }
                    else
                    {
                        if (distanceToPlayer < attackRange)
                        {
                            currentState = MonsterState.Attack;
                            is_Normal = false;
                            EscapeByType();
                        }
                        else if (distanceToPlayer < m_WaringRange)
                        {
                            currentState = MonsterState.Chase;
                            is_Normal = false;
                            EscapeByType();
                        }
                        if (distanceToInitial > m_PursuitRange)
                        {
                            ResetRotation(TurnDiatance.TOLNITIAL);
                            is_Normal = false;
                        }
                    }
                }
                break;
        }
    }

    private void ChaseRadiusCheck()
    {
        if (!GameManager.Instance.PlayerData.IsAlive)
        {
            currentState = MonsterState.Patrol;
            agent.isStopped = false;
            is_Normal = false;
            return;
        }
        distanceToPlayer = Vector3.Distance(playerUnit.transform.position, transform.position);
        distanceToInitial = Vector3.Distance(transform.position, initialPosition);
        if (m_Type == MonsterType.BOSS.ToInt32())
        {
            switch (name)
            {
                case "AMM100047":
                case "AMM100048":
                case "AMM100059":
                    if (distanceToPlayer < attackRange)
                    {
                        currentState = MonsterState.Attack;
                        is_Normal = false;
                    }
                    break;
            }
        }
        else
        {
            switch ((MonsterType)m_AttackType)
            {
                case MonsterType.AllDay:
                case MonsterType.Day:
                    if (distanceToPlayer < attackRange)
                    {
                        currentState = MonsterState.Attack;
                        is_Normal = false;
                        EscapeByType();
                    }
                    break;
                case MonsterType.LateNight:
                    if (GameManager.Instance.PlayerData.CurrGameDayState == GameDayState.Night)
                    {
                        if (GameManager.Instance.PlayerData.LightTime > 0)
                        {
                            // With the light on, a LateNight chaser stops once it is inside the
                            // light radius.
                            if (distanceToPlayer <= GameManager.Instance.PlayerData.LightDis)
                            {
                                currentState = MonsterState.Stay;
                                is_Normal = false;
                                EscapeByType();
                            }
                        }
                        else if (distanceToPlayer < attackRange)
                        {
                            currentState = MonsterState.Attack;
                            is_Normal = false;
                            EscapeByType();
                        }
                    }
                    break;
            }
        }
        // Leaving the pursuit range always sends the monster home, whatever was decided above.
        if (distanceToInitial > m_PursuitRange)
        {
            is_Normal = false;
            currentState = MonsterState.Return;
        }
    }

    //攻击状态要随时判断距离玩家的距离来改变状态，包括：静止，逃跑，攻击，然后是回到巡逻。
    private void AttackCheck()
    {
        // After the player dies, bosses stand and others patrol. The agent is released so they can
        // move again.
        if (!GameManager.Instance.PlayerData.IsAlive)
        {
            if (m_Type == MonsterType.BOSS.ToInt32())
            {
                currentState = MonsterState.Stay;
            }
            else
            {
                currentState = MonsterState.Patrol;
            }
            agent.isStopped = false;
            is_Normal = false;
            return;
        }
        distanceToPlayer = Vector3.Distance(playerUnit.transform.position, transform.position);
        if (currentState==MonsterState.BeAttack)
        {
            currentState = MonsterState.Attack;
        }
        if (m_Type == MonsterType.BOSS.ToInt32())
        {
            switch (name)
            {
                case "AMM100047":
                case "AMM100048":
                case "AMM100059":
                    // These bosses chase while the player is within the warning range and go home
                    // beyond it.
                    if (distanceToPlayer > attackRange)
                    {
                        if (distanceToPlayer < m_WaringRange)
                        {
                            currentState = MonsterState.Chase;
                        }
                        else
                        {
                            currentState = MonsterState.Return;
                        }
                    }
                    break;
                case "AMM100084":
                    // This boss never chases; it only attacks what comes within reach.
                    if (distanceToPlayer > attackRange)
                    {
                        currentState = MonsterState.Stay;
                        is_Normal = false;
                    }
                    break;
            }
        }
        else
        {
            if (distanceToPlayer > attackRange)
            {
                if (distanceToPlayer < m_WaringRange)
                {
                    currentState = MonsterState.Chase;
                }
                else
                {
                    currentState = MonsterState.Patrol;
                }
            }
        }
           
    }

    private void ReturnCheck()
    {
        distanceToInitial = Vector3.Distance(transform.position, initialPosition);
        distanceToPlayer = Vector3.Distance(playerUnit.transform.position, transform.position);
        if (m_Type == MonsterType.BOSS.ToInt32())
        {
            // A boss counts as home within 0.5 units and then returns to standing still with its
            // resting idle.
            if (distanceToInitial < 0.5f)
            {
                currentState = MonsterState.Stay;
                switch (name)
                {
                    case "AMM100047":
                    case "AMM100048":
                        m_spineAnimationState.AddAnimation(0, $"{m_PrefabName}_Idle01", true, 0f);
                        break;
                    case "AMM100059":
                        m_spineAnimationState.AddAnimation(0, $"{m_PrefabName}_Idle_1", true, 0f);
                        break;
                }
                is_Normal = false;
            }
        }
        else
        {
            switch ((MonsterType)m_AttackType)
            {
                case MonsterType.AllDay:
                case MonsterType.Day:
                    if (distanceToPlayer < attackRange)
                    {
                        currentState = MonsterState.Attack;
                        is_Normal = false;
                        EscapeByType();
                    }
                    else if (Vector3.Distance(playerUnit.transform.position, initialPosition) < m_PursuitRange && !GameManager.Instance.PlayerData.IsAtArea())
                    {
                        currentState = MonsterState.Chase;
                        is_Normal = false;
                        EscapeByType();
                    }
                    else if (distanceToInitial < 0.5f)
                    {
                        ResetRotation();
                        is_Normal = false;
                    }
                    break;
                case MonsterType.LateNight:
                    if (GameManager.Instance.PlayerData.CurrGameDayState == GameDayState.Night)
                    {
                        if (GameManager.Instance.PlayerData.LightTime > 0)
                        {
                            if (distanceToPlayer <= GameManager.Instance.PlayerData.LightDis)
                            {
                                is_Normal = false;
                                EscapeByType();
                            }
                            else
                            {
                                ResetRotation();
                                is_Normal = false;
                            }
                        }
                        else if (distanceToPlayer < attackRange)
                        {
                            currentState = MonsterState.Attack;
                            is_Normal = false;
                            EscapeByType();
                        }
                        else if (Vector3.Distance(playerUnit.transform.position, initialPosition) < m_WaringRange)
                        {
                            currentState = MonsterState.Chase;
                            is_Normal = false;
                            EscapeByType();
                        }
                        else if (distanceToInitial < 0.5f)
                        {
                            ResetRotation();
                            is_Normal = false;
                        }
                    }
                    else
                    {
                        // By day a LateNight monster goes back to wandering or standing as soon as
                        // it checks.
                        ResetRotation();
                        is_Normal = false;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// 0 never flees, 1 always flees, 2 flees only by day, 3 flees only by night. Callers run this
    /// after choosing Attack or Chase, so fleeing overrides those states.
    /// </summary>
    private void EscapeByType()
    {
        switch (m_EscapeTye)
        {
            case 0:
                return;
            case 1:
                currentState = MonsterState.Escape;
                break;
            case 2:
                if (GameManager.Instance.PlayerData.CurrGameDayState== GameDayState.Day)
                {
                    currentState = MonsterState.Escape;
                }
                break;
            case 3:
                if (GameManager.Instance.PlayerData.CurrGameDayState == GameDayState.Night)
                {
                    currentState = MonsterState.Escape;
                }
                break;
        }
    }

    public override void TakeDamage(int attack)
    {
        if (currentState == MonsterState.Die)
        {
            return;
        }
        // Any hit on a living monster pulls it into combat: it fights back at close range and
        // chases otherwise, whatever its usual behaviour.
        if (Vector3.Distance(transform.position, playerUnit.transform.position) < attackRange)
        {
            currentState = MonsterState.BeAttack;
        }
        else
        {
            currentState = MonsterState.Chase;
        }
        Hit.gameObject.SetActive(true);
        //带颜色闪动，现在先全部闪动
        Hit.Play("Hit");
        if (m_Hp > 0)
        {
            // A hit below the monster's defense still removes 1 health, so every hit counts.
            if (attack >= m_Defense)
            {
                m_Hp -= attack;
            }
            else
            {
                m_Hp -= 1;
            }
            // Name and health bar stay visible for 3 seconds after the last hit. IsOutFight counts
            // this down.
            NoFightTime = 3;
            Canvas.SetActive(true);
            BarBG.SetActive(true);
            MonsterName.gameObject.SetActive(true);
            // Health bar fill is current over max health. For example, 30 of 120 gives 0.25.
            BarAmount.fillAmount = (Convert.ToSingle(m_Hp) / Convert.ToUInt32(m_MaxHp));
            MonsterName.text = m_nMonsterName.ToString();
        }
        MonsterDie();
    }

    private void MonsterDie()
    {
        if (m_Hp <= 0)
        {
            // Death animations exist only on the front skeleton, so the back view is forced off
            // first.
            backObj.gameObject.SetActive(false);
            normalObj.gameObject.SetActive(true);
            if (name=="AMM100105")
            {
                SpecialDied();
            }
            else
            {
                m_spineAnimationState.SetAnimation(0, $"{m_PrefabName}_Died", false);
            }
            Canvas.SetActive(false);
            BarBG.SetActive(false);
            MonsterName.gameObject.SetActive(false);
            // Stops the agent and zeroes its speed so the body does not slide while the death
            // animation plays.
            agent.isStopped = true;
            agent.ResetPath();
            agent.path.ClearCorners();
            agent.speed = 0;
            currentState = MonsterState.Die;
            GlobalEvent.DispatchEvent(UIEventType.HiddleMonsterDialogue);
            // Fades the skeleton's alpha from 1 to 0 over 5 seconds through Active. The respawn
            // branch calls Active(1) to make the monster visible again.
            AnimSystem.CustomMethodToFloat(Active, 1f, 0, 5, 0, InterpType.Default, false, RepeatType.Once);
            shadow.gameObject.SetActive(false);

            string strGroupid = string.Empty;

            // With several drop entries, the first one whose day state matches the current one
            // wins. With a single entry, "1" allows it at any time; any other value must match the
            // current day state.
            if (m_DropTypeArr.Length > 1)
            {
                for (int i = 0; i < m_DropTypeArr.Length; i++)
                {
                    //等于当前状态
                    if (GameManager.Instance.PlayerData.CurrGameDayState == (GameDayState)Int32.Parse(m_DropTypeArr[i]))
                    {
                        strGroupid = m_DropGroupIdArr[i];
                        break;
                    }
                }
            }
            else
            {
                if (m_DropTypeArr[0] == "1" ||
                Int32.Parse(m_DropTypeArr[0]) == (int)(GameManager.Instance.PlayerData.CurrGameDayState))//昼夜限制
                {
                    strGroupid = m_DropGroupIdArr[0];
                }
            }

            DropTableGenerate data = DataGenerateManager<DropTableGenerate>.GetData(strGroupid);

            //掉落概率，按照概率瞬时掉落，多个算多次
            for (int i = 0; i < data.m_DropItem.Length ;i++)
            {
                // Random.Range with ints excludes the upper bound, so the roll is 0 to 9999. Drop
                // chances are read in ten-thousandths, and a value of 10000 or more always drops.
                bool isDrop = (UnityEngine.Random.Range(0,10000) <= data.m_DropPro[i])? true:false;
                if (isDrop)
                {
                    // m_DropNum holds "min_max". The +1 makes max inclusive, so "2_4" yields 2, 3
                    // or 4 items.
                    int dropNum = UnityEngine.Random.Range(int.Parse(data.m_DropNum[i].Split('_')[0]), int.Parse(data.m_DropNum[i].Split('_')[1]) + 1);

                    GameManager.Instance.CreateItem(data.m_DropItem[i], GetItemPos(2f), dropNum);
                    //判断是否在新手引导中
                    if (!GameManager.Instance.DeathRecordData.IsGuideOver)
                    {
                        //判断引导数据
                        FGuideData guidedata = GameManager.Instance.GuideData.Task;
                        if (guidedata != null)
                        {
                            // Advances the tutorial only while it sits on one of these two steps.
                            // This runs once for each item that actually drops, not once per kill.
                            if (guidedata.CurGuideID == "Task00602" || guidedata.CurGuideID== "Task00605")
                            {
                                ListGuildGenerate nextdata = DataGenerateManager<ListGuildGenerate>.GetData(guidedata.NextGuideID);
                                //更新为下一个数据
                                guidedata.CurGuideID = nextdata.m_key;
                                guidedata.NextGuideID = nextdata.m_NextID;
                                GameManager.Instance.GuideData.SetNewGuideData(guidedata);
                            }
                        }
                    }
                }
            }
            // This monster is hidden and parked under the mantis parent instead of staying in the
            // scene.
            if (m_nMonsterID== "AMM109104")
            {
                Canvas.SetActive(false);
                BarBG.SetActive(false);
                MonsterName.gameObject.SetActive(false);
                gameObject.SetActive(false);
                gameObject.transform.parent = GameManager.Instance.mantisParent.transform;
            }
        }
    }

    /// <summary>
    /// Items scatter within a square of ±value around the monster at ground height.
    /// </summary>
    public Vector3 GetItemPos(float value)
    {
        return new Vector3(transform.position.x + UnityEngine.Random.Range(-value, value), 0, transform.position.z + UnityEngine.Random.Range(-value, value));
    }

    /// <summary>
    /// 获取以玩家为原点的随机半圆形范围位置
    /// </summary>
    /// <returns></returns>
    private Vector3 GetRangePos()
    {
        Vector3 pos;
        Vector2 dir;
        dir.x = transform.position.x - playerUnit.transform.position.x;
        dir.y = transform.position.z - playerUnit.transform.position.z;
        float angle = Vector2.SignedAngle(Vector2.right, dir);
        angle = UnityEngine.Random.Range(angle - 30, angle + 30);
        // The retreat point is placed just outside the light radius, between LightDis and LightDis
        // + 1 from the player.
        float radius = UnityEngine.Random.Range(GameManager.Instance.PlayerData.LightDis, GameManager.Instance.PlayerData.LightDis + 1);
        pos.y = 0;
        pos.x = radius * Mathf.Cos(angle * Mathf.Deg2Rad);
        pos.z = radius * Mathf.Sin(angle * Mathf.Deg2Rad);
        pos.x += playerUnit.transform.position.x;
        pos.z += playerUnit.transform.position.z;
        return pos;
    }

    private bool IsAtO2Range(Vector3 pos)
    {
        bool isAtO2Range = false; 
        GameObject[] o2Ranges = GameObject.FindGameObjectsWithTag("O2range");
        float X_left, X_right, Z_left, Z_right;
        foreach (GameObject go in o2Ranges) {
            // Each zone is a square with a half-width of 5 times the zone's X scale, and that X
            // scale is used for both axes. For example, a zone at x=10 with scale 2 covers x from
            // 0 to 20.
            X_left = go.transform.position.x - 5 * go.transform.localScale.x;
            X_right = go.transform.position.x + 5 * go.transform.localScale.x;
            Z_left = go.transform.position.z - 5 * go.transform.localScale.x;
            Z_right = go.transform.position.z + 5 * go.transform.localScale.x;
            if ((pos.x >= X_left && pos.x <= X_right) && (pos.z >= Z_left && pos.z <= Z_right))
            {
                isAtO2Range = true;
                break;
            }
        }
        return isAtO2Range;
    }

    /// <summary>
    /// Only the front skeleton's alpha changes.
    /// </summary>
    private void Active(float value)
    {
        SkeletonAnimation.skeleton.A = value;
    }

    public void TrapBuffer(string buffid)
    {
        buffTable = DataGenerateManager<BuffTableGenerate>.GetData(buffid);

        //持续伤害buff，这个只有枯叶炸弹。
        if (buffid == "Buff10011")
        {
            isTrap = true;
            if (bufftime <= 0)
            {
                bufftime = buffTable.m_PersistTime;
            }
            //不叠加重置时间间隔
            intervalTime = buffTable.m_DeltaTime;
        }
        else//直接伤害
        {
            m_Hp -= buffTable.m_effectParam1[0];
            MonsterDie();
        }
    }

    public void HiddleObj()
    {
        if (monsterPool != null && this!=null&& monsterPool.IsSpawned(transform))
        {
            // activeTime is set before Despawn, but OnEnable sets it again to 1 second when the
            // pool reuses this object. Update keeps the agent off until that timer runs out.
            activeTime = 0.5f;
            agent.enabled = false;
            monsterPool.Despawn(transform);
        }
        
    }

    public void ShowName()
    {
        // Dead monsters show no name on hover.
        if (currentState==MonsterState.Die)
        {
            return;
        }
        PlayerData data = GameManager.Instance.PlayerData;
        // Uses the same formula as the monster's own attack, with the roles swapped. White means
        // the player's hit would reach the defense and deal full damage; red means each hit would
        // only remove 1 health, as in TakeDamage.
        int damage = Mathf.CeilToInt((data.ATK * data.ATK) / (data.ATK + m_Defense));
        if (damage >= m_Defense)
        {
            MonsterName.color = Color.white;
        }
        else
        {
            MonsterName.color = Color.red;
        }
        Canvas.gameObject.SetActive(true);
        MonsterName.gameObject.SetActive(true);
        MonsterName.text = m_nMonsterName.ToString();
        // Hovering shows only the name; the health bar appears once combat starts.
        BarBG.SetActive(false);
    }

    public void HideName()
    {
        Canvas.gameObject.SetActive(false);
        MonsterName.gameObject.SetActive(false);
        BarBG.SetActive(false);
    }

    /// <summary>
    /// A reused pool object starts fresh: state setup reruns and the agent waits one second.
    /// </summary>
    private void OnEnable()
    {
        is_Normal = false;
        activeTime = 1f;
    }

    private void OnDisable()
    {
        is_Normal = false;
        // Closes any dialogue this monster had opened, so it does not stay on screen after the
        // monster is gone.
        GlobalEvent.DispatchEvent(UIEventType.HiddleMonsterDialogue);
    }

    private void OnDestroy()
    {
        GlobalEvent.DispatchEvent(UIEventType.HiddleMonsterDialogue);
    }
}
