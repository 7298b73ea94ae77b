/*
 * Runs the on-screen movement joystick, the attack and collect buttons, and the tutorial
 * highlights tied to them. OnOpen registers the joystick with GameManager, wires the two buttons
 * and subscribes GuideJoystick to a global guide event; ExitAnim clears that joystick reference
 * and removes the subscription. Every frame Update calls RefreshDirection, which turns a direction
 * arrow to follow the thumb and, while the touch is held between OnDown and OnUp, turns HomeDir
 * from the player's position. While the guide is not over, the handlers compare the current guide
 * ID with fixed task keys to show or hide overlays, the blocking UnClick layer and the speech
 * bubble, and NextGuide advances the shared guide record.
 */
using UnityEngine;
using UnityEngine.UI;

public class JoystickWindow : UIWindowBase
{
    float attackTime;
    bool isAttack;
    public RectTransform HomeDir;
    public GameObject JoystickObj;
    public GameObject MoveGuide;
    public GameObject CollectGuide;
    public GameObject CollectObj;
    public GameObject AttackGuide;
    public GameObject AttackObj;
    public Text LeftText;
    public Text RightText;
    public Text PaoPaoText;
    /// <summary>
    /// Last guide row and guide record seen; every handler reloads fGuide from
    /// GameManager.Instance.GuideData.Task before reading it.
    /// </summary>
    ListGuildGenerate ListGuide;
    FGuideData fGuide;
    public ETCJoystick joystick;
    public Image joystickBG;
    public Image joystickThumb;
    /// <summary>
    /// Reused colour for the thumb: OnDown and OnUp fill it the same way except alpha, 1 when
    /// pressed and 0.2 when released.
    /// </summary>
    Color color;
    /// <summary>
    /// True from OnDown until OnUp; RefreshDirection only rotates HomeDir while it is set.
    /// </summary>
    bool IsDown;

    public override void OnOpen()
    {
        // Unity UI draws later siblings on top, so moving to the first slot puts this window
        // behind the other windows under the same parent.
        base.transform.SetAsFirstSibling();
        GameManager.Instance.Joystick = joystick;
        // GetInt returns 0 for a missing key, so the joystick background stays hidden until a
        // nonzero value has been stored.
        if (PlayerPrefs.GetInt("Joystick") == 0)
        {
            joystickBG.gameObject.SetActive(false);
        }
        GameManager.Instance.JoystickObj = GetGameObject("Body");
        InitEvent();
        // For these device model strings the window is inset from the left edge: with a 1920 wide
        // rect it starts at 80 and becomes 1830 wide.
        if (SystemInfo.deviceModel.Contains("iPhone10,3") || SystemInfo.deviceModel.Contains("iPhone10,6") || SystemInfo.deviceModel.Contains("iPhone11,6"))
        {
            this.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 80, this.GetComponent<RectTransform>().rect.width - 90);
        }
        if (GameManager.Instance.player)
        {
            // Angle is from the player's world position vector to the left axis about up; a player
            // at (0, 0, 5) gives -90 degrees on z.
            HomeDir.eulerAngles = new Vector3(0, 0, GetRotateAngle(GameManager.Instance.player.transform.position));
        }
    }

    void InitEvent()
    {
        AddOnClickListener("AttackBtn", OnAttackClick);
        AddOnClickListener("CollectBtn", OnCollectClick);
        // Paired with RemoveEvent in ExitAnim, so GuideJoystick only responds while the window is
        // open.
        GlobalEvent.AddEvent(GuideWindowName.JoystickWindow, GuideJoystick);
    }

    /// <summary>
    /// Expects exactly two arguments, a guide row and a guide record; other lengths are ignored.
    /// Each branch moves the guide overlay and then its target control to the end of their sibling
    /// lists so the control renders above the overlay, and turns on UnClick. Task00302, Task00603
    /// and Task00702 all use the collect highlight.
    /// </summary>
    public void GuideJoystick(params object[] args)
    {
        if (args.Length == 2)
        {
            // The as casts yield null on a wrong type, and a null record falls through every
            // branch without showing anything.
            ListGuide = args[0] as ListGuildGenerate;
            fGuide = args[1] as FGuideData;
            if (fGuide != null && fGuide.CurGuideID == "Task00109")
            {
                // Only the move step fills LeftText, from the guide row's m_TCId.
                LeftText.text = GameManager.Instance.GetLanguageByString(ListGuide.m_TCId);
                MoveGuide.transform.SetAsLastSibling();
                JoystickObj.transform.SetAsLastSibling();
                GameManager.Instance.MainUiWindow.UnClick.SetActive(true);
                LeftText.transform.parent.gameObject.SetActive(true);
                MoveGuide.SetActive(true);
            }
            else if (fGuide != null && fGuide.CurGuideID == "Task00302")
            {
                CollectGuide.transform.SetAsLastSibling();
                CollectObj.transform.SetAsLastSibling();
                GameManager.Instance.MainUiWindow.UnClick.SetActive(true);
                CollectGuide.SetActive(true);
            }
            else if (fGuide != null && fGuide.CurGuideID == "Task00602")
            {
                AttackGuide.transform.SetAsLastSibling();
                AttackObj.transform.SetAsLastSibling();
                GameManager.Instance.MainUiWindow.UnClick.SetActive(true);
                AttackGuide.SetActive(true);
            }
            else if (fGuide != null && fGuide.CurGuideID == "Task00603")
            {
                CollectGuide.transform.SetAsLastSibling();
                CollectObj.transform.SetAsLastSibling();
                GameManager.Instance.MainUiWindow.UnClick.SetActive(true);
                CollectGuide.SetActive(true);
            }
            else if (fGuide != null && fGuide.CurGuideID == "Task00702")
            {
                CollectGuide.transform.SetAsLastSibling();
                CollectObj.transform.SetAsLastSibling();
                GameManager.Instance.MainUiWindow.UnClick.SetActive(true);
                CollectGuide.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Hides the speech bubble and drops its object from GameManager's PlayerPaoPaos list when it
    /// is listed.
    /// </summary>
    void ClosePaoPao()
    {
        PaoPaoText.transform.parent.gameObject.SetActive(false);
        if (GameManager.Instance.PlayerPaoPaos.Contains(PaoPaoText.transform.parent.gameObject))
        {
            GameManager.Instance.PlayerPaoPaos.Remove(PaoPaoText.transform.parent.gameObject);
        }
    }

    /// <summary>
    /// Loads the row named by NextGuideID, then shifts the pair forward and saves it: a record at A
    /// with next B, where row B lists C, becomes current B with next C. A null record is left
    /// alone.
    /// </summary>
    void NextGuide(FGuideData fGuideData)
    {

        if (fGuideData == null)
        {
            return;
        }
        ListGuide = DataGenerateManager<ListGuildGenerate>.GetData(fGuideData.NextGuideID);
        fGuideData.CurGuideID = ListGuide.m_key;
        fGuideData.NextGuideID = ListGuide.m_NextID;
        GameManager.Instance.GuideData.SetNewGuideData(fGuideData);
    }
    /// <summary>
    /// Guide handling only runs until the guide is over, but the click sound and PlayerCollect
    /// always run. Task00302 and Task00702 only close the highlight; Task00603 and Task00606 also
    /// advance the guide.
    /// </summary>
    private void OnCollectClick(InputUIOnClickEvent inputEvent)
    {
        if (!GameManager.Instance.DeathRecordData.IsGuideOver)
        {
            fGuide = GameManager.Instance.GuideData.Task;
            if (fGuide != null && fGuide.CurGuideID == "Task00302")
            {
                GameManager.Instance.MainUiWindow.UnClick.SetActive(false);
                CollectGuide.SetActive(false);
                PaoPaoText.transform.parent.gameObject.SetActive(false);
            }
            else if (fGuide != null && (fGuide.CurGuideID == "Task00603" || fGuide.CurGuideID == "Task00606"))
            {
                GameManager.Instance.MainUiWindow.UnClick.SetActive(false);
                CollectGuide.SetActive(false);
                PaoPaoText.transform.parent.gameObject.SetActive(false);
                NextGuide(fGuide);
            }
            else if (fGuide != null && fGuide.CurGuideID == "Task00702")
            {
                GameManager.Instance.MainUiWindow.UnClick.SetActive(false);
                CollectGuide.SetActive(false);
            }
        }

        GameManager.Instance.ClickButtonSFX();
        GameManager.Instance.player.PlayerCollect();
    }

    private void Update()
    {
        // Q clears the joystick's touch and drag flags, releasing it from the keyboard.
        if (Input.GetKeyDown(KeyCode.Q))
        {
            joystick.isTouch = false;
            joystick.isOnDrag = false;
        }
        RefreshDirection();
    }

    /// <summary>
    /// The attack happens before the guide check, so it fires at any guide step; Task00602
    /// additionally sets Begin and hides its overlays.
    /// </summary>
    private void OnAttackClick(InputUIOnClickEvent inputEvent)
    {
        GameManager.Instance.ClickButtonSFX();
        attackTime = 0.5f;
        isAttack = true;
        GameManager.Instance.player.PlayerAttack();
        if (!GameManager.Instance.DeathRecordData.IsGuideOver)
        {
            fGuide = GameManager.Instance.GuideData.Task;
            if (fGuide != null && fGuide.CurGuideID == "Task00602")
            {
                GameManager.Instance.Begin = true;
                PaoPaoText.transform.parent.gameObject.SetActive(false);
                GameManager.Instance.MainUiWindow.UnClick.SetActive(false);
                AttackGuide.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Shows the thumb fully opaque and hides the build scroll view if the main UI has it open.
    /// </summary>
    public void OnDown()
    {

        color.r = 1;
        color.g = 1;
        color.b = 1;
        color.a = 1f;
        joystickThumb.color = color;
        IsDown = true;
        MainUiWindow mainUI = GameManager.Instance.MainUiWindow;
        if (mainUI && mainUI.IsBuildOpen)
        {
            GlobalEvent.DispatchEvent(UIEventType.HideBuildScrollView);
        }
    }
    /// <summary>
    /// The arrow uses the negated thumb angle: a thumb at (0, 10) gives SignedAngle -90, so z is
    /// 90.
    /// </summary>
    public void RefreshDirection()
    {
        if (joystick.isOnDrag)
        {
            GetRectTransform("DirImg").eulerAngles = new Vector3(0, 0, -GetRotateAngle(joystick.thumb.anchoredPosition));
            // Activating DirImg happens once per drag, so the move guide is dismissed on the first
            // drag frame and advanced only at Task00109.
            if (!GetGameObject("DirImg").activeSelf)
            {
                GetGameObject("DirImg").SetActive(true);
                if (!GameManager.Instance.DeathRecordData.IsGuideOver)
                {
                    GameManager.Instance.MainUiWindow.UnClick.SetActive(false);
                    LeftText.transform.parent.gameObject.SetActive(false);
                    MoveGuide.SetActive(false);
                    fGuide = GameManager.Instance.GuideData.Task;
                    if (fGuide.CurGuideID == "Task00109")
                    {
                        NextGuide(fGuide);
                    }
                }
            }
        }
        if (IsDown && GameManager.Instance.player)
        {
            HomeDir.eulerAngles = new Vector3(0, 0, GetRotateAngle(GameManager.Instance.player.transform.position));
        }
    }
    /// <summary>
    /// Dims the thumb to alpha 0.2, hides the arrow and clears IsDown. The player returns to idle,
    /// except while the unfinished guide is at Task00201.
    /// </summary>
    public void OnUp()
    {
        color.r = 1;
        color.g = 1;
        color.b = 1;
        color.a = 0.2f;
        joystickThumb.color = color;
        GetGameObject("DirImg").SetActive(false);
        IsDown = false;
        if (!GameManager.Instance.DeathRecordData.IsGuideOver)
        {
            fGuide = GameManager.Instance.GuideData.Task;
            if (fGuide.CurGuideID != "Task00201")
            {
                GameManager.Instance.player.PlayerIdle();
            }
        }
        else
        {
            GameManager.Instance.player.PlayerIdle();
        }
    }
    /// <summary>
    /// Counterclockwise angle from the vector to the right axis, in degrees from -180 to 180.
    /// </summary>
    private float GetRotateAngle(Vector2 vector2)
    {
        return Vector2.SignedAngle(vector2.normalized, Vector2.right);
    }

    /// <summary>
    /// Angle from the vector to the world left axis, signed about the up axis.
    /// </summary>
    private float GetRotateAngle(Vector3 vector)
    {
        return Vector3.SignedAngle(vector.normalized, Vector3.left, Vector3.up);
    }

    public override void OnRefresh()
    {
    }

    public override System.Collections.IEnumerator EnterAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        StartCoroutine(base.EnterAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Releases the joystick reference and the guide subscription before the base exit runs.
    /// </summary>
    public override System.Collections.IEnumerator ExitAnim(UIAnimCallBack animComplete, UICallBack callBack, params object[] objs)
    {
        GameManager.Instance.Joystick = null;
        GlobalEvent.RemoveEvent(GuideWindowName.JoystickWindow, GuideJoystick);
        StartCoroutine(base.ExitAnim(animComplete, callBack, objs));
        yield return new WaitForEndOfFrame();
    }
}
