/*
 * Declares the contract that every achievement meets: it exposes its display text, progress, state
 * and coin bonus, and it moves forward through NextAchi and UpdateState. DealEvent has the
 * EventHandler shape, so it can be subscribed directly to any .NET event. A reward-video hook and
 * the achievement kinds sit beside it.
 */
using UnityEngine;
using System;

namespace Restaurant
{
    public interface IAchievement
    {
        string Id { get; }
        string CurrentStateDesc { get; }
        string CurrentMaxValue { get; }
        AchievementType Type { get; }
        AchievementState State { get;}
        bool Reached { get; }
        Coin CoinBonus { get; }
        bool Fetched { get; }
        float Progress { get; }
        string Title { get; }
        string Description { get; }
        string SpriteId { get; }
        int CurrentLevel { get; }
        int AchiLevel { get; }
        void NextAchi();
        void DealEvent(object sender, EventArgs e);
        void UpdateState(AchievementState st);
    }

    public interface IAdvertisementHelper
    {
        void PlayRewardVideo();
    }

    /// <summary>
    /// The kinds start at 1, so default(AchievementType), which is 0, matches no named kind.
    /// </summary>
    public enum AchievementType
    {
        CollectMoney = 1,
        UpgradeCounter = 2,
        UnlockCounter = 3,
        UnlockDirector = 4,
        UpgradeManager = 5,
        Prestige = 6,
    }
}
