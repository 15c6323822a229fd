/*
 * Gives a float price addition for the data of a given commodity.
 */
namespace Restaurant.Game
{
    public interface ICommodityPriceAddition
    {
        float GetAddition(CommodityData commodityData);
    }
}
