/*
 * Starts a game and, once a visitor exists, reads one value from each data table through the code
 * that uses it: a shop's make time and price, the keeper and visitor assets, ship capacity, magic
 * keepers, card titles, achievement text with its placeholder filled, and store product ids.
 */
using System.Linq;
using Restaurant;
using Restaurant.Game;
using Xunit;

/// <summary>Issue 5: each data table is read through the code that uses it.</summary>
public class DataTableTests
{
    [Fact]
    public void TheGameReadsARowOfEachTable()
    {
        var game = GameBoot.NewGame();
        GameBoot.RunUntil(() => game.Visitors.Count > 0);

        var shop = game.GetShopByIndex(0);
        Assert.True(shop.MakeTime > 0 && shop.CommodityPrice.Value > 0);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<StoreKeeper>());
        Assert.StartsWith("Assets/GameMain/prefab/charactor/", game.Visitors.Values.First().Data.Data.AssetPath);

        Assert.True(game.Manager.Capacity.Value > 0); // the ship's row 1; row 0 gave it none
        var magic = GameEntry.MagicStoreKeeper.GetIslandMagicStoreKeeper(1)[0];
        Assert.True(magic.FavoriteCommodity != null && magic.UpgradeCost > 0);
        Assert.NotEmpty(GameEntry.Card.GetCard(1).Title);
        Assert.DoesNotContain("{0}", GameEntry.Achievement.GetAchievementList(1)[0].Description);
        Assert.NotEmpty(GameEntry.Purchaser.GetPurchaser(1).appleProductId);
    }
}
