/*
 * Runs a tabbed manual window with four tab buttons: Base, Monster, Equipl and Search. Each tab
 * button shows one of the four content panels and hides the other three. The previous tab's button
 * gets its OFF sprite back and moves under the "OFF" container. The chosen button gets its ON
 * sprite and moves under "ON". OldBtnImg, OldBtnRectTransform and OldBtnType hold the current
 * selection, which all four handlers read and update, and OnOpen sets it to BaseBtn. The Close
 * button and the global CloseGameUI event both unsubscribe the event, then close and destroy the
 * window.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;

public class ManualWindow : UIWindowBase
{
    /// <summary>
    /// Image of the selected tab button. Each tab handler turns it back to its OFF sprite, then
    /// points it at the newly chosen button.
    /// </summary>
    private Image OldBtnImg;
    /// <summary>
    /// RectTransform of the selected tab button, moved between the "ON" and "OFF" containers in the
    /// same way as OldBtnImg.
    /// </summary>
    private RectTransform OldBtnRectTransform;

    /// <summary>
    /// One atlas holds both the ON and OFF sprites of every tab button; all four tab handlers read
    /// from it.
    /// </summary>
    private SpriteAtlas BtnAtlas;

    /// <summary>
    /// Selected tab. A handler does nothing when its own tab is already selected, so clicking the
    /// active tab again changes nothing.
    /// </summary>
    private ManualType OldBtnType = ManualType.Collection;

    public override void OnOpen()
    {
        BtnAtlas = ResourceManager.Load<SpriteAtlas>("WarehouseBtnIcon");
        //需要打开的界面钟事件的初始化函数
        InitEvent();

        // Marks BaseBtn as the selected button, so the first switch to another tab turns BaseBtn
        // back to "Base_OFF".
        OldBtnImg = GetImage("BaseBtn");
        OldBtnRectTransform = GetRectTransform("BaseBtn");

        // Reset on every open so the selected type matches BaseBtn, which was recorded as the
        // selected button just above.
        OldBtnType = ManualType.Collection;
        Translate();
        GameManager.Instance.VivoSDK.ShowProb();
    }

    /// <summary>
    /// Fills the fixed labels with localized strings; each label is found by name and its text is
    /// looked up by key.
    /// </summary>
    private void Translate()
    {
        GetText("TitleName").text = GameManager.Instance.GetLanguageByString("Manual_10001");
        GetText("AllText").text = GameManager.Instance.GetLanguageByString("BaseCon_10001");
        GetText("TreeText").text = GameManager.Instance.GetLanguageByString("BaseCon_10002");
        GetText("GroundText").text = GameManager.Instance.GetLanguageByString("BaseCon_10003");
        GetText("MineralText").text = GameManager.Instance.GetLanguageByString("BaseCon_10004");
        GetText("WeaponText").text = GameManager.Instance.GetLanguageByString("EquipCon_10001");
        GetText("EquipText").text = GameManager.Instance.GetLanguageByString("EquipCon_10002");
        GetText("BaseText").text = GameManager.Instance.GetLanguageByString("Backpack_10005");
        GetText("EquiplText").text = GameManager.Instance.GetLanguageByString("Backpack_10008");
        GetText("MonsterText").text = GameManager.Instance.GetLanguageByString("Backpack_10009");
        GetText("SearchText").text = GameManager.Instance.GetLanguageByString("Backpack_10010");
    }


    /// <summary>
    /// 给UI界面上的按钮添加事件
    /// </summary>
    private void InitEvent()
    {
        AddOnClickListener("BaseBtn", OnBaseBtnClick);
        AddOnClickListener("MonsterBtn", OnMonsterBtnClick);
        AddOnClickListener("EquiplBtn", OnEquiplBtnClick);
        AddOnClickListener("SearchBtn", OnSearchBtnClick);

        AddOnClickListener("Close", OnCloseClick);

        // Subscribed on every OnOpen; CloseGameUI removes it, and so does closing with the Close
        // button.
        GlobalEvent.AddEvent(UIEventType.CloseGameUI, CloseGameUI);
    }

    /// <summary>
    /// Handler for the global CloseGameUI event. It unsubscribes itself first, then closes and
    /// destroys this window only if UIManager still holds at least one "ManualWindow" entry.
    /// </summary>
    private void CloseGameUI(params object[] args)
    {
        //移除监听
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
        // If no ManualWindow is registered, the handler only unsubscribes and leaves the window
        // alone.
        if (UIManager.s_UIs.ContainsKey("ManualWindow"))
        {
            if (UIManager.s_UIs["ManualWindow"].Count > 0)
            {
                UIManager.CloseUIWindow(this, true, (UI, objs) =>
                {
                    UIManager.DestroyUI(this);
                });
            }
        }
    }

    private void OnCloseClick(InputUIOnClickEvent inputEvent)
    {
        // Unsubscribes before destroying, so a later CloseGameUI dispatch does not call into a
        // destroyed window.
        GlobalEvent.RemoveEvent(UIEventType.CloseGameUI, CloseGameUI);
        GameManager.Instance.CloseWindowSFX();
        UIManager.CloseUIWindow(this, true, (UI, objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }

    /// <summary>
    /// All four tab handlers follow the same steps. For example, with Monster selected, clicking
    /// Base sets "IHmicon11" on the Monster button, "Base_ON" on BaseBtn, shows only the Base panel
    /// and moves BaseBtn under "ON".
    /// </summary>
    private void OnBaseBtnClick(InputUIOnClickEvent inputEvent)
    {
        GameManager.Instance.ClickButtonSFX();
        if (OldBtnType != ManualType.Collection)
        {
            var fileName = string.Empty;
            // Maps the previous tab to its OFF sprite name. Collection has no case here because
            // this branch only runs when Collection is not selected; the default case leaves the
            // name empty.
            switch (OldBtnType)
            {
              
                case ManualType.Equip:
                    fileName = "Equipl_OFF";
                    break;
                case ManualType.Monster:
                    fileName = "IHmicon11";
                    break;
                case ManualType.Search:
                    fileName = "IHmicon33";
                    break;
                default:
                    break;
            }

            // Order matters here: OldBtnImg still refers to the old button, so its sprite must be
            // reset before the field is pointed at BaseBtn.
            OldBtnImg.sprite = BtnAtlas.GetSprite(fileName);
            OldBtnImg = GetImage("BaseBtn");
            OldBtnImg.sprite = BtnAtlas.GetSprite("Base_ON");
                GetGameObject("Base").gameObject.SetActive(true);
                // Hands this window to BaseCon so its panel can reach elements of this window.
                GetGameObject("Base").GetComponent<BaseCon>().InitWindow(this);
                GetGameObject("Equip").gameObject.SetActive(false);
                GetGameObject("Monster").gameObject.SetActive(false);
                GetGameObject("Search").gameObject.SetActive(false);

            // The old button goes back under "OFF" before the field moves on, otherwise the new
            // button would end up reparented twice and the old one would stay under "ON".
            OldBtnRectTransform.parent = GetRectTransform("OFF");
            OldBtnRectTransform = GetRectTransform("BaseBtn");
            OldBtnRectTransform.parent = GetRectTransform("ON");

            OldBtnType = ManualType.Collection;
        }
    }

    /// <summary>
    /// Monster tab: the same steps as the Base handler, with "IHmicon22" as the Monster button's ON
    /// sprite.
    /// </summary>
    private void OnMonsterBtnClick(InputUIOnClickEvent inputEvent)
    {
        GameManager.Instance.ClickButtonSFX();
        if (OldBtnType != ManualType.Monster)
        {
            var fileName = string.Empty;
            switch (OldBtnType)
            {
                case ManualType.Collection:
                    fileName = "Base_OFF";
                    break;
                case ManualType.Equip:
                    fileName = "Equipl_OFF";
                    break;
                case ManualType.Search:
                    fileName = "IHmicon33";
                    break;
                default:
                    break;
            }

            OldBtnImg.sprite = BtnAtlas.GetSprite(fileName);
            OldBtnImg = GetImage("MonsterBtn");
            OldBtnImg.sprite = BtnAtlas.GetSprite("IHmicon22");
            GetGameObject("Base").gameObject.SetActive(false);
            GetGameObject("Equip").gameObject.SetActive(false);
            GetGameObject("Monster").gameObject.SetActive(true);
            GetGameObject("Search").gameObject.SetActive(false);
            // InitWindow runs after SetActive(true). On first activation MonsterCon builds its
            // rows in Start, which Unity runs later than this call, so the rows already receive
            // this window as BaseWindow.
            GetGameObject("Monster").GetComponent<MonsterCon>().InitWindow(this);
            OldBtnRectTransform.parent = GetRectTransform("OFF");
            OldBtnRectTransform = GetRectTransform("MonsterBtn");
            OldBtnRectTransform.parent = GetRectTransform("ON");

            OldBtnType = ManualType.Monster;
        }
    }

    /// <summary>
    /// Search tab: the same steps, with "IHmicon44" as the Search button's ON sprite and SearchCon
    /// given this window.
    /// </summary>
    private void OnSearchBtnClick(InputUIOnClickEvent inputEvent)
    {
        GameManager.Instance.ClickButtonSFX();
        if (OldBtnType != ManualType.Search)
        {
            var fileName = string.Empty;
            switch (OldBtnType)
            {
                case ManualType.Collection:
                    fileName = "Base_OFF";
                    break;
                case ManualType.Equip:
                    fileName = "Equipl_OFF";
                    break;
                case ManualType.Monster:
                    fileName = "IHmicon11";
                    break;
                default:
                    break;
            }

            OldBtnImg.sprite = BtnAtlas.GetSprite(fileName);
            OldBtnImg = GetImage("SearchBtn");
            OldBtnImg.sprite = BtnAtlas.GetSprite("IHmicon44");
            GetGameObject("Base").gameObject.SetActive(false);
            GetGameObject("Equip").gameObject.SetActive(false);
            GetGameObject("Monster").gameObject.SetActive(false);
            GetGameObject("Search").gameObject.SetActive(true);
            GetGameObject("Search").GetComponent<SearchCon>().InitWindow(this);
            OldBtnRectTransform.parent = GetRectTransform("OFF");
            OldBtnRectTransform = GetRectTransform("SearchBtn");
            OldBtnRectTransform.parent = GetRectTransform("ON");

            OldBtnType = ManualType.Search;
        }
    }

    /// <summary>
    /// Equip tab: the same steps with "Equipl_ON". Unlike the other three handlers, it does not
    /// hand this window to its panel.
    /// </summary>
    private void OnEquiplBtnClick(InputUIOnClickEvent inputEvent)
    {
        GameManager.Instance.ClickButtonSFX();
        if (OldBtnType != ManualType.Equip)
        {
            var fileName = string.Empty;
            switch (OldBtnType)
            {
                case ManualType.Collection:
                    fileName = "Base_OFF";
                    break;
                case ManualType.Monster:
                    fileName = "IHmicon11";
                    break;
                case ManualType.Search:
                    fileName = "IHmicon33";
                    break;
                default:
                    break;
            }

            OldBtnImg.sprite = BtnAtlas.GetSprite(fileName);
            OldBtnImg = GetImage("EquiplBtn");
            OldBtnImg.sprite = BtnAtlas.GetSprite("Equipl_ON");
            GetGameObject("Base").gameObject.SetActive(false);
            GetGameObject("Equip").gameObject.SetActive(true);
            GetGameObject("Monster").gameObject.SetActive(false);
            GetGameObject("Search").gameObject.SetActive(false);

            OldBtnRectTransform.parent = GetRectTransform("OFF");
            OldBtnRectTransform = GetRectTransform("EquiplBtn");
            OldBtnRectTransform.parent = GetRectTransform("ON");
            OldBtnType = ManualType.Equip;
        }
    }
}
