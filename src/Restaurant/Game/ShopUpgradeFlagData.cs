/*
 * Show data for a shop upgrade flag, holding the framework entity of the shop it belongs to.
 */
using UnityGameFramework.Runtime;

namespace Restaurant.Game
{
    public class ShopUpgradeFlagData:EntityData
    {
        public readonly UnityGameFramework.Runtime.Entity ShopEntity;


        public ShopUpgradeFlagData(UnityGameFramework.Runtime.Entity shopEntity)
        {
            ShopEntity = shopEntity;
        }
    }
}
