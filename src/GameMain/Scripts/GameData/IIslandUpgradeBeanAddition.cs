/*
 * Supplies a float upgrade-bean addition for the island with the given id.
 */
namespace GameMain.Scripts.GameData
{
    public interface IIslandUpgradeBeanAddition
    {
        float GetIslandUpgradeBeanAddition(int islandId);
    }
}
