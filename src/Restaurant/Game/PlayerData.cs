/*
 * Holds the player's save data. Before serialization the islands dictionary is copied into
 * islandList and each DateTime into a tick count, because Unity serialization handles neither
 * Dictionary nor DateTime; after deserialization both are rebuilt from those fields.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace Restaurant.Game
{
    [System.Serializable]
    public class PlayerData : ISerializationCallbackReceiver
    {
        public Coin coin;

        public DateTime leaveTime;

        public DateTime FreeCoinFecthTime;
        public DateTime FreeTreasureBoxTime;

        public int guideStep = 0;

        [SerializeField]
        long _tickFreeCoinFecthTime = 0;
        [SerializeField]
        long _tickFreeTreasureBoxTime = 0;
        [SerializeField]
        long _tickLeaveTime = 0;

        [SerializeField]
        private long m_CreateAtTicks = DateTime.Now.Ticks;

        public DateTime CreateAt { get { return new DateTime(m_CreateAtTicks); } set { m_CreateAtTicks = value.Ticks; } }

        public Dictionary<int, IslandData> islands = new Dictionary<int, IslandData>();

        [SerializeField]
        List<IslandData> islandList = new List<IslandData>();
        public PlayerData(Dictionary<int, IslandData> islands = null)
        {
            if (islands != null) this.islands = islands;
        }

        /// <summary>
        /// One island under key 1 holding money, a mortgage manager and one shop under key 0, with
        /// a zero coin balance.
        /// </summary>
        public static PlayerData CreateSample()
        {
            return new PlayerData(
                new Dictionary<int, IslandData>
                {
                    {1,new IslandData(){
                        money=new Money(),
                        manager =new MortgageManagerData(1,1),
                        shops=new Dictionary<int, ShopData>{
                            {0,new ShopData(1){
                            }},
                        }
                    }}
                    }
                )
            {
                coin = new Coin(0)
            };
        }

        public void OnBeforeSerialize()
        {
            // Cleared first so repeated saves do not add islands twice.
            islandList.Clear();
            foreach (var kv in islands)
            {
                islandList.Add(kv.Value);
            }

            _tickFreeCoinFecthTime = FreeCoinFecthTime.Ticks;
            _tickFreeTreasureBoxTime = FreeTreasureBoxTime.Ticks;
            _tickLeaveTime = leaveTime.Ticks;
        }

        public void OnAfterDeserialize()
        {
            islands = new Dictionary<int, IslandData>();

            foreach (var i in islandList)
            {
                // Keys come from each island's islandId, not from the keys used before saving; two
                // islands with the same islandId make Dictionary.Add throw ArgumentException.
                islands.Add(i.islandId, i);
            }

            // A stored tick count of 0 means unset and leaves the field as it is.
            if (_tickFreeCoinFecthTime > 0)
                FreeCoinFecthTime = new DateTime(_tickFreeCoinFecthTime);

            if (_tickFreeTreasureBoxTime > 0)
                FreeTreasureBoxTime = new DateTime(_tickFreeTreasureBoxTime);

            if (_tickLeaveTime > 0)
                leaveTime = new DateTime(_tickLeaveTime);

            if (m_CreateAtTicks <= 0) m_CreateAtTicks = DateTime.Now.Ticks;
        }
    }

}
