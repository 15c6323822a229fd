/*
 * Shop rewards that unlock on a timer: IntervalCounter reports whether a fixed span has passed
 * since a last action time, and ShopComponent keeps three such counters seeded from saved player
 * times. Load must run before any fetch, since it creates the counters. A successful fetch resets
 * its counter to now and writes that time back to player data, so the wait carries over between
 * sessions.
 */
using TalteNor.Time;
using System;
using UnityGameFramework.Runtime;

namespace Restaurant
{
    public class IntervalCounter : TimeDownCounter
    {
        internal DateTime lastActionTime;
        /// <summary>
        /// Time left until the next action: with a 4 hour interval, a last action at 10:00 and now
        /// 13:00, this is 1 hour, and it turns negative once the span has passed.
        /// </summary>
        public TimeSpan NextTime => lastActionTime.Add(timeInterval) - DateTime.Now;
        public bool ReachTime => NextTime.TotalSeconds <= 0;
        public override bool Reach => ReachTime;

        public override TimeSpan LeftTime => NextTime;
        internal TimeSpan timeInterval = DefaultTimeInterval;
        static TimeSpan DefaultTimeInterval = new TimeSpan(4, 0, 0);
        /// <summary>
        /// With the default last time of DateTime.MinValue, NextTime is far negative, so a new
        /// counter is reached at once.
        /// </summary>
        public IntervalCounter(TimeSpan intervalTime, DateTime lastTime = default)
        {
            timeInterval = intervalTime;
            lastActionTime = lastTime;
        }

        public void SetInterval(TimeSpan ts) => timeInterval = ts;

        public override void Reset()
        {
            lastActionTime = DateTime.Now;
        }
    }
    public class IntervalCounter<T> : IntervalCounter where T : class
    {
        public readonly T reward;
        public IntervalCounter(TimeSpan intervalTime, T reward, DateTime lastTime = default)
            : base(intervalTime, lastTime)
        {
            this.reward = reward;
        }
    }
    public class ShopComponent : GameFrameworkComponent
    {
        private IntervalCounter<Coin> freeCoin;
        public IntervalCounter<Coin> FreeCoin => freeCoin;
        public IntervalCounter FreeTreasureBox { get; private set; }
        //新手卡特权计数器
        public IntervalCounter NewUserDiscountTimeCounter { get; private set; }
        public void Load()
        {
            freeCoin = new IntervalCounter<Coin>(new TimeSpan(4, 0, 0), new Coin(5), GameEntry.playerData.FreeCoinFecthTime);
            FreeTreasureBox = new IntervalCounter(new TimeSpan(12, 0, 0), GameEntry.playerData.FreeTreasureBoxTime);

            // Counted from account creation rather than from a fetch, so it is reached 24 hours
            // after the player was created.
            NewUserDiscountTimeCounter = new IntervalCounter(new TimeSpan(24, 0, 0), GameEntry.playerData.CreateAt);
        }

        public void ResetTimeCounter() => NewUserDiscountTimeCounter.Reset();
        public Coin FetchFreeCoin(int multiple = 1)
        {
            if (!freeCoin.ReachTime)
            {
                return Coin.Zero;
            }
            freeCoin.Reset();
            GameEntry.playerData.FreeCoinFecthTime = freeCoin.lastActionTime;
            // The reward is scaled by multiple, so the 5 coin reward with multiple 2 gives 10.
            return new Coin(freeCoin.reward.Value * multiple);
        }
        public void FetchTreasureBox(CardData[] cardDatas)
        {
            if (!FreeTreasureBox.ReachTime)
            {
                return;
            }
            foreach (var data in cardDatas)
            {
                UnityGameFramework.Runtime.GameEntry.GetComponent<CardComponent>().AddCard(data.CardId, 1);
            }
            FreeTreasureBox.Reset();
            GameEntry.playerData.FreeTreasureBoxTime = FreeTreasureBox.lastActionTime;
        }


    }
}
