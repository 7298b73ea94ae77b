/*
 * Drives the game through text commands (tap, click, wait, screen) to check crafting stations,
 * auto-production, research, airship repair and the ending. Each test enters a fresh game and puts
 * materials straight into the backpack or warehouse data. It then opens a station with
 * OpenToolBench or Station and asserts on both the screen dump and the data objects. Row cuts the
 * dump into recipe rows, so an assertion sees only one recipe. Cook reads the cook entry that
 * changes when the 星际棒 row is used. Pass starts the clock before waiting, and the production
 * timers are checked after it.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Crafting stations, auto-production, research, airship repair and ending.
public class CraftTests : GameTest
{
    // A tool bench (Arc100028, station GJT) as a saved game restores it, then tapped open.
    static string OpenToolBench()
    {
        // The bench is built only when the save holds no buildings. A second call in the same test
        // therefore just taps the existing bench again, rather than stacking another one on the
        // same spot.
        if (Game.BuildData.BuidDatas.Count == 0)
        {
            // The record goes into BuildData before the scene object is created from it, so the
            // bench exists both as saved data and in the world. (6, 0, -4) is the spot tapped
            // below.
            var data = new FBuildData { UUID = IdGenerater.GenerateId(), BuildID = "Arc100028", LV = 1, Pos = new Vector3(6, 0, -4) };
            Game.BuildData.UpDataValue(data);
            Game.CreateBuildFromShop("Arc100028", true, data);
            Run("wait 0.2");
        }
        Run("tap 6 -4");
        Run("wait 1");
        // The dump is taken after a second's wait, so the callers assert on the opened window.
        return Run("screen");
    }

    // The screen lines of the recipe row named NAME.
    static string Row(string screen, string name) =>
        screen.Split("CookIcon ").First(r => r.Contains("CookName \"" + name + "\""));

    /// <summary>
    /// These are shorthands over the two stores. The tests compare BagN and StoreN to see which
    /// side a cost was taken from and where output lands.
    /// </summary>
    static void Bag(string id, int n) => Game.BackpackData.AddItem(id, n);
    static void Store(string id, int n) => Game.WarehouseData.AddItem(id, 1, n);
    static int BagN(string id) => Game.BackpackData.GetItemCount(id);
    static int StoreN(string id) => Game.WarehouseData.GetItemNum(id);
    /// <summary>
    /// An expression-bodied property, so every access looks the entry up again and sees the current
    /// Times, OutputNum and IsSelfMotion after each command.
    /// </summary>
    static FCookData Cook => Game.CookData.Cooks["Mic10109"];

    // Lets the real clock run SECONDS ticks.
    static void Pass(int seconds)
    {
        StartClock();
        // The extra 0.1 s makes sure the full SECONDS have passed before the next assertion.
        // InvariantCulture keeps the decimal point a dot, so the command reads "wait 5.1" under
        // any locale.
        Run("wait " + (seconds + 0.1f).ToString(System.Globalization.CultureInfo.InvariantCulture));
    }

    [Fact]
    public void CraftAtToolBenchSpendsMaterialsThenCollectsIntoWarehouse()
    {
        EnterGameSkippingGuide();
        // This is exactly one 星际棒's worth. After the start, both counts are asserted to be zero.
        Bag("Amg111001", 2);
        Bag("Amg111002", 1);
        string screen = OpenToolBench();
        Assert.Contains("Title \"工具台\"", screen);
        // Begin_ON2 marks a row that can start, and Begin_OFF a row that cannot, here 石斧 for lack
        // of materials.
        Assert.Contains("Execute [button] <Begin_ON2>", Row(screen, "星际棒"));
        Assert.Contains("<Begin_OFF>", Row(screen, "石斧"));

        // ONBtn and OFFBtn switch the row. ONBtn is shown only while the row is switched off,
        // which the two assertions check in turn.
        Run("click ONBtn");
        Run("wait 0.5");
        Assert.DoesNotContain("ONBtn", Row(Run("screen"), "星际棒"));
        Run("click OFFBtn");
        Run("wait 0.5");
        Assert.Contains("ONBtn", Row(Run("screen"), "星际棒"));

        // Times holds the game time at which the batch is done: the start time plus the recipe's
        // 5. For example, a GameTime of 100 gives a Times of 105.
        int start = Game.PlayerData.GameTime;
        Run("click Execute");
        Assert.Equal(0, BagN("Amg111001") + BagN("Amg111002"));
        Assert.Equal(start + 5, Cook.Times);
        string row = Row(Run("screen"), "星际棒");
        // While the batch runs, the row shows the 5 remaining and offers no Execute button.
        Assert.Contains("剩余：5", row);
        Assert.DoesNotContain("Execute", row);

        Pass(5);
        // End_ON marks a finished batch that is waiting to be collected.
        Assert.Contains("Execute [button] <End_ON>", Row(Run("screen"), "星际棒"));
        // Collecting puts the output in the warehouse, not the backpack, and resets Times to 0.
        // The row then reports one owned.
        Run("click Execute");
        Assert.Equal(1, StoreN("Amg112008"));
        Assert.Equal(0, Cook.Times);
        Assert.Contains("已拥有：1", Row(Run("screen"), "星际棒"));
    }

    [Fact]
    public void StartIsRefusedWhenShortAndTakesBackpackBeforeWarehouse()
    {
        EnterGameSkippingGuide();
        // One of the first material in the bag and one of the second in the warehouse. The first
        // is short, so the row is Begin_OFF, and clicking starts nothing and takes nothing.
        Bag("Amg111001", 1);
        Store("Amg111002", 1);
        Assert.Contains("<Begin_OFF>", Row(OpenToolBench(), "星际棒"));
        Run("click Execute");
        Assert.Equal(0, Cook.Times);
        Assert.Equal(1, BagN("Amg111001"));

        // The window is closed and reopened before the stock is checked again.
        Run("click Close");
        Run("wait 1");
        // The first material now totals 4: 1 in the bag and 3 stored. The cost takes the bag's 1
        // first and then 1 from the warehouse, which leaves 2 there, and the second material's 1
        // comes from the warehouse.
        Store("Amg111001", 3);
        Assert.Contains("<Begin_ON2>", Row(OpenToolBench(), "星际棒"));
        Run("click Execute");
        Assert.NotEqual(0, Cook.Times);
        Assert.Equal(0, BagN("Amg111001"));
        Assert.Equal(2, StoreN("Amg111001"));
        Assert.Equal(0, StoreN("Amg111002"));
    }

    [Fact]
    public void CollectIntoFullWarehouseIsRefusedAndStaysReady()
    {
        EnterGameSkippingGuide();
        Bag("Amg111001", 2);
        Bag("Amg111002", 1);
        OpenToolBench();
        Run("click Execute");
        // Every free warehouse slot (GirdNum minus UseGirdNum) is filled with another item, so the
        // finished output has nowhere to go.
        Store("Amg111003", Game.WarehouseData.GirdNum - Game.WarehouseData.UseGirdNum);
        Pass(5);
        Run("click Execute");
        Run("wait 0.5");
        // The collect is refused with 仓库已满. No output is stored and Times stays set, so the batch
        // is still waiting.
        Assert.Contains("仓库已满", Run("screen"));
        Assert.Equal(0, StoreN("Amg112008"));
        Assert.NotEqual(0, Cook.Times);
    }

    [Fact]
    public void RecipesUnlockByResearchOrByMaterialInWarehouse()
    {
        EnterGameSkippingGuide();
        string screen = OpenToolBench();
        // With nothing researched and no stock, both rows are locked.
        Assert.Contains("<Lock>", Row(screen, "弹弓"));
        Assert.Contains("<Lock>", Row(screen, "油灯"));
        Run("click Close");
        Run("wait 1");

        // Amg111003 pays for the research picked under Livelihood, and both are taken. Amg111004
        // stays in the warehouse.
        Store("Amg111004", 1);
        Store("Amg111003", 2);
        Run("click TechnologyBtn");
        Run("wait 1");
        Run("click Livelihood");
        Run("click LivelihoodBody/Info1");
        Run("click ResearchBtn");
        Assert.Equal(0, StoreN("Amg111003"));
        Run("click ScienceWindow/Close");
        Run("wait 1");
        screen = OpenToolBench();
        // Once unlocked, each row shows an item id tag in place of <Lock>.
        Assert.Contains("<Amg301004>", Row(screen, "弹弓"));
        Assert.Contains("<Amg303011>", Row(screen, "油灯"));
    }

    [Fact]
    public void AutoProductionPaysEachRunAndCollectsAllBatches()
    {
        EnterGameSkippingGuide();
        Bag("Amg111001", 4);
        Bag("Amg111002", 2);
        OpenToolBench();
        // Starting auto-production pays the first run at once. Of 4 and 2 in the bag, 2 of the
        // first material is left.
        Run("click Self");
        Assert.True(Cook.IsSelfMotion);
        Assert.Equal(2, BagN("Amg111001"));
        string row = Row(Run("screen"), "星际棒");
        Assert.Contains("自动制造中", row);
        // While auto-production runs, the row reads 自动制造中 and its Execute button is Begin_OFF.
        Assert.Contains("Execute [button] <Begin_OFF>", row);

        // Each 5-second run adds one batch to OutputNum and pays for the next run from the bag.
        // After the first run, the bag's first material reaches 0.
        Pass(5);
        Assert.Equal(1, Cook.OutputNum);
        Assert.Equal(0, BagN("Amg111001"));
        // Nothing is left to pay for a third run, so auto-production turns itself off with 2
        // batches waiting, shown as 可以领取.
        Pass(5);
        Assert.False(Cook.IsSelfMotion);
        Assert.Equal(2, Cook.OutputNum);
        Run("wait 1");
        Assert.Contains("SelfText \"可以领取\"", Row(Run("screen"), "星际棒"));

        // Clicking Self on the waiting row collects all batches into the warehouse at once and
        // zeroes OutputNum.
        Run("click Self");
        Assert.Equal(2, StoreN("Amg112008"));
        Assert.Equal(0, Cook.OutputNum);
    }

    [Fact]
    public void SecondSelfClickStopsAutoProductionWithoutRefund()
    {
        EnterGameSkippingGuide();
        Bag("Amg111001", 2);
        Bag("Amg111002", 1);
        OpenToolBench();
        Run("click Self");
        // The second click stops at once. Times is cleared, the materials already paid stay spent,
        // and no batch appears even after 10 s.
        Run("click Self");
        Assert.False(Cook.IsSelfMotion);
        Assert.Equal(0, Cook.Times);
        Assert.Equal(0, BagN("Amg111001"));
        Pass(10);
        Assert.Equal(0, Cook.OutputNum);
        Assert.Equal(0, StoreN("Amg112008"));
    }

    [Fact]
    public void ResearchRaisesBuildCapAndOpensItsNextLevel()
    {
        EnterGameSkippingGuide();
        Run("click TechnologyBtn");
        Run("wait 1");
        Assert.Contains("[ScienceWindow]", Run("screen"));
        Run("click Info1");
        Assert.Contains("DetailName \"氧气研究\"", Run("screen"));
        // Research needs its cost in the warehouse and takes it.
        Run("click ResearchBtn");
        Assert.DoesNotContain("Sci10101", Game.ScienceData.StudyScienceIDs);
        // 7 covers the first level's cost of 2, leaving 5. The second level takes 4 more, leaving
        // 1.
        Store("Amg111001", 7);
        Run("click ResearchBtn");
        Assert.Contains("Sci10101", Game.ScienceData.StudyScienceIDs);
        Assert.Equal(5, StoreN("Amg111001"));
        // Each level raises Arc100001's MaxNumber by one: to 4 after the first, then to 5.
        Assert.Equal(4, Game.BuildListData.BuildList["Arc100001"].MaxNumber);
        string screen = Run("screen");
        // After the first level the detail moves to the next level, which names level 1 as its
        // requirement, and the button is ready.
        Assert.Contains("需要解锁氧气研究1", screen);
        Assert.Contains("ResearchText \"研究\"", screen);

        // Clicking the same button researches the next level. Afterwards it reads 已研究.
        Run("click ResearchBtn");
        Assert.Equal(5, Game.BuildListData.BuildList["Arc100001"].MaxNumber);
        Assert.Equal(1, StoreN("Amg111001"));
        Assert.Contains("ResearchText \"已研究\"", Run("screen"));
        Run("click ScienceWindow/Close");
        Run("wait 1");
        Run("click BuildBtn");
        // The build list shows 0/5: none built and a cap of 5. \s+ allows any whitespace between
        // the two fields in the dump.
        Assert.Matches("BuildName \"制氧机\"\\s+BuildNumber \"0/5\"", Run("screen"));
    }

    [Fact]
    public void ResearchFollowsPrerequisitesNotDaysAlreadySurvived()
    {
        EnterGameSkippingGuide();
        // The comment on day 3 in the fight tests counts 480 game time per day. After the wait,
        // PlayerPrefs Archive1 holds 1, the value the ending test later sees drop to 0 and then
        // -1.
        Game.PlayerData.GameTime = 480;
        Run("wait 3");
        Assert.Equal(1, PlayerPrefs.GetInt("Archive1"));
        Run("click TechnologyBtn");
        Run("wait 1");
        Run("click Info1");
        // Days survived do not block the first research, which is still offered.
        Assert.Contains("ResearchText \"研究\"", Run("screen"));

        Run("click Manage");
        Run("click ManageBody/Info2");
        string screen = Run("screen");
        // Manage's Info2 requires one 小屋 to be built. Its button is off, and clicking it studies
        // nothing whatever the day count.
        Assert.Contains("需要建造小屋1个", screen);
        Assert.Contains("ResearchBtn [button off]", screen);
        Run("click ResearchBtn");
        Assert.DoesNotContain("Sci20102", Game.ScienceData.StudyScienceIDs);
    }

    [Fact]
    public void RepairAirshipThenLeaveWipesTheSlot()
    {
        EnterGameSkippingGuide();
        // Materials for every part. Amg111004 is split into 2 in the bag and 3 stored, and all 5
        // are used, so the repairs also draw from the warehouse.
        Bag("Amg111001", 5);
        Bag("Amg111002", 5);
        Bag("Amg111003", 5);
        Bag("Amg111004", 2);
        Store("Amg111004", 3);
        // (3.5, 1.5) is where tapping opens FeiChuanWindow in a new game.
        Run("tap 3.5 1.5");
        Run("wait 1");
        Assert.Contains("[FeiChuanWindow]", Run("screen"));
        Run("click AirShip01");
        Run("click RepairBtn");
        Run("click Close");
        Run("wait 20");
        Run("tap 3.5 1.5");
        Run("wait 1");
        foreach (string part in new[] { "AirShip04", "AirShip03" })
        {
            // StartBtn takes no clicks until every part is repaired, so each turn first checks
            // that the click is refused.
            Assert.Contains("not a raycast target", Run("click StartBtn"));
            Run("click " + part);
            Run("click RepairBtn");
        }
        Assert.Equal(0, BagN("Amg111004") + StoreN("Amg111004"));
        Run("click AirShip02");
        // AirShip04's second cost row is hidden after its repair, so no press reaches a cost AirShip02 lacks.
        Assert.DoesNotContain("Error:", Run("down Goods2"));
        Run("click RepairBtn");
        // With all four parts repaired, GetIsStart reports true and the bag's other materials are
        // used up.
        Assert.True(Game.AirShipData.GetIsStart());
        Assert.Equal(0, BagN("Amg111001") + BagN("Amg111002") + BagN("Amg111003"));

        // Saving first puts the slot's files on disk, so the ending has files to remove.
        Game.SaveData();
        Run("click StartBtn");
        Run("wait 3");
        Run("click CloseBG");
        Assert.Contains("[GameOverWindow]", Run("screen"));
        // Archive1 is 0 on the game-over screen. It becomes -1 back at the login window, and by
        // then the airship save file is gone.
        Assert.Equal(0, PlayerPrefs.GetInt("Archive1"));
        Run("wait 10");
        Run("click CloseBG");
        Run("wait 2");
        Assert.Contains("[LoginWindow]", Run("screen"));
        Assert.Equal(-1, PlayerPrefs.GetInt("Archive1"));
        Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "Record", "Archive1AirShipData.json")));
    }

    [Fact]
    public void AirshipRepairIsRefusedWithoutParts()
    {
        EnterGameSkippingGuide();
        Bag("Amg111001", 4);
        Run("tap 3.5 1.5");
        Run("wait 1");
        Run("click AirShip01");
        // The cost row shows 4 of 5 in red, one short.
        Assert.Contains("Num \"<color=#B9382C>4</color>/5\"", Run("screen"));
        Run("click RepairBtn");
        // Repair is refused with a Tips popup. The part stays unrepaired and the 4 stay in the
        // bag.
        Assert.Contains("Tips [button]", Run("screen"));
        Assert.False(Game.AirShipData.AirShipDic["AirShip01"]);
        Assert.Equal(4, BagN("Amg111001"));
    }

    // A production station restored as a saved game does, then tapped open.
    static string Station(string id, int x, int z = -4)
    {
        // This is like OpenToolBench but always builds, so each call adds a new building. Callers
        // pass different x values to keep the buildings apart.
        var data = new FBuildData { UUID = IdGenerater.GenerateId(), BuildID = id, LV = 1, Pos = new Vector3(x, 0, z) };
        Game.BuildData.UpDataValue(data);
        Game.CreateBuildFromShop(id, true, data);
        Run("wait 0.2");
        return Tap(x, z);
    }

    /// <summary>
    /// Taps at the default z of -4, where Station places buildings.
    /// </summary>
    static string Tap(int x, int z = -4)
    {
        Run($"tap {x} {z}");
        Run("wait 1");
        return Run("screen");
    }

    static void CloseStation()
    {
        // The path picks the cooking window's own close button out of the several buttons named
        // Close.
        Run("click CookingWindow/Close");
        Run("wait 1");
    }

    [Fact]
    public void PowerWorkshopCountsAndSpendsEnergyAsASpecialResource()
    {
        EnterGameSkippingGuide();
        // Amg101010 is held as a special resource, not as a bag item. With 1 of the 2 needed,
        // MatNum shows 1 in red and the start is refused.
        Game.SpecialResourceData.AddSpecialResource("Amg101010", 1);
        Bag("Amg111004", 1);
        string screen = Station("Arc100021", 6);
        Assert.Contains("Title \"电力工坊\"", screen);
        Assert.Contains("MatNum \"<color=#DC3300>1</color> <color=#464C15>/ 2</color>\"", screen);
        Assert.Contains("Execute [button] <Begin_OFF>", screen);
        CloseStation();

        // A second unit makes 2 of 2. On reopening, the button reads 开始, and starting takes both
        // units and one Amg111004.
        Game.SpecialResourceData.AddSpecialResource("Amg101010", 1);
        int parts = BagN("Amg111004");
        screen = Tap(6);
        Assert.Contains("ExecuteText \"<color=#773800>开始</color>\"", screen);
        Run("click Execute");
        Assert.Equal(0, Game.SpecialResourceData.GetValue("Amg101010"));
        Assert.Equal(parts - 1, BagN("Amg111004"));
        Assert.NotEqual(0, Game.CookData.Cooks["Mic10301"].Times);
    }

    [Fact]
    public void AutoPowerRunsSpendEnergyButNoPeople()
    {
        EnterGameSkippingGuide();
        Game.SpecialResourceData.AddSpecialResource("Amg101010", 4);
        Bag("Amg111004", 2);
        int people = Game.PlayerData.Population;
        Station("Arc100021", 6);
        Run("click Self");
        // Within 10 s the automatic runs use up all 4 energy, while Population stays where it was.
        Pass(10);
        Assert.Equal(0, Game.SpecialResourceData.GetValue("Amg101010"));
        Assert.Equal(people, Game.PlayerData.Population);
    }

    [Fact]
    public void FoodStationsNameTheirWorkAndShowTheFoodsEffects()
    {
        EnterGameSkippingGuide();
        // Each tuple holds a station id, its window title, its Execute label and the effect lines
        // its window must show.
        var stations = new[]
        {
            ("Arc100023", "药物室", "铸造", new[] { "免疫力+20" }),
            ("Arc100024", "养殖场", "铸造", new[] { "饱食度+10" }),
            ("Arc100025", "烹饪台", "制作", new[] { "饱食度+40", "免疫力+5" }),
            ("Arc100026", "种植盒", "开始种植", new[] { "饱食度+20", "免疫力+5" }),
        };
        int x = 6;
        foreach (var (id, title, work, effects) in stations)
        {
            string screen = Station(id, x);
            // Stations are placed 3 apart along x, so each tap hits only the newest one.
            x += 3;
            Assert.Contains($"Title \"{title}\"", screen);
            Assert.Contains($"ExecuteText \"<color=#3F3F3F>{work}</color>\"", screen);
            foreach (string effect in effects) Assert.Contains($"Value \"{effect}\"", screen);
            CloseStation();
        }
    }

    [Fact]
    public void HuntingLodgeBorrowsIdlersAndReturnsThemWithTheCatch()
    {
        EnterGameSkippingGuide();
        // With 1 of the 2 idlers needed, the output line shows the shortfall and the start is
        // refused.
        Game.PlayerData.IdlerNumber = 1;
        string screen = Station("Arc100022", 6);
        Assert.Contains("Output \"空闲人口不足：1/2\"", screen);
        Assert.Contains("Execute [button] <Begin_OFF>", screen);
        CloseStation();

        Game.PlayerData.IdlerNumber = 2;
        screen = Tap(6);
        Assert.Contains("Harvest \"产物\"", screen);
        Assert.Contains("MatNum \"x2\"", screen);
        // The lodge lists a product of x2 and has no material list, because its cost is people.
        Assert.DoesNotContain("MaterialList", screen);
        Run("click Execute");
        // Starting takes both idlers. Collecting after 20 s returns them, with 2 Amg112001 and 1
        // Amg111003 in the warehouse and a notice for the latter.
        Assert.Equal(0, Game.PlayerData.IdlerNumber);
        Pass(20);
        Assert.Contains("ExecuteText \"<color=#F2FF69>可以领取</color>\"", Run("screen"));
        Run("click Execute");
        Assert.Equal(2, Game.PlayerData.IdlerNumber);
        Assert.Equal(2, StoreN("Amg112001"));
        Assert.Equal(1, StoreN("Amg111003"));
        Assert.Contains("notice \"获得纤维×1\"", Run("screen"));
        Assert.Equal(0, Game.CookData.Cooks["Mic10401"].Times);
    }

    [Fact]
    public void ArmouryAndGearStoreShowTheEquipmentsBaseStats()
    {
        EnterGameSkippingGuide();
        string screen = Station("Arc100029", 6);
        Assert.Contains("Title \"武器库\"", screen);
        Assert.Contains("Value \"攻击+6\"", screen);
        CloseStation();
        screen = Station("Arc100030", 9);
        Assert.Contains("Title \"装备库\"", screen);
        Assert.Contains("Value \"防御+4\"", screen);
    }

    [Fact]
    public void TrainingCampTurnsAnIdlerIntoACompanion()
    {
        EnterGameSkippingGuide();
        Game.PlayerData.IdlerNumber = 1;
        Bag("Amg112006", 2);
        // Counted after adding, so any of this item the new game already holds does not affect the
        // check.
        int berries = BagN("Amg112006");
        string screen = Station("Arc100031", 6);
        Assert.Contains("Title \"训练营\"", screen);
        Assert.Contains("ExecuteText \"<color=#773800>训练</color>\"", screen);
        // Training takes the one idler and 2 of Amg112006.
        Run("click Execute");
        Assert.Equal(0, Game.PlayerData.IdlerNumber);
        Assert.Equal(berries - 2, BagN("Amg112006"));
        Pass(10);
        Run("click Execute");
        // The trained companion is counted in ManDic, not in the warehouse, and the idler is not
        // returned.
        Assert.Equal(1, Game.ManData.ManDic["Amg103001"]);
        Assert.Equal(0, StoreN("Amg103001"));
        Assert.Equal(0, Game.PlayerData.IdlerNumber);
    }

    [Fact]
    public void PressingARecipeMaterialShowsWhereItComesFromUntilRelease()
    {
        EnterGameSkippingGuide();
        OpenToolBench();
        // Holding for 0.4 s opens the material tip, which names the material and its source.
        // Releasing closes it.
        Run("down MatIcon");
        Run("wait 0.4");
        string screen = Run("screen");
        Assert.Contains("TipsName \"材料：木材\"", screen);
        Assert.Contains("TipsMode \"来源：采集", screen);
        Run("up MatIcon");
        Assert.DoesNotContain("TipsName", Run("screen"));
    }
}
