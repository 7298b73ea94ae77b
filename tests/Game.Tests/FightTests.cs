/*
 * Plays fights and their outcomes through the same text commands, putting monsters, items and
 * player values straight into game data. Field and Hp use reflection to read members the tests
 * cannot reach: a named field or property, and Actor's m_Hp. StartGame seeds Unity's random
 * generator before entering, so the rolls repeat between runs. SpawnMonster, Equip, DieToAMonster,
 * OpenArena and WinArenaFight set up the situations the tests assert on. Most checks wait with
 * WaitFor and a time limit, because hits and deaths happen over several frames.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Attack, pick up and harvest, monsters, death and revive, time-back and arena fights.
public class FightTests : GameTest
{
    /// <summary>
    /// Covers both public and private instance members, since Field and Hp read non-public state.
    /// </summary>
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    /// <summary>
    /// Tries a field first and falls back to a property of that name. A name that matches neither
    /// throws on the null property.
    /// </summary>
    static object Field(object o, string name) =>
        o.GetType().GetField(name, Any)?.GetValue(o) ?? o.GetType().GetProperty(name, Any).GetValue(o);

    static int Hp(Actor a) => (int)typeof(Actor).GetField("m_Hp", Any).GetValue(a);

    /// <summary>
    /// Sums the eight special resources Amg101001 to Amg101008 (range starting at 101001, count 8).
    /// An arena reward raises this sum by one.
    /// </summary>
    static int Rewards() => Enumerable.Range(101001, 8).Sum(n => Game.SpecialResourceData.GetValue("Amg" + n));

    static Vector3 PlayerPos => Game.player.transform.position;

    // A new game with the tutorial skipped the player's way.
    static void StartGame()
    {
        // A fixed seed of 7 makes random rolls repeat from run to run.
        UnityEngine.Random.InitState(7);
        EnterGameSkippingGuide();
    }

    /// <summary>
    /// Only x and z are sent. Invariant formatting keeps decimals such as 33.5 written with a dot.
    /// </summary>
    static void Tap(Vector3 p) => Run(FormattableString.Invariant($"tap {p.x} {p.z}"));

    static Monster SpawnMonster(string id, Vector3 offset)
    {
        Game.CreateMonster(id, PlayerPos + offset, IdGenerater.GenerateId().ToString());
        // A new monster's agent starts after its second of activeTime.
        Run("wait 1.1");
        // CreateMonster's result is not used, so the monster nearest the spawn point is taken as
        // the new one.
        return UnityEngine.Object.FindObjectsOfType<Monster>().OrderBy(m => Vector3.Distance(m.transform.position, PlayerPos + offset)).First();
    }

    static Item Equip(string id)
    {
        Game.BackpackData.AddItem(id, 1);
        // The backpack key starts with the item id, so the first goodsId with that prefix is
        // taken. UseItem then equips it.
        Item item = Game.BackpackData.Items().Values.First(i => i.goodsId.StartsWith(id));
        Game.BackpackData.UseItem(item.goodsId);
        return item;
    }

    [Fact]
    public void TappingAMonsterFightsItToDeathAndItDropsLoot()
    {
        StartGame();
        Monster m = SpawnMonster("AMM100001", new Vector3(3, 0, 0));
        // Once its agent starts, the mantis's home is where it was placed and it walks at its table speed.
        Assert.Equal(Game.player.transform.position + new Vector3(3, 0, 0), m.initialPosition);
        Assert.Equal(2f, m.GetComponent<UnityEngine.AI.NavMeshAgent>().speed);
        // The lines of the world Item listing are counted before the fight, so new drops show up
        // as extra lines.
        int items = Run("world Item").Split('\n').Length;
        Tap(m.transform.position);
        // The tapped monster has up to 6 s to be killed.
        Assert.True(WaitFor(() => m.currentState == MonsterState.Die, 6));
        Assert.Equal(0, Hp(m));
        Run("wait 0.5");
        Assert.True(Run("world Item").Split('\n').Length > items);
        // After the kill the player's status is back to Idle.
        Assert.Equal("Idle", Field(Game.player, "PlayerStatus").ToString());
    }

    [Fact]
    public void AttackButtonHitsByTheFormulaAndWearsTheWeaponDoubledInTheRainUntilItBreaks()
    {
        StartGame();
        Item axe = Equip("Amg301001");
        Monster boss = SpawnMonster("AMM100047", new Vector3(1, 0, 0));
        // ATK is read after the axe is equipped.
        float atk = Game.PlayerData.ATK;
        // time is set one below persistenceTime before the hit. Afterwards, persistence has lost
        // 2: one point of wear, doubled by the rainy season.
        axe.time = axe.persistenceTime - 1;
        Game.PlayerData.CurrSeason = Season.RainySeason;
        Run("click AttackBtn");
        Run("wait 0.2");
        // Damage is ceil(atk² / (atk + 4)) taken off 120 HP. For example, atk 18 gives ceil(324 /
        // 22) = 15, which leaves 105.
        Assert.Equal(120 - Mathf.CeilToInt(atk * atk / (atk + 4)), Hp(boss));
        Assert.Equal(100 - 1 * 2, axe.persistence);
        // With persistence at 1, the next wear breaks the axe: the weapon slot empties and the axe
        // leaves the backpack.
        axe.persistence = 1;
        axe.time = axe.persistenceTime - 1;
        Run("wait 0.5");
        Assert.Null(Game.PlayerData.CurWeaponItem.goodsId);
        Assert.DoesNotContain(Game.BackpackData.Items().Keys, k => k.StartsWith("Amg301001"));
    }

    [Fact]
    public void CollectButtonPicksUpTheNearestItemWithANotice()
    {
        StartGame();
        // Wood lies 2 units away and stone 4 units away, and one click picks up only the nearer
        // one.
        Game.CreateItem("Amg111001", PlayerPos + new Vector3(2, 0, 0), 2);
        Game.CreateItem("Amg111002", PlayerPos + new Vector3(4, 0, 0), 1);
        Run("wait 0.1");
        int items = Run("world Item").Split('\n').Length;
        Run("click CollectBtn");
        Assert.True(WaitFor(() => Game.BackpackData.GetItemCount("Amg111001") == 2, 3));
        Assert.Equal(0, Game.BackpackData.GetItemCount("Amg111002"));
        Assert.Equal(items - 1, Run("world Item").Split('\n').Length);
        Assert.Contains("notice \"获得木材×2\"", Run("screen"));
    }

    [Fact]
    public void TappingATreeHarvestsItButARockWithoutAnAxeShowsAHint()
    {
        StartGame();
        // Finds the collectable of the given id that lies nearest the player.
        CollectionItem Nearest(string id) => UnityEngine.Object.FindObjectsOfType<CollectionItem>()
            .Where(c => c.Info.ItemId == id).OrderBy(c => Vector3.Distance(c.transform.position, PlayerPos)).First();
        CollectionItem tree = Nearest("Veg110001");
        Tap(tree.transform.position);
        Assert.True(WaitFor(() => Game.BackpackData.GetItemCount("Amg111001") == 2, 15));
        Assert.Equal(2, tree.Info.GHP);
        Assert.Contains("notice \"获得木材×2\"", Run("screen"));
        // The notice is gone after 1.6 s.
        Run("wait 1.6");
        Assert.DoesNotContain("notice", Run("screen"));
        // The harvest stopped the agent; a hold on the ground walks the player again.
        Vector3 at = PlayerPos;
        // A 1-second hold 3 units to the left must carry the player more than 1 unit left of where
        // it stood.
        Run(FormattableString.Invariant($"hold {at.x - 3} {at.z} 1"));
        Assert.True(PlayerPos.x < at.x - 1);
        CollectionItem rock = Nearest("Veg120001");
        Tap(rock.transform.position);
        // Without the tool named in the bubble, no pickup starts and the rock keeps a GHP of 3.
        Assert.Contains("BubbleText \"需要石斧", Run("screen"));
        Assert.False((bool)Field(Game.player, "IsPickup"));
        Assert.Equal(3, rock.Info.GHP);
    }

    [Fact]
    public void AMonsterChasesAndHitsThePlayerForOneHpWhenWeakerThanDefence()
    {
        StartGame();
        Monster m = SpawnMonster("AMM100001", new Vector3(4, 0, 0));
        Assert.True(WaitFor(() => Game.PlayerData.HP < 100, 6));
        Assert.Equal(MonsterState.Attack, m.currentState);
        // The hit takes exactly 1, the floor when a monster's attack is weaker than the player's
        // defence.
        Assert.Equal(99, Game.PlayerData.HP);
        Assert.True(Vector3.Distance(m.transform.position, PlayerPos) < m.attackRange);

        // A mantis far from the origin that is back home wanders off near home, not towards the origin.
        Monster far = SpawnMonster("AMM100001", new Vector3(40, 0, 32));
        // Forcing Return makes the agent pick a destination within 0.03 s. That destination must
        // lie within 4 units of the monster, which is far from the origin.
        far.currentState = MonsterState.Return;
        Run("wait 0.03");
        Assert.True(Vector3.Distance(far.GetComponent<UnityEngine.AI.NavMeshAgent>().destination, far.transform.position) < 4);
    }

    [Fact]
    public void AStrongMonsterHitsByTheFormulaAndWearsTheArmour()
    {
        StartGame();
        Item armour = Equip("Amg302009");
        float def = Game.PlayerData.DEF;
        SpawnMonster("AMM100047", new Vector3(1, 0, 0));
        Assert.True(WaitFor(() => Game.PlayerData.HP < 100, 6));
        // Damage is 144 / (12 + def), rounded up. For example, def 6 gives 8, leaving 92 HP.
        // armour.time 1 records the one hit taken.
        Assert.Equal(100 - Mathf.CeilToInt(144 / (12 + def)), Game.PlayerData.HP);
        Assert.Equal(1, armour.time);
    }

    [Fact]
    public void GarrisonedMonstersHitABuildingInsteadOfThePlayer()
    {
        StartGame();
        // The building sits 6 units off on both axes and the monster spawns 8 off, so the monster
        // is far nearer the building than the player.
        Game.CreateBuildFromShop("Arc100036", true, new FBuildData { UUID = IdGenerater.GenerateId(), BuildID = "Arc100036", Pos = PlayerPos + new Vector3(6, 0, 6) });
        // The garrison check needs the land's monster slots at most 90% filled.
        Game.player.PlayerLand.ClearMonster();
        // The clock runs for up to 61 s, until IsResidentStation becomes true.
        StartClock();
        Assert.True(WaitFor(() => Game.IsResidentStation, 61));
        SpawnMonster("AMM100001", new Vector3(8, 0, 8));
        BuildInfo build = UnityEngine.Object.FindObjectOfType<BuildInfo>();
        // BuildHp, read by reflection, falls below 100 while the player keeps full HP.
        Assert.True(WaitFor(() => (int)Field(build, "BuildHp") < 100, 8));
        Assert.Equal(100, Game.PlayerData.HP);
    }

    static void DieToAMonster()
    {
        // With 1 HP, the first hit kills.
        Game.PlayerData.HP = 1;
        SpawnMonster("AMM100001", new Vector3(1, 0, 0));
        Assert.True(WaitFor(() => !Game.PlayerData.IsAlive, 6));
        Run("wait 0.2");
    }

    [Fact]
    public void DeathOffersAVideoThatEndsUnwatchedThenDeathBtnWipesTheSlot()
    {
        StartGame();
        // Day 3 in the slot; an oxygen tank keeps the player breathing outside the base.
        Game.BackpackData.AddItem("Amg303000", 1);
        Game.PlayerData.GameTime = 2 * 480;
        Run("wait 3");
        // The count is taken beforehand so the test can check that exactly one record is added,
        // with cause 战死.
        int records = Game.DeathRecordData.DeathRecords.Count;
        DieToAMonster();
        string box = Run("screen");
        Assert.Contains("Infotext \"看视频复活？\"", box);
        Assert.Contains("CancleText \"复活\"", box);
        // CancleBtn starts the video. VideosWatched is false, so the video ends unwatched and the
        // DeathWindow opens.
        Run("click CancleBtn");
        Run("wait 0.5");
        string death = Run("screen");
        Assert.StartsWith("[DeathWindow]", death);
        Assert.Contains("DeathCauseImage \"战死\"", death);
        Assert.Equal(records + 1, Game.DeathRecordData.DeathRecords.Count);
        Assert.Equal("战死", Game.DeathRecordData.DeathRecords.Last().Death);
        // DeathBtn wipes the slot: the archive list shows 空存档 and Archive1 becomes -1.
        Run("click DeathBtn");
        Run("wait 1");
        string title = Run("screen");
        Assert.StartsWith("[ArchiveWindow]", title);
        Assert.Contains("ArchiveName1 \"空存档\"", title);
        Assert.Contains("[LoginWindow]", title);
        Assert.Equal(-1, PlayerPrefs.GetInt("Archive1"));
    }

    [Fact]
    public void AWatchedVideoRevivesAtFullHpAndUsesOneOfTheDaysRevives()
    {
        StartGame();
        DieToAMonster();
        // The finally block resets this static flag, so later tests see unwatched videos even if
        // the click throws.
        VivoSDK.VideosWatched = true;
        try
        {
            Run("click CancleBtn");
        }
        finally
        {
            VivoSDK.VideosWatched = false;
        }
        Run("wait 0.5");
        Assert.True(Game.PlayerData.IsAlive);
        Assert.Equal(100, Game.PlayerData.HP);
        // The revive places the player at (-5, 0, 0) with 100 HP and leaves ReviveNum at 2.
        Assert.Equal(new Vector3(-5, 0, 0), PlayerPos);
        Assert.Equal(2, Game.DeathRecordData.ReviveNum);
        Assert.DoesNotContain("DeathWindow", Run("screen"));
    }

    [Fact]
    public void FullReviveEnergyGivesAFreeReviveThatEmptiesIt()
    {
        StartGame();
        // Full revive energy turns the prompt into a free revive, and using it empties the energy
        // to 0.
        Game.PlayerData.curReviveEnergy = 100;
        DieToAMonster();
        Assert.Contains("Infotext \"免费复活一次？\"", Run("screen"));
        Run("click CancleBtn");
        Run("wait 0.2");
        Assert.True(Game.PlayerData.IsAlive);
        Assert.Equal(0, Game.PlayerData.curReviveEnergy);
        Assert.Equal(100, Game.PlayerData.HP);
    }

    [Fact]
    public void WithNoRevivesLeftDeathOpensTheDeathWindowAtOnce()
    {
        StartGame();
        // With no revives left, no prompt is shown before the DeathWindow.
        Game.DeathRecordData.SetReviveNum(0);
        DieToAMonster();
        Assert.StartsWith("[DeathWindow]", Run("screen"));
    }

    [Fact]
    public void TheTombstoneItemTurnsOnTimeBackAndStonesFillReviveEnergy()
    {
        StartGame();
        // The tap on the tombstone has 15 s to turn isActiveTimeBack on.
        Tap(new Vector3(33.5f, 0, -1.5f));
        Assert.True(WaitFor(() => Game.PlayerData.isActiveTimeBack, 15));
        Assert.Contains("BubbleText \"墓碑已激活\"", Run("screen"));
        Game.BackpackData.AddItem("Amg111001", 3);
        Game.BackpackData.AddItem("Amg111002", 3);
        Game.BackpackData.AddItem("Amg111004", 3);
        // This tap opens the time machine. Repairing its three parts takes one of the 3 Amg111004.
        Tap(new Vector3(-4.5f, 0, 0.5f));
        Run("wait 1");
        foreach (string part in new[] { "AirShip21", "AirShip22", "AirShip23" })
        {
            Run("click " + part);
            Run("click RepairBtn");
        }
        Assert.True(Game.timebackData.GetIsStart());
        Assert.Equal(2, Game.BackpackData.GetItemCount("Amg111004"));
        // Item3 chooses the energy. One added stone gives 2 energy, takes another Amg111004, and
        // the bar reads 2/100.
        Run("click Item3");
        Run("click AddStoneBtn");
        Assert.Equal(2, Game.PlayerData.curReviveEnergy);
        Assert.Equal(1, Game.BackpackData.GetItemCount("Amg111004"));
        Assert.Contains("Bartext \"2/100\"", Run("screen"));
    }

    [Fact]
    public void TimeBackRefusesWhenInactiveUnrepairedUnchosenOrFull()
    {
        StartGame();
        // Clicks AddStoneBtn, keeps the dump's second line with the refusal text, and closes the
        // popup so the next try starts clean.
        string Refusal()
        {
            Run("click AddStoneBtn");
            string s = Run("screen");
            CloseTestPeriodBox();
            return s.Split('\n')[1];
        }
        // Energy starts full, so once every earlier check passes the last refusal is 能量已满. The
        // checks are met one by one: activation, all parts, chosen energy.
        Game.PlayerData.curReviveEnergy = 100;
        Tap(new Vector3(-4.5f, 0, 0.5f));
        Run("wait 1");
        Assert.Contains("时光机未激活", Refusal());
        Game.PlayerData.isActiveTimeBack = true;
        Assert.Contains("请先修复全部零件", Refusal());
        // ToList copies the keys, so SetValue can change the dictionary inside the loop.
        foreach (string key in Game.timebackData.TimeBackDic.Keys.ToList()) Game.timebackData.SetValue(key, true);
        Assert.Contains("请先选择能量", Refusal());
        int stones = Game.BackpackData.GetItemCount("Amg111004");
        Run("click Item3");
        Assert.Contains("能量已满", Refusal());
        // The refused add leaves every stone in the bag.
        Assert.Equal(stones, Game.BackpackData.GetItemCount("Amg111004"));
    }

    // Opens the arena from a fight platform next to the player.
    static void OpenArena()
    {
        // The platform is placed 4 units right of the player and 2 units back.
        Vector3 at = PlayerPos + new Vector3(4, 0, -2);
        Game.CreateBuildFromShop("Arc100036", true, new FBuildData { UUID = IdGenerater.GenerateId(), BuildID = "Arc100036", Pos = at });
        Run("wait 0.1");
        Tap(at);
        Run("wait 0.5");
    }

    static void WinArenaFight()
    {
        Run("click EnterBtn");
        Run("click FightBtn");
        Run("wait 1.5");
        FightMonster foe = UnityEngine.Object.FindObjectOfType<FightMonster>();
        Assert.NotNull(foe);
        // A hit can knock the player out of the fight; the player taps the foe again, as a person would.
        for (int i = 0; i < 15 && foe != null; i++)
        {
            Tap(foe.transform.position);
            // foe == null uses Unity's object equality, which turns true once the monster is
            // destroyed.
            WaitFor(() => foe == null, 2);
        }
        Assert.True(foe == null);
        Run("wait 0.2");
    }

    [Fact]
    public void AnArenaWinReopensTheWindowAndContinueGrantsARewardAndANewFoe()
    {
        StartGame();
        // EnergyValue 1 counts as full. The arena's fight button needs it.
        Game.PlayerData.EnergyValue = 1;
        int rewards = Rewards();
        OpenArena();
        WinArenaFight();
        // The fight happens within 40 units of (5000, 0, 5000), and the win reopens FightWindow
        // with a continue button.
        Assert.True(Vector3.Distance(PlayerPos, new Vector3(5000, 0, 5000)) < 40);
        string settle = Run("screen");
        Assert.StartsWith("[FightWindow]", settle);
        Assert.Contains("ContinueBtn [button]", settle);
        Assert.True(Game.FightData.isWin);
        // Continue grants one reward unit and spawns a new foe without reopening the window.
        Run("click ContinueBtn");
        Run("wait 0.2");
        Assert.Equal(rewards + 1, Rewards());
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<FightMonster>());
        Assert.DoesNotContain("[FightWindow]", Run("screen"));
    }

    [Fact]
    public void TheArenaNeedsFullEnergyAndEndBtnReturnsHomeWithTheReward()
    {
        StartGame();
        // At half energy, the arena opens without a FightBtn.
        Game.PlayerData.EnergyValue = 0.5f;
        Vector3 home = PlayerPos;
        int rewards = Rewards();
        OpenArena();
        Run("click EnterBtn");
        Assert.DoesNotContain("FightBtn", Run("screen"));
        Game.PlayerData.EnergyValue = 1;
        WinArenaFight();
        // EndBtn returns the player to the exact starting position with the reward, and no foe or
        // fight remains.
        Run("click EndBtn");
        Run("wait 0.2");
        Assert.Equal(home, PlayerPos);
        Assert.Equal(rewards + 1, Rewards());
        Assert.Null(UnityEngine.Object.FindObjectOfType<FightMonster>());
        Assert.False(Game.FightData.isStartFight);
    }
}
