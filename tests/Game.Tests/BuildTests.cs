/*
 * Drives the game through GameTest's text commands passed to Run: clicks, presses, drags and holds
 * on icons or ground points, timed waits, and dumps of the screen and of tagged world objects. It
 * checks building in the game's data: placing, build-bar caps, demolishing, moving, upgrading,
 * staffing, timed production and the water filter. Each test enters the game first, and most then
 * place an oxygen machine, because other buildings are refused outside its range. The helpers
 * below wrap the repeated command runs and read the counts and records that the assertions
 * compare.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BuildTests : GameTest
{
    /// <summary>
    /// Items given here are what the build and upgrade costs in these tests take; for example,
    /// giving 3 and placing an oxygen machine leaves Have at 1.
    /// </summary>
    static void Give(string id, int n) => Game.BackpackData.AddItem(id, n, false);

    /// <summary>
    /// The count the build bar treats as owned; tests compare it before and after a build to read
    /// off what was spent.
    /// </summary>
    static int Have(string id) => BuildIconDrag.GetHaveCount(id);

    // As a recruited native does (AboriginalNatives.DestoryObj).
    static void Recruit()
    {
        // Population and the idle count rise together, so the native is free for a station and
        // counts toward the head count that demolition and breathing check.
        Game.PlayerData.Population++;
        Game.PlayerData.IdlerNumber++;
        Game.SpecialResourceData.AddSpecialResource("Amg101001", 1);
    }

    // Drags an icon of the open build bar onto the ground and presses OK.
    static void Place(string icon, float x, float z)
    {
        // down, drag and up make one touch on the icon, so they run in this order with no wait
        // between; the drag target is a ground x, z.
        Run("down " + icon);
        Run("drag " + icon + " world " + x + " " + z);
        Run("up " + icon);
        Run("wait 0.5");
        Run("click OK");
        Run("wait 1");
    }

    // The oxygen machine at (0.5, 0.5), whose range covers -4.5..5.5 on both axes.
    static void PlaceOxygenMachine()
    {
        // Two of Amg111001 is exactly the machine's cost, since giving 3 leaves 1 in another test,
        // so none of it is left afterwards.
        Give("Amg111001", 2);
        Run("click BuildBtn");
        Run("wait 1");
        Run("click Arc100001");
        Run("wait 1");
        Run("click OK");
        Run("wait 1");
    }

    /// <summary>
    /// Returns the first record with that build ID, or null when none stands, which the tests use
    /// to prove a placement or demolition did not happen. An upgrade changes the ID (Arc100016
    /// becomes Arc100017), so the new ID has to be looked up.
    /// </summary>
    static FBuildData Record(string id) => Game.BuildData.BuidDatas.Values.FirstOrDefault(b => b.BuildID == id);

    /// <summary>
    /// The placed count of that building type, matching the left number of the bar's BuildNumber
    /// "n/cap".
    /// </summary>
    static int CurNumber(string id) => Game.BuildListData.BuildList[id].CurNumber;

    static int Resource(string id) => Game.SpecialResourceData.GetValue(id);

    /// <summary>
    /// Reads activeSelf, so this follows the warning object's own switch regardless of its parents.
    /// </summary>
    static bool HPWarning => Game.MainUiWindow.GetGameObject("HPWarning").activeSelf;

    [Fact]
    public void SavedBuildingsStandAgainWhenTheSlotIsEntered()
    {
        EnterGameSkippingGuide();
        PlaceOxygenMachine();
        // The building's GameObject is named by its record's UUID, which lets Find look it up
        // before and after the reload.
        string uuid = Record("Arc100001").UUID.ToString();
        Run("click Quit"); Run("wait 0.5");
        Run("click SaveQuit"); Run("wait 1");
        // Save-and-quit removes the building from the scene, so entering the slot again must build
        // it back from the save.
        Assert.Null(GameObject.Find(uuid));
        EnterGame();
        Assert.Equal("Arc100001", GameObject.Find(uuid).GetComponent<BuildInfo>().BuildID);
        // Assert.Same checks that the registry holds this very BuildInfo instance, not just an
        // equal one.
        Assert.Same(GameObject.Find(uuid).GetComponent<BuildInfo>(), Game.BuildData.BuildInfos[uuid]);
    }

    [Fact]
    public void BuildBar_TapOxygenMachineAndOk_PlacesItAndSpendsWood()
    {
        EnterGameSkippingGuide();
        Give("Amg111001", 3);
        Run("click BuildBtn");
        Run("wait 1");
        Run("click Arc100001");
        Run("wait 1");
        // [PlaceWindow] in the dump means the placing window is open; pressing OK with enough
        // materials closes it.
        Assert.Contains("[PlaceWindow]", Run("screen"));
        Run("click OK");
        Run("wait 1");
        Assert.DoesNotContain("[PlaceWindow]", Run("screen"));
        // Three given minus a cost of 2 leaves 1, and the bar shows 1 placed out of a cap of 3.
        Assert.Contains("BuildNumber \"1/3\"", Run("screen"));
        // "world Build" lists one line per object tagged Build, so a single line means exactly one
        // building stands.
        Assert.Single(Run("world Build").Split('\n'));
        Assert.Equal(1, Have("Amg111001"));
        Assert.Equal(1, Record("Arc100001").LV);
        Assert.Equal(1, CurNumber("Arc100001"));
    }

    [Fact]
    public void Place_WithoutMaterials_ShowsHintAndSpendsNothing()
    {
        EnterGameSkippingGuide();
        Give("Amg111001", 1);
        Run("click BuildBtn");
        Run("wait 1");
        Run("click Arc100001");
        Run("wait 1");
        // OK with 1 of the 2 needed keeps the placing window open with the hint and spends
        // nothing.
        Run("click OK");
        string screen = Run("screen");
        Assert.Contains("[PlaceWindow]", screen);
        Assert.Contains("HintText \"材料不足\"", screen);
        Assert.Equal(1, Have("Amg111001"));
        Assert.Empty(Game.BuildData.BuidDatas);
        // Closing the window drops the building being placed, and the ground must then hold no
        // Build object at all.
        Run("click Close");
        Run("wait 1");
        Assert.Equal("nothing tagged Build", Run("world Build"));
    }

    [Fact]
    public void Place_OkIsOff_OutsideOxygenRangeOrFarFromPlayer()
    {
        EnterGameSkippingGuide();
        PlaceOxygenMachine();
        Give("Amg111001", 3);
        Run("down Arc100016");
        // (6, 3) lies outside the oxygen range of -4.5..5.5 because x is 6, so the OK button is
        // shown off.
        Run("drag Arc100016 world 6 3");
        Run("up Arc100016");
        Run("wait 0.5");
        Assert.Contains("OK [button off]", Run("screen"));
        // Clicking an OK that is off must place nothing.
        Run("click OK");
        Assert.Null(Record("Arc100016"));
        Run("click Close");
        Run("wait 1");
        // An oxygen machine needs no range, but must stay within 11 of the player.
        Give("Amg111001", 2);
        Run("down Arc100001");
        Run("drag Arc100001 world 12 0");
        Run("up Arc100001");
        Run("wait 0.5");
        Assert.Contains("OK [button off]", Run("screen"));
        Run("click OK");
        // The count stays at 1, so the second machine at (12, 0) was not placed.
        Assert.Equal(1, CurNumber("Arc100001"));
    }

    [Fact]
    public void Place_HouseInRange_RaisesPopulationCapAndLinksItsOxygenSource()
    {
        EnterGameSkippingGuide();
        PlaceOxygenMachine();
        Give("Amg111001", 3);
        // (3, -1) is inside the machine's range on both axes.
        Place("Arc100016", 3, -1);
        FBuildData house = Record("Arc100016");
        FBuildData source = Record("Arc100001");
        // A level-one house gives a population cap of 2.
        Assert.Equal(2, Game.PlayerData.MaxPopulation);
        // The link is kept on both sides: OldO2UUID holds the source's UUID followed by a comma,
        // and the source's HaveBuilds entry lists the house.
        Assert.Equal(source.UUID + ",", house.OldO2UUID);
        Assert.Equal(new[] { house.UUID.ToString() }, Game.BuildData.HaveBuilds[source.UUID.ToString()]);
    }

    [Fact]
    public void Place_AtCap_IconNoLongerStartsPlacing()
    {
        EnterGameSkippingGuide();
        PlaceOxygenMachine();
        Give("Amg111002", 4);
        Run("click GongNeng");
        Run("wait 1");
        // Four given minus this building's cost leaves the 2 asserted at the end; BuildNumber
        // "1/1" means its cap is reached.
        Place("Arc100036", -2, -3);
        Assert.Contains("BuildNumber \"1/1\"", Run("screen"));
        // At the cap, clicking the icon again opens no placing window and spends nothing.
        Run("click Arc100036");
        Run("wait 1");
        Assert.DoesNotContain("[PlaceWindow]", Run("screen"));
        Assert.Null(Game.CurrBuild);
        Assert.Equal(2, Have("Amg111002"));
    }

    [Fact]
    public void LongPress_HouseThenDelete_RemovesItAndRefundsWreck()
    {
        EnterGameSkippingGuide();
        PlaceOxygenMachine();
        Give("Amg111001", 3);
        Place("Arc100016", 3, -1);
        Run("click BuildBtn");
        // The house dropped at (3, -1) is touched at (3.5, -0.5); a 1.2 hold on it brings up
        // Delete.
        Run("hold 3.5 -0.5 1.2");
        Assert.Contains("Delete [button]", Run("screen"));
        Run("click Delete");
        Assert.Contains("SelectText \"确定拆除这个建筑？\"", Run("screen"));
        Run("click QueDing");
        Run("wait 1");
        Assert.DoesNotContain("[PlaceWindow]", Run("screen"));
        Assert.Single(Run("world Build").Split('\n'));
        Assert.Null(Record("Arc100016"));
        // The house took all 3 given, and demolition gives back 1, so Have reads 1.
        Assert.Equal(1, Have("Amg111001"));
        Assert.Equal(0, CurNumber("Arc100016"));
        // Without the house the population cap falls back to 0, and the oxygen machine's
        // HaveBuilds no longer lists it.
        Assert.Equal(0, Game.PlayerData.MaxPopulation);
        Assert.Empty(Game.BuildData.HaveBuilds[Record("Arc100001").UUID.ToString()]);
    }

    [Fact]
    public void LongPress_MoveThenOk_SavesNewPlace_AndShortPressDoesNotPickUp()
    {
        EnterGameSkippingGuide();
        PlaceOxygenMachine();
        Run("click BuildBtn");
        // A 0.5 hold is too short to pick the machine up.
        Run("hold 0.5 0.5 0.5");
        Assert.Null(Game.CurrBuild);
        // The extra pair is where the held finger is dragged to: (-1.4, -0.6) on the ground, which
        // the record saves as (-1.5, 0.1, -0.5).
        Run("hold 0.5 0.5 1.2 -1.4 -0.6");
        Assert.Contains("[PlaceWindow]", Run("screen"));
        Run("click OK");
        Run("wait 1");
        Assert.Equal(new Vector3(-1.5f, 0.1f, -0.5f), Record("Arc100001").Pos);
        // Moving keeps the count at 1 rather than adding a building.
        Assert.Equal(1, CurNumber("Arc100001"));
        Assert.Contains("(-1.5, 0.1, -0.5)", Run("world Build"));
    }

    [Fact]
    public void Demolish_IsRefused_ForOxygenSourceWithDependantsStaffedOrOverPopulated()
    {
        EnterGameSkippingGuide();
        PlaceOxygenMachine();
        Give("Amg111001", 3);
        Give("Amg111002", 2);
        Give("Amg111004", 2);
        Place("Arc100016", 3, -1);
        Run("click GongNeng");
        Run("wait 1");
        Place("Arc100033", 3, -3);
        Run("click BuildBtn");
        Run("hold 0.5 0.5 1.2");
        // The house draws from the machine (its HaveBuilds lists the house, as another test
        // shows), so a long press on the machine is refused with a notice and picks nothing up.
        Assert.Contains("Content \"有建筑依靠它的氧气\"", Run("screen"));
        Assert.Null(Game.CurrBuild);
        Run("click Ok");
        // Two recruits fill the house's cap of 2, so removing the house is refused.
        Recruit();
        Recruit();
        Run("hold 3.5 -0.5 1.2");
        Run("click Delete");
        Run("click QueDing");
        Assert.Contains("Content \"拆除后人口超过上限\"", Run("screen"));
        Run("click Ok");
        Run("click Close");
        Run("wait 1");
        // Station is set straight on the record to stand for a worker, skipping the staffing UI.
        Record("Arc100033").Station = 1;
        Run("hold 3.5 -2.5 1.2");
        Run("click Delete");
        Run("click QueDing");
        Assert.Contains("Content \"建筑中有人工作\"", Run("screen"));
        // All three refusals leave the machine, the house and Arc100033 standing.
        Assert.Equal(3, Game.BuildData.BuidDatas.Count);
    }

    [Fact]
    public void Tap_Toolbox_OpensItsCraftingWindow()
    {
        EnterGameSkippingGuide();
        PlaceOxygenMachine();
        Give("Amg111001", 2);
        Give("Amg111003", 1);
        Run("click GongNeng");
        Run("wait 1");
        Place("Arc100028", -2, -3);
        Run("click BuildBtn");
        // A short tap on the building dropped at (-2, -3) opens its crafting window, and
        // WindowType records which window is open.
        Run("tap -1.5 -2.5");
        Run("wait 1");
        Assert.Contains("Title \"工具台\"", Run("screen"));
        Assert.Equal(WindowType.GJT, Game.WindowType);
    }

    [Fact]
    public void Tap_RoutesByKind_FightPlatformStationHouseTimeMachineAirship()
    {
        EnterGameSkippingGuide();
        PlaceOxygenMachine();
        Give("Amg111001", 3);
        Give("Amg111002", 4);
        Give("Amg111004", 2);
        Place("Arc100016", 3, -1);
        Run("click GongNeng");
        Run("wait 1");
        Place("Arc100036", -2, -3);
        Place("Arc100033", 3, -3);
        Run("click BuildBtn");
        // Taps route by building kind: the Arc100036 dropped at (-2, -3) is touched at (-1.5,
        // -2.5) and opens the fight window.
        Run("tap -1.5 -2.5");
        Run("wait 1");
        Assert.Contains("[FightWindow]", Run("screen"));
        Run("click CloseBtn");
        Run("tap 3.5 -2.5");
        Run("wait 1");
        string screen = Run("screen");
        // The staffed station shows Native but no Upgrade, while the house touched next does show
        // Upgrade.
        Assert.Contains("Native [button]", screen);
        Assert.DoesNotContain("Upgrade [button]", screen);
        Run("tap 3.5 -0.5");
        Run("wait 1");
        Assert.Contains("Upgrade [button]", Run("screen"));
        // This test places no buildings at (-4.5, 0.5) or (3.5, 1.5); they are there once the game
        // is entered.
        Run("tap -4.5 0.5");
        Run("wait 1");
        Assert.Contains("[TimebackWindow]", Run("screen"));
        Run("click CloseBtn");
        Run("tap 3.5 1.5");
        Run("wait 1");
        Assert.Contains("[FeiChuanWindow]", Run("screen"));
    }

    [Fact]
    public void Staff_RocketPad_AssignsIdleNativeAndWorkOpensCrafting()
    {
        EnterGameSkippingGuide();
        PlaceOxygenMachine();
        Give("Amg111002", 2);
        Give("Amg111004", 2);
        Run("click GongNeng");
        Run("wait 1");
        Place("Arc100033", 3, -3);
        // One recruit gives the single idle native that AddNative then assigns.
        Recruit();
        Run("click BuildBtn");
        Run("tap 3.5 -2.5");
        Run("wait 1");
        Run("click Native");
        Assert.Contains("AddNative [button]", Run("screen"));
        Run("click AddNative");
        Assert.Contains("Text \"工作中\"", Run("screen"));
        Assert.Equal(1, Record("Arc100033").Station);
        // Assigning moves the native off the idle count and onto the station.
        Assert.Equal(0, Game.PlayerData.IdlerNumber);
        Run("click Work");
        Run("wait 1");
        Assert.Contains("Title \"培养室\"", Run("screen"));
        Assert.Equal((WindowType)8, Game.WindowType);
    }

    [Fact]
    public void Staff_NoIdleNative_Tips_AndReleaseFreesTheWorker()
    {
        EnterGameSkippingGuide();
        PlaceOxygenMachine();
        Give("Amg111002", 2);
        Give("Amg111004", 2);
        Run("click GongNeng");
        Run("wait 1");
        Place("Arc100033", 3, -3);
        Run("click BuildBtn");
        Run("tap 3.5 -2.5");
        Run("wait 1");
        Run("click Native");
        // With no idle native, Native only shows a tip, and Work on a station with no worker shows
        // another tip instead of opening a window.
        Assert.Contains("LTipsText", Run("screen"));
        Run("click Work");
        Assert.Contains("RTipsText", Run("screen"));
        Assert.DoesNotContain("[CookingWindow]", Run("screen"));
        Recruit();
        Run("click Native");
        Run("click AddNative");
        Run("click Native");
        // On a staffed station, Native asks about the worker, and Ok frees it back to idle.
        Run("click Ok");
        Assert.Contains("Text \"未工作\"", Run("screen"));
        Assert.Equal(0, Record("Arc100033").Station);
        Assert.Equal(1, Game.PlayerData.IdlerNumber);
    }

    [Fact]
    public void Working_OxygenMachineProducesEveryEightSeconds_AndNativesBreathe()
    {
        EnterGameSkippingGuide();
        PlaceOxygenMachine();
        int o2 = Resource("Amg101002");
        Run("wait 8");
        // One 8 s cycle of the machine adds 16 of Amg101002.
        Assert.Equal(o2 + 16, Resource("Amg101002"));
        Recruit();
        Recruit();
        Run("wait 8");
        // With two natives breathing, the next cycle adds 14, that is 16 made less 1 for each
        // native, so the total is o2 + 16 + 14 = o2 + 30.
        Assert.Equal(o2 + 30, Resource("Amg101002"));
        // Pressing HP opens the panel whose CurO2 line must show the new total.
        Run("down HP");
        Assert.Contains("CurO2", Run("screen"));
        Assert.Contains((o2 + 30).ToString(), Run("screen").Split('\n').First(l => l.Contains("CurO2")));
    }

    [Fact]
    public void Working_ConsumerWithoutWarehouseStock_IdlesWithoutStoppingProduction()
    {
        EnterGameSkippingGuide();
        PlaceOxygenMachine();
        Give("Amg111001", 2);
        Give("Amg111002", 4);
        Give("Amg111004", 1);
        // Arc100005 dropped at (-2, -3) is tapped at (-1.5, -2.5) and upgraded once, becoming an
        // Arc100006 at level 2.
        Place("Arc100005", -2, -3);
        Run("click BuildBtn");
        Run("tap -1.5 -2.5");
        Run("wait 1");
        Run("click Upgrade");
        Run("wait 1");
        Run("click Upgrade");
        Run("wait 1");
        Assert.Equal(2, Record("Arc100006").LV);
        int o2 = Resource("Amg101002");
        int power = Resource("Amg101003");
        // With nothing in the warehouse, this building idles: Amg101003 stays the same while the
        // oxygen machine still adds its 16.
        Run("wait 8");
        Assert.Equal(o2 + 16, Resource("Amg101002"));
        Assert.Equal(power, Resource("Amg101003"));
        Game.WarehouseData.AddItem("Amg111001", 1, 3);
        Run("wait 8");
        // Once the warehouse is stocked, one cycle makes 16 of Amg101003 and leaves 2 of Amg111001
        // in the warehouse.
        Assert.Equal(power + 16, Resource("Amg101003"));
        Assert.Equal(2, Game.WarehouseData.GetItemNum("Amg111001"));
    }

    [Fact]
    public void Working_WarningShowsWhileAResourceIsEmpty_AndHidesWhenAllAreUp()
    {
        EnterGameSkippingGuide();
        PlaceOxygenMachine();
        Run("wait 8");
        // After one cycle the warning shows, because some resource is still empty.
        Assert.True(HPWarning);
        // Only Amg101003 and Amg101004 are topped up, so the oxygen the machine made must already
        // count as up.
        Game.SpecialResourceData.AddSpecialResource("Amg101003", 5);
        Game.SpecialResourceData.AddSpecialResource("Amg101004", 5);
        Run("wait 8");
        Assert.False(HPWarning);
    }

    [Fact]
    public void Upgrade_House_SpendsNextLevelCostAndReplacesIt()
    {
        EnterGameSkippingGuide();
        PlaceOxygenMachine();
        // The house takes 3 of Amg111001, and the upgrade takes the other 5 and both Amg111002,
        // leaving 0 of each.
        Give("Amg111001", 8);
        Give("Amg111002", 2);
        Place("Arc100016", 3, -1);
        Run("click BuildBtn");
        Run("tap 3.5 -0.5");
        Run("wait 1");
        Run("click Upgrade");
        Run("wait 1");
        // The first Upgrade opens the panel showing the next level's cap; the second click pays
        // and rebuilds.
        Assert.Contains("NextPropertyTextL \"人口上限：4\"", Run("screen"));
        Run("click Upgrade");
        Run("wait 1");
        FBuildData house = Record("Arc100017");
        Assert.Equal(2, house.LV);
        Assert.Equal(4, Game.PlayerData.MaxPopulation);
        Assert.Equal(0, Have("Amg111001"));
        Assert.Equal(0, Have("Amg111002"));
        // There are still two lines, because the upgrade replaces the house rather than adding
        // one.
        Assert.Equal(2, Run("world Build").Split('\n').Length);
        // The new record's UUID maps to a BuildInfo carrying the new ID.
        Assert.Equal("Arc100017", Game.BuildData.BuildInfos[house.UUID.ToString()].BuildID);
        Run("tap 3.5 -0.5");
        Run("wait 1");
        Run("click Upgrade");
        Run("wait 1");
        Assert.Contains("Upgrade [button off]", Run("screen"));
    }

    [Fact]
    public void Upgrade_WithoutMaterials_ShowsTipsAndChangesNothing()
    {
        EnterGameSkippingGuide();
        PlaceOxygenMachine();
        // Seven covers the house's 3 but leaves 4, one short of the 5 the upgrade needs, so the
        // upgrade is refused and nothing changes.
        Give("Amg111001", 7);
        Place("Arc100016", 3, -1);
        Run("click BuildBtn");
        Run("tap 3.5 -0.5");
        Run("wait 1");
        Run("click Upgrade");
        Run("wait 1");
        Run("click Upgrade");
        Run("wait 1");
        Assert.Contains("TipsText \"升级需要：\"", Run("screen"));
        Assert.Equal(1, Record("Arc100016").LV);
        Assert.Equal(4, Have("Amg111001"));
        Assert.Equal(2, Game.PlayerData.MaxPopulation);
    }

    [Fact]
    public void BuildBar_LongPressIcon_ShowsRequirementsUntilRelease()
    {
        EnterGameSkippingGuide();
        Give("Amg111001", 1);
        Run("click BuildBtn");
        Run("wait 1");
        // Holding the icon for a second shows its needs as have/need: with 1 given, that is 1/2 of
        // the first material and 0/1 of the second.
        Run("down Arc100005");
        Run("wait 1");
        string screen = Run("screen");
        Assert.Contains("BuildExplain \"产出电力\"", screen);
        Assert.Contains("Name \"木材\"", screen);
        Assert.Contains("Num \"1/2\"", screen);
        Assert.Contains("Name \"石块\"", screen);
        Assert.Contains("Num \"0/1\"", screen);
        // Releasing the icon hides the panel and starts no placing.
        Run("up Arc100005");
        Assert.DoesNotContain("BuildExplain", Run("screen"));
        Assert.Null(Game.CurrBuild);
    }

    // Walks the player (past no monsters) onto the start land's water spot and returns where it lies.
    static Vector3 WalkToWaterSpot()
    {
        Game.player.PlayerLand.ClearMonster();
        Vector3 spot = GameObject.FindGameObjectWithTag("Water").transform.position;
        // A 0.1 hold is a tap that sends the player to the spot, and 13 s is allowed for the walk;
        // Invariant keeps a dot as the decimal point whatever the culture.
        Run(System.FormattableString.Invariant($"hold {spot.x} {spot.z} 0.1"));
        Run("wait 13");
        return spot;
    }

    /// <summary>
    /// Vector3 == only passes within about 1e-5, so this allows 0.01 instead and prints the actual
    /// position on failure.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.01f, actual.ToString());

    [Fact]
    public void WaterFilter_OnAWaterSpot_SendsABubbleThatBringsBackWater()
    {
        EnterGameSkippingGuide();
        Vector3 spot = WalkToWaterSpot();
        Give("Amg111002", 2);
        Run("click BuildBtn");
        Run("wait 1");
        Place("Arc100008", spot.x, spot.z);
        FBuildData filter = Record("Arc100008");
        // The bubble's resting slot is a fixed offset from the filter's position.
        Vector3 slot = filter.Pos + new Vector3(1.54f, 0.19f, 2f);
        // Placing the filter creates exactly one WaterItem, which belongs to the filter.
        WaterItem item = Game.waterData.WaterDatas.Values.Single();
        Assert.Equal(filter.UUID.ToString(), item.BelongUUID);
        Assert.StartsWith(item.UUID + " #WaterItem", Run("world WaterItem"));
        Transform bubble = Assert.Single(GameObject.FindGameObjectsWithTag("WaterItem")).transform;
        Near(slot, bubble.position);
        Run("wait 61");
        // After 61 s the bubble is out, in state 2 or 3.
        Assert.InRange(item.State, 2, 3);
        // Waits at most 120 more seconds for the first Amg101004, so a stuck bubble fails the
        // assertion below instead of looping forever.
        for (int i = 0; i < 120 && Resource("Amg101004") == 0; i++)
        {
            Run("wait 1");
        }
        // One trip brings 5 of Amg101004, after which the item is back in state 1 and the bubble
        // is back at its slot.
        Assert.Equal(5, Resource("Amg101004"));
        Assert.Equal(1, item.State);
        Near(slot, bubble.position);
        Run("down HP");
        Assert.Contains("CurWater \"水：5\"", Run("screen"));
    }

    [Fact]
    public void Place_WaterFilterOnlyOverWater_NothingElseOverIt_AndItCannotMove()
    {
        EnterGameSkippingGuide();
        Vector3 spot = WalkToWaterSpot();
        Give("Amg111001", 2);
        Give("Amg111002", 2);
        Run("click BuildBtn");
        Run("wait 1");
        // An oxygen machine dragged onto the water spot cannot be placed.
        DragOut("Arc100001", spot);
        Assert.Contains("OK [button off]", Run("screen"));
        Run("click Close");
        Run("wait 1");
        // The filter is dragged 4 units off the spot toward the world origin and is also refused;
        // for example, a spot at (8, 0, 6) puts it at (4.8, 0, 3.6).
        DragOut("Arc100008", spot - spot.normalized * 4);
        Assert.Contains("OK [button off]", Run("screen"));
        // Where Build.MoveBuild puts it while the finger drags.
        Game.CurrBuild.transform.position = new Vector3(spot.x, 0.1f, spot.z);
        // A short wait lets a frame check the new spot again before the button is read.
        Run("wait 0.2");
        Assert.Contains("OK [button]", Run("screen"));
        Run("click OK");
        Run("wait 1");
        Assert.Equal(1, CurNumber("Arc100008"));
        Run("click BuildBtn");
        // Once placed, a long press on the filter gives a notice and picks nothing up.
        Run(System.FormattableString.Invariant($"hold {spot.x} {spot.z} 1.2"));
        Assert.Contains("Content \"此建筑不能移动\"", Run("screen"));
        Assert.Null(Game.CurrBuild);
    }

    /// <summary>
    /// Makes one touch from the icon to a ground point without pressing OK, so the caller can read
    /// the button's state.
    /// </summary>
    static void DragOut(string icon, Vector3 to)
    {
        Run("down " + icon);
        Run(System.FormattableString.Invariant($"drag {icon} world {to.x} {to.z}"));
        Run("up " + icon);
        Run("wait 0.5");
    }
}
