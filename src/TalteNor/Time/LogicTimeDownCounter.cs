/*
 * Counts down from time the caller feeds into UpdateTime rather than from a clock; Reach turns
 * true once the summed time meets the interval, and Reset starts over.
 */
using System;
using UnityEngine;

namespace TalteNor.Time
{
    /// <summary>
    /// 计数器
    /// 倒数指定时间
    /// 逻辑：调用update统计逻辑时间
    /// </summary>
    public class LogicTimeDownCounter: TimeDownCounter {

        protected float TimeInterval = 1;
        protected float TimePassed;

        public override bool Reach { 
            get { return TimePassed >= TimeInterval; }
        }

        public override System.TimeSpan LeftTime
        {
            get {
                // Example: interval 3 with 1.2 passed gives 1.8 s in ticks; at or past the
                // interval a zero span comes back, never a negative one.
                var v = (TimeInterval - TimePassed);
                if (v > 0)
                    return new TimeSpan((long)(v * TimeSpan.TicksPerSecond));

                return new TimeSpan();
            }
        }

        public LogicTimeDownCounter(float interval = 1) {
            TimeInterval = interval;
        }

        public void UpdateTime(float elapseSeconds) {
            TimePassed += elapseSeconds;
        }

        public override void Reset() {
            TimePassed = 0;
        }
    }
}
