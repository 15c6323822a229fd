/*
 * Supplies one float discount for shop upgrades and takes no arguments.
 */
namespace Restaurant.Game
{
    public interface IShopUpgradeDiscount
    {
        float GetShopUpgradeDiscount();
    }
}
