/*
 * Lets an object carry an integer Index that other code can read and set.
 */
namespace SettlersEngine
{
    public interface IIndexedObject
    {
        int Index { get; set; }
    }
}
