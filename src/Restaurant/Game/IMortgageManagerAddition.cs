/*
 * Supplies float additions for mortgage manager capacity and move speed.
 */
namespace Restaurant.Game
{
    public interface IMortgageManagerAddition
    {
        float GetCapacityAddition();
        float GetMoveSpeedAddition();
    }
}
