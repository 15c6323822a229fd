/*
 * Tracks a prestige achievement whose progress is the highest prestige value reported so far, not
 * a running total. The description shows the stage target as a raw number, while FormatValue
 * formats progress values as money.
 */
using System;
using System.Collections.Generic;
using GameFramework;
using static Restaurant.Game.ShopGame;

namespace Restaurant
{
    public class AchievementPrestige : Achievement
    {
        public AchievementPrestige(List<DRAchievement> sts, AchievementState st=null) : base(sts, st)
        {
        }

        public override AchievementType Type { get; } = AchievementType.Prestige;

        public override string Description
        {
            get
            {
                return GameFramework.Utility.Text.Format(currentStage.Desc, currentStage.Value);
            }
        }

        protected override string FormatValue(double val)
        {
            return Money.FormatString(val);
        }

        public override void DealEvent(object sender, EventArgs e)
        {
            if (!(e is PrestigeEventArgs))
            {
                return;
            }
            PrestigeEventArgs args = (PrestigeEventArgs)e;
            // Keeps the maximum: with progress 5, an event carrying 3 leaves 5 and one carrying 8
            // sets 8.
            this.state.Value = Math.Max(this.state.Value, args.value);
        }
    }
}
