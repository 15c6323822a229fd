/*
 * Exercises the card form through its buttons. Helpers open the form and a draw, turn the three
 * drawn cards and count the copies held. The tests cover the free, coin and money boxes, refusal
 * when nothing can pay, the weighted picker and upgrades. The free-box test restarts the engine on
 * the same save to show that drawn cards persist.
 */
using System.Linq;
using Restaurant.Util;
using UnityEngine;
using Xunit;

/// <summary>Job 13: cards drawn from boxes, kept, upgraded, and their bonuses.</summary>
public class CardTests
{
    /// <summary>
    /// CheckBtn must be true before OpenCard is called, and the extra step after Available lets the
    /// form run one update before the tests read it.
    /// </summary>
    private static UI_Card OpenCard()
    {
        GameBoot.RunUntil(() => UI_Main.inst.CheckBtn);
        UI_Main.inst.OpenCard();
        GameBoot.RunUntil(() => UI_Card.inst != null && UI_Card.inst.Available);
        Engine.Step();
        return UI_Card.inst;
    }

    private static UI_DrawCard OpenDraw(System.Action open)
    {
        open();
        GameBoot.RunUntil(() => UI_DrawCard.inst != null && UI_DrawCard.inst.Available);
        return UI_DrawCard.inst;
    }

    /// <summary>
    /// Each level and each spare copy counts as one held card, so three drawn cards give 3 even
    /// when a card repeats.
    /// </summary>
    private static int Copies() => GameEntry.Card.GetCardList().Sum(c => c.Level + c.num);

    /// <summary>
    /// Close ends the stage that shows Tips, and turning starts only once every canTurn entry is 0;
    /// the three cards are then turned by index.
    /// </summary>
    private static void TurnAllCards(UI_DrawCard draw)
    {
        GameBoot.RunUntil(() => draw.Tips.text != "", 5);
        draw.Close();
        GameBoot.RunUntil(() => draw.canTurn != null && draw.canTurn.All(t => t == 0), 5);
        for (int i = 0; i < 3; i++) draw.OnTurnAround(i);
    }

    private class Weighted : IWeightRandomElement
    {
        public int Weight { get; set; }
    }

    [Fact]
    public void TheFreeBoxDrawsThreeCardsThatAreKeptAndComeBackOnTheNextStart()
    {
        GameBoot.NewGame();
        var ui = OpenCard();
        Assert.True(ui.buy_free.activeSelf);
        var draw = OpenDraw(ui.OpenFreeBox);
        var ids = draw.dataDto.cards.Select(c => c.CardId).Distinct().ToArray();

        TurnAllCards(draw);
        GameBoot.RunUntil(() => UI_DrawCard.inst == null, 5);

        Assert.Equal(3, Copies());
        Assert.All(ui.cardList.Take(ids.Length), c => Assert.Contains(c.CardId, ids));
        Assert.False(GameEntry.Shop.FreeTreasureBox.ReachTime);

        Engine.Quit();
        // Engine.Reset without GameBoot.Reset keeps the save folder, so Start loads what the first
        // run saved.
        Engine.Reset();
        GameBoot.Start();
        Assert.All(ids, id => Assert.True(GameEntry.Card.GetCard(id).Unlocked));
        Assert.Equal(3, Copies());
    }

    [Fact]
    public void PaidBoxesSpendTheirPriceAndAddTheirCards()
    {
        var game = GameBoot.NewGame();
        game.Coin.Add(30);
        game.Money.Add(1e9);

        var draw = OpenDraw(OpenCard().OpenJintiaoBox);
        TurnAllCards(draw);
        GameBoot.RunUntil(() => draw.IsClose, 5);
        draw.CloseUI(); // closed while the drawn cards fly away
        Assert.Equal(3, Copies());
        // The 30 coins less a 25-coin box leave 5.
        Assert.Equal(5, game.Coin.Value);
        OpenDraw(OpenCard().OpenMoneyBox).CloseUI();
        // The money box takes 7.5e8 of the 1e9, and the saved MoneyBox.1 setting then reads
        // 1.05e10.
        Assert.Equal(2.5e8, game.Money.Value);
        Assert.Equal(1.05e10, double.Parse(GameEntry.Setting.GetString("MoneyBox.1")));
        // With FreeBox set to 1, OpenBox draws and clears it; the total of 9 shows that each of
        // the three draws kept its three cards, even when its form was closed at once.
        GameEntry.Setting.SetInt("FreeBox", 1);
        OpenDraw(OpenCard().OpenBox).CloseUI();
        Assert.Equal(0, GameEntry.Setting.GetInt("FreeBox"));
        Assert.Equal(9, Copies());
    }

    [Fact]
    public void DrawsAreRefusedWithoutCoinsMoneyOrAReadyFreeBox()
    {
        GameBoot.NewGame();
        // Resetting the free box timer makes that box not ready, and a new game has no coins or
        // money for the paid boxes.
        GameEntry.Shop.FreeTreasureBox.Reset();
        var ui = OpenCard();
        Assert.False(ui.buy_free.activeSelf);
        Assert.False(ui.buy_jintiao.activeSelf);
        Assert.True(ui.buy_unjintiao.activeSelf);
        Assert.False(ui.buy_xianjin.activeSelf);

        OpenDraw(ui.OpenFreeBox).CloseUI();
        Assert.Equal(0, Copies());
    }

    [Fact]
    public void AWeightedDrawNeverPicksAnElementOfWeightZero()
    {
        var none = new Weighted { Weight = 0 };
        var one = new Weighted { Weight = 1 };
        Assert.All(RandomHelper.GetRandom(new[] { none, one }, 100), e => Assert.Same(one, e));
    }

    [Fact]
    public void UpgradingACardSpendsItsCopiesAndRaisesItsDishPrice()
    {
        var game = GameBoot.NewGame();
        GameEntry.Card.AddCard(1, 3);
        GameEntry.Card.AddCard(2, 1);
        var ui = OpenCard();
        double price = game.GetShopByIndex(0).CommodityPrice.Value;

        // List items are found by object name, which is the card id.
        ui.UPgradeCard(ui.list.First(t => t.name == "2").gameObject);
        Assert.Equal(1, GameEntry.Card.GetCard(2).Level);
        ui.UPgradeCard(ui.list.First(t => t.name == "1").gameObject);
        Assert.Equal(2, GameEntry.Card.GetCard(1).Level);
        Assert.Equal(0, GameEntry.Card.GetCard(1).num);
        Assert.True(game.GetShopByIndex(0).CommodityPrice.Value > price);
    }
}
