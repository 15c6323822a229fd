/*
 * Counts counter upgrades. Each UpgradeCounterEventArgs with a positive value adds that value to
 * progress, and the description fills the stage text with the unformatted stage target.
 */
using System;
using System.Collections.Generic;
using GameFramework;
using static Restaurant.Game.ShopGame;

namespace Restaurant
{
    public class AchievementUpgradeCounter : Achievement
    {
        public AchievementUpgradeCounter(List<DRAchievement> sts, AchievementState st=null) : base(sts, st)
        {
        }

        public override AchievementType Type { get; } = AchievementType.UpgradeCounter;

        public override string Description
        {
            get
            {
                return GameFramework.Utility.Text.Format(currentStage.Desc, currentStage.Value);
            }
        }

        public override void DealEvent(object sender, EventArgs e)
        {
            if (!(e is UpgradeCounterEventArgs))
            {
                return;
            }
            UpgradeCounterEventArgs args = (UpgradeCounterEventArgs)e;
            // Only positive values count, so progress never falls; events of 4, -2 and 1 give 5.
            if (args.value > 0)
            {
                this.state.Value += args.value;
            }
        }
    }
}
