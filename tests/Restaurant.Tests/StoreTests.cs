/*
 * Sets the purchasing module to answer paid and buys pack 9 from the store. It waits for the
 * success view, claims the pack, then checks that the coin balance rose by the pack's coin count
 * from GameEntry.Purchaser.
 */
using Restaurant;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>Jobs 15 and 16: a pack the store answers paid is granted through ProcessPurchase.</summary>
public class StoreTests
{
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
