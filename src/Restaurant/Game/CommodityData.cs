/*
 * Tracks one commodity's level, its price and a timed level-up. Upgrade stamps DateTime.Now as the
 * start, and the remaining time is start plus upgradeTime minus now. CheckFinish (run through
 * ISchedule), SpeedUpTime and ReduceUpgradeTime end the upgrade once that reaches zero: the level
 * rises, onUpgradeFinished fires, and the duration for the following level is loaded. Prices and
 * costs scale the config row's values by level. The Unity serialization hooks save the DateTime
 * and TimeSpan as ticks and look the config row up again after loading.
 */
using GameFramework;
using System;
using UnityEngine;

namespace Restaurant.Game
{
    [Serializable]
    public class CommodityData : ISchedule, ISerializationCallbackReceiver, IDisposable
    {
        /// <summary>
        /// Read only after deserializing, to look the config row up again; CommodityId reports
        /// config.Id instead.
        /// </summary>
        [SerializeField]
        private int commodityId;

        private DRCommodity config;
        public int CommodityId => (config == null) ? 0 : config.Id;
        public DRCommodity Config => config;
        public int level = 0;
        private static int MaxLevel = 5;
        /// <summary>
        /// GetLevelPrice multiplies the config price by level + 1, so level 0 sells at 1x and level
        /// 2 at 3x.
        /// </summary>
        public Money Price => GetLevelPrice(level);
        public event EventHandler onUpgradeFinished;
        public Money NextLevelPrice => GetLevelPrice(level + 1);

        internal Money GetLevelPrice(int lv)
        {
            return new Money(Config.Price * (lv + 1));
        }

        public float makeTime => Config.MakeTime;
        [SerializeField]
        bool isUpgrading;
        public bool Upgrading => isUpgrading;
        public DateTime upgradeStartTime;
        /// <summary>
        /// Duration of the upgrade to level + 1; set in both constructors and after each finished
        /// upgrade.
        /// </summary>
        private TimeSpan upgradeTime;
        public TimeSpan UpgradeTime => upgradeTime;
        public Money UpgradeCost => GetUpgradeCost(level + 1);

        /// <summary>
        /// Maps a target level to its duration: level 1 takes 35 s and level 3 takes 4 min 10 s,
        /// and any level outside 1–5 gets 10000 minutes.
        /// </summary>
        private static TimeSpan GetLevelUpgradeTime(int lv)
        {
            int minute = default;
            int sec = default;

            switch (lv)
            {
                case 1:
                    minute = 0;
                    sec = 35;
                    break;
                case 2:
                    minute = 1;
                    sec = 5;
                    break;
                case 3:
                    minute = 4;
                    sec = 10;
                    break;
                case 4:
                    minute = 8;
                    sec = 10;
                    break;
                case 5:
                    minute = 12;
                    sec = 10;
                    break;
                default:
                    minute = 10000;
                    break;
            }
            return new TimeSpan(0, minute, sec);
        }


        /// <summary>
        /// Unity does not serialize DateTime or TimeSpan, so these tick counts carry
        /// upgradeStartTime and upgradeTime through save and load.
        /// </summary>
        [SerializeField]
        long _serialUpgradeStartTime;

        [SerializeField]
        long _upgradeTimeTicks;

        public bool IsMax => level >= MaxLevel;
        public CommodityData() : base()
        {
            upgradeTime = GetLevelUpgradeTime(level + 1);
        }

        public CommodityData(DRCommodity dr)
        {
            config = dr;
            upgradeTime = GetLevelUpgradeTime(level + 1);
        }

        /// <summary>
        /// Returns TimeSpan.Zero when no upgrade runs or the deadline has passed, so callers never
        /// get a negative span.
        /// </summary>
        public TimeSpan GetUpgradeLeftTime()
        {
            if (isUpgrading)
            {
                var span = upgradeStartTime + upgradeTime - DateTime.Now;
                if (span.TotalSeconds > 0)
                {
                    return span;
                }
            }
            return TimeSpan.Zero;
        }

        /// <summary>
        /// Moving the start 30 minutes earlier cuts the remaining time by 30 minutes; if nothing is
        /// left, the upgrade finishes and the method returns true. With no upgrade running the left
        /// time is zero, so it also returns true while FinishUPgrade does nothing.
        /// </summary>
        public bool SpeedUpTime()
        {
            if (isUpgrading)
            {
                upgradeStartTime = upgradeStartTime.AddMinutes(-30);
            }
            var timeSpan = GetUpgradeLeftTime();
            if (timeSpan.TotalSeconds <= 0)
            {
                FinishUPgrade();
                return true;
            }
            return false;
        }

        public int FinishUpgradeCoin => isUpgrading ? CalcFinishUpgradeCoin(GetUpgradeLeftTime()) : 0;

        /// <summary>
        /// Rounds up. With 95 s left and an exchange rate of 10, 9.5 becomes 10 coins.
        /// </summary>
        private static int CalcFinishUpgradeCoin(TimeSpan timeSpan)
        {
            return Mathf.CeilToInt((float)timeSpan.TotalSeconds / Constant.GameConfig.CommodityUpgradeCoinTimeExchangeRate);
        }

        /// <summary>
        /// Cost grows sevenfold per level: UpgradeCost passes level + 1, so from level 0 it is the
        /// config cost times 1, and from level 2 times 49.
        /// </summary>
        public Money GetUpgradeCost(int lv) => config.UpgradeCost * Math.Pow(7, lv - 1);

        public bool Upgradeable => !isUpgrading && level < MaxLevel;

        /// <summary>
        /// After shortening the duration, checks at once whether the upgrade is already due.
        /// </summary>
        public void ReduceUpgradeTime()
        {
            upgradeTime -= Constant.GameConfig.CommodityUpgradeReduceTimeSpan;
            CheckFinish();
        }

        /// <summary>
        /// 升级
        /// </summary>
        /// <returns>是否开始升级</returns>
        public bool Upgrade()
        {
            // Same condition as Upgradeable. upgradeTime is not recomputed here, since it already
            // holds the duration for level + 1.
            if (!isUpgrading && level < MaxLevel)
            {
                upgradeStartTime = DateTime.Now;
                isUpgrading = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// The early return means repeated calls raise the level only once. Handlers of the event
        /// see the new level but the old upgradeTime, which is reloaded after they run.
        /// </summary>
        internal void FinishUPgrade()
        {
            if (!isUpgrading)
            {
                return;
            }
            isUpgrading = false;
            level++;
            onUpgradeFinished?.Invoke(this, null);
            upgradeTime = GetLevelUpgradeTime(level + 1);
        }

        void CheckFinish()
        {
            if (isUpgrading)
            {
                if (GetUpgradeLeftTime().TotalSeconds <= 0)
                {
                    FinishUPgrade();
                    return;
                }
            }
        }

        void ISchedule.CheckSchedule()
        {
            CheckFinish();
        }

        /// <summary>
        /// The schedule only needs to check this commodity while an upgrade is running.
        /// </summary>
        bool ISchedule.IsEnabled()
        {
            return isUpgrading;
        }

        public void SetCommodityConfig(DRCommodity dr)
        {
            config = dr;
        }

        void ISerializationCallbackReceiver.OnBeforeSerialize()
        {
            _serialUpgradeStartTime = upgradeStartTime.Ticks;
            _upgradeTimeTicks = upgradeTime.Ticks;
        }

        void ISerializationCallbackReceiver.OnAfterDeserialize()
        {
            // Zero ticks means nothing was saved, so the value set by the constructor is kept; the
            // same holds for upgradeTime below.
            if (_serialUpgradeStartTime > 0)
            {
                upgradeStartTime = new DateTime(_serialUpgradeStartTime);
            }
            if (commodityId > 0)
            {
                config = GameEntry.DataTable.GetDataTable<DRCommodity>().GetDataRow(commodityId);
            }
            if (_upgradeTimeTicks > 0)
            {
                upgradeTime = new TimeSpan(_upgradeTimeTicks);
            }
        }

        public void Dispose()
        {
            onUpgradeFinished = null;
        }
    }
}
