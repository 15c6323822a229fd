/*
 * Show data for a Food entity: the commodity it represents and the visitor that owns it, which is
 * set separately after construction.
 */
namespace Restaurant.Game
{
    public class FoodData : EntityData
    {
        public CommodityData CommodityInfo { get;private set; }
        
        public Visitor Owner { get;private set; }

        public FoodData(CommodityData commodity)
        {
            CommodityInfo = commodity;
        }

        internal void SetOwner(Visitor visitor)
        {
            Owner = visitor;
        }
    }
}
