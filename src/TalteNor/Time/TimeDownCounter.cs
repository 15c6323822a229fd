/*
 * Abstract countdown: reports whether the time is used up, how much remains, and restarts.
 */
using System;
using UnityEngine;

namespace TalteNor.Time
{
    /// <summary>
    /// 计数器
    /// 倒数指定时间
    /// </summary>
    public abstract class TimeDownCounter {
        public abstract bool Reach { get; }
        public abstract TimeSpan LeftTime { get; }
        public abstract void Reset();
    }
}
