/*
 * Drives the title flow through text commands passed to Run, which clicks, waits, moves the stick
 * or lists the open windows and returns a string the tests assert on. A fresh test sees the login
 * window covered by a message box that blocks clicks beneath it, so tests either close it or open
 * windows straight through UIManager. Each check then reads saved slots, PlayerPrefs keys, audio
 * volumes, Time.timeScale, Game.Begin or the player's position. Most window changes are followed
 * by a half-second wait, since a window opened by a click is not yet on screen at once.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests : GameTest
{
    /// <summary>
    /// Opens the window through UIManager directly, around the Start click that the message box
    /// blocks, then waits half a second so the window is on screen before the next command.
    /// </summary>
    static void OpenArchive() { UIManager.OpenUIWindow<ArchiveWindow>(); Run("wait 0.5"); }

    static void OpenSetting() { UIManager.OpenUIWindow<SettingWindow>(); Run("wait 0.5"); }

    /// <summary>
    /// ContainsKey guards the lookup, and a name whose list of instances is empty counts as closed.
    /// </summary>
    static bool IsOpen(string window) => UIManager.s_UIs.ContainsKey(window) && UIManager.s_UIs[window].Count > 0;

    // List rows share one object name; the player picks one by its shown text.
    static string ClickRow(string text)
    {
        // The parent row is renamed, not the Text itself, so the click command finds the row
        // object by this name.
        foreach (var t in Object.FindObjectsOfType<Text>().Where(t => t.text == text)) t.transform.parent.name = text;
        return Run("click " + text);
    }

    [Fact]
    public void TitleOpensUnderTheTestPeriodBox()
    {
        string screen = Run("screen");
        // The box is listed first and marked as blocking what is listed below it, which is why
        // clicks on the login window fail in the next test.
        Assert.StartsWith("[MessageBoxWindow] (blocks below)", screen);
        Assert.Contains("Infotext \"测试时间已到\"", screen);
        Assert.Contains("[LoginWindow]", screen);
        Assert.Contains("\"点击开始游戏\"", screen);
    }

    [Fact]
    public void StartUnderTheBoxIsBlocked()
    {
        // Run returns the covering window's name instead of performing the click, and no archive
        // window opens.
        Assert.Equal("blocked by MessageBoxWindow", Run("click Start"));
        Assert.False(IsOpen("ArchiveWindow"));
    }

    [Fact]
    public void TheBoxCloseButtonQuits()
    {
        Run("click CloseBtn");
        // Host records a quit rather than the box simply closing onto the title.
        Assert.True(Host.Quit);
    }

    [Fact]
    public void ASlotOpensTheLoadingScreen()
    {
        OpenArchive();
        Run("click Archive1");
        // Right after the click the loading window is absent; half a second later it is shown,
        // with the clicked slot's name stored as Game.ArchiveName.
        Assert.DoesNotContain("[LoadingWindow]", Run("screen"));
        Run("wait 0.5");
        Assert.Contains("[LoadingWindow]", Run("screen"));
        Assert.Equal("Archive1", Game.ArchiveName);
    }

    [Fact]
    public void AfterLoadingThePlayerStandsOnTheFirstLand()
    {
        EnterGame();
        string screen = Run("screen");
        Assert.DoesNotContain("[LoadingWindow]", screen);
        Assert.Contains("[MainUiWindow]", screen);
        Assert.Contains("[JoystickWindow]", screen);
        Assert.Contains("DayText \"第1天\"", screen);
        // The player spawns at (0, 0, -2), two units along -z from the first land centred at the
        // origin.
        Assert.Equal("Player #Player (0, 0, -2)", Run("world Player").Trim());
        Assert.Contains("#Land (0, 0, 0)", Run("world Land"));
    }

    [Fact]
    public void BackAtTheTitleTheSavedSlotShowsAndASecondSlotStarts()
    {
        EnterGameSkippingGuide();
        // SaveQuit in the quit window returns to the login window within about a second.
        Run("click Quit"); Run("wait 0.5");
        Run("click SaveQuit"); Run("wait 1");
        Assert.Contains("[LoginWindow]", Run("screen"));
        OpenArchive();
        string slots = Run("screen");
        // Slot 1 now shows a day label, while slot 2 still reads as empty.
        Assert.Contains("ArchiveName1 \"存档：第1天\"", slots);
        Assert.Contains("ArchiveName2 \"空存档\"", slots);
        UIManager.CloseUIWindow<ArchiveWindow>(false);
        EnterGame("Archive2");
        // Entering slot 2 switches ArchiveName and still spawns a player, so a second slot starts
        // beside the saved first one.
        Assert.Equal("Archive2", Game.ArchiveName);
        Assert.Contains("[MainUiWindow]", Run("screen"));
        Assert.Contains("Player #Player", Run("world Player"));
    }

    [Fact]
    public void SettingTogglesStoreTheChoiceAndSetTheVolumes()
    {
        OpenSetting();
        // Each click flips a toggle: after one Music click PlayerPrefs Music is 1 and music volume
        // 0.6, one Sound click gives SFX volume 1, and a second gives 0 in both PlayerPrefs and
        // volume.
        Run("click Music");
        Run("click Sound");
        Assert.Equal(1, PlayerPrefs.GetInt("Music"));
        Assert.Equal(0.6f, AudioPlayManager.MusicVolume);
        Assert.Equal(1f, AudioPlayManager.SFXVolume);
        Run("click Sound");
        Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
        Assert.Equal(0f, AudioPlayManager.SFXVolume);
        // Reopening after a close reads the stored choices back into the toggle states.
        Run("click Close"); Run("wait 0.5");
        OpenSetting();
        string screen = Run("screen");
        Assert.Contains("Music [toggle on]", screen);
        Assert.Contains("Sound [toggle off]", screen);
    }

    [Fact]
    public void ChoosingEnglishRefreshesTheTitle()
    {
        OpenSetting();
        Run("click Language"); Run("wait 0.5");
        // The choice is stored as LanguageType 2.
        ClickRow("English");
        Assert.Equal(2, PlayerPrefs.GetInt("LanguageType"));
        string screen = Run("screen");
        Assert.Contains("Text \"Language\"", screen);
        // Carriage returns are stripped so the two-line match holds whatever line endings the
        // screen text uses; it checks that the BG under the English row shows the Checked sprite.
        Assert.Contains("English [button]\n      BG <Checked>", screen.Replace("\r", ""));
        // The logo sprite and the start label switch language without reopening the login window.
        Assert.Contains("TitleImg <Logo_E>", screen);
        Assert.Contains("\"Tap to start\"", screen);
    }

    [Fact]
    public void TheJoystickSettingLetsTheStickMoveThePlayer()
    {
        OpenSetting();
        // The joystick toggle is set on the title, before any game is entered.
        Run("click Joystick");
        Run("click Close"); Run("wait 0.5");
        // With false the message box and guide stay, and the test clears them itself after showing
        // that the stick is blocked.
        EnterGame("Archive1", false);
        Assert.Equal("blocked by MessageBoxWindow", Run("stick 1 0"));
        Assert.Equal(new Vector3(0, 0, -2), Game.player.transform.position);
        CloseTestPeriodBox();
        SkipGuide();
        // One second of full stick toward +x moves the player over 2 units, and a released stick
        // leaves it where it stopped.
        Run("stick 1 0"); Run("wait 1"); Run("stick 0 0");
        Vector3 moved = Game.player.transform.position;
        Assert.True(moved.x > 2);
        Run("wait 1");
        Assert.Equal(moved, Game.player.transform.position);

        // Swapping the slingshot for the axe in the backpack while the stick is held keeps the walk.
        Game.BackpackData.AddItem("Amg301004", 1);
        Run("click BackpackBtn"); Run("wait 0.5");
        // Equips the first item listed under EweaponlBtn while the stick is idle.
        Run("click EweaponlBtn"); Run("click GoodsInfo"); Run("click UseBtn");
        Run("click Close"); Run("wait 0.5");
        Game.BackpackData.AddItem("Amg301001", 1);
        // From here the stick stays held at +x through the backpack steps that follow.
        Run("stick 1 0"); Run("wait 0.5");
        Run("click BackpackBtn"); Run("wait 0.5");
        Run("click EweaponlBtn");
        // The goods icons share one name, so the parent of the icon showing sprite Amg301001 is
        // renamed Axe for the click; First throws if no such icon is listed.
        Object.FindObjectsOfType<Image>().First(i => i.name == "GoodsIcon" && i.sprite != null && i.sprite.name == "Amg301001").transform.parent.name = "Axe";
        Run("click Axe"); Run("click UseBtn");
        Assert.StartsWith("Amg301001", Game.PlayerData.CurWeaponItem.goodsId);
        moved = Game.player.transform.position;
        Run("wait 0.5");
        // Still walking after the swap: half a second more moves the player over one unit in x.
        Assert.True(Game.player.transform.position.x > moved.x + 1);
    }

    [Fact]
    public void QuitPausesTheGameAndCloseResumesIt()
    {
        EnterGameSkippingGuide();
        Run("click Quit"); Run("wait 0.5");
        Assert.StartsWith("[QuitWindow]", Run("screen"));
        // The quit window pauses by setting timeScale to 0 and clearing Game.Begin; Close restores
        // both.
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Game.Begin);
        Run("click Close"); Run("wait 0.5");
        Assert.False(IsOpen("QuitWindow"));
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Game.Begin);
    }

    [Fact]
    public void ASavedGameKeepsItsDayAfterARestart()
    {
        EnterGameSkippingGuide();
        // GameTime 500 is past the 480 units of the first day, so the saved game reloads on day 2.
        Game.PlayerData.GameTime = 500;
        Run("click Quit"); Run("wait 0.5");
        Run("click Save"); Run("wait 0.5");
        // Percent shows the saving label, and the save window closes itself within about two
        // seconds.
        Assert.Contains("Percent \"保存中\"", Run("screen"));
        Run("wait 2");
        Assert.False(IsOpen("SaveWindow"));
        // Host.Start goes back to the title, so the day shown after EnterGame comes from the save.
        Host.Start();
        EnterGame();
        Assert.Contains("DayText \"第2天\"", Run("screen"));
    }

    [Fact]
    public void SaveAndQuitKeepsThePlayersPlace()
    {
        EnterGameSkippingGuide();
        // Walks away from the spawn for two seconds so the saved place differs from (0, 0, -2).
        Run("hold -3 -6 1"); Run("wait 2");
        Vector3 place = Game.player.transform.position;
        Assert.NotEqual(new Vector3(0, 0, -2), place);
        Run("click Quit"); Run("wait 0.5");
        Run("click SaveQuit"); Run("wait 1");
        EnterGame();
        Assert.True(Vector3.Distance(place, Game.player.transform.position) < 0.01f);
        // The reloaded game's HP bar follows HP; the closed main screen no longer listens.
        Game.PlayerData.HP -= 30;
        GlobalEvent.DispatchEvent(UIEventType.RefreshHP);
        Assert.Equal(Game.PlayerData.HP / Game.PlayerData.MaxHP, Game.MainUiWindow.GetImage("HPAmount").fillAmount);
    }

    [Fact]
    public void ANewDayStoresTheDayAndSaves()
    {
        EnterGameSkippingGuide();
        float energy = Game.PlayerData.EnergyValue;
        // Setting GameTime to 480 crosses into day 2: within 0.2 s PlayerPrefs Archive1 reads 1,
        // energy rises by 0.025 and the save window opens.
        Game.PlayerData.GameTime = 480;
        Run("wait 0.2");
        Assert.Equal(1, PlayerPrefs.GetInt("Archive1"));
        Assert.Equal(energy + 0.025f, Game.PlayerData.EnergyValue, 4);
        Assert.StartsWith("[SaveWindow]", Run("screen"));
        Run("wait 2.5");
        // A second jump inside the same day, to 510, neither opens a save nor adds energy again.
        Game.PlayerData.GameTime = 510;
        Run("wait 0.2");
        Assert.False(IsOpen("SaveWindow"));
        Assert.Equal(energy + 0.025f, Game.PlayerData.EnergyValue, 4);
    }

    [Fact]
    public void ANewDayDuringTheGuideIsNotSaved()
    {
        EnterGame();
        // During the guide the day still advances and is stored, but no save window opens.
        Game.PlayerData.GameTime = 480;
        Run("wait 0.2");
        Assert.Equal(1, PlayerPrefs.GetInt("Archive1"));
        Assert.False(IsOpen("SaveWindow"));
    }
}
