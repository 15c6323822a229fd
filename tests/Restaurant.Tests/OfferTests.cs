/*
 * Drives the store, gift, promotion, balloon-award and time-away flows through the running game
 * and checks the coins and cash they pay out. Each fact starts from GameBoot.NewGame or from a
 * fresh boot on a prepared save. It opens a form through UI_Main or a scene tap, then advances the
 * engine with Engine.Step or Engine.Run so that ads and delayed rewards finish before anything is
 * asserted. Payments must be attached before the action whose cash is checked, because it records
 * only events raised after it subscribes. ComeBackAfter and Restart simulate time away by
 * rewriting the leave time, or by saving and booting again.
 */
using System;
using System.Collections.Generic;
using Restaurant;
using Restaurant.Game;
using UnityEngine;
using Xunit;

/// <summary>Jobs 15–19: the store tab, gifts, promotion, balloon award, offline profit.</summary>
public class OfferTests
{
    /// <summary>The cash the game is paid from now on, one entry per payment.</summary>
    private static List<double> Payments(ShopGame game)
    {
        var paid = new List<double>();
        // The listener stays attached to the game and appends to the returned list, so callers
        // read the list after Engine.Run to see payments raised in between.
        game.eventListener += (s, e) =>
        {
            if (e is ShopGame.MoneyChangedEventArgs m) paid.Add(m.money.Value);
        };
        return paid;
    }

    private static UI_Shop OpenStore()
    {
        UI_Main.inst.OpenShop();
        // One step lets the opened form come up, so UI_Shop.inst is set before it is returned.
        Engine.Step();
        return UI_Shop.inst;
    }

    /// <summary>The player leaves the game and comes back after the time given.</summary>
    private static UI_Tips ComeBackAfter(TimeSpan away)
    {
        Engine.Pause(true);
        // Set between pause and resume, so that on resume the game sees a leave time `away` before
        // now; the step after resuming lets UI_Tips appear, and the result is null when no tips
        // form opens.
        ShopGame.CurrentGame.islandData.LastLeaveTime = DateTime.Now - away;
        Engine.Pause(false);
        Engine.Step();
        return UI_Tips.inst;
    }

    /// <summary>A second start on the save the first one left, as after quitting.</summary>
    private static ShopGame Restart()
    {
        // Saving before Engine.Reset is what carries edits such as CreateAt or LastLeaveTime into
        // the following GameBoot.Start.
        GameEntry.SavePlayerData();
        Engine.Reset();
        return GameBoot.Start();
    }

    [Fact]
    public void FreeCoinsAreDoubledByAnAdThenWaitFourHours()
    {
        var game = GameBoot.NewGame();
        var store = OpenStore();
        Assert.True(store.btn_getFree.activeSelf);

        // The double form is opened and its video played; five seconds of engine time let the ad
        // finish and pay.
        store.OpenDoubleJintiao();
        store.DoubleVideo();
        Engine.Run(5);

        // A new game holds no coins, so the 8 here come only from the doubled free claim.
        Assert.Equal(8, game.Coin.Value);
        Assert.False(store.btn_getFree.activeSelf);
        Assert.True(store.btn_nogetFree.activeSelf);
        // NextTime falls just under four hours because some engine time has already run since the
        // claim; 3.99 leaves room for that.
        Assert.InRange(GameEntry.Shop.FreeCoin.NextTime, TimeSpan.FromHours(3.99), TimeSpan.FromHours(4));
        // A fetch during the wait yields zero coins.
        Assert.Equal(0, GameEntry.Shop.FetchFreeCoin().Value);
    }

    [Fact]
    public void StoreAdsPayCashAtOnceAndCoinPacksAfterTheirAds()
    {
        var game = GameBoot.NewGame();
        var paid = Payments(game);
        var store = OpenStore();

        // The cash ad pays 600 times the profit speed at once; with a profit speed of 2, the
        // recorded entry is 1200.
        store.FreeXianjin(store.freemoney_android.transform);
        Engine.Run(5);
        Assert.Contains(game.ProfitSpeed.Value * 600, paid);

        var pack = store.Content.Find("jintiaoFree2"); // 10 coins after 2 ads
        store.FreeCoin(pack);
        Engine.Run(5);
        // The first ad alone grants nothing, and the pack pays only after its second.
        Assert.Equal(0, game.Coin.Value);
        store.FreeCoin(pack);
        Engine.Run(5);
        Assert.Equal(10, game.Coin.Value);
    }

    [Fact]
    public void CashForCoinsIsOfferedWithEnoughCoinsAndPaidOnlyWhenConfirmed()
    {
        var game = GameBoot.NewGame();
        var paid = Payments(game);
        var store = OpenStore();
        // With no coins, only the unaffordable variant of the first offer shows.
        Assert.True(store.moneynobuy1.activeSelf);

        // 12 coins make offer 1 affordable while offer 2 stays unaffordable.
        game.Coin.Add(new Coin(12));
        Engine.Step();
        Assert.True(store.moneybuy1.activeSelf);
        Assert.True(store.moneynobuy2.activeSelf);
        // BuyMoney selects offer 101 and GetMoney confirms it: all 12 coins go and 1800 times the
        // profit speed is paid.
        store.BuyMoney(101);
        store.GetMoney();
        Engine.Run(2);
        Assert.Equal(0, game.Coin.Value);
        Assert.Contains(game.ProfitSpeed.Value * 1800, paid);

        // Cancelling with CloseMoney after selecting 102 keeps the 60 coins and adds no second
        // payment, so the list still holds a single such entry.
        game.Coin.Add(new Coin(60));
        store.BuyMoney(102);
        store.CloseMoney();
        Engine.Run(2);
        Assert.Equal(60, game.Coin.Value);
        Assert.Single(paid, game.ProfitSpeed.Value * 1800);
    }

    [Fact]
    public void RealMoneyPackIsAnsweredUnpaidAndGrantsNothing()
    {
        var game = GameBoot.NewGame();
        var store = OpenStore();

        // No paid answer is set on the purchasing module here, and the request ends on the fail
        // view with no coins granted.
        store.BuyJintiao(5);
        Engine.Run(3);

        Assert.True(UI_Shadow.inst == null);
        Assert.True(store.fail.activeSelf);
        Assert.False(store.success.activeSelf);
        Assert.Equal(0, game.Coin.Value);
    }

    [Fact]
    public void GiftBoxOpensTheRookiePackEarnedByAdsThenTheFirstTimePack()
    {
        var game = GameBoot.NewGame();
        // On a new game, the box on the island opens the rookie gift first.
        var box = UnityEngine.Object.FindObjectOfType<PurchaserPackage>();
        Scenes.Tap(box);
        Engine.Step();
        var rookie = UI_RookieGift.inst;
        Assert.True(rookie.Available);

        // The claim window stays hidden before each of the five ads and is shown only after the
        // fifth.
        for (int ad = 0; ad < 5; ad++)
        {
            Assert.False(rookie.window.activeSelf);
            rookie.FreeRookie();
            Engine.Run(5);
        }
        // Attached only now, so payments made before the claim are not in the list.
        var paid = Payments(game);
        rookie.GetRookie();
        Engine.Run(2);
        // The rookie pack pays 100 coins and 3600 times the profit speed.
        Assert.Equal(100, game.Coin.Value);
        Assert.Contains(game.ProfitSpeed.Value * 3600, paid);

        // With the rookie gift taken, a second tap opens the first time pack, whose countdown
        // starts just under 24 hours and so reads 23h:5x.
        Scenes.Tap(box);
        Engine.Run(1.5f);
        Assert.Equal(UI_TimeGift.Type.Time1, UI_TimeGift.inst.dataDto.type);
        Assert.StartsWith("23h:5", UI_TimeGift.inst.Text_Countdown.GetComponent<UITimeCountDown>().text.text);

        GameEntry.Shop.NewUserDiscountTimeCounter.SetInterval(TimeSpan.Zero); // the pack's day runs out
        // After the interval is zeroed, just over a second of running lets the counter fire, and
        // the pack form closes.
        Engine.Run(1.1f);
        Assert.True(UI_TimeGift.inst == null);
    }

    [Fact]
    public void TimePackNeedsAllItsAdsAddsItsBoxesAndTheNextFollows()
    {
        GameBoot.Reset();
        // The flag is written before the boot, so the gift button opens the time pack instead of
        // the rookie gift.
        PlayerPrefs.SetInt("RookieGiftFree", 1);
        var game = GameBoot.Start();
        UI_Main.inst.OpenGift();
        Engine.Step();
        var gift = UI_TimeGift.inst;

        for (int ad = 0; ad < 3; ad++) // pack 1: 60 coins and a box after 3 ads
        {
            Assert.False(gift.window.activeSelf);
            gift.FreeTime();
            Engine.Run(5);
        }
        // The claim window shows only after the third ad.
        Assert.True(gift.window.activeSelf);
        gift.GetTime();
        Engine.Run(2);

        Assert.Equal(60, game.Coin.Value);
        // Claiming stores one free box in settings, moves the gift manager to Time2 and places a
        // PurchaserPackage box in the scene.
        Assert.Equal(1, GameEntry.Setting.GetInt("FreeBox"));
        Assert.Equal(GiftManager.Type.Time2, GiftManager.inst.GetGiftType());
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<PurchaserPackage>());
    }

    [Fact]
    public void TimePacksLapseAfterTheirDay()
    {
        GameBoot.NewGame();
        GameEntry.Setting.SetBool("RookieGiftFree", true);
        // A creation time 25 hours back puts the save past the time packs' day; Restart writes it
        // and boots on it.
        GameEntry.playerData.CreateAt = DateTime.Now.AddHours(-25);
        Restart();

        // The gift type stays at Time1, yet no box is placed, because the pack has lapsed.
        Assert.Equal(GiftManager.Type.Time1, GiftManager.inst.GetGiftType());
        Assert.Null(UnityEngine.Object.FindObjectOfType<PurchaserPackage>());
    }

    [Fact]
    public void PromotionVideoAddsFourHours()
    {
        var game = GameBoot.NewGame();
        UI_Main.inst.OpenQuanchangchuxiao();
        Engine.Step();

        UI_Cuxiao.inst.CuxiaoVideo();
        Engine.Run(5);

        // The range allows for the engine time run after the video.
        Assert.InRange(game.PromotionLeftTime, TimeSpan.FromHours(3.99), TimeSpan.FromHours(4));
    }

    [Fact]
    public void PromotionIsCappedAtTwentyHoursAndDoublesOfflineProfit()
    {
        var game = GameBoot.NewGame();
        // Six additions of four hours would make 24, but the time left is held at 20.
        for (int i = 0; i < 6; i++) game.AddPromotionTime();
        Assert.InRange(game.PromotionLeftTime, TimeSpan.FromHours(19.99), TimeSpan.FromHours(20));

        var tips = ComeBackAfter(TimeSpan.FromMinutes(10));
        // Ten minutes away with promotion running pays twice the plain offline profit of 600 times
        // the profit speed; the ratio band absorbs timing drift.
        Assert.InRange(tips.dataDto._profit.Value / (game.ProfitSpeed.Value * 600), 1.99, 2.01);
    }

    [Fact]
    public void BalloonComesAfterThirtySecondsOnTheMainViewAndMayPayCashAtOnce()
    {
        var game = GameBoot.NewGame();
        var main = UI_Main.inst;
        // The balloon keeps its start x through 29.5 seconds and has moved by 30.5, so its launch
        // falls between the two.
        float airshipHome = main.qiqiu.position.x;
        Engine.Run(29.5f);
        Assert.Equal(airshipHome, main.qiqiu.position.x);
        Engine.Run(1);
        Assert.True(main.qiqiu.position.x > airshipHome);
        Assert.True(main.RandomAward.activeSelf);

        var paid = Payments(game);
        UnityEngine.Random.InitState(1); // the draw is 25: cash at once
        main.OpenRandomAward(main.RandomAward.transform);
        Engine.Run(2);
        // No award form opens, and the cash paid is ten times the summed shop price.
        Assert.True(UI_Award.inst == null);
        Assert.Contains(game.GetShopSumPrice().Value * 10, paid);
    }

    [Fact]
    public void AwardPaysOnceOnCloseAndTenfoldAfterAnAd()
    {
        var game = GameBoot.NewGame();
        var paid = Payments(game);
        // The expected award is ten times the summed shop price, worked out before any payment.
        double award = game.GetShopSumPrice().Value * 10;
        var balloon = UI_Main.inst.RandomAward;

        GameBoot.RunUntil(() => !UI_Main.inst.isCD); // the balloon flies
        UnityEngine.Random.InitState(0); // the draw is 73: the award form with cash
        UI_Main.inst.OpenRandomAward(balloon.transform);
        Engine.Step();
        // Closing the form without the ad pays the award once.
        UI_Award.inst.Close();
        Engine.Run(2);
        Assert.Contains(award, paid);

        UnityEngine.Random.InitState(0); // a second tap on the same flight
        UI_Main.inst.OpenRandomAward(balloon.transform);
        Engine.Run(11); // the balloon's flight ends with the form open
        // The video pays ten times the award and closes the form.
        UI_Award.inst.AwardVideo();
        Engine.Run(5);
        Assert.Contains(award * 10, paid);
        Assert.True(UI_Award.inst == null);
        GameBoot.RunUntil(() => !UI_Main.inst.isCD); // and the balloon comes again
    }

    [Fact]
    public void ResumingAfterTimeAwayOffersTheProfitDoubledByAnAd()
    {
        var game = GameBoot.NewGame();
        var paid = Payments(game);
        // Four seconds away is too short: no tips form opens and ComeBackAfter returns null.
        Assert.True(ComeBackAfter(TimeSpan.FromSeconds(4)) == null);

        var tips = ComeBackAfter(TimeSpan.FromMinutes(10));
        double profit = tips.dataDto._profit.Value;
        // Ten minutes away gives 600 times the profit speed, within one percent.
        Assert.InRange(profit / (game.ProfitSpeed.Value * 600), 0.99, 1.01);
        // The video pays twice that profit and closes the form.
        tips.GuajiVideo();
        Engine.Run(5);

        Assert.Contains(profit * 2, paid);
        Assert.True(UI_Tips.inst == null);
    }

    [Fact]
    public void StartingAfterTimeAwayOffersTheProfitTakenOnClose()
    {
        // Back-dating the leave time by an hour and restarting makes the new start show the
        // offline form.
        GameBoot.NewGame().islandData.LastLeaveTime = DateTime.Now.AddHours(-1);
        var game = Restart();
        var paid = Payments(game);
        Engine.Step();
        var tips = UI_Tips.inst;
        // The reported time is one hour plus the short time spent in the restart.
        Assert.InRange(tips.dataDto._time, TimeSpan.FromHours(1), TimeSpan.FromHours(1.01));

        // Closing without an ad pays the plain profit.
        tips.CloseUI();
        Engine.Run(2);
        Assert.Contains(tips.dataDto._profit.Value, paid);
    }

    [Fact]
    public void TripleProfitCostsTwentyFiveCoinsAndIsRefusedWithFewer()
    {
        var game = GameBoot.NewGame();
        var paid = Payments(game);
        // With 24 coins, one short of the price, the coin button stays hidden; calling
        // GuajiJintiao anyway pays nothing at or above the profit and spends no coins.
        game.Coin.Add(new Coin(24));
        var tips = ComeBackAfter(TimeSpan.FromMinutes(10));
        Assert.False(tips.btn_guajiJintiao.activeSelf);
        tips.GuajiJintiao();
        Engine.Run(2);
        Assert.DoesNotContain(paid, p => p >= tips.dataDto._profit.Value);
        Assert.Equal(24, game.Coin.Value);

        // Six more coins make 30, so the coin option shows; claiming spends 25, leaves 5 and pays
        // three times the profit.
        game.Coin.Add(new Coin(6));
        tips = ComeBackAfter(TimeSpan.FromMinutes(10));
        Assert.True(tips.btn_guajiJintiao.activeSelf);
        tips.OpenJintiaoWindow();
        tips.GuajiJintiao();
        Engine.Run(2);
        Assert.Equal(5, game.Coin.Value);
        Assert.Contains(tips.dataDto._profit.Value * 3, paid);
    }
}
