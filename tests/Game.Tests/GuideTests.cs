/*
 * Plays the game through the Host's text commands, reading game state to confirm each effect. The
 * longest test walks the whole tutorial, waiting with Until for each guide step and doing what its
 * bubbles ask, then checks that the world resets once the tutorial ends. The rest start from a
 * skipped tutorial and cover the help and manual windows, stat tooltips, the GM console's item and
 * stat commands, natives that arrive, get recruited or driven away and drop items, a visiting
 * NPC's buff, and camp figures. GameTime is moved directly to bring natives and visitors on
 * sooner, at 480 units per day.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GuideTests : GameTest
{
    /// <summary>
    /// Shorthands for the live player data and the current guide step, read fresh on every access.
    /// </summary>
    static PlayerData Data => Game.PlayerData;

    static string Step => Game.GuideData.Task.CurGuideID;

    /// <summary>
    /// Types a line into the GM input and confirms it, returning the screen so callers can read the
    /// TiShi reply.
    /// </summary>
    static string Gm(string text)
    {
        Run("type Input " + text);
        Run("click OK");
        return Run("screen");
    }

    /// <summary>
    /// Returns null once no object carries the tag, which the recruit and drive-away tests check
    /// for.
    /// </summary>
    static GameObject Native => GameObject.FindGameObjectWithTag("Natives");

    // The first native comes on day 2 (GameTime as Timekeeping moves it).
    static GameObject NativeArrives()
    {
        // Setting 480 jumps to the start of day 2; the half-second wait lets the arrival happen
        // before the tag lookup.
        Data.GameTime = 480;
        Run("wait 0.5");
        return Native;
    }

    // ---- Tutorial and guide ----

    // The player waits for the bubbles, seeing no error, until the guide reaches STEP.
    static void Until(string step)
    {
        // Up to 120 half-second waits, 60 seconds in all, and any wait whose output contains an
        // error fails the test at once.
        for (int i = 0; i < 120 && Step != step; i++) Assert.DoesNotContain("Error:", Run("wait 0.5"));
        Assert.Equal(step, Step);
    }

    // A mantis wanders about its spawn point until it comes for the player; once it is within the
    // attack button's reach (5), the player presses the button.
    static void AttackWhenNear()
    {
        // Waits up to 120 seconds but presses the button even if the monster never came close.
        WaitFor(() => Vector3.Distance(GameObject.FindGameObjectWithTag("Enemy").transform.position, Game.player.transform.position) < 5, 120);
        Run("click AttackBtn");
    }

    // Drags a building from the open build bar to (X, Z) and presses OK.
    static void Place(string icon, string x, string z)
    {
        // Press, drag to world coordinates and release place the building's outline, which OK then
        // confirms.
        Run("down " + icon);
        Run($"drag {icon} world {x} {z}");
        Run("up " + icon);
        Run("wait 0.5");
        Run("click OK");
    }

    static void TapItem(string id)
    {
        // Taps the first world item whose ItemInfo id matches, formatted with the invariant
        // culture so decimals use a dot.
        Vector3 p = GameObject.FindGameObjectsWithTag("Item").First(g => g.GetComponent<ItemInfo>().ItemId == id).transform.position;
        Run(System.FormattableString.Invariant($"tap {p.x} {p.z}"));
    }

    [Fact]
    public void TheTutorialPlaysFromTheComicToItsEndAndTheWorldResets()
    {
        EnterGame();
        string screen = Run("screen");
        // A new slot opens on the comic's first page of five.
        Assert.StartsWith("[ComicInsetWindow]", screen);
        Assert.Contains("Pages \"1 / 5\"", screen);
        Run("click NextPage");
        Run("wait 1");
        Assert.Contains("Pages \"2 / 5\"", Run("screen"));
        Run("click JumpOver");
        Run("wait 1");
        // Skipping the comic offers to continue the tutorial rather than skipping it.
        Assert.Contains("ContinueGuideText \"继续教程\"", Run("screen"));
        Run("click ContinueGuide");
        Run("wait 1");
        Assert.Equal("Task00101", Step);
        // Two objects named Engonus are present at the first step; they are gone once step
        // Task00109 is reached.
        Assert.Equal(2, Run("world").Split('\n').Count(l => l.StartsWith("Engonus")));
        Until("Task00102");
        Assert.Contains("PaoPaoText \"土著：你是谁？\"", Run("screen"));
        Until("Task00109");
        Assert.DoesNotContain("Engonus", Run("world"));
        Assert.Contains("LeftText \"用摇杆移动\"", Run("screen"));
        // A half-second push on the stick, then release, is the movement the step asks for.
        Run("stick 1 0");
        Run("wait 0.5");
        Run("stick 0 0");
        // 2: the base, built the way the bubbles and pointers ask.
        Until("Task00203");
        Assert.Contains("PaoPaoText \"打开建造栏，建造制氧机\"", Run("screen"));
        Run("click BuildBtn");
        Run("wait 1");
        Run("click Arc100001");
        Run("wait 0.5");
        Run("click OK");
        Run("wait 1");
        // The oxygen machine chosen above is placed at (3.5, -1.5), then held for 1.2 seconds
        // there to build it.
        Place("Arc100005", "3.5", "-1.5");
        Until("Task00208");
        Assert.StartsWith("[HintBuildWindow]", Run("screen"));
        Run("hold 3.5 -1.5 1.2");
        Run("click OK");
        Until("Task00211");
        Run("tap 0.5 -1.5");
        Run("wait 1");
        Run("click Upgrade");
        Run("wait 1");
        Assert.Contains("NextLVText \"下一级：2\"", Run("screen"));
        Run("click BuildUpgradeWindow/Close");
        // 3: food, found on the ground and eaten from the backpack.
        Until("Task00301");
        // Hunger is 35 here; after two wild fruits it is 75, each adding 20.
        Assert.Equal(35, Data.HungerValue);
        // Holds the stick for 4 seconds toward (10, -8), where the food lies.
        Run("hold 10 -8 4");
        Until("Task00302");
        Run("click CollectBtn");
        Until("Task00304");
        Run("click BackpackBtn");
        Run("wait 1");
        Run("click FoodBtn");
        Run("wait 1");
        Assert.Contains("TipsText \"选择野果\"", Run("screen"));
        for (int i = 0; i < 2; i++)
        {
            Run("click GoodsInfo");
            Run("wait 0.5");
            Run("click UseBtn");
            Run("wait 0.5");
        }
        Assert.Equal(75, Data.HungerValue);
        Run("click BackpackWindow/Close");
        // 4: the torch and the toolbox.
        Until("Task00402");
        Run("click LightBtn");
        // The button's image changes once the torch is on.
        Assert.Contains("LightBtn [button] <LDlu>", Run("screen"));
        Until("Task00405");
        Run("click BuildBtn");
        Run("wait 1");
        Assert.Contains("Tips \"长按建造工具箱\"", Run("screen"));
        // A 0.7-second press counts as the long press the toolbox tip asks for.
        Run("down Arc100028");
        Run("wait 0.7");
        Run("up Arc100028");
        Until("Task00409");
        Place("Arc100028", "-2.5", "-1.5");
        Until("Task00410");
        // 5: crafting a weapon and equipping it.
        Run("tap -2.5 -1.5");
        Run("wait 1");
        Assert.Contains("Title \"工具台\"", Run("screen"));
        Run("click ONBtn");
        Run("wait 1");
        // A 0.4-second press on the material icon moves the step on to Task00504.
        Run("down MatIcon");
        Run("wait 0.4");
        Run("up MatIcon");
        Until("Task00504");
        Run("click CookingWindow/Close");
        Until("Task00505");
        TapItem("Amg301004");
        Until("Task00506");
        Run("click BackpackBtn");
        Run("wait 1");
        Run("click EweaponlBtn");
        Run("wait 0.5");
        Run("click GoodsInfo");
        Run("wait 0.5");
        Run("click UseBtn");
        Run("wait 0.5");
        // The crafted weapon's goodsId carries the table id as its prefix once equipped.
        Assert.StartsWith("Amg301004_", Data.CurWeaponItem.goodsId);
        Run("click BackpackWindow/Close");
        Until("Task00511");
        Run("click Top");
        // 6: two monsters, then the stick cooked at the toolbox and taken from the warehouse.
        Until("Task00602");
        Assert.Contains("#Enemy", Run("world Enemy"));
        // The first monster is attacked when near, its drop collected, then the second.
        AttackWhenNear();
        Until("Task00603");
        Run("click CollectBtn");
        Until("Task00605");
        AttackWhenNear();
        Until("Task00606");
        // No enemies remain after the second kill.
        Assert.Equal("nothing tagged Enemy", Run("world Enemy").Trim());
        Run("click CollectBtn");
        Until("Task00608");
        Run("wait 1");
        Run("tap -2.5 -1.5");
        Run("wait 1");
        Run("click Execute");
        // The clock is started here before waiting for Task00610.
        StartClock();
        Until("Task00610");
        Run("click Execute");
        Run("wait 0.5");
        Run("click CookingWindow/Close");
        Until("Task00611");
        Run("click Warehouse");
        Run("wait 1");
        Run("click EquiplBtn");
        Until("Task00613");
        Run("click FoodBtn");
        Run("click WarehouseInfo");
        Run("click WarehouseWindow/Backpack");
        Until("Task00614");
        Run("click Confirm");
        // Taking the cooked stick from the warehouse puts one in the backpack.
        Assert.Equal(1, Game.BackpackData.GetItemCount("Amg112008"));
        Run("click WarehouseWindow/Close");
        // 7: the natives: a rocket pad, a refused recruit, a house, a recruit.
        Until("Task00702");
        Run("tap 10 -8");
        Until("Task00704");
        // The 4-second wait comes before the build bar is opened for the rocket pad.
        Run("wait 4");
        Run("click BuildBtn");
        Run("wait 1");
        Place("Arc100033", "-2.5", "1.5");
        Until("Task00705");
        Run("tap -2.5 1.5");
        Run("wait 1");
        Run("click Native");
        Until("Task00707");
        Run("wait 3.5");
        // The native's object name is also the name of its clickable button.
        Run("click " + Native.name);
        Run("click Recruit");
        // The first recruit is refused until a house gives the native an empty room.
        Assert.Contains("Infotext \"招募土著需要空房间\"", Run("screen"));
        Run("click CloseBtn");
        Until("Task00711");
        Run("wait 0.5");
        Run("click BuildBtn");
        Run("wait 1");
        Place("Arc100016", "3.5", "1.5");
        Until("Task00712");
        Run("click " + Native.name);
        Run("click Recruit");
        // After the house is built the recruit succeeds and the population becomes 1.
        Assert.Equal(1, Data.Population);
        // 8: the rest house, a worker for the rocket pad, the native's first drop.
        Until("Task00802");
        Run("wait 0.5");
        Run("click BuildBtn");
        Run("wait 1");
        Place("Arc100012", "0.5", "1.5");
        Until("Task00805");
        Run("tap -2.5 1.5");
        Run("wait 1");
        Run("click Native");
        Run("click AddNative");
        // Assigning the native to the rocket pad leaves no idlers.
        Assert.Equal(0, Data.IdlerNumber);
        Until("Task00811");
        // The drop lies by the rest house, out of reach: the player walks up, then collects.
        Run("hold 2 0 2");
        Run("click CollectBtn");
        // 9: the end.
        Until("Task00901");
        Assert.Contains("PaoPaoText \"教程结束，祝你生存愉快\"", Run("screen"));
        // The tutorial ends with wood in the backpack, which the reset below takes away.
        Assert.True(Game.BackpackData.GetItemCount("Amg111001") > 0);
        Run("wait 3");
        Assert.StartsWith("[EndGuideWindow]", Run("screen"));
        Assert.True(Game.DeathRecordData.IsGuideOver);
        Run("click OK");
        Run("wait 3");
        // Once the end window is confirmed the world starts over: no wood, GameTime below 30, the
        // first post-tutorial step, no buildings and a single airship.
        Assert.Equal(0, Game.BackpackData.GetItemCount("Amg111001"));
        Assert.InRange(Data.GameTime, 0, 29);
        Assert.Equal("Task10101", Step);
        Assert.Contains("PaoPao \"点击这里\"", Run("screen"));
        Assert.Equal("nothing tagged Build", Run("world Build").Trim());
        Assert.Single(Run("world FeiChuan").Trim().Split('\n'));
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
        // The skip shows the controls page before pointing at the airship.
        Assert.Contains("IMG <CZJS0_0>", screen);
        Assert.True(Game.DeathRecordData.IsGuideOver);
        Assert.Contains("#Collection", Run("world"));
        Run("click Close");
        Run("wait 1");
        Assert.Equal("Task10101", Step);
        Assert.Contains("PaoPao \"点击这里\"", Run("screen"));
        // A skipped tutorial starts with 2 stones, which the GM and time-back tests count from.
        Assert.Equal(2, Game.BackpackData.GetItemCount("Amg111004"));
    }

    // ---- Help, manual, stat tooltips ----

    [Fact]
    public void HelpTabsShowTheirPagesAndPagesTurn()
    {
        EnterGameSkippingGuide();
        Run("click HelpBtn");
        Run("wait 1");
        // The open window is fetched from UIManager so its page images' fill amounts can be read.
        var help = (HelpWindow)UIManager.s_UIs["HelpWindow"][0];
        string screen = Run("screen");
        Assert.Contains("Page5 <CZJS5_0>", screen);
        Assert.Contains("Pre [button off]", screen);
        Run("click Next");
        Run("wait 1");
        // Turning to the next page empties the first page's fill, and going back restores it to 1.
        Assert.Equal(0, help.Pages[0].fillAmount);
        Assert.Contains("Pre [button]", Run("screen"));
        Run("click Pre");
        Run("wait 1");
        Assert.Equal(1, help.Pages[0].fillAmount);
        // A tab opened while a page still turns keeps its own first page whole.
        Run("click Next");
        Run("click JZJS");
        Run("wait 1");
        Assert.Equal(1, help.Pages[0].fillAmount);
        screen = Run("screen");
        Assert.Contains("Pre [button off]", screen);
        Assert.Contains("Page2 <JZJS2_0>", screen);
        Assert.DoesNotContain("Page3", screen);
        Assert.Contains("JZJSLabel \"<color=#F2FF8E>建筑介绍</color>\"", screen);
        Run("click JSSX");
        // This tab shows no next button.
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
        // Selecting a category changes its button image; the Ground filter keeps the rock but
        // drops the tree.
        Run("click Tree");
        Assert.Contains("Tree [button] <IHbu1>", Run("screen"));
        Run("click Ground");
        screen = Run("screen");
        Assert.Contains("ResName \"岩石\"", screen);
        Assert.DoesNotContain("ResName \"树\"", screen);
        Run("click Mineral");
        Assert.Contains("TipName \"木偶\"", ManualTip("ResItem"));
        Run("click MonsterBtn");
        Assert.Contains("ResName \"螳螂\"", Run("screen"));
        Run("click EquiplBtn");
        Run("wait 0.5");
        Assert.Contains("ResName \"石斧\"", Run("screen"));
        Run("click ManualWindow/Body/Pages/Equip/List/ResItem");
        Assert.Contains("TipsName \"石斧\"", Run("screen"));
        Run("click Armour");
        Run("click ManualWindow/Body/Pages/Equip/List/ResItem");
        Assert.Contains("TipsName \"草衣\"", Run("screen"));
        Run("click SearchBtn");
        // A search by item name lists only its sources, and a name no source gives shows the
        // not-found text.
        Run("type Input 木材");
        Run("click Find");
        screen = Run("screen");
        Assert.Contains("ResName \"树\"", screen);
        Assert.DoesNotContain("岩石", screen);
        Run("type Input 飞碟");
        Run("click Find");
        Assert.Contains("SearchResultText \"抱歉，所查找的道具来源不详！\"", Run("screen"));
    }

    /// <summary>
    /// Opens an entry's tip, keeps that screen, closes the tip and confirms it has gone, then
    /// returns the kept screen.
    /// </summary>
    static string ManualTip(string entry)
    {
        Run("click " + entry);
        string screen = Run("screen");
        Run("click TipClose");
        Assert.DoesNotContain("TipName", Run("screen"));
        return screen;
    }

    [Fact]
    public void ManualEntriesOpenTheTipsOfTheirKindAndCloseThem()
    {
        EnterGameSkippingGuide();
        Run("click ManualBtn");
        Run("wait 1");
        string screen = ManualTip("ResItem");
        // Each kind of entry shows its own tip layout: a resource, a monster with its drops, a
        // recipe with its materials, and a native.
        Assert.Contains("TipDes \"获得： 初始岛\\n随处可见\"", screen);
        Assert.Contains("MainIcon1 <Amg111001>", screen);
        Assert.Contains("DelectText \"无法清除\"", screen);
        Run("click MonsterBtn");
        screen = ManualTip("ResItem");
        Assert.Contains("TipName \"螳螂\"", screen);
        Assert.Contains("DelectText \"击败掉落：\"", screen);
        Assert.Contains("MainIcon2 <Amg112001>", screen);
        Run("click SearchBtn");
        // Search results live under their own path, so that entry is named in full.
        const string found = "ManualWindow/Body/Pages/Search/SearchResult/List/ResItem";
        Run("type Input 石斧");
        Run("click Find");
        screen = ManualTip(found);
        Assert.Contains("TipName \"工具箱\"", screen);
        Assert.Contains("HaveLab \"未拥有\"", screen);
        Assert.Contains("Need2 <Amg111003>", screen);
        Run("type Input 纤维");
        Run("click Find");
        screen = ManualTip(found);
        Assert.Contains("TipName \"土著阿诺\"", screen);
        Assert.Contains("TipDes \"会掉落纤维的土著\"", screen);
    }

    [Fact]
    public void HoldingAStatIconShowsItsTooltipForAWhile()
    {
        EnterGameSkippingGuide();
        // The tooltip shows while the icon is held and is gone 2 seconds after release.
        Run("down HP");
        Assert.Contains("CurHP \"生命：100/100\"", Run("screen"));
        Run("up HP");
        Run("wait 2");
        Assert.DoesNotContain("CurHP", Run("screen"));
        Run("down ATK");
        // Attack shows its base value and the weapon's share, which is 0.00 with no weapon.
        Assert.Contains("propertyLab \"攻击：10（基础10，武器0.00）\"", Run("screen"));
        Run("up ATK");
        Run("down FullDegrees");
        Assert.Contains("propertyLab \"饱食度：80/100\"", Run("screen"));
    }

    // ---- GM console ----

    [Fact]
    public void GmConsoleGrantsItemsAndSetsStats()
    {
        EnterGameSkippingGuide();
        Run("click GM");
        // The three-part form is id or name, count, then a target: 1 puts the 5 stones in the
        // backpack (2 + 5 = 7) and 2 puts the wood in the warehouse.
        Assert.Contains("TiShi \"成功\"", Gm("Amg111004+5+1"));
        Assert.Equal(7, Game.BackpackData.GetItemCount("Amg111004"));
        Gm("木材+4+2");
        Assert.Equal(4, Game.WarehouseData.GetItemNum("Amg111001"));
        Gm("Amg101001+2+1");
        // A population resource raises population, its maximum and idlers alike, each to 2.
        Assert.Equal((2, 2, 2), (Data.Population, Data.MaxPopulation, Data.IdlerNumber));
        // A two-part stat command raises HP and its maximum together, from 100 to 110; another
        // sets hunger outright to 30.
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
        // Target 3 is refused as a bad format and adds nothing anywhere, leaving the 2 starting
        // stones.
        Assert.Contains("TiShi \"格式不对\"", Gm("Amg111004+4+3"));
        Assert.Equal(2, Game.BackpackData.GetItemCount("Amg111004"));
        Assert.Equal(0, Game.WarehouseData.GetItemNum("Amg111004"));
        // An unknown stat and a line with no number are both refused as bad formats.
        Assert.Contains("TiShi \"格式不对\"", Gm("力量+3"));
        Assert.Contains("TiShi \"格式不对\"", Gm("血"));
    }

    // ---- Natives and visitors ----

    [Fact]
    public void NativeArrivesAndIsRecruitedIntoThePopulation()
    {
        EnterGameSkippingGuide();
        GameObject native = NativeArrives();
        Assert.NotNull(native);
        Assert.True(Data.isHaveNatives);
        // A maximum of 2 leaves room for the recruit.
        Data.MaxPopulation = 2;
        Run("click " + native.name);
        string screen = Run("screen");
        Assert.Contains("NativeName \"土著\"", screen);
        Assert.Contains("Text \"招募\"", screen);
        Run("click Recruit");
        Run("wait 0.2");
        Assert.Null(Native);
        Assert.DoesNotContain(native.name, Run("screen"));
        // Recruiting removes the native and sets population, idlers and the Amg101001 resource
        // each to 1.
        Assert.Equal((1, 1, 1), (Data.Population, Data.IdlerNumber, Game.SpecialResourceData.GetValue("Amg101001")));
        Assert.False(Data.isHaveNatives);
    }

    [Fact]
    public void RecruitIsRefusedWithoutRoomOrWhenThePopulationIsFull()
    {
        EnterGameSkippingGuide();
        GameObject native = NativeArrives();
        // The default population gives no room, so the first recruit is refused.
        Run("click " + native.name);
        Run("click Recruit");
        Assert.Contains("Infotext \"招募土著需要空房间\"", Run("screen"));
        CloseTestPeriodBox();
        // With population at its maximum of 1 the refusal differs, and the native stays with no
        // idler added.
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
        // The driven-off native leaves and is removed within 8 seconds, adding no population.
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
        // Over 63 seconds the native, still present, leaves at least one item.
        Run("wait 63");
        Assert.NotNull(Native);
        Assert.True(Run("world Item").Split('\n').Length > before);
    }

    [Fact]
    public void VisitorComesToAnOxygenBaseAndLendsItsBuffForItsStay()
    {
        EnterGameSkippingGuide();
        Run("click GM");
        // The GM grants 2 wood, enough for the first building in the bar, which is built here.
        Gm("Amg111001+2+1");
        Run("click GMWindow/Close");
        Run("click BuildBtn");
        Run("click BuildIcon");
        Run("click OK");
        Run("wait 1");
        // Day 2's oxygen gain over 8 seconds is the plain rate.
        Data.GameTime = 2 * 480;
        Run("wait 0.5");
        int o2 = Game.SpecialResourceData.GetValue("Amg101002");
        Run("wait 8");
        int plain = Game.SpecialResourceData.GetValue("Amg101002") - o2;
        // On day 3 the visitor arrives with the oxygen buff.
        Data.GameTime = 3 * 480;
        Run("wait 0.5");
        Assert.Contains("#NPC", Run("world NPC"));
        Assert.Equal(("ANP100019", "Buff20002"), (Data.NPCID, Data.NPCBuffID));
        Run("click NPCBuffIcon");
        Assert.Contains("NPCBuffTips \"旅行商人\\n氧气产量提高\"", Run("screen"));
        o2 = Game.SpecialResourceData.GetValue("Amg101002");
        Run("wait 8");
        // The buffed gain is the plain gain plus a fifth of it in integer division; a plain gain
        // of 10, for example, gives 12.
        Assert.Equal(plain + plain / 5, Game.SpecialResourceData.GetValue("Amg101002") - o2);
        // By 118 seconds later the visitor has left and its buff and time are cleared.
        Run("wait 118");
        Assert.Equal("nothing tagged NPC", Run("world NPC").Trim());
        Assert.Equal(("", 0), (Data.NPCBuffID, Data.NPCTime));
        Assert.DoesNotContain("NPCBuffIcon", Run("screen"));
    }

    [Fact]
    public void CampShowsOnePersonForEachCon0017Idlers()
    {
        EnterGameSkippingGuide();
        // 4 idlers show two camp figures and 3 show one, so a partial group adds no figure.
        Data.IdlerNumber = 4;
        Run("wait 0.5");
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("CampNPC").Length);
        Data.IdlerNumber = 3;
        Run("wait 0.5");
        Assert.Single(GameObject.FindGameObjectsWithTag("CampNPC"));
    }
}
