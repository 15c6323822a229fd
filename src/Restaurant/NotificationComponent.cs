/*
 * The game's notification service; GameEntry only looks it up.
 */
using UnityGameFramework.Runtime;

namespace Restaurant
{
    public class NotificationComponent : GameFrameworkComponent
    {
    }
}
