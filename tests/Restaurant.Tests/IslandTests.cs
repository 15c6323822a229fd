/*
 * Plays the island's core loop on fresh saves. The first-start intro leads to the island with the
 * ship manager and the first two buildings. Visitors pay into a shop's till and leave, an entrance
 * tap calls one more visitor, and a queue tap hurries its first visitor. The ship carries the
 * till's cash into the player's money.
 */
using System.Linq;
using Restaurant;
using Restaurant.Game;
using TalteNor.Components;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>Jobs 1–5: the start, visitors, calling a visitor, hurrying a queue, the ship.</summary>
public class IslandTests
{
    [Fact]
    public void FirstStartPlaysTheEnvelopeIntroThenOpensTheIsland()
    {
        var game = GameBoot.NewSave();
        Assert.True(UI_Main.inst.Available);
        Assert.True(UI_Loading.inst == null);
        Assert.NotNull(game.Manager);
        Assert.IsType<Shop>(game.IndexBuildings[0]);
        Assert.IsType<ShopField>(game.IndexBuildings[1]);
    }

    [Fact]
    public void VisitorsBuyPayAndLeave()
    {
        var game = GameBoot.NewGame();
        // Every visitor id ever seen is kept, so an id missing from Visitors proves that a visitor
        // left rather than never arrived.
        var seen = new System.Collections.Generic.HashSet<int>();
        var shop = game.GetShopByIndex(0);
        GameBoot.RunUntil(() =>
        {
            seen.UnionWith(game.Visitors.Keys);
            return shop.CasherMoney.Value > 0 && seen.Any(id => !game.Visitors.ContainsKey(id));
        });
        // The till total is a whole multiple of the dish price.
        Assert.Equal(0, shop.CasherMoney.Value % shop.CommodityPrice.Value);
    }

    [Fact]
    public void TappingTheEntranceCallsOneMoreVisitor()
    {
        var game = GameBoot.NewGame();
        int solicited = 0;
        game.eventListener += (s, e) => solicited += e is ShopGame.SolicitVisitorEventArgs ? 1 : 0;
        Engine.Step();
        int before = game.Visitors.Count;

        Scenes.Tap(game.Entrance.transform);
        Engine.Step();

        Assert.Equal(1, solicited);
        Assert.True(game.Visitors.Count > before);
    }

    [Fact]
    public void TappingAQueueServesItsFirstVisitorAtOnce()
    {
        var game = GameBoot.NewGame();
        var shop = game.GetShopByIndex(0);
        GameBoot.RunUntil(() => shop.FirstVisitorNotPayInQueue != null);
        var visitor = shop.FirstVisitorNotPayInQueue;
        int urgent = 0;
        game.eventListener += (s, e) => urgent += e is ShopGame.ShopGameEventUrgentOrder ? 1 : 0;

        // No step follows the tap, so the urgent order must be raised by the tap itself.
        Scenes.Tap(game.Map.GetSceneQueueCompoment(0));

        Assert.Equal(1, urgent);
        Assert.True(visitor.buyOrder.pay || visitor.buyOrder.urgent);
    }

    [Fact]
    public void TheShipBringsTheShopsCashHome()
    {
        var game = GameBoot.NewGame();
        var shop = game.GetShopByIndex(0);
        var till = shop.GetComponent<RollingMoney>();
        till.ToValue(new Money(1000)); // the till rolls
        till.SetValue(shop.CasherMoney); // and is set before the roll ends
        Engine.Run(1f);
        Assert.Equal(shop.CasherMoney.ToFormatString(), shop.GetComponentInChildren<TextMeshPro>().text);

        // The ship first loads cash from the shops, then its whole load reaches the player's
        // money, leaving the ship empty.
        GameBoot.RunUntil(() => game.Manager.Money.Value > 0);
        double carried = game.Manager.Money.Value;
        GameBoot.RunUntil(() => game.Money.Value > 0);
        Assert.Equal(carried, game.Money.Value);
        Assert.Equal(0, game.Manager.Money.Value);
    }
}
