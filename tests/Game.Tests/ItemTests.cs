/*
 * Tests the backpack, warehouse, shop, lamp, companions and ad-video rewards by driving their
 * windows with text commands and checking PlayerData, BackpackData and WarehouseData. StartGame
 * empties the starting backpack, so counts begin at zero. P, Bag and Wh are short names for those
 * three data objects. DragTo and Hold press for 0.4 s before dragging or reading a tip.
 * RollsTheTop repeats box openings until a roll hits the top of its range. Tests that set
 * VivoSDK.VideosWatched reset it in finally blocks so the setting never carries into another test.
 */
using System;
using System.Linq;
using Xunit;

public class ItemTests : GameTest
{
    static PlayerData P => Game.PlayerData;
    static BackpackData Bag => Game.BackpackData;
    static WarehouseData Wh => Game.WarehouseData;

    // A new game with the tutorial skipped as the player can, and the starting backpack emptied.
    static void StartGame()
    {
        EnterGameSkippingGuide();
        // ToList copies the entries before any are removed, so the removal does not change what is
        // being looped over.
        foreach (var kv in Bag.Items().ToList()) Bag.RemoveItem(kv.Key, kv.Value.goodsCount);
    }

    static void Open(string button) { Run("click " + button); Run("wait 0.5"); }

    static void DragTo(string target)
    {
        // The 0.4 s press starts the drag. The item is then dragged onto TARGET and released
        // there.
        Run("down GoodsInfo"); Run("wait 0.4"); Run("drag GoodsInfo " + target); Run("up GoodsInfo");
    }

    static void GoFar()
    {
        // (50, 0, 0) together with InO2Range 0 puts the player outside the oxygen range.
        Game.player.transform.position = new UnityEngine.Vector3(50, 0, 0);
        P.InO2Range = 0;
    }

    /// <summary>
    /// Reads the image path on the hand slot of the player's Spine skeleton. It is wuqi_futou while
    /// the axe is equipped.
    /// </summary>
    static string HandPath() => ((Spine.RegionAttachment)Game.player.transform.Find(Game.player.name)
        .GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.FindSlot("shou 2a-2").Attachment).Path;

    // Opens up to 30 boxes ID from the open backpack, each followed by the AFTER commands, until a
    // roll gives the top of its range: 4 wood, 3 stone or 10 gold.
    static bool RollsTheTop(string id, params string[] after)
    {
        // Thirty boxes allow up to 30 tries.
        Bag.AddItem(id, 30);
        for (int i = 0; i < 30; i++)
        {
            int wood = Bag.GetItemCount("Amg111001"), stone = Bag.GetItemCount("Amg111002");
            float gold = P.Gold;
            // The slot whose icon sprite is named ID is found and renamed Box, so the click
            // reaches that slot. It is renamed back to GoodsInfo after the commands run.
            UnityEngine.Transform box = UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Image>().First(g => g.name == "GoodsIcon" && g.sprite != null && g.sprite.name == id).transform.parent;
            box.name = "Box";
            Run("click Box");
            Run("click UseBtn");
            foreach (string command in after) Run(command);
            box.name = "GoodsInfo";
            // Any one of the three top values ends the search early.
            if (Bag.GetItemCount("Amg111001") - wood == 4 || Bag.GetItemCount("Amg111002") - stone == 3 || P.Gold - gold == 10) return true;
        }
        return false;
    }

    /// <summary>
    /// A missing key counts as 0.
    /// </summary>
    static int WhBase(string key) => Wh.BaseItems.TryGetValue(key, out int n) ? n : 0;

    [Fact]
    public void BackpackFoodRestoresAndWeaponEquips()
    {
        StartGame();
        Bag.AddItem("Amg112006", 3);
        Bag.AddItem("Amg301001", 1);
        // Amg112006 adds 20 hunger and 5 immunity: 50 becomes 70 and 55, and one of the 3 is used.
        P.HungerValue = 50;
        P.Immunity = 50;
        Open("BackpackBtn");
        Run("click FoodBtn");
        Run("click GoodsInfo");
        Assert.Contains("TipsName \"野果\"", Run("screen"));
        Run("click UseBtn");
        Assert.Equal(70f, P.HungerValue);
        Assert.Equal(55f, P.Immunity);
        Assert.Equal(2, Bag.GetItemCount("Amg112006"));

        Run("click EweaponlBtn");
        Run("click GoodsInfo");
        Assert.Contains("UseText \"装备\"", Run("screen"));
        Run("click UseBtn");
        // Equipping the axe raises ATK from 10 to 18 and shows it in the hand. Using it again
        // unequips it.
        Assert.Equal(18f, P.ATK);
        Assert.Equal("wuqi_futou", HandPath());
        Run("click GoodsInfo");
        Run("click UseBtn");
        Assert.Equal(10f, P.ATK);
        Assert.NotEqual("wuqi_futou", HandPath());
    }

    [Fact]
    public void BoxItemRollsItsDropTable()
    {
        StartGame();
        Bag.AddItem("Amg401000", 1);
        Open("BackpackBtn");
        Run("click GoodsInfo");
        Run("click UseBtn");
        Assert.Equal(0, Bag.GetItemCount("Amg401000"));
        // A single roll gives between 1 and 10 in gold, wood and stone together, and the box is
        // used up.
        Assert.InRange(P.Gold + Bag.GetItemCount("Amg111001") + Bag.GetItemCount("Amg111002"), 1, 10);

        // A roll can give the top of its range.
        Assert.True(RollsTheTop("Amg401000"));
    }

    [Fact]
    public void BuffFoodCannotStackPastItsLimit()
    {
        StartGame();
        Bag.AddItem("Amg112008", 2);
        P.Immunity = 50;
        Open("BackpackBtn");
        Run("click FoodBtn");
        Run("click GoodsInfo");
        Run("click UseBtn");
        // The first use adds 10 immunity and one Buff30001. The second is refused, so the item and
        // the value stay the same.
        Assert.Equal(60f, P.Immunity);
        Assert.Single(Game.player.buffList, b => b.buffId == "Buff30001");
        Run("click GoodsInfo");
        Run("click UseBtn");
        Assert.Equal(1, Bag.GetItemCount("Amg112008"));
        Assert.Equal(60f, P.Immunity);
    }

    [Fact]
    public void DragStoresInWarehouseOrDiscards()
    {
        StartGame();
        Bag.AddItem("Amg111001", 5);
        Open("BackpackBtn");
        DragTo("Warehouse");
        // The count starts at 1. Typing 1 and pressing Add makes it 2, so 2 are stored and 3 stay
        // in the bag.
        Assert.Contains("Num [input \"1\"]", Run("screen"));
        // The player may empty the count to type another; the field stays empty meanwhile.
        Assert.DoesNotContain("Error:", Run("type Num"));
        Assert.Contains("Num [input \"\"]", Run("screen"));
        Run("type Num 1");
        Run("click Add");
        Run("click Confirm");
        Assert.Equal(2, WhBase("Amg111001"));
        Assert.Equal(3, Bag.GetItemCount("Amg111001"));
        Run("wait 0.5");
        // Delete discards one from the backpack and leaves the warehouse as it is.
        DragTo("Delete");
        Run("click Confirm");
        Assert.Equal(2, Bag.GetItemCount("Amg111001"));
        Assert.Equal(2, WhBase("Amg111001"));
        Assert.Contains("GridNum \"2/100\"", Run("screen"));
    }

    [Fact]
    public void StoringIsRefusedWhenWarehouseFullOrOutOfRange()
    {
        StartGame();
        // Twenty of another item fill the warehouse, which has 20 slots at level 1, so the store
        // is refused and the bag keeps all 5.
        Wh.AddItem("Amg111002", 1, 20);
        Bag.AddItem("Amg111001", 5);
        Open("BackpackBtn");
        DragTo("Warehouse");
        Run("click Confirm");
        Assert.Equal(5, Bag.GetItemCount("Amg111001"));
        Assert.Equal(0, WhBase("Amg111001"));

        // With the space freed, only the out-of-range check refuses, showing 不在氧气范围内.
        Wh.RemoveItem("Amg111002", 1, 20, false);
        GoFar();
        Run("wait 0.5");
        DragTo("Warehouse");
        Run("click Confirm");
        Assert.Contains("Content \"不在氧气范围内\"", Run("screen"));
        Assert.Equal(5, Bag.GetItemCount("Amg111001"));
        Assert.Equal(0, WhBase("Amg111001"));
    }

    [Fact]
    public void FullBackpackRefusesPickup()
    {
        StartGame();
        // Ninety-nine of one item fill the backpack's 99 slots, so picking up the stones fails
        // with 背包已满.
        Bag.AddItem("Amg111001", 99);
        Game.CreateItem("Amg111002", new UnityEngine.Vector3(3, 0, 3), 2);
        Run("tap 3 3");
        Run("wait 4");
        Assert.Contains("背包已满", Run("screen"));
        Assert.Equal(0, Bag.GetItemCount("Amg111002"));
        Assert.Equal(99, Bag.SelfChequerCount);
    }

    [Fact]
    public void LampBurnsDownAndTakesTheNextLamp()
    {
        StartGame();
        Bag.AddItem("Amg303010", 3);
        Run("click LightBtn");
        // Three lamps show 00:03:00. After 61 s one lamp is used up, and the remaining total is
        // near 119 s.
        Assert.Contains("LightTime \"00:03:00\"", Run("screen"));
        Run("wait 61");
        Assert.Equal(2, Bag.GetItemCount("Amg303010"));
        Assert.True(P.IsOpenLight);
        Assert.InRange(P.LightTime, 118, 120);
        string burning = P.CurLightUUID;
        // A lamp other than the burning one is removed, so the total now equals the burning lamp's
        // curLightTime and keeps counting down by 1 per second.
        Bag.RemoveItem(Bag.Items().Keys.First(k => k != burning), 1);
        int left = P.LightTime;
        Run("wait 3");
        Assert.Equal(left - 3, P.LightTime);
        Assert.Equal(P.LightTime, P.curLightTime);
        Assert.True(Bag.Items().ContainsKey(burning));
        // LightBtn switches the lamp off, and the time stays at left - 3.
        Run("click LightBtn");
        Run("wait 2");
        Assert.Equal(left - 3, P.LightTime);
    }

    [Fact]
    public void CompanionTakesSlotAndDoublesPickups()
    {
        StartGame();
        Game.ManData.SetValue("Amg103001", 1);
        Open("BackpackBtn");
        Run("click AddPeople1");
        Assert.Contains("ManName \"拾荒者\"", Run("screen"));
        // Choosing the companion moves it out of ManDic and into man1.
        Run("click Man1");
        Assert.Equal("Amg103001", P.man1Key);
        Assert.Equal(0, Game.ManData.ManDic["Amg103001"]);
        Open("BackpackWindow/Close");
        Game.CreateItem("Amg111002", new UnityEngine.Vector3(3, 0, 3), 2);
        Run("tap 3 3");
        Run("wait 4");
        // The 2 stones on the ground arrive doubled, as 4.
        Assert.Equal(4, Bag.GetItemCount("Amg111002"));
    }

    [Fact]
    public void CompanionBuffNeedsACompanionAndAFreeSlot()
    {
        StartGame();
        P.Immunity = 50;
        Open("BackpackBtn");
        // Without a companion the slot stays empty and immunity stays 50. With Amg103002 it adds
        // 10. A third try on the filled slot shows 该位置已有同伴.
        Run("click AddPeople2");
        Run("click Man2");
        Assert.Equal(50f, P.Immunity);
        Assert.True(string.IsNullOrEmpty(P.man2Key));
        Game.ManData.SetValue("Amg103002", 1);
        Run("click AddPeople2");
        Run("click Man2");
        Assert.Equal(60f, P.Immunity);
        Assert.Equal("Amg103002", P.man2Key);
        Run("click AddPeople2");
        Assert.Contains("该位置已有同伴", Run("screen"));
    }

    [Fact]
    public void WarehouseMovesToBackpackOrDeletes()
    {
        StartGame();
        Wh.AddItem("Amg111001", 1, 8);
        Open("Warehouse");
        Assert.Contains("Volume \"8 / 20\"", Run("screen"));
        Run("click WarehouseInfo");
        Open("WarehouseWindow/Backpack");
        // An emptied count is accepted, and Confirm with it moves nothing.
        Assert.DoesNotContain("Error:", Run("type Num"));
        Assert.Contains("Num [input \"\"]", Run("screen"));
        Assert.DoesNotContain("Error:", Run("click Confirm"));
        Assert.Equal(8, WhBase("Amg111001"));
        Run("type Num 1");
        // Typing 1 and pressing Add moves 2, leaving 6. Delete then removes 1, leaving 5.
        Run("click Add");
        Run("click Confirm");
        Assert.Equal(2, Bag.GetItemCount("Amg111001"));
        Assert.Equal(6, WhBase("Amg111001"));
        Run("wait 0.5");
        Run("click WarehouseInfo");
        Open("WarehouseWindow/Delete");
        Run("click Confirm");
        Assert.Equal(5, WhBase("Amg111001"));
        Assert.Equal(2, Bag.GetItemCount("Amg111001"));
    }

    [Fact]
    public void WarehouseOpensOnlyNearBase()
    {
        StartGame();
        GoFar();
        Open("Warehouse");
        string screen = Run("screen");
        Assert.Contains("只能在氧气范围内打开仓库", screen);
        Assert.DoesNotContain("[WarehouseWindow]", screen);
        Run("click Ok");
        // (6, 0, 6) lies inside the oxygen range, so the warehouse opens.
        Game.player.transform.position = new UnityEngine.Vector3(6, 0, 6);
        Open("Warehouse");
        Assert.Contains("[WarehouseWindow]", Run("screen"));
    }

    [Fact]
    public void WarehouseToFullBackpackKeepsGoods()
    {
        StartGame();
        Bag.AddItem("Amg111001", 99);
        Wh.AddItem("Amg111002", 1, 5);
        Open("Warehouse");
        Run("click WarehouseInfo");
        Open("WarehouseWindow/Backpack");
        // AddMax selects all 5, but the full backpack refuses them and the warehouse keeps them.
        Run("click AddMax");
        Run("click Confirm");
        Assert.Contains("背包已满", Run("screen"));
        Assert.Equal(5, WhBase("Amg111002"));
        Assert.Equal(0, Bag.GetItemCount("Amg111002"));
    }

    [Fact]
    public void WarehouseUpgradeSpendsBackpackThenWarehouse()
    {
        StartGame();
        // The cost is 5 of each: the bag's 2 wood go first, then 3 from the warehouse (8 to 5),
        // and 5 of the 6 Amg111002 (6 to 1).
        Bag.AddItem("Amg111001", 2);
        Wh.AddItem("Amg111001", 1, 8);
        Wh.AddItem("Amg111002", 1, 6);
        Open("Warehouse");
        Open("WarehouseWindow/Upgrade");
        string screen = Run("screen");
        Assert.Contains("NextPropertyTextL \"升级后：40\"", screen);
        Assert.Contains("Text \"升级\"", screen);
        Run("click WarehouseUpgradeWindow/Upgrade");
        Assert.Equal(2, Wh.LV);
        Assert.Equal("Arc100044", Wh.LVID);
        // Level 2 has 40 slots and is the top level, so the button then reads 已满级.
        Assert.Equal(40, Wh.GirdNum);
        Assert.Equal(0, Bag.GetItemCount("Amg111001"));
        Assert.Equal(5, WhBase("Amg111001"));
        Assert.Equal(1, WhBase("Amg111002"));
        Assert.Contains("Text \"已满级\"", Run("screen"));
    }

    [Fact]
    public void WarehouseUpgradeRefusedWhenShort()
    {
        StartGame();
        // Four wood is short of the 5 needed, so the upgrade is refused and nothing is taken.
        Wh.AddItem("Amg111001", 1, 4);
        Wh.AddItem("Amg111002", 1, 6);
        Open("Warehouse");
        Open("WarehouseWindow/Upgrade");
        Run("click WarehouseUpgradeWindow/Upgrade");
        Assert.Contains("CloseTips", Run("screen"));
        Assert.Equal(1, Wh.LV);
        Assert.Equal(20, Wh.GirdNum);
        Assert.Equal(4, WhBase("Amg111001"));
        Assert.Equal(6, WhBase("Amg111002"));
    }

    [Fact]
    public void ShopBuySpendsGoldAgainstDailyStock()
    {
        StartGame();
        P.Gold = 100;
        Open("ShopBtn");
        Open("BuyBtn");
        Run("click GoodsInfo");
        Assert.Contains("InfoName \"木材\"", Run("screen"));
        // Add raises the amount to 2 at 5 gold each: gold goes from 100 to 90 and the day's stock
        // from 20 to 18.
        Run("click Add");
        Run("click DoBuy");
        Assert.Equal(90, P.Gold);
        Assert.Equal(2, Bag.GetItemCount("Amg111001"));
        Assert.Equal(18, Game.shopData.ShopDic["Amg111001"]);
    }

    [Fact]
    public void ShopRefusesWithoutGoldOrStock()
    {
        StartGame();
        // Four gold is short of one 5-gold wood, so 金币不足 shows and nothing is bought.
        P.Gold = 4;
        Open("ShopBtn");
        Open("BuyBtn");
        Run("click GoodsInfo");
        Run("click DoBuy");
        Assert.Contains("TipsText \"金币不足\"", Run("screen"));
        Assert.Equal(4, P.Gold);
        Assert.Equal(0, Bag.GetItemCount("Amg111001"));
        Run("wait 1.5");
        // With the stock set to 0, just selecting the item shows 已售罄.
        Game.shopData.SetValue("Amg111001", 0);
        Run("click GoodsInfo");
        Assert.Contains("TipsText \"已售罄\"", Run("screen"));
    }

    [Fact]
    public void ShopSellGivesGoldForItems()
    {
        StartGame();
        Bag.AddItem("Amg303010", 1);
        Open("ShopBtn");
        Run("click GoodsInfo");
        Run("click DoSell");
        // One Amg303010 sells for 3 gold.
        Assert.Equal(3, P.Gold);
        Assert.Equal(0, Bag.GetItemCount("Amg303010"));
    }

    [Fact]
    public void GoldPackTradesDiamondsForGold()
    {
        StartGame();
        P.Diamond = 1;
        Open("ShopBtn");
        Open("BuyBtn");
        Open("ShopWindow/FoodBtn");
        // One diamond buys 100 gold. A second buy with no diamonds left is refused.
        Run("click Money1");
        Assert.Contains("MoneyGold \"100\"", Run("screen"));
        Run("click MoneyBuy");
        Assert.Equal(0, P.Diamond);
        Assert.Equal(100, P.Gold);
        Run("click MoneyBuy");
        Assert.Contains("TipsText \"钻石不足\"", Run("screen"));
        Assert.Equal(100, P.Gold);
    }

    [Fact]
    public void GoldVideoGrantsOnlyWhenWatched()
    {
        StartGame();
        try
        {
            Open("AdVideoAwardBtn");
            Assert.Contains("CurGoldText \"50\"", Run("screen"));
            Open("PlayVideo");
            // An unwatched video grants nothing and GoldNum is 10. A watched one gives 50 gold and
            // 10 diamonds, and GoldNum drops to 9. At 0, 暂无视频 is shown.
            Assert.Equal(0, P.Gold);
            Assert.Equal(10, Game.DeathRecordData.GoldNum);
            VivoSDK.VideosWatched = true;
            Open("AdVideoAwardBtn");
            Open("PlayVideo");
            Assert.Equal(50, P.Gold);
            Assert.Equal(10, P.Diamond);
            Assert.Equal(9, Game.DeathRecordData.GoldNum);
            Game.DeathRecordData.SetGoldNum(0);
            Open("AdVideoAwardBtn");
            Assert.Contains("暂无视频", Run("screen"));
        }
        finally { VivoSDK.VideosWatched = false; }
    }

    [Fact]
    public void TimedBoxOpensThroughWatchedVideo()
    {
        StartGame();
        try
        {
            Bag.AddItem("Amg401001", 1);
            Open("BackpackBtn");
            Run("click GoodsInfo");
            Run("wait 1.5");
            Assert.Contains("WatchVideoText \"看视频开启\"", Run("screen"));
            // Unwatched, no RewardWindow opens and the box stays in the bag.
            Run("click UseBtn");
            Assert.DoesNotContain("[RewardWindow]", Run("screen"));
            Assert.Equal(1, Bag.GetItemCount("Amg401001"));
            VivoSDK.VideosWatched = true;
            Run("click GoodsInfo");
            Run("click UseBtn");
            Run("wait 0.5");
            Assert.Contains("[RewardWindow]", Run("screen"));
            Assert.Equal(0, Bag.GetItemCount("Amg401001"));
            Run("click Sure");
            Assert.InRange(P.Gold + Bag.GetItemCount("Amg111001") + Bag.GetItemCount("Amg111002"), 1, 10);

            // The reward window's roll can give the top of its range too.
            Assert.True(RollsTheTop("Amg401001", "wait 0.5", "click Sure"));
        }
        finally { VivoSDK.VideosWatched = false; }
    }

    [Fact]
    public void NoAdsWhenVivoProbIsZero()
    {
        // VivoProb is set before entering the game. At 0 no ad button shows, and the timed box
        // asks for its 600 s wait even with videos counted as watched.
        Game.VivoProb = 0;
        StartGame();
        try
        {
            Assert.DoesNotContain("ADLightBtn", Run("screen"));
            VivoSDK.VideosWatched = true;
            Bag.AddItem("Amg401001", 1);
            Open("BackpackBtn");
            Run("click GoodsInfo");
            Run("click UseBtn");
            Assert.Contains("还需600秒才能打开", Run("screen"));
            Assert.Equal(1, Bag.GetItemCount("Amg401001"));
        }
        finally { VivoSDK.VideosWatched = false; }
    }

    static void Hold(string path) { Run("down " + path); Run("wait 0.4"); }

    [Fact]
    public void WarehouseItemDraggedOntoBackpackOrDeleteAsksFirst()
    {
        StartGame();
        Wh.AddItem("Amg111001", 1, 8);
        Open("Warehouse");
        Hold("WarehouseInfo");
        // Dropping on Backpack asks first with TipsTitle, and confirming moves one.
        Run("drag WarehouseInfo WarehouseWindow/Backpack");
        Run("up WarehouseInfo");
        Assert.Contains("TipsTitle", Run("screen"));
        Run("click Confirm");
        Assert.Equal(1, Bag.GetItemCount("Amg111001"));
        Assert.Equal(7, WhBase("Amg111001"));
        Run("wait 0.5");
        Hold("WarehouseInfo");
        Run("drag WarehouseInfo WarehouseWindow/Delete");
        Run("up WarehouseInfo");
        Run("click Confirm");
        Assert.Equal(6, WhBase("Amg111001"));
        Assert.Equal(1, Bag.GetItemCount("Amg111001"));
    }

    [Fact]
    public void WarehouseUpgradeRequirementPressShowsItsNameUntilRelease()
    {
        StartGame();
        Open("Warehouse");
        Open("WarehouseWindow/Upgrade");
        Hold("ItemIcon");
        Assert.Contains("Text \"木材\"", Run("screen"));
        Run("up ItemIcon");
        Assert.DoesNotContain("Text \"木材\"", Run("screen"));
    }

    [Fact]
    public void BuildUpgradeRequirementPressShowsItsNameUntilRelease()
    {
        StartGame();
        // Arc100016 is restored the way a saved game would restore it, then tapped open to reach
        // its upgrade window.
        var data = new FBuildData { UUID = IdGenerater.GenerateId(), BuildID = "Arc100016", LV = 1, Pos = new UnityEngine.Vector3(6, 0, -4) };
        Game.BuildData.UpDataValue(data);
        Game.CreateBuildFromShop("Arc100016", true, data);
        Run("wait 0.2");
        Run("tap 6 -4");
        Run("wait 1");
        Open("Upgrade");
        Hold("ItemIcon");
        Assert.Contains("Text \"木材\"", Run("screen"));
        Run("up ItemIcon");
        Assert.DoesNotContain("Text \"木材\"", Run("screen"));
    }
}
