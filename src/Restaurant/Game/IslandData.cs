/*
 * Holds one island's economy: money, money spent, reputation, shops, a manager and magic store
 * keepers. Unity cannot serialize the shops dictionary, so the serialization hooks flatten it into
 * two parallel lists, rebuild it on load and then recompute the highest shop position.
 * CurrentMagicBean turns money spent beyond a fixed threshold into a count. Upgrade adds that
 * count to reputation and resets the island to a single shop at the next level.
 */
using GameFramework;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Restaurant.Game
{
    /// <summary>
    /// 岛屿和服务器对应的数据。
    /// </summary>
    [Serializable]
    public class IslandData : ISerializationCallbackReceiver
    {
        [SerializeField]
        internal Money MoneySpent = new Money();
        /// <summary>
        /// 商铺列表 <ShopIndex, ShopData(maxUnlockShopIndex)>
        /// </summary>
        public Dictionary<int, ShopData> shops = new Dictionary<int, ShopData>();
        [SerializeField]
        public Money money = new Money();
        public int level = 1;
        public int islandId = 1;

        [SerializeField]
        int reputation;

        public int Reputation { get => reputation; set => reputation = value; }
        /// <summary>
        /// Subtracts 1e9 from money spent, then pays each next bean's cost in turn and returns the
        /// count reached at the first cost it cannot cover. With 1e9 + 1000 spent, 800 is paid for
        /// the first bean and leaves 200, which is short of 920, so the result is 2. With 1e9 + 500
        /// the result is 1, and with 1e9 or less it is 0.
        /// </summary>
        public int CurrentMagicBean
        {
            get
            {
                var moneySpent = MoneySpent.Value - 1e9;
                int result = 1;
                while (moneySpent > 0)
                {
                    var nextlevelCost = CalcMagicBeanCost(result);
                    if (moneySpent >= nextlevelCost)
                    {
                        moneySpent -= nextlevelCost;
                    }
                    else
                    {
                        return result;
                    }
                    ++result;
                }
                return result > 1 ? result : 0;
            }
        }

        /// <summary>
        /// Each bean costs 15% more than the one before: 800, 920, about 1058.
        /// </summary>
        static double CalcMagicBeanCost(int cnt)
        {
            return 800 * Math.Pow(1.15f, cnt -1);
        }

        [SerializeField]
        long m_LeaveTimeTicks;
        /// <summary>
        /// Because an unrecorded time reads as Now, LeaveTime is about zero until a leave time is
        /// set.
        /// </summary>
        public DateTime LastLeaveTime
        {
            get
            {
                //m_LeaveTimeTicks等于0表示没有记录过LastLeaveTime。
                if (m_LeaveTimeTicks == 0)
                    return DateTime.Now;
                return new DateTime(m_LeaveTimeTicks);
            }
            set
            {
                m_LeaveTimeTicks = value.Ticks;
            }
        }
        public TimeSpan LeaveTime => DateTime.Now - LastLeaveTime;
        [SerializeField]
        public MortgageManagerData manager = new MortgageManagerData(1, 1);
        public List<MagicStoreKeeperData> magicStoreKeepers = new List<MagicStoreKeeperData>();
        public bool AddMagicStoreKeeper(MagicStoreKeeperData storeKeeperData)
        {
            magicStoreKeepers.Add(storeKeeperData);
            return true;
        }


        /// <summary>
        /// Sums Addition over unlocked keepers only, giving 0 when there are none.
        /// </summary>
        public float MagicStoreKeeperAddition
        {
            get
            {
                float result = 0;
                foreach (var storeKeeper in magicStoreKeepers)
                {
                    if (storeKeeper.Unlocked)
                    {
                        result += storeKeeper.Addition;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// 已经解锁过多少商铺
        /// </summary>
        public int MaxUnlockShopIndex
        {
            get
            {
                // -1 means not yet computed. It stays -1 while there are no shops, so each read
                // then rescans and logs.
                if (maxUnlockShopIndex == -1)
                {
                    UpdateMaxUnlockShopIndex();
                    Debug.LogError("maxUnlockShopIndex:" + maxUnlockShopIndex);
                }
                return maxUnlockShopIndex;
            }
        }
        /// <summary>
        /// 活动结束时间
        /// </summary>
        public DateTime PromotionEndTime = new DateTime(0);

        private int maxUnlockShopIndex = -1;
        /// <summary>
        /// Only ever raises the value, since Max starts from the current one; Upgrade resets it to
        /// -1 first so a smaller set of shops is measured afresh.
        /// </summary>
        private void UpdateMaxUnlockShopIndex()
        {
            foreach (var shopData in shops.Values)
            {
                maxUnlockShopIndex = Mathf.Max(shopData.PositionIndex, maxUnlockShopIndex);
            }
        }

        public IslandData()
        {
            // Field initializers run first, so shops is empty here and the value stays -1.
            UpdateMaxUnlockShopIndex();
        }



        public ShopData GetShopData(int index)
        {
            // An absent index yields the type's default value instead of throwing.
            shops.TryGetValue(index, out var data);
            return data;
        }

        public void AddShopData(int index, ShopData shopData)
        {
            // Dictionary.Add throws if the index is already present.
            shops.Add(index, shopData);
            UpdateMaxUnlockShopIndex();
        }


        [SerializeField]
        List<int> shopIndexs = new List<int>();
        [SerializeField]
        List<ShopData> shopsList = new List<ShopData>();

        /// <summary>
        /// 保存时才写入的本地缓存。
        /// </summary>
        [SerializeField]
        long m_PromotionEndTimeTicks = -1;
        public void OnBeforeSerialize()
        {
            shopIndexs.Clear();
            shopsList.Clear();

            foreach (var shop in shops.Values)
            {
                // Shops with a negative Index are left out of the save, and the key written is
                // shop.Index, not the dictionary key.
                if (shop.Index > -1)
                {
                    shopIndexs.Add(shop.Index);
                    shopsList.Add(shop);
                }
            }

            // Only a promotion that has not ended yet is written; otherwise the ticks keep their
            // previous value.
            if (PromotionEndTime >= DateTime.Now)
            {
                m_PromotionEndTimeTicks = PromotionEndTime.Ticks;
            }
        }

        public void OnAfterDeserialize()
        {
            shops = new Dictionary<int, ShopData>();
            // The lists are paired by position, so they must share an order, and shopsList must
            // have at least as many entries. A repeated index makes Add throw.
            for (int i = 0, length = shopIndexs.Count; i < length; ++i)
            {
                var index = shopIndexs[i];
                shops.Add(index, shopsList[i]);
            }
            // The initial -1 marks no saved end time and leaves PromotionEndTime at its default.
            if (m_PromotionEndTimeTicks > -1)
            {
                PromotionEndTime = new DateTime(m_PromotionEndTimeTicks);
            }
            UpdateMaxUnlockShopIndex();
        }

        public void Upgrade(int addBean = -1)
        {
            // Computed before MoneySpent is reset below, since the bean count comes from money
            // spent.
            if (addBean == -1)
            {
                addBean = CurrentMagicBean;
            }
            shops.Clear();
            //重置
            reputation += addBean;
            MoneySpent = new Money();
            money.Value = 0;
            maxUnlockShopIndex = -1;
            manager = new MortgageManagerData(1, 1);

            // Adding shop 0 recomputes the highest position from this single shop, because
            // maxUnlockShopIndex was just set to -1.
            AddShopData(0, new ShopData(1));
            level++;
        }

    }
}
