/*
 * Wraps the framework's EntityComponent.ShowEntity with one extension per scene entity type,
 * pairing each entity class with a prefab path and an entity group. Some wrappers use a fixed
 * prefab path. Visitors, shops, food and store keepers take the path from their data object, so
 * those data must carry a valid asset path. Every wrapper goes through the generic ShowEntity<T>,
 * which picks the id and returns it so callers can later find or hide the shown entity.
 */
using GameFramework;
using UnityEngine;
using UnityGameFramework.Runtime;
using Restaurant.Game;
using Restaurant.UI;

public static class EntityExtension
{
    public static int ShowEmotion(this EntityComponent component, Restaurant.Game.EmotionData data)
    {
        return component.ShowEntity<Emotion>("Assets/GameMain/prefab/scene/emotion.prefab", "EmotionGroup", data);
    }

    public static int ShowUpgradeFlag(this EntityComponent entityComponent, ShopUpgradeFlagData data)
    {
        return entityComponent.ShowEntity<ShopUpgradeFlag>("Assets/GameMain/prefab/scene/arrow.prefab", "ShopGroup", data);
    }
    
    public static int ShowShopBox(this EntityComponent entityComponent, ShopBoxData data)
    {
        return entityComponent.ShowEntity<ShopBox>("Assets/GameMain/prefab/scene/present_box.prefab", "ShopGroup", data);
    }


    public static int ShowVisitor(this EntityComponent entityComponent, VisitorData data)
    {
        // The prefab comes from the visitor's own data, so different visitor kinds can share the
        // one VisitorGroup.
        return entityComponent.ShowEntity<Visitor>(data.Data.AssetPath, "VisitorGroup", data);
    }

    public static int ShowShopField(this EntityComponent entityComponent, ShopFieldData fieldData)
    {
        return entityComponent.ShowEntity<ShopField>("Assets/GameMain/prefab/scene/shopfield.prefab", "ShopGroup", fieldData);
    }

    public static int ShowShop(this EntityComponent entityComponent, ShopData shopData)
    {
        return entityComponent.ShowEntity<Shop>(shopData.Config.AssetPath, "ShopGroup", shopData);
    }
    
    public static int ShowFood(this EntityComponent entityComponent, FoodData data)
    {
        return entityComponent.ShowEntity<Food>(data.CommodityInfo.Config.AssetPath, "FoodGroup", data);
    }

    public static int ShowBillMoneyText(this EntityComponent entityComponent, BillMoneyTextData data)
    {
        return entityComponent.ShowEntity<BillMoneyText>("Assets/GameMain/prefab/scene/bill_money.prefab", "MoneyText", data);
    }

    public static int ShowStoreKeeper(this EntityComponent entityComponent, StoreKeeperData keeperData)
    {
        return entityComponent.ShowEntity<StoreKeeper>(keeperData.Charactor.AssetPath, "ShopGroup", keeperData);
    }

    public static int ShowMortgageManager(this EntityComponent entityComponent, MortgageManagerData entityData)
    {
        return entityComponent.ShowEntity<MortgageManager>("Assets/GameMain/prefab/scene/feiji.prefab", "ShopGroup", entityData);
    }
    /// <summary>
    /// Maps a shop type to its prefab path. The default label shares the CAKE branch, so any type
    /// not listed also yields the cake prefab.
    /// </summary>
    private static string GetShopAssetPath(ShopType shopType)
    {
        string path = "";
        switch (shopType)
        {
            case ShopType.CAKE:
            default:
                path = "Assets/GameMain/prefab/shop/cake.prefab";
                break;
            case ShopType.COFFEE:
                path = "Assets/GameMain/prefab/shop/coffee.prefab";
                break;
            case ShopType.DOUGHNT:
                path = "Assets/GameMain/prefab/shop/TTQdian.prefab";
                break;
            case ShopType.ICECREAM:
                path = "Assets/GameMain/prefab/shop/icecream.prefab";
                break;
        }

        return path;
    }

    /// <summary>
    /// Reads the id from Entity.nextEntityId and hands that same id to the framework with typeof(T)
    /// as the entity logic type, then returns it. The data object is passed through unchanged as
    /// the entity's user data.
    /// </summary>
    public static int ShowEntity<T>(this EntityComponent entityComponent, string entityAssetName, string entityGroupName, object data = null)
    {
        var entityId = Restaurant.Game.Entity.nextEntityId;
        entityComponent.ShowEntity(entityId, typeof(T), entityAssetName, entityGroupName, data);
        return entityId;
    }
}
