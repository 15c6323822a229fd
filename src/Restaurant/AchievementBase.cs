/*
 * The base of the achievement kinds: a group of stages (data-table rows of one island and group,
 * in table order) and the saved state. Each stage's Value is the target for the state's Value; the
 * stage's reward is taken with NextAchi, which moves to the next stage or marks the last one fetched.
 */
using System;
using System.Collections.Generic;

namespace Restaurant
{
    public abstract class Achievement : IAchievement
    {
        private readonly List<DRAchievement> stages;
        protected AchievementState state;

        protected Achievement(List<DRAchievement> stages, AchievementState state = null)
        {
            this.stages = stages;
            this.state = state ?? new AchievementState();
        }

        protected DRAchievement currentStage => stages[state.currentIndex];

        public string Id => stages[0].IslandId + "_" + stages[0].GroupId;
        public abstract AchievementType Type { get; }
        public AchievementState State => state;
        public bool Reached => state.Value >= currentStage.Value;
        public bool Fetched => state.fetched;
        public float Progress => (float)Math.Min(1, state.Value / currentStage.Value);
        public string CurrentStateDesc => FormatValue(Math.Min(state.Value, currentStage.Value)) + "/" + CurrentMaxValue;
        public string CurrentMaxValue => FormatValue(currentStage.Value);
        public Coin CoinBonus => new Coin(currentStage.CoinBonus);
        public string Title => currentStage.Title;
        public string SpriteId => currentStage.SpriteId;
        public int CurrentLevel => state.currentIndex;
        public int AchiLevel => stages.Count;

        public virtual string Description => GameFramework.Utility.Text.Format(currentStage.Desc, FormatValue(currentStage.Value));

        protected virtual string FormatValue(double val)
        {
            return state.FormatValue(val);
        }

        public abstract void DealEvent(object sender, EventArgs e);

        public void UpdateState(AchievementState st)
        {
            if (st != null)
            {
                state = st;
            }
        }

        public void NextAchi()
        {
            if (state.currentIndex < stages.Count - 1)
            {
                state.currentIndex++;
            }
            else
            {
                state.fetched = true;
            }
        }
    }
}
