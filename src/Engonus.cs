/*
 * Moves one of two scripted guide natives between StartPos and EndPos on a NavMeshAgent and
 * advances the guide when they stop. Lai walks it in to EndPos, and Tao sends it back to StartPos
 * marked for deletion. Update watches desiredVelocity: it turns the sprite while running, switches
 * to Idle when velocity reaches zero and returns to Run when it moves again. On arrival the guide
 * moves on once both EngonusDic entries have stopped; on return the object is destroyed near
 * StartPos. fGuide must be assigned before arrival, since the arrival step writes to it.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Spine;
using Spine.Unity;

public class Engonus : MonoBehaviour
{
    public SkeletonAnimation SkeletonAnimation;
    private Spine.AnimationState m_spineAnimationState;
    private SkeletonAnimation m_BackskeletonAnimation;
    private Spine.AnimationState m_BackspineAnimationState;

    private GameObject normalObj;
    private GameObject backObj;
    public NavMeshAgent navMeshAgent;
    /// <summary>
    /// The other instance reads this flag through EngonusDic to decide when both have arrived.
    /// </summary>
    public bool IsRun = true;
    public Vector3 StartPos=Vector3.zero;
    public Vector3 EndPos = Vector3.zero;
    public GameObject TipsObj;
    public ListGuildGenerate ListGuide;
    public FGuideData fGuide;
    private bool IsDelete;
    void Start()
    {

        normalObj =  transform.Find("ANP100031").gameObject;
        SkeletonAnimation = normalObj.GetComponent<SkeletonAnimation>();
        m_spineAnimationState = SkeletonAnimation.state;
        backObj=transform.Find("ANP100031_Back").gameObject;
        m_BackskeletonAnimation = backObj.GetComponent<SkeletonAnimation>();
        m_BackspineAnimationState = m_BackskeletonAnimation.state;
    }
    public void Lai()
    {
        // Resolves the skeleton children when Lai is called before Start has run.
        if (!normalObj)
        {
            normalObj = transform.Find("ANP100031").gameObject;
            SkeletonAnimation = normalObj.GetComponent<SkeletonAnimation>();
            m_spineAnimationState = SkeletonAnimation.state;
        }
        if (!backObj)
        {
            backObj = transform.Find("ANP100031_Back").gameObject;
            m_BackskeletonAnimation = backObj.GetComponent<SkeletonAnimation>();
            m_BackspineAnimationState = m_BackskeletonAnimation.state;
        }
        IsDelete = false;
        Run();
        navMeshAgent.SetDestination(EndPos);
    }

    public void Tao()
    {
        IsDelete = true;
        Run();
        navMeshAgent.SetDestination(StartPos);
    }
    public void Idle()
    {
        IsRun = false;
        if (normalObj.activeSelf)
        {
            m_spineAnimationState.SetAnimation(0, "ANP100031_Idle", true);

        }
        // Restores normal speed on the front skeleton that Run doubled.
        SkeletonAnimation.timeScale = 1f;
        if (navMeshAgent.hasPath)
        {
            navMeshAgent.ResetPath();
        }
    }
    public void Run()
    {
        IsRun = true;
        if (normalObj.activeSelf)
        {
            m_spineAnimationState.SetAnimation(0, "ANP100031_Walk", true);
        }
        else
        {
            m_BackspineAnimationState.SetAnimation(0, "ANP100031_Back_Walk", true);
        }

        // Only the front skeleton's speed is doubled, even when the back walk is playing.
        SkeletonAnimation.timeScale = 2f;

    }

    // Update is called once per frame
  private void Update()
    {
        transform.localEulerAngles = new Vector3(45, 0, 0);
        if (IsRun)
        {
            TrunDir(navMeshAgent.desiredVelocity);
        }
       

        // Zero desired velocity means the path has ended or none is set; IsRun makes the stop
        // handling run once per stop.
        if (navMeshAgent.desiredVelocity == Vector3.zero)
        {
            if (IsRun)
            {
                Idle();
                if (IsDelete)
                {
                    // On the return leg the object is destroyed only within 1 unit of StartPos,
                    // and first advances the guide if the current step is Task00106; stopping
                    // farther away leaves it idle.
                    if ((transform.position- StartPos).magnitude<1f)
                    {
                        if (GameManager.Instance.GuideData.Task.CurGuideID=="Task00106")
                        {
                            ListGuide = DataGenerateManager<ListGuildGenerate>.GetData(
                       GameManager.Instance.GuideData.Task.NextGuideID);
                          
                            fGuide.CurGuideID = ListGuide.m_key;
                            fGuide.NextGuideID = ListGuide.m_NextID;
                            GameManager.Instance.GuideData.SetNewGuideData(fGuide);
                        }
                     
                        Destroy(gameObject);
                    }
              
                 
                }
                else
                {
                    // Each arriving instance checks both entries. The one that stops second sees
                    // both idle, closes the dialogue window and advances the guide once using its
                    // own fGuide.
                    bool A = GameManager.Instance.EngonusDic["土著A"].IsRun;
                    bool B = GameManager.Instance.EngonusDic["土著B"].IsRun;
                    if(A==false&&B==false)
                    {
                        UIManager.CloseUIWindow<NativeDialogueWindow>(true);
                        ListGuide = DataGenerateManager<ListGuildGenerate>.GetData(
                     fGuide.NextGuideID);

                        fGuide.CurGuideID = ListGuide.m_key;
                        fGuide.NextGuideID = ListGuide.m_NextID;
                        GameManager.Instance.GuideData.SetNewGuideData(fGuide);
                    }
               

                  
                }
               
            }
        }
        else
        {
            if (!IsRun)
            {
                Run();
            }
        }

    }

    private void TrunDir(Vector3 dir)
    {

        // A heading with z of at least 0.7 shows the back skeleton, whatever x is. Otherwise the
        // front skeleton gets ScaleX 1 for negative x and -1 for the rest.
        if ((dir.x >= -0.7f || dir.x <= 0.7f) && dir.z >= 0.7f)
        {
            backObj.gameObject.SetActive(true);
            normalObj.gameObject.SetActive(false);
        }
        else
        {
            backObj.gameObject.SetActive(false);
            normalObj.gameObject.SetActive(true);
            if (dir.x <= -0.7f && (dir.z >= -0.7f || dir.z <= 0.7f))
            {
                SkeletonAnimation.skeleton.ScaleX = 1;
            }
            else if(dir.x >= 0.7f && (dir.z >= -0.7f || dir.z <= 0.7f))
            {
                SkeletonAnimation.skeleton.ScaleX = -1;
            }
            else if (dir.x < 0)
            {
                SkeletonAnimation.skeleton.ScaleX = 1;
            }
            else
            {
                SkeletonAnimation.skeleton.ScaleX = -1;
            }

        }
    
       
           

 }
}
