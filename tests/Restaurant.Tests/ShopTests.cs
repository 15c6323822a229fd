/*
 * Exercises shop upgrades, dish research, plot unlocks by money and by coins, and the manager
 * upgrade, each on a new game with money or coins added first. OpenShopInfo taps the first shop
 * and waits until the info form is available and no longer tweening, so its buttons act at once.
 * FlagShown reads the single upgrade flag under a shop. Each fact records money, speeds or levels
 * before an action and compares them afterwards.
 */
using System;
using Restaurant;
using Restaurant.Game;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

/// <summary>Jobs 6–10: upgrading a shop, researching a dish, opening plots, upgrading the ship.</summary>
public class ShopTests
{
    private static Shop OpenShopInfo(ShopGame game)
    {
        var shop = game.GetShopByIndex(0);
        Scenes.Tap(shop.GetComponent<SceneButton>());
        GameBoot.RunUntil(() => UI_Info.inst != null && UI_Info.inst.Available && !UI_Info.inst.IsTweening);
        return shop;
    }

    private static bool FlagShown(Shop shop)
    {
        // Inactive flags are included, so a flag that is present but hidden reads as not shown;
        // more than one flag also counts as not shown.
        var flags = shop.GetComponentsInChildren<ShopUpgradeFlag>(true);
        return flags.Length == 1 && flags[0].gameObject.activeSelf;
    }

    [Fact]
    public void TappingAShopUpgradesItByOneTenFiftyAndAsFarAsTheMoneyGoes()
    {
        var game = GameBoot.NewGame();
        game.AddMoney(new Money(1e6));
        // A short run lets the flag react to the added money before it is checked.
        Engine.Run(0.1f);
        var shop = OpenShopInfo(game);
        Assert.True(FlagShown(shop));

        foreach (int type in new[] { 0, 1, 2, 3 })
        {
            UI_Info.inst.UpLevel(type);
            // Types 0 to 2 step 1, 10 and 50 levels, and type 3 goes to GetMaxUpgradeLevel: from
            // level 1 the loop reaches 2, 12 and 62, and with a maximum of 80 the last step adds
            // 18.
            int from = shop.Level, add = type == 3 ? shop.GetMaxUpgradeLevel() - from : new[] { 1, 10, 50 }[type];
            // GetUpgradePrice of the target level is taken as the whole cost of the jump.
            double money = game.Money.Value, price = shop.GetUpgradePrice(from + add).Value, speed = shop.ProductSpeed.Value;
            UI_Info.inst.DoUpgradeShop();
            Assert.Equal(from + add, shop.Level);
            // Compared to six decimal places to absorb floating-point drift.
            Assert.Equal(money - price, game.Money.Value, 6);
            Assert.True(shop.ProductSpeed.Value > speed);
            Assert.Equal(shop.ProductSpeed.Value, game.ProductSpeed.Value);
            // Profit speed is the lesser of product speed and collect speed.
            Assert.Equal(Math.Min(game.ProductSpeed.Value, game.MortgageCollectSpeed.Value), game.ProfitSpeed.Value);
        }
        // After the maximum upgrade the money is below the next price, so after a step the flag is
        // hidden.
        Assert.True(game.Money < shop.upgradePrice);
        Engine.Step();
        Assert.False(FlagShown(shop));
    }

    [Fact]
    public void ResearchSpendsMoneyAndFinishesByTheTimerOrForCoins()
    {
        var game = GameBoot.NewGame();
        game.AddMoney(new Money(1e4));
        game.Coin.Add(100);
        var shop = OpenShopInfo(game);
        var dish = shop.CommodityData;
        double money = game.Money.Value, cost = dish.UpgradeCost.Value, price = shop.CommodityPrice.Value;

        UI_Info.inst.DoUpgradeCommodity();
        Assert.Equal(money - cost, game.Money.Value, 6);
        Assert.True(dish.Upgrading);
        Assert.Equal(TimeSpan.FromSeconds(35), dish.UpgradeTime);
        dish.upgradeStartTime -= dish.UpgradeTime; // the research time passes on the clock
        // Just over a second of running lets the game notice the finished timer.
        Engine.Run(1.1f);
        Assert.False(dish.Upgrading);
        Assert.Equal(1, dish.level);
        Assert.True(shop.CommodityPrice.Value > price);

        // The second research is finished at once by DoJintiao, which spends FinishUpgradeCoin
        // coins and lifts the dish to level 2.
        UI_Info.inst.DoUpgradeCommodity();
        int coins = game.Coin.Value, finish = dish.FinishUpgradeCoin;
        UI_Info.inst.DoJintiao();
        Assert.Equal(coins - finish, game.Coin.Value);
        Assert.False(dish.Upgrading);
        Assert.Equal(2, dish.level);
    }

    [Fact]
    public void TheMoneyButtonOpensTheNextPlotWhoseShopServesVisitors()
    {
        var game = GameBoot.NewGame();
        var field = (ShopField)game.IndexBuildings[1];
        var next = (ShopField)game.IndexBuildings[2];
        // The plot after the one being opened keeps its unlock button hidden until the earlier
        // plot has a shop.
        Assert.False(next.transform.Find("UnlockButton").gameObject.activeSelf);
        game.AddMoney(field.Data.UnlockCost);
        // Running lets the unlock button react to the added money.
        Engine.Run(1.1f);
        double money = game.Money.Value, collect = game.MortgageCollectSpeed.Value;

        Scenes.Tap(field.GetComponentInChildren<SceneButtonUnlockMoney>());

        Assert.Equal(money - field.Data.UnlockCost.Value, game.Money.Value, 6);
        // The plot first becomes a ShopBox, which is gone by the time shop 1 exists.
        GameBoot.RunUntil(() => Object.FindObjectOfType<ShopBox>() != null);
        GameBoot.RunUntil(() => game.GetShopByIndex(1) != null);
        Assert.True(Object.FindObjectOfType<ShopBox>() == null);
        // Collect speed halves once the new shop opens; for example, 10 becomes 5.
        Assert.Equal(collect / 2, game.MortgageCollectSpeed.Value, 6);
        GameBoot.RunUntil(() => game.GetShopByIndex(1).CasherMoney.Value > 0 && next.transform.Find("UnlockButton").gameObject.activeSelf);
    }

    [Fact]
    public void TheCoinButtonOpensThePlotOnceConfirmed()
    {
        var game = GameBoot.NewGame();
        var field = (ShopField)game.IndexBuildings[1];
        // Exactly the coin cost is added, so zero coins after Unlock shows that the whole price
        // was spent; the tap only opens UI_UnLock, and Unlock confirms.
        game.Coin.Add(field.Data.UnlockCoinCost.Value);
        Engine.Run(1.1f);

        Scenes.Tap(field.GetComponentInChildren<SceneButtonUnlockCoin>());
        GameBoot.RunUntil(() => UI_UnLock.inst != null && UI_UnLock.inst.Available);
        UI_UnLock.inst.Unlock();

        Assert.Equal(0, game.Coin.Value);
        GameBoot.RunUntil(() => game.GetShopByIndex(1) != null);
    }

    [Fact]
    public void UpgradingTheShipSpendsMoneyAndRaisesCapacityAndSpeed()
    {
        var game = GameBoot.NewGame();
        var ship = game.Manager;
        game.AddMoney(new Money(1e4));
        UI_Main.inst.OpenChaojijingjiren();
        GameBoot.RunUntil(() => UI_Manager.inst != null && UI_Manager.inst.Available);
        double money = game.Money.Value, capacity = ship.Capacity.Value, speed = game.MortgageCollectSpeed.Value;
        float move = ship.Data.MoveTime, collect = ship.Data.CollectTime;

        // UpLevel(1) selects a ten-level step from level 1, so the price is read from
        // GetUpgradeCost(11).
        UI_Manager.inst.UpLevel(1);
        double price = ship.GetUpgradeCost(11).Value;
        UI_Manager.inst.DoUpgrade();

        Assert.Equal(11, ship.Level);
        Assert.Equal(money - price, game.Money.Value, 6);
        Assert.True(ship.Capacity.Value > capacity && game.MortgageCollectSpeed.Value > speed);
        Assert.True(ship.Data.MoveTime < move && ship.Data.CollectTime < collect);

        // After card 103 is added, the MoveTime computed for the current level is below the one
        // held in Data.
        GameEntry.Card.AddCard(103);
        Assert.True(ship.GetLevelAttribute(ship.Level).MoveTime < ship.Data.MoveTime);
    }

    [Fact]
    public void TooLittleMoneyIsRefusedAndSpendsNothing()
    {
        var game = GameBoot.NewGame();
        var shop = game.GetShopByIndex(0);
        var field = (ShopField)game.IndexBuildings[1];
        // One hundredth short of the first shop's upgrade price.
        game.AddMoney(new Money(shop.upgradePrice.Value - 0.01));
        Engine.Run(1.1f);
        double money = game.Money.Value;

        // Every purchase path is tried with too little money: the plot unlock, the manager
        // upgrade, the shop upgrade and the research.
        Scenes.Tap(field.GetComponentInChildren<SceneButtonUnlockMoney>());
        UI_Main.inst.OpenChaojijingjiren();
        GameBoot.RunUntil(() => UI_Manager.inst != null && UI_Manager.inst.Available);
        UI_Manager.inst.DoUpgrade();
        UI_Manager.inst.Close();
        OpenShopInfo(game);
        UI_Info.inst.DoUpgradeShop();
        UI_Info.inst.DoUpgradeCommodity();

        Assert.Equal(money, game.Money.Value);
        Assert.Same(field, game.IndexBuildings[1]);
        Assert.Equal(1, game.Manager.Level);
        Assert.Equal(1, shop.Level);
        Assert.False(shop.CommodityData.Upgrading);
    }
}
