/*
 * A path-finding node reports whether it can be walked, given a context object that the caller
 * supplies.
 */
namespace SettlersEngine
{
    public interface IPathNode<TUserContext>
    {
        bool IsWalkable(TUserContext inContext);
    }
}
