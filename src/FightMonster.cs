/*
 * Drives one fight monster through a Chase, Attack/BeAttack and Die state machine each frame, and
 * swaps between a front-facing and a back-facing Spine skeleton to match its heading. Update reads
 * currentState and runs one branch. Chase walks a NavMeshAgent toward the player, and
 * ChaseRadiusCheck switches to Attack inside attackRange. Attack and BeAttack count down an attack
 * timer, hit the player and let AttackCheck fall back to Chase. TakeDamage is called from outside:
 * it lowers hp, forces BeAttack or Die, and on death ends the fight and destroys the object. Start
 * must run first, since every branch uses the skeletons, agent and UI objects it finds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using Spine.Unity;
using Spine;
using UnityEngine.UI;

public class FightMonster : Actor
{
    /// <summary>
    /// Looked up again by the Player tag on every Update that gets past the early return, so it
    /// follows whichever object holds the tag.
    /// </summary>
    GameObject playerUnit;
    /// <summary>
    /// Distance in world units that starts and ends attacking. ChaseRadiusCheck enters Attack when
    /// strictly closer, and AttackCheck returns to Chase when strictly farther, so a distance
    /// exactly equal to it keeps the current state.
    /// </summary>
    public float attackRange = 2f;

    /// <summary>
    /// Front-facing skeleton, mirrored left or right through ScaleX by TrunDir; it is the only
    /// skeleton used for hurt and death animations.
    /// </summary>
    SkeletonAnimation SkeletonAnimation;
    Spine.AnimationState m_spineAnimationState;

    /// <summary>
    /// Back-facing skeleton, shown only while the monster heads mostly along +z.
    /// </summary>
    SkeletonAnimation m_BackskeletonAnimation;
    Spine.AnimationState m_BackspineAnimationState;
    public GameObject normalObj;
    public GameObject backObj;

    float distanceToPlayer;
    Vector3 target;
    NavMeshAgent agent;
    /// <summary>
    /// Counts Update calls; it is only read by the early-return test.
    /// </summary>
    int curUpdate = 0;
    /// <summary>
    /// Set once the walk clip has been started for the current chase, so it isn't restarted every
    /// frame. It is cleared when the monster enters Attack or the player is dead.
    /// </summary>
    bool is_Normal;
    /// <summary>
    /// Same role as is_Normal for the looping attack clip. It is cleared when BeAttack turns into
    /// Attack or the monster falls back to Chase, so the attack clip starts again.
    /// </summary>
    bool is_Hit;

    public GameObject BarBG;
    public Image BarAmount;
    public Text MonsterName;
    public GameObject Canvas;
    GameObject toggle;

    public void Start()
    {
        // Needs a child named exactly like this object and one named with a _Back suffix.
        // Transform.Find returns null otherwise, and reading gameObject then throws.
        normalObj = transform.Find(name).gameObject;
        backObj = transform.Find(string.Format("{0}_Back", name)).gameObject;

        agent = GetComponent<NavMeshAgent>();
        agent.enabled = true;
        // Speed is copied once here, so later changes to m_MoveSpeed don't reach the agent.
        agent.speed = m_MoveSpeed;

        currentState = MonsterState.Chase;
        toggle = Utils.FindRecursively(transform, "Toggle").gameObject;
        // FightLand adds this component at run time, so its bar and name are found by part name
        // too.
        Canvas = transform.Find("Canvas").gameObject;
        BarBG = Utils.FindRecursively(transform, "BarBG").gameObject;
        MonsterName = Utils.FindRecursively(transform, "MonsterName").GetComponent<Text>();

        // The animation states are cached from the skeleton components and used for every later
        // SetAnimation call.
        SkeletonAnimation = normalObj.GetComponent<SkeletonAnimation>();
        m_spineAnimationState = SkeletonAnimation.state;

        m_BackskeletonAnimation = backObj.GetComponent<SkeletonAnimation>();
        m_BackspineAnimationState = m_BackskeletonAnimation.state;
    }

    /// <summary>
    /// Picks the skeleton and mirroring from a direction vector that isn't normalised, so the 0.7
    /// thresholds apply to raw world offsets. For example, (0, 0, 5) shows the back skeleton and
    /// (-3, 0, 0.5) shows the front one with ScaleX 1. (0.5, 0, 0.2) matches no band and falls to
    /// the sign test, giving ScaleX -1.
    /// </summary>
    private void TrunDir(Vector3 dir)
    {
        if (dir.x >= -0.7f && dir.x <= 0.7f && dir.z >= 0.7f)
        {
            normalObj.SetActive(false);
            backObj.SetActive(true);
            return;
        }
        if (dir.x <= -0.7f && (dir.z >= -0.7f && dir.z <= 0.7f))
        {
            normalObj.SetActive(true);
            backObj.SetActive(false);
            SkeletonAnimation.skeleton.ScaleX = 1;
            return;
        }
        if (dir.x >= 0.7f && (dir.z >= -0.7f && dir.z <= 0.7f))
        {
            normalObj.SetActive(true);
            backObj.SetActive(false);
            SkeletonAnimation.skeleton.ScaleX = -1;
            return;
        }
        // Leftover diagonal and short vectors, including mostly -z ones, take the front skeleton,
        // facing by the sign of x.
        if (dir.x < 0)
        {
            normalObj.SetActive(true);
            backObj.SetActive(false);
            SkeletonAnimation.skeleton.ScaleX = 1;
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
        // Pins the rotation every frame so the sprites keep a fixed 45 degree tilt.
        transform.localEulerAngles = new Vector3(45, 0, 0);
        curUpdate++;
        // Before the game begins, only the first four updates get past here; from the fifth on,
        // curUpdate / 5 is nonzero and the method returns early.
        if (!GameManager.Instance.Begin && curUpdate / 5 != 0)
        {
            return;
        }
        playerUnit = GameObject.FindGameObjectWithTag("Player");
        switch (currentState)
        {
            case MonsterState.Chase:
                //触发战斗
                IsOutFight();
                BarBG.SetActive(true);
                Canvas.SetActive(true);
                MonsterName.gameObject.SetActive(true);

                // Chooses the walk clip for whichever skeleton TrunDir left active on the previous
                // frame.
                if (!is_Normal)
                {
                    if (normalObj.activeSelf)
                    {
                        m_spineAnimationState.SetAnimation(0, string.Format("{0}_Walk", m_PrefabName), true);
                    }
                    else
                    {
                        m_BackspineAnimationState.SetAnimation(0, string.Format("{0}_Back_Walk", m_PrefabName), true);
                    }
                    is_Normal = true;
                }

                target = playerUnit.transform.position;
                // Started on every chase frame. Each Wait resumes the agent after the shared delay
                // and heads for whatever target holds at that moment.
                StartCoroutine("Wait");
                TrunDir(target - transform.position);
                ChaseRadiusCheck();
                break;
            case MonsterState.Attack:
            case MonsterState.BeAttack:
                BarBG.SetActive(true);
                Canvas.SetActive(true);
                MonsterName.gameObject.SetActive(true);

                if (!is_Hit)
                {
                    if (normalObj.activeSelf)
                    {
                        m_spineAnimationState.SetAnimation(0, string.Format("{0}_Attack", m_PrefabName), true);
                    }
                    else
                    {
                        m_BackspineAnimationState.SetAnimation(0, string.Format("{0}_Back_Attack", m_PrefabName), true);
                    }
                    is_Hit = true;
                }
                // m_AtkSpeed is a countdown in seconds, and the player is hit only when it reaches
                // zero while the state is Attack. With m_MaxAtkSpeed 1.5, a hit lands every 1.5
                // seconds. With attack 10 and player DEF 10, the damage is ceil(100 / 20) = 5.
                m_AtkSpeed -= Time.deltaTime;
                if (m_AtkSpeed <= 0)
                {
                    m_AtkSpeed = m_MaxAtkSpeed;
                    // A BeAttack frame resets the timer without hitting; AttackCheck below then
                    // turns BeAttack into Attack.
                    if (currentState == MonsterState.Attack)
                    {
                        int attack = Mathf.CeilToInt((m_Attack * m_Attack) / (m_Attack + GameManager.Instance.PlayerData.DEF));
                        playerUnit.GetComponent<Player>().TakeDamage(attack);
                    }
                }
                AttackCheck();
                // Stops the agent and clears any path set by a Wait coroutine, so the monster
                // stands still while attacking.
                agent.isStopped = true;
                agent.ResetPath();
                agent.path.ClearCorners();
                TrunDir(playerUnit.transform.position - transform.position);
                break;
            case MonsterState.Die:
                BarBG.SetActive(false);
                Canvas.SetActive(false);
                MonsterName.gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Waits for GameManager.Instance.delay, then restarts the agent toward target. Stopping by
    /// name inside the coroutine also stops other Wait coroutines started by name on this
    /// component.
    /// </summary>
    public IEnumerator Wait()
    {
        yield return GameManager.Instance.delay;
        agent.isStopped = false;
        agent.SetDestination(target);
        StopCoroutine("Wait");
    }

    /// <summary>
    /// NoFightTime counts down while chasing; once it drops below zero, the health bar, canvas and
    /// name are hidden.
    /// </summary>
    void IsOutFight()
    {
        //超时脱离战斗状态

        NoFightTime -= Time.deltaTime;
        if (NoFightTime < 0)
        {
            BarBG.SetActive(false);
            Canvas.SetActive(false);
            MonsterName.gameObject.SetActive(false);
        }
    }

    private void ChaseRadiusCheck()
    {
        // With the player dead, the monster keeps its state, lets the agent move, and clears both
        // animation flags so the right clip is set again later.
        if (!GameManager.Instance.PlayerData.IsAlive)
        {
            agent.isStopped = false;
            is_Hit = false;
            is_Normal = false;
            return;
        }

        //攻击状态check
        distanceToPlayer = Vector3.Distance(playerUnit.transform.position, transform.position);
        if (distanceToPlayer < attackRange)
        {
            currentState = MonsterState.Attack;
            // Clearing is_Normal makes the walk clip start again on the next return to Chase.
            is_Normal = false;
        }
    }

    private void AttackCheck()
    {
        if (!GameManager.Instance.PlayerData.IsAlive)
        {
            agent.isStopped = false;
            is_Hit = false;
            is_Normal = false;
            return;
        }

        //状态回退check
        distanceToPlayer = Vector3.Distance(playerUnit.transform.position, transform.position);
        //怪物受击状态
        if (currentState == MonsterState.BeAttack)
        {
            currentState = MonsterState.Attack;
            is_Hit = false;
        }
        // Out of attackRange the monster goes back to chasing.
        if (distanceToPlayer > attackRange)
        {
            currentState = MonsterState.Chase;
            is_Hit = false;
        }
    }

    public override void TakeDamage(int attack)
    {
        // Hits are ignored once dead, so repeated hits can't replay the death or reopen the result
        // window. Any other hit forces BeAttack, and hp is lowered only while positive, so the
        // killing hit can leave it below zero.
        if (currentState == MonsterState.Die)
        {
            return;
        }
        currentState = MonsterState.BeAttack;

        if (m_Hp > 0)
        {
            m_Hp -= attack;
        }
        if (m_Hp > 0)
        {
            // Hurt clips are played only on the front skeleton, so it is shown even if the monster
            // was facing away.
            normalObj.SetActive(true);
            backObj.SetActive(false);

            //更新怪物受伤的动画
            if (m_Type == 11)
            {
                switch (name)
                {
                    case "AMM100047":
                    case "AMM100048":
                        m_spineAnimationState.SetAnimation(0, string.Format("{0}_Idle02", m_PrefabName), true);
                        break;
                    case "AMM100059":
                        m_spineAnimationState.SetAnimation(0, string.Format("{0}_Idle_3", m_PrefabName), true);
                        break;
                    case "AMM100084":
                        m_spineAnimationState.SetAnimation(0, string.Format("{0}_Idle", m_PrefabName), true);
                        break;
                }

            }
            else if (name == "AMM100105")
            {
                m_spineAnimationState.SetAnimation(0, string.Format("{0}_Idle1", m_PrefabName), true);
            }
            else
            {
                m_spineAnimationState.SetAnimation(0, string.Format("{0}_Idle", m_PrefabName), true);
            }
            // Restarting the attack timer makes the monster wait a full interval before striking
            // back.
            m_AtkSpeed = m_MaxAtkSpeed;
        }
        else
        {
            // On death the fight is marked won and the result window opens before the object is
            // destroyed once the death animation has played.
            backObj.gameObject.SetActive(false);
            normalObj.gameObject.SetActive(true);
            if (name == "AMM100105")
            {
                // This monster's death clip depends on the land id; for an id not listed, no new
                // clip is set.
                SpecialDied();
            }
            else
            {
                m_spineAnimationState.SetAnimation(0, string.Format("{0}_Died", m_PrefabName), false);
            }
            currentState = MonsterState.Die;
            //战斗结束  打开战斗结算界面
            GameManager.Instance.FightData.isOver = true;
            GameManager.Instance.FightData.isWin = true;
            UIManager.OpenUIWindow<FightWindow>();

            // The delay is the length of whatever clip is now on track 0, or 0 seconds if there is
            // none, so a looping SpecialDied clip still plays one full length before removal.
            TrackEntry dieEntry = m_spineAnimationState.GetCurrent(0);
            Destroy(gameObject, dieEntry != null && dieEntry.Animation != null ? dieEntry.Animation.Duration : 0f);
        }
    }

    private void SpecialDied()
    {
        // TakeDamage activates normalObj just before calling this, so the activeSelf tests pass on
        // that path.
        switch (m_LandID)
        {
            case "Land10000":
            case "Land10001":
                if (normalObj.activeSelf)
                {
                    m_spineAnimationState.SetAnimation(0, string.Format("{0}_Died1", m_PrefabName), true);
                }
                break;
            case "Land10002":
                if (normalObj.activeSelf)
                {
                    m_spineAnimationState.SetAnimation(0, string.Format("{0}_Died4", m_PrefabName), true);
                }
                break;
            case "Land10003":
                if (normalObj.activeSelf)
                {
                    m_spineAnimationState.SetAnimation(0, string.Format("{0}_Died3", m_PrefabName), true);
                }
                break;
            case "Land10004":
            case "Land10005":
                if (normalObj.activeSelf)
                {
                    m_spineAnimationState.SetAnimation(0, string.Format("{0}_Died2", m_PrefabName), true);
                }
                break;
        }
    }

    private void OnDisable()
    {
        // Hides the floating UI whenever the component is disabled, which includes when the object
        // is destroyed.
        BarBG.SetActive(false);
        Canvas.SetActive(false);
        MonsterName.gameObject.SetActive(false);
    }
}
