/*
 * Runs the magic form against a new game and two saved games. Keepers are unlocked and levelled
 * for reputation, which raises prices, ship capacity and collecting speed. Too little reputation
 * changes nothing. The red dot lights when only the last locked keeper is affordable. Prestige
 * resets the island behind the loading screen in exchange for its beans.
 */
using Restaurant.Game;
using UnityEngine;
using Xunit;

/// <summary>Jobs 11 and 12: magic keepers bought with reputation, and the island's prestige.</summary>
public class MagicTests
{
    // 7e9 spent on the island is worth 100 magic beans.
    private const string BeanSave = "{\"coin\":{\"value\":0},\"islandList\":[{\"MoneySpent\":{\"value\":7e9},\"money\":{\"value\":5e6},"
        + "\"islandId\":1,\"reputation\":3,\"shopIndexs\":[0,1],\"shopsList\":[{\"index\":0,\"_shopConfigId\":1,\"level\":30},"
        + "{\"index\":1,\"_shopConfigId\":2,\"level\":5}]}]}";

    // Keepers 1-3 levelled past 81 reputation; the locked keeper 4 costs 80.
    private const string KeeperSave = "{\"coin\":{\"value\":0},\"islandList\":[{\"islandId\":1,\"reputation\":81,\"magicStoreKeepers\":["
        + "{\"id\":1,\"level\":7},{\"id\":2,\"level\":5},{\"id\":3,\"level\":3}],\"shopIndexs\":[0],\"shopsList\":[{\"index\":0,\"_shopConfigId\":1}]}]}";

    /// <summary>
    /// Opens the form through the main form's tab and waits until the form is available.
    /// </summary>
    private static UI_Magic OpenMagic()
    {
        UI_Main.inst.OpenMagic();
        GameBoot.RunUntil(() => UI_Magic.inst != null && UI_Magic.inst.Available);
        return UI_Magic.inst;
    }

    [Fact]
    public void KeepersAreUnlockedAndLevelledForTheShownCostAndRaisePricesAndShip()
    {
        var game = GameBoot.NewGame();
        game.islandData.Reputation = 30;
        GameBoot.RunUntil(() => UI_Main.inst.magic_msg.activeSelf, 2);
        var magic = OpenMagic();
        var keeper = magic.magicList[0];
        var item = magic.list[0].gameObject;
        double price = game.GetShopByIndex(0).CommodityPrice.Value, capacity = game.Manager.Capacity.Value;
        double collect = game.MortgageCollectSpeed.Value;

        // Reputation goes from 30 to 26 for the unlock, then to 20 and 10 for the two upgrades, so
        // those steps cost 4, 6 and 10.
        magic.Unlock(item);
        Assert.Equal(1, keeper.Level);
        Assert.Equal(26, game.Reputation);
        Assert.True(game.GetShopByIndex(0).CommodityPrice.Value > price);
        Assert.True(game.Manager.Capacity.Value > capacity);
        // Collecting speed scales with capacity: the new speed equals the old speed times the
        // capacity ratio, to six places.
        Assert.Equal(collect * game.Manager.Capacity.Value / capacity, game.MortgageCollectSpeed.Value, 6);

        magic.Upgrade(item);
        Assert.Equal(2, keeper.Level);
        Assert.Equal(20, game.Reputation);
        Assert.True(magic.list[1].Find("dianzhang/lock/btn_UnLock").gameObject.activeSelf);

        // The info form's upgrade is the third path to the same level-up.
        magic.MagicInfo(item);
        GameBoot.RunUntil(() => UI_MagicInfo.inst != null && UI_MagicInfo.inst.Available);
        UI_MagicInfo.inst.Upgrade();
        Assert.Equal(3, keeper.Level);
        Assert.Equal(10, game.Reputation);
        GameBoot.RunUntil(() => !UI_Main.inst.magic_msg.activeSelf, 2);
    }

    [Fact]
    public void TooLittleReputationUnlocksAndUpgradesNothing()
    {
        var game = GameBoot.NewGame();
        game.islandData.Reputation = 5;
        var magic = OpenMagic();
        var item = magic.list[0];
        Assert.True(magic.UnLevelUp.activeSelf);
        Assert.False(magic.LevelUp.activeSelf);

        // Upgrading a locked keeper does nothing. Unlocking it takes 4 of the 5 reputation, which
        // leaves too little for the next level, so the disabled button shows.
        magic.Upgrade(item.gameObject);
        Assert.Equal(0, magic.magicList[0].Level);
        Assert.Equal(5, game.Reputation);

        magic.Unlock(item.gameObject);
        Assert.Equal(1, game.Reputation);
        Assert.True(item.Find("dianzhang/unlock/btn_UnLevelUp").gameObject.activeSelf);
        magic.Upgrade(item.gameObject);
        Assert.Equal(1, magic.magicList[0].Level);
        Assert.Equal(1, game.Reputation);

        magic.Unlock(magic.list[1].gameObject);
        Assert.False(magic.magicList[1].Unlocked);
        Assert.Equal(1, game.Reputation);
    }

    [Fact]
    public void TheRedDotShowsWhenOnlyTheLastLockedKeeperIsAffordable()
    {
        GameBoot.Reset();
        PlayerPrefs.SetString("PlayerData", KeeperSave);
        GameBoot.Start();
        // RunUntil fails the test if the dot does not light within two seconds.
        GameBoot.RunUntil(() => UI_Main.inst.magic_msg.activeSelf, 2);
    }

    [Fact]
    public void PrestigeResetsTheIslandForItsBeansBehindTheLoadingScreen()
    {
        GameBoot.Reset();
        PlayerPrefs.SetString("PlayerData", BeanSave);
        var game = GameBoot.Start();
        var magic = OpenMagic();
        Assert.True(magic.LevelUp.activeSelf);

        magic.LevelUpdaoyu();
        GameBoot.RunUntil(() => UI_Loading.inst != null && UI_Loading.inst.Available);
        // isLoading is 1 here, whereas the first start's intro showed 0.
        Assert.Equal(1, UI_Loading.inst.dto.isLoading);
        GameBoot.RunUntil(() => UI_Loading.inst == null);

        Assert.Equal(ShopGame.GameState.Play, game.State);
        // Reputation rises from the saved 3 to 103, matching the 100 beans shown, and the island
        // reaches level 2 with its money cleared and one shop left.
        Assert.Equal(103, game.Reputation);
        Assert.Equal(2, game.islandData.level);
        Assert.Equal(0, game.Money.Value);
        Assert.Single(game.shops);
        Assert.Equal("X100", UI_Main.inst.Text_douzi.text);
        Assert.True(UI_Magic.inst == null);
    }
}
