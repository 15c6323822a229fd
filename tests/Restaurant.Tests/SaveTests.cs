/*
 * Checks that pausing writes the game and that Engine.Reset followed by GameBoot.Start brings it
 * back. The first fact changes money, coins, shop and manager levels, a card, a keeper and a money
 * box, pauses, then compares each value after the reload. The second stores truncated JSON under
 * PlayerData and expects a fresh game's values.
 */
using System;
using System.Linq;
using Restaurant;
using Restaurant.Game;
using UnityEngine;
using Xunit;

/// <summary>Job 21: the game saved on pause and loaded on the next start.</summary>
public class SaveTests
{
    [Fact]
    public void PauseSavesTheGameAndTheNextStartLoadsIt()
    {
        var game = GameBoot.NewGame();
        game.AddMoney(new Money(100000));
        game.Coin.Add(new Coin(30));
        game.GetShopByIndex(0).Upgrade(5);
        game.GetShopByIndex(0).UpgradeCommodity();
        game.Manager.Upgrade(3);
        game.islandData.Reputation = 20;
        game.UnlockMagicStoreKeeper(1);
        int cards = GameEntry.Card.AddCard(1).num;
        GameEntry.Island.UpdateMoneyBox(1, "1234");
        // Just over a second of running lets the unlock button show before the tap that opens plot
        // 1, which is why shops 0 and 1 come back.
        Engine.Run(1.1f);
        Scenes.Tap(game.GetShopField().CachedTransform.Find("UnlockButton/money"));
        // Taken before the pause, so the saved LastLeaveTime must lie between this moment and the
        // reload.
        var before = DateTime.Now;
        double money = game.Money.Value;
        Engine.Pause(true);

        Engine.Reset();
        var loaded = GameBoot.Start();
        Assert.Equal(money, loaded.Money.Value);
        Assert.Equal(30, loaded.Coin.Value);
        Assert.Equal(new[] { 0, 1 }, loaded.islandData.shops.Keys.OrderBy(i => i));
        Assert.Equal(5, loaded.GetShopByIndex(0).Level);
        Assert.True(loaded.GetShopByIndex(0).CommodityData.Upgrading);
        Assert.Equal(3, loaded.Manager.Level);
        Assert.True(Assert.Single(loaded.islandData.magicStoreKeepers).Unlocked);
        Assert.InRange(loaded.islandData.LastLeaveTime, before, DateTime.Now);
        Assert.Equal(cards, GameEntry.Card.GetCard(1).num);
        Assert.True(GameEntry.Achievement.TaskCanComplete(1));
        Assert.Equal("1234", GameEntry.Island.GetMoneyBoxById(1));
    }

    [Fact]
    public void ABrokenSaveStartsFromTheSample()
    {
        GameBoot.Reset();
        PlayerPrefs.SetString("PlayerData", "{\"coin\":");

        var game = GameBoot.Start();

        Assert.Equal(0, game.Coin.Value);
        Assert.Equal(new[] { 0 }, game.islandData.shops.Keys);
        Assert.Equal(1, game.GetShopByIndex(0).Level);
        Assert.Equal(1, game.Manager.Level);
    }
}
