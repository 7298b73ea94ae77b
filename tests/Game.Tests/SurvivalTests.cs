/*
 * Plays the survival rules through the same text commands: the GM console gives items and sets
 * hunger, hold and tap move or target the player, and wait lets time pass. Several tests build an
 * oxygen machine beside the spawn and take item Amg303000, which raises O2 to 60, then walk out of
 * the machine's range and read PlayerData, bar fills, seasons, the wind pool or the death windows.
 * GameTime counts 480 per day, and ToDay waits three seconds after each jump so the next check
 * sees the new day settled. Die declines the revive offer so the death window can be read.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SurvivalTests : GameTest
{
    static PlayerData Data => Game.PlayerData;

    /// <summary>
    /// Opens the GM window, types the command into its Input field, confirms and closes it by its
    /// path, leaving the game screen as it was.
    /// </summary>
    static void Gm(string text)
    {
        Run("click GM");
        Run("type Input " + text);
        Run("click OK");
        Run("click GMWindow/Close");
    }

    // An oxygen machine beside the player, built from wood given by the GM console.
    static GameObject PlaceO2Machine()
    {
        Gm("Amg111001+2+1");
        Run("click BuildBtn");
        Run("click BuildIcon");
        Run("click OK");
        Run("wait 1");
        // The building is found by its Build tag, so with more than one placed any of them may
        // come back.
        return GameObject.FindGameObjectWithTag("Build");
    }

    // Jumps the clock to a later day.
    static void ToDay(int day)
    {
        // At 480 per day, ToDay(6) sets 2880, which the screen shows as day 7.
        Data.GameTime = day * 480;
        Run("wait 3");
    }

    // Gives up the video revive; the death window opens.
    static string Die()
    {
        // SureBtn declines the revive offer, and the death window is on screen a second later.
        Run("wait 0.5");
        Run("click SureBtn");
        Run("wait 1");
        return Run("screen");
    }

    [Fact]
    public void ClockTurnsDayNightAndSeasons()
    {
        EnterGameSkippingGuide();
        GameObject light = PlaceO2Machine().transform.Find("Light").gameObject;
        int time = Data.GameTime;
        Run("wait 2");
        // The clock stands still until StartClock, so two seconds pass without GameTime moving,
        // and by day the machine's Light stays off.
        Assert.Equal(time, Data.GameTime);
        Assert.False(light.activeSelf);

        // GameTime 270 of day one is night, which turns the Light on at once; after 11 s the
        // second directional light has faded to black.
        Data.GameTime = 270;
        Assert.Equal(GameDayState.Night, Data.CurrGameDayState);
        Assert.True(light.activeSelf);
        Run("wait 11");
        Assert.Equal(Color.black, Game.DirectionalLight[1].color);

        // Day 10 falls in the rainy season: the season label, day state and rain particles change
        // as soon as GameTime is set, without a wait.
        Data.GameTime = 9 * 480;
        string screen = Run("screen");
        Assert.Contains("DayText \"第10天\"", screen);
        Assert.Contains("landText \"回南天\"", screen);
        Assert.Equal(Season.RainySeason, Data.CurrSeason);
        Assert.Equal(GameDayState.Day, Data.CurrGameDayState);
        Assert.False(light.activeSelf);
        Assert.True(Game.RainyParticle.activeSelf);

        Run("wait 3");
        // Clicking Top shows the season's name as a text nested eight spaces deep in the screen
        // listing.
        Run("click Top");
        Assert.Contains("        Text \"回南天\"", Run("screen"));

        // Trees kept to the monsoon leave the home land in the rains and all come back with the
        // monsoon, when the camera enters the land again.
        CollectionTableGenerate tree = DataGenerateManager<CollectionTableGenerate>.GetData("Veg110001");
        // Counts trees of this id on the player's current land, matched by the land's UUID string.
        int Trees() => UnityEngine.Object.FindObjectsOfType<CollectionItem>().Count(c => c.Info.ItemId == "Veg110001" && c.Info.LandID == Game.player.PlayerLand.UUID.ToString());
        int trees = Trees();
        // The table row is changed in place, so finally resets m_SeasonType to { 0 } even when an
        // assert fails.
        try
        {
            tree.m_SeasonType = new[] { (int)Season.Monsoon };
            // Recreating collections in the rainy season leaves none of this tree; once CurrSeason
            // is Monsoon the same call brings back the first count, which is more than one.
            Game.player.PlayerLand.CreateCollection();
            Assert.Equal(0, Trees());
            Data.CurrSeason = Season.Monsoon;
            Game.player.PlayerLand.CreateCollection();
            Assert.True(trees > 1);
            Assert.Equal(trees, Trees());
        }
        finally { tree.m_SeasonType = new[] { 0 }; }
    }

    [Fact]
    public void PolarSeasonsOverrideTheNightLights()
    {
        EnterGameSkippingGuide();
        GameObject light = PlaceO2Machine().transform.Find("Light").gameObject;
        // Night on day 4 falls in the polar day, so the label reads 极昼 and the Light stays off.
        Data.GameTime = 3 * 480 + 270;
        Assert.Equal(GameDayState.Night, Data.CurrGameDayState);
        Assert.Contains("landText \"极昼\"", Run("screen"));
        Assert.False(light.activeSelf);
        Run("wait 3");
        // Day 7 is polar night, where the Light is on; by day 13 the season is Monsoon and the
        // Light is off.
        ToDay(6);
        Assert.Contains("landText \"极夜\"", Run("screen"));
        Assert.True(light.activeSelf);
        ToDay(12);
        Assert.Equal(Season.Monsoon, Data.CurrSeason);
        Assert.False(light.activeSelf);
    }

    [Fact]
    public void StarvingShowsOnTheBarsKillsAndIsRecorded()
    {
        EnterGameSkippingGuide();
        PlaceO2Machine();
        ToDay(1);
        // Hunger is set to 36, so the bar shows 0.36 with a black outline; eight seconds of
        // running clock bring it to 0.35 and turn the outline red.
        Gm("饥饿+36");
        Image bar = GameObject.Find("FullDegreesAmount").GetComponent<Image>();
        Image outline = GameObject.Find("FullDegreesOutline").GetComponent<Image>();
        Assert.Equal(0.36f, bar.fillAmount, 3);
        Assert.Equal(Color.black, outline.color);
        StartClock();
        Run("wait 8");
        Assert.Equal(0.35f, bar.fillAmount, 3);
        Assert.Equal(Color.red, outline.color);

        Gm("饥饿+1");
        // Monsters are cleared and HP set to 2 so only hunger harms the player: hunger reaches 0
        // with HP still 2, the next 8 s tick takes HP to 1, and the third tick kills.
        Game.player.PlayerLand.ClearMonster();
        Data.HP = 2;
        Run("wait 8");
        Assert.Equal((0, 2), (Data.HungerValue, Data.HP));
        Run("wait 8");
        Assert.Equal(1, Data.HP);
        Assert.Equal(0.01f, GameObject.Find("HPAmount").GetComponent<Image>().fillAmount, 3);
        Run("wait 8");
        string screen = Die();
        Assert.Contains("[DeathWindow]", screen);
        Assert.Contains("DeathCauseImage \"饥饿\"", screen);
        Run("click DeathBtn"); Run("wait 1");
        // The record lists the day reached, the cause and the mode; ToDay(1) left GameTime at 480,
        // so the day reads 2.
        Run("click DeathRecord"); Run("wait 1");
        screen = Run("screen");
        Assert.StartsWith("[DeathRecordWindow]", screen);
        Assert.Contains("Day \"2\"", screen);
        Assert.Contains("Death \"饥饿\"", screen);
        Assert.Contains("Mode \"生存模式\"", screen);
    }

    [Fact]
    public void OxygenDrainsOutsideTheBase()
    {
        EnterGameSkippingGuide();
        PlaceO2Machine();
        Gm("Amg303000+1+1");
        // Near the machine InO2Range is 1 and O2 stays at its full 60.
        Assert.Equal(1, Data.InO2Range);
        Assert.Equal(60, Data.O2);
        // Walking out to x 12 leaves the range; with monsters gone each 8 s tick outside takes 1
        // O2, and the bar shows O2 over 60.
        Run("hold 12 -2 2");
        Assert.Equal(0, Data.InO2Range);
        Game.player.PlayerLand.ClearMonster();
        Run("wait 8");
        Assert.Equal(59, Data.O2);
        Assert.Equal(59f / 60, GameObject.Find("O2Amount").GetComponent<Image>().fillAmount, 3);

        // Setting both O2 and CurO2 to 1 empties the tank in one tick and removes it from the
        // backpack; HP then falls from 2 to 1 and to death on the same ticks as starving.
        Data.O2 = Data.CurO2 = 1;
        Run("wait 8");
        Assert.Equal(0, Data.O2);
        Assert.Null(Game.BackpackData.GetItem("Amg303000"));
        ToDay(1);
        Data.HP = 2;
        Run("wait 8");
        Assert.Equal(1, Data.HP);
        Run("wait 8");
        Assert.Contains("DeathCauseImage \"窒息\"", Die());
    }

    [Fact]
    public void AnEmptyTankGivesWayToTheNext()
    {
        EnterGameSkippingGuide();
        PlaceO2Machine();
        Gm("Amg303000+1+1");
        Gm("Amg303009+1+1");
        Run("hold 12 -2 2");
        // When the first tank empties the second is taken up, and O2 and MaxHavO2 both become 180.
        Data.O2 = Data.CurO2 = 1;
        Run("wait 8");
        Assert.Null(Game.BackpackData.GetItem("Amg303000"));
        Assert.Equal(180, Data.O2);
        Assert.Equal(180, Data.MaxHavO2);
    }

    [Fact]
    public void ComingBackToTheBaseStopsTheOxygenDrain()
    {
        EnterGameSkippingGuide();
        PlaceO2Machine();
        Gm("Amg303000+1+1");
        Run("hold 12 -2 2");
        // Walking back in before any tick restores InO2Range, and nine seconds later O2 is still
        // 60.
        Run("hold 0 -2 2");
        Assert.Equal(1, Data.InO2Range);
        Run("wait 9");
        Assert.Equal(60, Data.O2);
    }

    [Fact]
    public void HoldingTheScreenWalksAndTheCameraFollows()
    {
        EnterGameSkippingGuide();
        Run("hold 10 -2 2");
        Vector3 pos = Game.player.transform.position;
        Assert.True(pos.x > 5);
        // The camera's parent follows the player to within 0.2 units.
        Assert.True(Vector3.Distance(pos, Camera.main.transform.parent.position) < 0.2f);
    }

    [Fact]
    public void TappingAMonsterOrAnItemTargetsIt()
    {
        EnterGameSkippingGuide();
        GameObject monster = GameObject.FindGameObjectWithTag("Enemy");
        Tap(monster);
        // Two mantises may stand one over the other; the tap takes whichever is hit.
        Assert.True(Game.player.Target.CompareTag("Enemy"));
        // So only the tag and a distance under 1 are checked, not the same object.
        Assert.True(Vector3.Distance(monster.transform.position, Game.player.Target.transform.position) < 1);
        GameObject collection = GameObject.FindGameObjectWithTag("Collection");
        Tap(collection);
        Assert.Same(collection, Game.player.Target);
        Tap(GameObject.FindGameObjectWithTag("Item"));
        // Tapping an item sets IsPickup rather than being checked through Target.
        Assert.True(Game.player.IsPickup);
    }

    static void Tap(GameObject go)
    {
        Vector3 at = go.transform.position;
        // Invariant formatting keeps a dot as the decimal separator in the command whatever the
        // culture; the object's world x and z become the tap point.
        Run(FormattableString.Invariant($"tap {at.x} {at.z}"));
    }

    [Fact]
    public void WalkingOntoALandExploresIt()
    {
        EnterGameSkippingGuide();
        // A long walk toward +x reaches the land centred at x 64, which becomes explored and
        // spawns monsters past x 32; 1.5 s later a land at 128 is in the world too.
        Run("hold 20 -2 9");
        Land land = Game.player.PlayerLand;
        Assert.Equal(new Vector3(64, 0, 0), land.transform.position);
        Assert.True(Game.MapData.LandDatas[land.UUID.ToString()].IsExplore);
        Assert.Contains(GameObject.FindGameObjectsWithTag("Enemy"), m => m.transform.position.x > 32);
        Run("wait 1.5");
        Assert.Contains("#Land (128, 0, 0)", Run("world Land"));

        Run("click MapBtn");
        Assert.Contains("[MinMapWindow]", Run("screen"));
        // With the mini map open, MapPos lies within 0.5 of the player.
        Assert.True(Vector3.Distance(Game.player.transform.position, Data.MapPos) < 0.5f);
    }

    [Fact]
    public void MonsoonWindBlowsAcrossThePlayerAndHurts()
    {
        EnterGameSkippingGuide();
        Gm("Amg303000+1+1");
        WalkOutOfTheBase();
        float hp = Data.HP;
        ToDay(12);
        Assert.Equal(Season.Monsoon, Data.CurrSeason);
        // In the monsoon away from the origin, SpecialPool holds two objects and a wind is in the
        // world; seven seconds cost 3 HP, and nine more bring the pool back to three with no Wind
        // found.
        Assert.Equal(2, Game.SpecialPool.Count);
        Assert.StartsWith("Feng #Wind", Run("world Wind"));
        Run("wait 7");
        Assert.Equal(hp - 3, Data.HP);
        Run("wait 9");
        Assert.Equal(3, Game.SpecialPool.Count);
        Assert.Equal("nothing tagged Wind", Run("world Wind"));
    }

    // The player ends about 28 east of the origin, still on the first land.
    static void WalkOutOfTheBase()
    {
        Run("hold 16 -2 3");
        Run("wait 6");
        // Monsters are cleared so later HP changes come only from the wind.
        Game.player.PlayerLand.ClearMonster();
    }

    [Fact]
    public void NoWindNearTheOriginOrOutsideTheMonsoon()
    {
        EnterGameSkippingGuide();
        // At the origin no wind blows even in the monsoon, and on day 16, polar day, none blows
        // away from it either, with all three objects left in SpecialPool.
        ToDay(12);
        Assert.Equal("nothing tagged Wind", Run("world Wind"));
        WalkOutOfTheBase();
        ToDay(15);
        Assert.Equal(Season.PolarDay, Data.CurrSeason);
        Assert.Equal("nothing tagged Wind", Run("world Wind"));
        Assert.Equal(3, Game.SpecialPool.Count);
    }
}
