/*
 * Exposes an integer Weight for use in weighted random selection.
 */
namespace Restaurant.Util
{
    public interface IWeightRandomElement
    {
        int Weight { get; }
    }
}
