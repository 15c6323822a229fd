/*
 * Framework event fired once, when the shop game first starts playing.
 */
using GameFramework.Event;

public class GameEventStart : GameEventArgs
{
    public static readonly int EventId = typeof(GameEventStart).GetHashCode();
    public override int Id => EventId;

    public override void Clear()
    {
    }
}
