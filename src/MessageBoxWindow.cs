/*
 * Provides a single modal message box. ShowMessagePage writes the text and button labels, shows or
 * hides the Sure and Cancel buttons, and stores a callback and its arguments for each button on
 * Instance. When clicked, each button runs its stored callback, then closes and destroys the
 * window. The Close button also advances the tutorial at one step. Instance is set in Awake, so a
 * MessageBoxWindow must exist before any static call.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageBoxWindow : UIWindowBase
{
    public delegate void ButtonDelegate(object[] param); //申明一个委托，详细信息可自行百度

    /// <summary>
    /// Set in Awake to the most recently awakened box; every static method and handler reaches the
    /// box through it.
    /// </summary>
    public static MessageBoxWindow Instance;

    private ButtonDelegate onClickSureBtn; //用来记录某同意按钮需要调用的函数
    private object[] sureMethodParam; //某同意按钮需要调用的函数的参数

  

    private ButtonDelegate onClickCancleBtn; //用来记录某取消按钮需要调用的函数
    private object[] CancleMethodParam; //某取消按钮需要调用的函数的参数

    public GameObject blackBg;

    void Awake()
    {
        Instance = this;
    }


    void Start()
    {
        AddOnClickListener("SureBtn", OnClickSureBtn);
        AddOnClickListener("CancleBtn", OnClickCancleBtn);
        AddOnClickListener("CloseBtn", OnClickCloseBtn);

        GetComponent<Canvas>().overrideSorting = true; //确保这个窗口是active的时候总会挡住其他窗口的按键响应
    }

    #region 监听事件处理

    /// <summary>
    /// Close always closes the box. While the tutorial is unfinished, the shown text equals the
    /// "NativesItem_10001" string and the current step is "Task00707", it first advances the
    /// tutorial. It then runs the Sure callback, not the Cancel one, if one is stored.
    /// </summary>
    private void OnClickCloseBtn(InputUIOnClickEvent inputEvent)
    {
        GameManager.Instance.CloseWindowSFX();
        if (!GameManager.Instance.DeathRecordData.IsGuideOver)
        {
            if (Instance.GetText("Infotext").text == GameManager.Instance.GetLanguageByString("NativesItem_10001"))
            {         
                var TaskData = GameManager.Instance.GuideData.Task;
                if (TaskData != null)
                {
                    if (TaskData.CurGuideID == "Task00707")
                    {
                        // Moves one step ahead: the next step's entry becomes the current step,
                        // its m_NextID becomes the next step, and the result is saved through
                        // SetNewGuideData.
                        var listGuild = DataGenerateManager<ListGuildGenerate>.GetData(TaskData.NextGuideID);
                        TaskData.CurGuideID = listGuild.m_key;
                        TaskData.NextGuideID = listGuild.m_NextID;
                        GameManager.Instance.GuideData.SetNewGuideData(TaskData);
                    }
                }
            }
        }
        if (onClickSureBtn != null)
        {
            onClickSureBtn(sureMethodParam); //这句有点绕，请自行百度
        }

        UIManager.CloseUIWindow<MessageBoxWindow>(true, (UI, objs) =>
        {
            UIManager.DestroyUI(this); //简单说就是为了防止黑色遮罩突然不见的问题
        });
    }

    /// <summary>
    /// With no Cancel callback stored, clicking Cancel only plays the sound and the box stays open.
    /// </summary>
    private void OnClickCancleBtn(InputUIOnClickEvent inputEvent)
    {
        GameManager.Instance.ClickButtonSFX();
        if (onClickCancleBtn != null)
        {
            onClickCancleBtn(CancleMethodParam); //这句有点绕，请自行百度
            UIManager.CloseUIWindow<MessageBoxWindow>(true, (UI, objs) =>
            {
                UIManager.DestroyUI(this); //简单说就是为了防止黑色遮罩突然不见的问题
            });
        }
    }

    /// <summary>
    /// Likewise, Sure closes the box only when a Sure callback is stored.
    /// </summary>
    private void OnClickSureBtn(InputUIOnClickEvent inputEvent)
    {
        GameManager.Instance.ClickButtonSFX();


        if (onClickSureBtn != null)
        {
            onClickSureBtn(sureMethodParam); //这句有点绕，请自行百度
            UIManager.CloseUIWindow<MessageBoxWindow>(true, (UI, objs) =>
            {
                UIManager.DestroyUI(this); //简单说就是为了防止黑色遮罩突然不见的问题
            });
        }
    }

    #endregion


    #region 外部调用的静态方法

    //显示消息框(messageInfo:框里显示的消息，sureMethod：点击同意按钮后需要调用的函数，refuseMethod：点击取消按钮后需要调用的函数)
    public static void ShowMessagePage(string messageInfo, ButtonDelegate sureMethod = null, string sureText = "",
        ButtonDelegate refuseMethod = null, string cancleText = "", bool sureIsActive = false, bool cancleIsActive = false,
        object[] sureParam = null, object[] refuseParam = null)
    {
        // Both action buttons are hidden unless sureIsActive or cancleIsActive is passed as true.
        Instance.GetText("Infotext").text = messageInfo;
        Instance.GetGameObject("SureBtn").SetActive(sureIsActive);
        Instance.GetGameObject("CancleBtn").SetActive(cancleIsActive);

        Instance.GetText("SureText").text = sureText;
        Instance.GetText("CancleText").text = cancleText;


        // Callbacks are replaced only when the new one is non-null. A call without a callback
        // keeps the callback and arguments stored by an earlier call on the same Instance.
        if (sureMethod != null)
        {
            Instance.onClickSureBtn = sureMethod;
            Instance.sureMethodParam = sureParam;
        }

        if (refuseMethod != null)
        {
            Instance.onClickCancleBtn = refuseMethod;
            Instance.CancleMethodParam = refuseParam;
        }
    }

    #endregion
}
