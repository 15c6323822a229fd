using System;
using System.Linq;
using Restaurant;
using Restaurant.Game;
using Restaurant.Sound;
using UnityEngine;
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
        Assert.Equal(20, shop.ShopData.UnlockCost.Value);
        Assert.Equal(2f, shop.MakeTime);
        Assert.Equal(4, shop.CommodityPrice.Value);
        var keeper = UnityEngine.Object.FindObjectOfType<StoreKeeper>();
        Assert.Equal("role1", keeper.name);
        Assert.Equal(new Vector3(0, 0, 0.5f), keeper.CachedTransform.localPosition);
        Assert.StartsWith("Assets/GameMain/prefab/charactor/", game.Visitors.Values.First().Data.Data.AssetPath);

        Assert.Equal(50, game.Manager.Capacity.Value);
        Assert.Equal(25 * Math.Pow(1.15, 2), game.Manager.Data.UpgradeCost.Value, 3);
        var magic = GameEntry.MagicStoreKeeper.GetIslandMagicStoreKeeper(1)[0];
        Assert.Equal("冰淇淋", magic.FavoriteCommodity.Name);
        Assert.Equal(4, magic.UpgradeCost);
        Assert.Equal("冰淇淋秘方", GameEntry.Card.GetCard(1).Title);
        Assert.Equal("累计赚取1K现金", GameEntry.Achievement.GetAchievementList(1)[0].Description);
        Assert.Equal("restaurant.rookie", GameEntry.Purchaser.GetPurchaser(1).appleProductId);
    }

    [Fact]
    public void ASoundIsPlayedFromItsAudioRowAndAnUnknownIdPlaysNothing()
    {
        GameBoot.NewGame();
        var log = GameBoot.Log(() =>
        {
            Assert.NotNull(GameEntry.Sound.PlaySound((int)SoundExtension.Type.money));
            Assert.Null(GameEntry.Sound.PlaySound(99));
        });

        Assert.Contains("[Sound] Sound plays Assets/GameMain/Audio/money.mp3", log);
    }
}
