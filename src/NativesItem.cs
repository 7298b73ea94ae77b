/*
 * Controls one native's screen label and its pop-up panel, created by
 * AboriginalNativesWindow.CreateItem. InitItem stores the world object's name and NPC type and
 * hooks the four buttons. Clicking the label on an Aboriginal entry finds the tagged world object
 * with that name, caches its AboriginalNatives, fills localized texts and opens the panel. Recruit
 * and DriveAway both act on that cached native, so they rely on the label having been clicked
 * first. A successful recruit asks the window, one frame later, to destroy this label through
 * DestoryNativeToggle.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class NativesItem : MonoBehaviour {

    /// <summary>
    /// Same string as the window's ToggleDic key and the world native's GameObject name. It is used
    /// both to find the native and to request this label's removal.
    /// </summary>
    private string UUID;

    public GameObject Body;
    public GameObject NativeBody;
    public Button Close;
    public Button Recruit;
    public Button DriveAway;


    public Image Icon;
    public Text NativeName;
    public Text HaveNativeNum;
    public Text NativeState;
    public Text Text;


    /// <summary>
    /// Stays null until OnBtnClick finds a tagged object named UUID.
    /// </summary>
    private AboriginalNatives native;
    private NPCType WanderType;

    /// <summary>
    /// Listeners are added, never replaced, so each extra call to InitItem registers every handler
    /// again.
    /// </summary>
    public void InitItem(string uuid,NPCType type)
    {
        UUID = uuid;
        WanderType = type;
        GetComponent<Button>().onClick.AddListener(OnBtnClick);
        Close.onClick.AddListener(OnCloseClick);
        Recruit.onClick.AddListener(OnRecruitClick);
        DriveAway.onClick.AddListener(OnDriveAwayClick);
    }


    /// <summary>
    /// Sends the native back through ResetPosition and hides the panels, but leaves this label in
    /// place. It also clears isHaveNatives and broadcasts RefreshIsCreateNative.
    /// </summary>
    private void OnDriveAwayClick()
    {

        

        GameManager.Instance.PlayerData.isHaveNatives = false;
        SoundTableGenerate t_Musicdata = DataGenerateManager<SoundTableGenerate>.GetData("Sou20305");
        AudioPlayManager.PlaySFX2D(t_Musicdata.m_Resource);

        Recruit.transform.Find("Guide").gameObject.SetActive(false);
        Body.gameObject.SetActive(false);
        NativeBody.SetActive(false);
        native.ResetPosition();

        GlobalEvent.DispatchEvent(UIEventType.RefreshIsCreateNative);

    }

    private void OnCloseClick()
    {
        Recruit.transform.Find("Guide").gameObject.SetActive(false);
        NativeBody.SetActive(false);
    }

    private void OnRecruitClick()
    {
        GameManager.Instance.ClickButtonSFX();
        

        // With a MaxPopulation of 0, only the message box opens, and only if none is already
        // active. The native is left untouched.
        if(GameManager.Instance.PlayerData.MaxPopulation == 0)
        {
            if(MessageBoxWindow.Instance == null || !MessageBoxWindow.Instance.gameObject.activeSelf)
            {
                UIManager.OpenUIWindow("MessageBoxWindow", (UI, objs) =>
                {
                    MessageBoxWindow.ShowMessagePage(GameManager.Instance.GetLanguageByString("NativesItem_10001"));
                });
            }
        }
        else
        {
            // The follow-up only runs when DestoryObj returns true: the flag is cleared, refresh
            // events and a sound fire, and the label's removal is scheduled.
            if (native.DestoryObj())
            {
                GameManager.Instance.PlayerData.isHaveNatives = false;
                GlobalEvent.DispatchEvent(UIEventType.RefreshIsCreateNative);
                SoundTableGenerate t_Sounddata = DataGenerateManager<SoundTableGenerate>.GetData("Sou20304");
                AudioPlayManager.PlaySFX2D(t_Sounddata.m_Resource);
                GlobalEvent.DispatchEvent(UIEventType.RefreshCampNPCCount);
                // Started by name, so the StopCoroutine("WaitDestory") inside the routine refers
                // to the same name.
                StartCoroutine("WaitDestory");
            }
            if (!GameManager.Instance.DeathRecordData.IsGuideOver)
            {
                FGuideData t_Data = GameManager.Instance.GuideData.Task;
                //凯瑟琳加入
                if (t_Data != null && t_Data.CurGuideID == "Task00712")
                {
                    GlobalEvent.DispatchEvent(UIEventType.HideNativeGuide);

                    Recruit.transform.Find("Guide").gameObject.SetActive(false);
                    ListGuildGenerate nextData = DataGenerateManager<ListGuildGenerate>.GetData(t_Data.NextGuideID);
                    t_Data.CurGuideID = nextData.m_key;
                    t_Data.NextGuideID = nextData.m_NextID;
                    GameManager.Instance.GuideData.SetNewGuideData(t_Data);
                }
            }

        }


        // The panel closes on every path, whether or not the recruit succeeded.
        NativeBody.SetActive(false);

        if (!GameManager.Instance.DeathRecordData.IsGuideOver)
        {
            FGuideData t_Data = GameManager.Instance.GuideData.Task;
            //不能加入
            if (t_Data != null && t_Data.CurGuideID == "Task00707")
            {
                Recruit.transform.Find("Guide").gameObject.SetActive(false);
            }
        }
    }

    private IEnumerator WaitDestory()
    {
        yield return new WaitForEndOfFrame();
        // Dispatched at end of frame, so the window's DestoryItem removes this label after the
        // click handler has finished.
        GlobalEvent.DispatchEvent(UIEventType.DestoryNativeToggle, UUID);
        StopCoroutine("WaitDestory");
    }

    /// <summary>
    /// During the two listed guide steps, the Guide marker moves from the label to the Recruit
    /// button. NPC and SpecialNPC types only play the click sound. For Aboriginal, the loop keeps
    /// the last object named UUID. If none matches, native keeps its earlier value.
    /// </summary>
    private void OnBtnClick()
    {

        if (!GameManager.Instance.DeathRecordData.IsGuideOver)
        {
            FGuideData t_Data = GameManager.Instance.GuideData.Task;

            if (t_Data != null && (t_Data.CurGuideID == "Task00707" || t_Data.CurGuideID == "Task00712"))
            {
                transform.Find("Guide").gameObject.SetActive(false);
                Recruit.transform.Find("Guide").gameObject.SetActive(true);
            }
        }

        GameManager.Instance.ClickButtonSFX();
        switch (WanderType)
        {
            case NPCType.NPC:
            case NPCType.SpecialNPC:
                break;
            case NPCType.Aboriginal:
                GameObject[] ong = GameObject.FindGameObjectsWithTag("Natives");
                for (int i = 0; i < ong.Length; i++)
                {
                    if (UUID == ong[i].name)
                    {
                        native = ong[i].GetComponent<AboriginalNatives>();
                    }
                }

                                // The player's current Population fills the localized count
                                // format. The other texts are fixed localized strings.
                                HaveNativeNum.text = string.Format(GameManager.Instance.GetLanguageByString("NativesItem_10002"), GameManager.Instance.PlayerData.Population);
                NativeState.text = GameManager.Instance.GetLanguageByString("NativesItem_10003");

                NativeName.text = GameManager.Instance.GetLanguageByString("NativesItem_10004");
                Text.text = GameManager.Instance.GetLanguageByString("NativesItem_10005");

                Recruit.transform.Find("Text").GetComponent<Text>().text = GameManager.Instance.GetLanguageByString("NativesItem_10006");
                DriveAway.transform.Find("Text").GetComponent<Text>().text = GameManager.Instance.GetLanguageByString("NativesItem_10007");


                Body.gameObject.SetActive(true);
                NativeBody.SetActive(true);
                break;
        }
    }
}
