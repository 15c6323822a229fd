/*
 * Counts counter unlocks. Each UnlockCounterEventArgs with a positive value adds that value to
 * progress, and the description fills the stage text with the stage target.
 */
using System;
using System.Collections.Generic;
using GameFramework;
using static Restaurant.Game.ShopGame;

namespace Restaurant
{
    public class AchievementUnlockCounter : Achievement
    {
        public AchievementUnlockCounter(List<DRAchievement> sts, AchievementState st=null) : base(sts, st)
        {
        }

        public override AchievementType Type { get; } = AchievementType.UnlockCounter;

        public override string Description
        {
            get
            {
                return GameFramework.Utility.Text.Format(currentStage.Desc, currentStage.Value);
            }
        }

        public override void DealEvent(object sender, EventArgs e)
        {
            if (!(e is UnlockCounterEventArgs))
            {
                return;
            }
            UnlockCounterEventArgs args = (UnlockCounterEventArgs)e;
            // Zero or negative values are ignored, so progress only grows; values of 1, 0 and 2
            // give 3.
            if (args.value > 0)
            {
                this.state.Value += args.value;
            }
        }
    }
}
