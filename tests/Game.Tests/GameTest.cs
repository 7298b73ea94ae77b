using System;
using System.IO;
using System.Reflection;
using UnityEngine;

// Each test starts the Host afresh with its own save folder, then goes behind the test-period
// check: ArchiveWindow is opened through UIManager.
public abstract class GameTest : IDisposable
{
    readonly string saveDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_SAVE_DIR", saveDir);
        Host.Start();
    }

    protected static string Run(string command) => Host.Run(command);

    protected static GameManager Game => GameManager.Instance;

    // Runs half seconds until DONE holds or SECONDS have passed; tells whether it holds.
    protected static bool WaitFor(Func<bool> done, float seconds)
    {
        for (float t = 0; t < seconds && !done(); t += 0.5f) Run("wait 0.5");
        return done();
    }

    // Opens the save slots behind the title's test-period box and starts SLOT, then closes the
    // box that the main screen's clock opens, through UIManager, unless told to leave it.
    protected static string EnterGame(string slot = "Archive1", bool closeBox = true)
    {
        UIManager.OpenUIWindow<ArchiveWindow>();
        Run("wait 0.5");
        string output = Run("click " + slot);
        output += Run("wait 3");
        if (closeBox) CloseTestPeriodBox();
        return output;
    }

    // A new game in slot 1 with the tutorial skipped the player's way; the player stands at (0, -2).
    protected static void EnterGameSkippingGuide()
    {
        EnterGame();
        SkipGuide();
    }

    protected static void SkipGuide()
    {
        Run("click JumpOver");
        Run("wait 1");
        Run("click CloseGuide");
        Run("wait 2");
        Run("click Close");
        Run("wait 1");
    }

    protected static void CloseTestPeriodBox()
    {
        while (UIManager.s_UIs.ContainsKey("MessageBoxWindow"))
        {
            UIManager.CloseUIWindow(UIManager.s_UIs["MessageBoxWindow"][0], false);
        }
        Run("wait 0.1");
    }

    // Behind the check: clears the open main screen's date switch and starts its clock again (one
    // clock, however often it is called), so the real Timekeeping runs.
    protected static void StartClock()
    {
        typeof(MainUiWindow).GetField("isStartTest", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Game.MainUiWindow, false);
        Game.MainUiWindow.StopCoroutine("Timekeeping");
        Game.MainUiWindow.StartCoroutine("Timekeeping");
    }

    public void Dispose()
    {
        Host.Start();
        if (Directory.Exists(saveDir))
        {
            Directory.Delete(saveDir, true);
        }
    }
}
