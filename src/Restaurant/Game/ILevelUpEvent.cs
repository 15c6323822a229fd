/*
 * Exposes OnLevelUp, whose handlers receive the sender and an int value.
 */
using System;

namespace Restaurant.Game
{
    public interface ILevelUpEvent
    {
        /// <summary>
        /// 升级事件。
        /// </summary>
        event EventHandler<int> OnLevelUp;
    }
}
