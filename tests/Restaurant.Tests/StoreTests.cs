using Restaurant;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>Jobs 15 and 16: paid packs go to the store; only ProcessPurchase grants them.</summary>
public class StoreTests
{
    [Fact]
    public void AnUnpaidRookiePackGrantsNothingAndClosesTheShadow()
    {
        GameBoot.NewGame();
        int coins = GameEntry.playerData.coin.Value;
        UI_Main.inst.OpenGift();
        Engine.Step();

        UI_RookieGift.inst.BuyRookieGift();
        Engine.Step();
        Assert.True(UI_Shadow.inst != null);
        Engine.Run(2f);

        Assert.True(UI_Shadow.inst == null);
        Assert.False(UI_RookieGift.inst.window.activeSelf);
        Assert.Equal(coins, GameEntry.playerData.coin.Value);
        Assert.False(GameEntry.Setting.GetBool("RookieGiftFree"));
    }

    [Fact]
    public void APaidCoinPackGrantsItsCoins()
    {
        GameBoot.NewGame();
        StandardPurchasingModule.AnswerPaid = true;
        int coins = GameEntry.playerData.coin.Value;
        UI_Main.inst.OpenShop();
        Engine.Step();

        UI_Shop.inst.BuyJintiao(9);
        Engine.Run(2f);
        Assert.True(UI_Shop.inst.success.activeSelf);
        UI_Shop.inst.GetJintiao();
        Engine.Run(2f);

        Assert.Equal(coins + GameEntry.Purchaser.GetPurchaser(9).coin, GameEntry.playerData.coin.Value);
    }
}
