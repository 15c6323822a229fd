/*
 * Gives a float profit addition for the island with a given id.
 */
namespace Restaurant.Game
{
    public interface IIslandProfitAddition
    {
        float GetProfitAddition(int islandId);
    }
}
