/*
 * The saved progress of one achievement: the stage it is on, whether the last stage's reward was
 * taken, and the value reached so far, which counts on across the stages.
 */
using System;

namespace Restaurant
{
    [Serializable]
    public class AchievementState
    {
        public int currentIndex;
        public bool fetched;
        public double Value;

        public virtual string FormatValue(double val)
        {
            return val.ToString();
        }
    }
}
