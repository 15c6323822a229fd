/*
 * Exposes one read-only float addition value for bonus sources.
 */
namespace Restaurant.Game
{
    public interface IAddition
    {
        float Addition { get; }
    }
}
