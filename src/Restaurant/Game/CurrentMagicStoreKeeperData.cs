/*
 * Tracks magic store keepers and the bonuses they give. Each MagicStoreKeeperData pairs a
 * DRMagicStoreKeeper config row with a level and derives its upgrade cost, its general addition
 * and its favourite-commodity multiplier from that level. MagicStoreKeeperDataCollection keys
 * keepers by Id and sums the bonuses of unlocked keepers into TotalAddition and a per-commodity
 * table, which it serves through its addition interfaces. Those sums are worked out when a keeper
 * is added or when Update runs, so after Unlock or Upgrade, Update must be called before the new
 * level counts.
 */
using TalteNor.Math;

using Newtonsoft.Json;

using System.Collections.Generic;
using System.Linq;

using UnityEngine;

namespace Restaurant.Game
{
    [System.Serializable]
    public class MagicStoreKeeperData : StoreKeeperData, ILevelUpEvent, ISerializationCallbackReceiver
    {
        protected DRMagicStoreKeeper Config;

        public event System.EventHandler<int> OnLevelUp;

        public string Name { get { return Config.Name; } }
        public string NameColor { get { return Config.NameColor; } }
        public string FavColor { get { return Config.FavColor; } }
        public string FavName { get { return Config.FavName; } }

        public int FavoriteCommodityId { get { return Config.FavoriteCommodityId; } }

        private DRCommodity favoriteCommodity;

        public DRCommodity FavoriteCommodity
        {
            get
            {
                // With no config or a non-positive favourite id this returns null; otherwise the
                // data-table row is looked up once and kept in favoriteCommodity.
                if (Config == null || Config.FavoriteCommodityId <= 0) return null;
                if (favoriteCommodity == null)
                {
                    favoriteCommodity = GameEntry.DataTable.GetDataTable<DRCommodity>().GetDataRow(Config.FavoriteCommodityId);
                }
                return favoriteCommodity;
            }
        }


        /// <summary>
        /// Half the unlock cost, with integer division, times a Fibonacci entry: at Level 1 with
        /// UnlockCost 101 this is 50 * MathLib.Fibonacci[4].
        /// </summary>
        public int UpgradeCost => CalcUpgradeCost(Config.UnlockCost / 2, Level + 1);
        /// <summary>
        /// Uses the base-class level field, as the two properties below it do.
        /// </summary>
        public float CommodityAddition => CalcLevelCommodityAddition(Config, level);
        public float NextLevelAddition => CalcLevelAddition(Config, level + 1);
        public float Addition => CalcLevelAddition(Config, level);

        private static int CalcUpgradeCost(int baseCost, int lv)
        {
            return baseCost * MathLib.Fibonacci[lv + 2];
        }

        private static float CalcLevelCommodityAddition(DRMagicStoreKeeper Config, int lv)
        {
            // The result depends only on lv: lv 0 gives 1, lv 1 gives 3 and lv 2 gives 9.
            return Mathf.Pow(3f, lv);
        }
        private static float CalcLevelAddition(DRMagicStoreKeeper cfg, int lv)
        {
            // Passes the level, BaseAdd and LevelAdd from the config row to MathLib.fib2.
            return MathLib.fib2(lv, cfg.BaseAdd, cfg.LevelAdd);
        }

        /// <summary>
        /// 是否已解锁
        /// </summary>
        public bool Unlocked => Level > 0;

        /// <summary>
        /// The id is copied from the config row, so dr must not be null; the default lv of 0 leaves
        /// the keeper locked.
        /// </summary>
        public MagicStoreKeeperData(DRMagicStoreKeeper dr, int lv = 0)
        {
            Config = dr;
            id = Config.Id;
            level = lv;
        }

        /// <summary>
        /// Raises the level by one with no cost or lock check here, then raises OnLevelUp with 1,
        /// and always returns true.
        /// </summary>
        public bool Upgrade()
        {
            level++;
            OnLevelUp?.Invoke(this, 1);
            return true;
        }


        public bool Unlock()
        {
            // A keeper that is already unlocked returns false and raises no event.
            if (Unlocked) return false;
            level = 1;
            OnLevelUp?.Invoke(this, 1);
            return true;
        }

        void ISerializationCallbackReceiver.OnBeforeSerialize()
        {
        }

        /// <summary>
        /// Looks Config up again by the serialized id so the derived properties work after loading;
        /// an id of 0 or less leaves Config as it is.
        /// </summary>
        void ISerializationCallbackReceiver.OnAfterDeserialize()
        {
            if (id <= 0) return;
            Config = GameEntry.DataTable.GetDataTable<DRMagicStoreKeeper>().GetDataRow(id);
        }

        /// <summary>
        /// Lets callers write if (!keeper) as a null test, as Add does.
        /// </summary>
        public static implicit operator bool(MagicStoreKeeperData data)
        {
            return data != null;
        }

    }

    public class MagicStoreKeeperDataCollection : IAddition, ICommodityPriceAddition, IMortgageManagerAddition
    {
        public float TotalAddition { get; private set; }

        public float Addition => TotalAddition;

        /// <summary>
        /// Keyed by keeper Id; one entry per Id.
        /// </summary>
        private readonly Dictionary<int, MagicStoreKeeperData> magicStoreKeepers = new Dictionary<int, MagicStoreKeeperData>();
        /// <summary>
        /// Maps a favourite commodity id to the sum of the multipliers of the unlocked keepers that
        /// favour it.
        /// </summary>
        private readonly Dictionary<int, float> m_CommodityPriceAddition = new Dictionary<int, float>();

        public MagicStoreKeeperDataCollection(List<MagicStoreKeeperData> list = null)
        {
            if (list != null)
            {
                UpdateStoreKeepers(list);
            }
        }

        public List<MagicStoreKeeperData> GetList()
        {
            return magicStoreKeepers.Values.ToList();
        }

        /// <summary>
        /// Returns false for null or for an Id already present, keeping the first keeper. Only a
        /// keeper that is already unlocked adds to the totals.
        /// </summary>
        public bool Add(MagicStoreKeeperData keeper)
        {
            if (!keeper) return false;

            if (magicStoreKeepers.ContainsKey(keeper.Id))
            {
                return false;
            }

            magicStoreKeepers.Add(keeper.Id, keeper);

            if (keeper.Unlocked)
            {
                AddKeeperAddition(keeper);
            }
            return true;
        }

        private void AddKeeperAddition(MagicStoreKeeperData kp)
        {
            TotalAddition += kp.Addition;
            // Two unlocked keepers at levels 1 and 2 with the same favourite commodity store 3 + 9
            // = 12 for it.
            if (kp.CommodityAddition > 0)
            {
                if (m_CommodityPriceAddition.ContainsKey(kp.FavoriteCommodityId))
                {
                    m_CommodityPriceAddition[kp.FavoriteCommodityId] += kp.CommodityAddition;
                }
                else
                {
                    m_CommodityPriceAddition.Add(kp.FavoriteCommodityId, kp.CommodityAddition);
                }
            }
        }

        /// <summary>
        /// Rebuilds both totals from scratch, so calling it twice does not double count.
        /// </summary>
        public void Update()
        {
            TotalAddition = 0;
            m_CommodityPriceAddition.Clear();

            GetList().ForEach(kp =>
            {
                if (!kp.Unlocked) return;

                AddKeeperAddition(kp);
            });
        }

        internal void UpdateStoreKeepers(List<MagicStoreKeeperData> list)
        {
            // Clears the keepers and both totals before re-adding them, so the list fully replaces
            // the old contents; a repeated Id in the list keeps its first entry.
            magicStoreKeepers.Clear();
            m_CommodityPriceAddition.Clear();
            TotalAddition = 0;
            list.ForEach(it =>
            {
                Add(it);
            });
        }

        public MagicStoreKeeperData GetById(int id)
        {
            if (magicStoreKeepers.TryGetValue(id, out var keeper))
            {
                return keeper;
            }
            return null;
        }

        public float GetAddition(CommodityData commodityData)
        {
            float a = 0;
            // A commodity that no unlocked keeper favours gets 0.
            if (!m_CommodityPriceAddition.TryGetValue(commodityData.CommodityId, out a))
            {
                return 0;
            }
            // The stored value is a multiplier, so 1 is taken off to give the extra part: one
            // level-1 keeper stores 3 and returns 2.
            return a - 1;
        }

        public float GetCapacityAddition()
        {
            return TotalAddition;
        }

        public float GetMoveSpeedAddition()
        {
            return 0;
        }
    }

}
