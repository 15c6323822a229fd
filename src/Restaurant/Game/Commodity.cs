/*
 * Wraps a CommodityData row as entity data and upgrades it through the owning game.
 */
using UnityEngine;

namespace Restaurant.Game
{
    public class Commodity : EntityData
    {
        public CommodityData data;

        public CommodityData Config => data ;

        public Commodity()
        {
            
        }

        public Commodity(CommodityData data)
        {
            this.data = data;
        }
        
        public bool Upgrade()
        {
            // Short-circuits: money is spent only if the row is upgradeable, and data.Upgrade runs
            // only after payment succeeds.
            return data.Upgradeable && game.UseMoney(data.UpgradeCost) && data.Upgrade();
        }
    }
}
