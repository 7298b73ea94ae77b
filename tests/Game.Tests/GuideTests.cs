using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GuideTests : GameTest
{
    static PlayerData Data => Game.PlayerData;

    static string Step => Game.GuideData.Task.CurGuideID;

    static string Gm(string text)
    {
        Run("type Input " + text);
        Run("click OK");
        return Run("screen");
    }

    static GameObject Native => GameObject.FindGameObjectWithTag("Natives");

    // The first native comes on day 2 (GameTime as Timekeeping moves it).
    static GameObject NativeArrives()
    {
        Data.GameTime = 480;
        Run("wait 0.5");
        return Native;
    }

    // ---- Job 36: tutorial and guide ----

    [Fact]
    public void NewGameComicThenContinueRunsTheGuideWithDialoguesAndWalkingNatives()
    {
        EnterGame();
        string comic = Run("screen");
        Assert.StartsWith("[ComicInsetWindow]", comic);
        Assert.Contains("Pages \"1 / 5\"", comic);
        Run("click NextPage");
        Run("wait 1");
        Assert.Contains("Pages \"2 / 5\"", Run("screen"));
        Run("click JumpOver");
        Run("wait 1");
        Assert.Contains("ContinueGuideText \"继续教程\"", Run("screen"));
        Run("click ContinueGuide");
        Run("wait 1");
        Assert.Equal("Task00101", Step);
        Assert.Equal(2, Run("world").Split('\n').Count(l => l.StartsWith("Engonus")));
        Run("wait 5");
        Assert.Equal("Task00102", Step);
        Assert.Contains("PaoPaoText \"土著：你是谁？\"", Run("screen"));
        Run("wait 22");
        Assert.Equal("Task00109", Step);
        Assert.DoesNotContain("Engonus", Run("world"));
        Assert.Contains("LeftText \"用摇杆移动\"", Run("screen"));
        Run("stick 1 0");
        Run("wait 0.5");
        Run("stick 0 0");
        Assert.Equal("Task00110", Step);
        Assert.False(Game.DeathRecordData.IsGuideOver);
    }

    [Fact]
    public void SkippingTheGuideShowsTheControlsThenPointsAtTheAirship()
    {
        EnterGame();
        Run("click JumpOver");
        Run("wait 1");
        Run("click CloseGuide");
        Run("wait 1");
        string screen = Run("screen");
        Assert.StartsWith("[BaseOperateWindow]", screen);
        Assert.Contains("IMG <CZJS0_0>", screen);
        Assert.True(Game.DeathRecordData.IsGuideOver);
        Assert.Contains("#Collection", Run("world"));
        Run("click Close");
        Run("wait 1");
        Assert.Equal("Task10101", Step);
        Assert.Contains("PaoPao \"点击这里\"", Run("screen"));
        Assert.Equal(2, Game.BackpackData.GetItemCount("Amg111004"));
    }

    [Fact]
    public void LastGuideStepEndsTheTutorialAndResetsTheWorld()
    {
        EnterGame();
        Run("click JumpOver");
        Run("wait 1");
        Run("click ContinueGuide");
        Run("wait 1");
        Game.BackpackData.AddItem("Amg111001", 5);
        Data.GameTime = 300;
        Game.GuideData.SetNewGuideData(new FGuideData { CurGuideID = "Task00901", NextGuideID = "0" });
        Run("wait 1");
        Assert.Contains("PaoPaoText \"教程结束，祝你生存愉快\"", Run("screen"));
        Run("wait 3");
        Assert.StartsWith("[EndGuideWindow]", Run("screen"));
        Assert.True(Game.DeathRecordData.IsGuideOver);
        Run("click OK");
        Run("wait 3");
        Assert.Equal(0, Game.BackpackData.GetItemCount("Amg111001"));
        Assert.InRange(Data.GameTime, 0, 29);
        Assert.Equal("Task10101", Step);
        Assert.Contains("PaoPao \"点击这里\"", Run("screen"));
        Assert.Single(Run("world FeiChuan").Trim().Split('\n'));
    }

    // ---- Job 36: help, manual, stat tooltips ----

    [Fact]
    public void HelpTabsShowTheirPagesAndPagesTurn()
    {
        EnterGameSkippingGuide();
        Run("click HelpBtn");
        Run("wait 1");
        var help = (HelpWindow)UIManager.s_UIs["HelpWindow"][0];
        string screen = Run("screen");
        Assert.Contains("Page5 <CZJS5_0>", screen);
        Assert.Contains("Pre [button off]", screen);
        Run("click Next");
        Run("wait 1");
        Assert.Equal(0, help.Pages[0].fillAmount);
        Assert.Contains("Pre [button]", Run("screen"));
        Run("click Pre");
        Run("wait 1");
        Assert.Equal(1, help.Pages[0].fillAmount);
        Run("click JZJS");
        screen = Run("screen");
        Assert.Contains("Page2 <JZJS2_0>", screen);
        Assert.DoesNotContain("Page3", screen);
        Assert.Contains("JZJSLabel \"<color=#F2FF8E>建筑介绍</color>\"", screen);
        Run("click JSSX");
        Assert.DoesNotContain("Next [button", Run("screen"));
    }

    [Fact]
    public void ManualTabsListEntriesAndSearchFindsWhereAnItemComesFrom()
    {
        EnterGameSkippingGuide();
        Run("click ManualBtn");
        Run("wait 1");
        string screen = Run("screen");
        Assert.Contains("ResName \"树\"", screen);
        Assert.Contains("ResName \"岩石\"", screen);
        Run("click Tree");
        Assert.Contains("Tree [button] <IHbu1>", Run("screen"));
        Run("click MonsterBtn");
        Assert.Contains("ResName \"螳螂\"", Run("screen"));
        Run("click EquiplBtn");
        Run("wait 0.5");
        Assert.Contains("ResName \"石斧\"", Run("screen"));
        Run("click ManualWindow/Body/Pages/Equip/List/ResItem");
        Assert.Contains("TipsName \"石斧\"", Run("screen"));
        Run("click SearchBtn");
        Run("type Input 木材");
        Run("click Find");
        screen = Run("screen");
        Assert.Contains("ResName \"树\"", screen);
        Assert.DoesNotContain("岩石", screen);
        Run("type Input 飞碟");
        Run("click Find");
        Assert.Contains("SearchResultText \"抱歉，所查找的道具来源不详！\"", Run("screen"));
    }

    [Fact]
    public void HoldingAStatIconShowsItsTooltipForAWhile()
    {
        EnterGameSkippingGuide();
        Run("down HP");
        Assert.Contains("CurHP \"生命：100/100\"", Run("screen"));
        Run("up HP");
        Run("wait 2");
        Assert.DoesNotContain("CurHP", Run("screen"));
        Run("down ATK");
        Assert.Contains("propertyLab \"攻击：10（基础10，武器0.00）\"", Run("screen"));
        Run("up ATK");
        Run("down FullDegrees");
        Assert.Contains("propertyLab \"饱食度：80/100\"", Run("screen"));
    }

    // ---- Job 36: GM console ----

    [Fact]
    public void GmConsoleGrantsItemsAndSetsStats()
    {
        EnterGameSkippingGuide();
        Run("click GM");
        Assert.Contains("TiShi \"成功\"", Gm("Amg111004+5+1"));
        Assert.Equal(7, Game.BackpackData.GetItemCount("Amg111004"));
        Gm("木材+4+2");
        Assert.Equal(4, Game.WarehouseData.GetItemNum("Amg111001"));
        Gm("Amg101001+2+1");
        Assert.Equal((2, 2, 2), (Data.Population, Data.MaxPopulation, Data.IdlerNumber));
        Assert.Contains("TiShi \"扩血: 10\"", Gm("扩血+10"));
        Assert.Equal((110, 110), (Data.HP, Data.MaxHP));
        Gm("饥饿+30");
        Assert.Equal(30, Data.HungerValue);
    }

    [Fact]
    public void GmConsoleRefusesUnknownItemsAndBadFormats()
    {
        EnterGameSkippingGuide();
        Run("click GM");
        Assert.Contains("TiShi \"没有该物品\"", Gm("飞碟+1+1"));
        Assert.Contains("TiShi \"格式不对\"", Gm("Amg111004+4+3"));
        Assert.Equal(2, Game.BackpackData.GetItemCount("Amg111004"));
        Assert.Equal(0, Game.WarehouseData.GetItemNum("Amg111004"));
        Assert.Contains("TiShi \"格式不对\"", Gm("力量+3"));
        Assert.Contains("TiShi \"格式不对\"", Gm("血"));
    }

    // ---- Job 30: natives and visitors ----

    [Fact]
    public void NativeArrivesAndIsRecruitedIntoThePopulation()
    {
        EnterGameSkippingGuide();
        GameObject native = NativeArrives();
        Assert.NotNull(native);
        Assert.True(Data.isHaveNatives);
        Data.MaxPopulation = 2;
        Run("click " + native.name);
        string screen = Run("screen");
        Assert.Contains("NativeName \"土著\"", screen);
        Assert.Contains("Text \"招募\"", screen);
        Run("click Recruit");
        Run("wait 0.2");
        Assert.Null(Native);
        Assert.DoesNotContain(native.name, Run("screen"));
        Assert.Equal((1, 1, 1), (Data.Population, Data.IdlerNumber, Game.SpecialResourceData.GetValue("Amg101001")));
        Assert.False(Data.isHaveNatives);
    }

    [Fact]
    public void RecruitIsRefusedWithoutRoomOrWhenThePopulationIsFull()
    {
        EnterGameSkippingGuide();
        GameObject native = NativeArrives();
        Run("click " + native.name);
        Run("click Recruit");
        Assert.Contains("Infotext \"招募土著需要空房间\"", Run("screen"));
        CloseTestPeriodBox();
        Data.MaxPopulation = 1;
        Data.Population = 1;
        Run("click " + native.name);
        Run("click Recruit");
        Run("wait 0.2");
        Assert.Contains("Content \"人口已满，无法招募\"", Run("screen"));
        Assert.NotNull(Native);
        Assert.Equal((1, 0), (Data.Population, Data.IdlerNumber));
    }

    [Fact]
    public void DrivenAwayNativeWalksOffAndIsRemoved()
    {
        EnterGameSkippingGuide();
        GameObject native = NativeArrives();
        Run("click " + native.name);
        Run("click DriveAway");
        Assert.DoesNotContain("NativeName", Run("screen"));
        Assert.False(Data.isHaveNatives);
        Run("wait 8");
        Assert.Null(Native);
        Assert.DoesNotContain(native.name, Run("screen"));
        Assert.Equal(0, Data.Population);
    }

    [Fact]
    public void NativeDropsItemsWhileItStays()
    {
        EnterGameSkippingGuide();
        NativeArrives();
        int before = Run("world Item").Split('\n').Length;
        Run("wait 63");
        Assert.NotNull(Native);
        Assert.True(Run("world Item").Split('\n').Length > before);
    }

    [Fact]
    public void VisitorComesToAnOxygenBaseAndLendsItsBuffForItsStay()
    {
        EnterGameSkippingGuide();
        Run("click GM");
        Gm("Amg111001+2+1");
        Run("click GMWindow/Close");
        Run("click BuildBtn");
        Run("click BuildIcon");
        Run("click OK");
        Run("wait 1");
        Data.GameTime = 2 * 480;
        Run("wait 0.5");
        int o2 = Game.SpecialResourceData.GetValue("Amg101002");
        Run("wait 8");
        int plain = Game.SpecialResourceData.GetValue("Amg101002") - o2;
        Data.GameTime = 3 * 480;
        Run("wait 0.5");
        Assert.Contains("#NPC", Run("world NPC"));
        Assert.Equal(("ANP100019", "Buff20002"), (Data.NPCID, Data.NPCBuffID));
        Run("click NPCBuffIcon");
        Assert.Contains("NPCBuffTips \"旅行商人\\n氧气产量提高\"", Run("screen"));
        o2 = Game.SpecialResourceData.GetValue("Amg101002");
        Run("wait 8");
        Assert.Equal(plain + plain / 5, Game.SpecialResourceData.GetValue("Amg101002") - o2);
        Run("wait 118");
        Assert.Equal("nothing tagged NPC", Run("world NPC").Trim());
        Assert.Equal(("", 0), (Data.NPCBuffID, Data.NPCTime));
        Assert.DoesNotContain("NPCBuffIcon", Run("screen"));
    }

    [Fact]
    public void CampShowsOnePersonForEachCon0017Idlers()
    {
        EnterGameSkippingGuide();
        Data.IdlerNumber = 4;
        Run("wait 0.5");
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("CampNPC").Length);
        Data.IdlerNumber = 3;
        Run("wait 0.5");
        Assert.Single(GameObject.FindGameObjectsWithTag("CampNPC"));
    }
}
