/*
 * Tracks an achievement that adds up money amounts reported by money-changed events. Only positive
 * amounts count toward progress. Stage targets and progress are shown in the abbreviated money
 * format. A separate state subclass uses the same formatting and can be built from any saved base
 * state.
 */
using System;
using System.Collections.Generic;
using GameFramework;
using Restaurant;
using static Restaurant.Game.ShopGame;
using UnityGameFramework.Runtime;

namespace Restaurant
{
    [Serializable]
    public class AchievementCollectMoneyState : AchievementState
    {
        public override string FormatValue(double val)
        {
            return Money.FormatString(val);
        }

        public AchievementCollectMoneyState()
        {
            
        }

        /// <summary>
        /// Copies the stage index, fetched flag and progress value from a loaded base state; a null
        /// source leaves the defaults in place.
        /// </summary>
        public AchievementCollectMoneyState(AchievementState s)
        {
            if (s != null)
            {
                currentIndex = s.currentIndex;
                fetched = s.fetched;
                this.Value = s.Value;
            }
        }
    }

    public class AchievementCollectMoney : Achievement
    {
        public AchievementCollectMoney(List<DRAchievement> sts, AchievementState st=null) : base(sts, st)
        {
        }

        public override AchievementType Type { get; } = AchievementType.CollectMoney;

        public override string Description
        {
            get
            {
                return GameFramework.Utility.Text.Format(currentStage.Desc, Money.FormatString(currentStage.Value));
            }
        }

        protected override string FormatValue(double val)
        {
            return Money.FormatString(val);
        }

        public override void DealEvent(object sender, EventArgs e)
        {
            if (!(e is MoneyChangedEventArgs))
            {
                return;
            }
            MoneyChangedEventArgs args = (MoneyChangedEventArgs) e;
            // Only positive amounts are added, so a zero or negative amount never lowers progress;
            // amounts of 100, -40 and 50 give 150.
            if (args.money > Money.Zero)
            {
                this.state.Value += args.money.Value;
            }
        }
    }
}
