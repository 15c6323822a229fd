/*
 * Describes where each shop sits on the map and ties it to its DRShop table row. ShopConfig is the
 * raw placement record. ShopDataBase copies its index and transform and looks up the row by
 * shopId; across Unity serialization it keeps only the row's id and reloads the row after
 * deserializing. ShopFieldData adds the coin cost of unlocking a shop.
 */
using System;
using System.Text;
using Newtonsoft.Json.Serialization;

namespace Restaurant.Game
{
    [Serializable]
    public class ShopConfig
    {
        public int shopIndex;

        public UnityEngine.Vector3 position;
        public UnityEngine.Quaternion rotation;
        public UnityEngine.Vector3 size;

        public int shopId;
        
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine("[ShopData]");
            sb.AppendLine($"shopIndex:{shopIndex}");
            return sb.ToString();
        }
    }

    [Serializable]
    public abstract class ShopDataBase:EntityData,UnityEngine.ISerializationCallbackReceiver
    {
        protected DRShop config;

        public DRShop Config => config ;
        public int PositionIndex => index;
        public int ID => config.Id;
        public string Name => config.Name;
        public int Index => index;
        public Money UnlockCost => Config.BaseCost;
        [NonSerialized]
        public UnityEngine.Vector3 InitPosition;
        [NonSerialized]
        public UnityEngine.Quaternion InitRotation;
        [NonSerialized]
        public UnityEngine.Vector3 InitSize;
        [UnityEngine.SerializeField]
        protected int index = -1;
        
        [UnityEngine.SerializeField]
        private int _shopConfigId;
       
        
        
        public ShopDataBase()
        {
            
        }

        public ShopDataBase(ShopConfig cfg)
        {
            // Applies the placement and loads the table row.
            UpdateFromMapConfig(cfg);
        }
        
        
        public void UpdateConfig(DRShop dr)
        {
            config = dr;
            // Subclasses react to a new row through OnConfigUpdated.
            OnConfigUpdated();
        }

        protected virtual void OnConfigUpdated()
        {
        }


        public void UpdateFromMapConfig(ShopConfig cfg)
        {
            index = cfg.shopIndex;
            InitPosition = cfg.position;
            InitRotation = cfg.rotation;
            InitSize = cfg.size;

            var config = GameEntry.DataTable.GetDataTable<DRShop>().GetDataRow(cfg.shopId);
            UpdateConfig(config);
        }

        protected virtual void OnBeforeSerialize()
        {
            
        }

        protected virtual void OnAfterDeserialize()
        {
            
        }

        void UnityEngine.ISerializationCallbackReceiver.OnBeforeSerialize()
        {
            // Persists the row as its id. The virtual hooks run after this base work, so
            // subclasses see it already done.
            if(config !=null) this._shopConfigId = config.Id;
            
            OnBeforeSerialize();
        }

        void UnityEngine.ISerializationCallbackReceiver.OnAfterDeserialize()
        {
            // An id of 0 or less leaves config unset. The Init fields are not serialized, so the
            // placement must come again from UpdateFromMapConfig.
            if(_shopConfigId >0)
                config = GameEntry.DataTable.GetDataTable<DRShop>().GetDataRow(_shopConfigId);
            
            OnAfterDeserialize();
        }
    }

    public class ShopFieldData : ShopDataBase
    {
        
        /// <summary>
        /// The unlock cost is divided by ProfitSpeed times 1800 and rounded up, but never goes
        /// below UnlockShopCoinMin. If the division gives 2.5, the price is 3 coins unless the
        /// minimum is higher.
        /// </summary>
        public Coin UnlockCoinCost => new (UnityEngine.Mathf.Max(
            UnityEngine.Mathf.CeilToInt(UnlockCost/(game.ProfitSpeed*3600*0.5f)), Constant.GameConfig.UnlockShopCoinMin));

        public ShopFieldData(ShopConfig cfg) : base(cfg)
        {
        }
    }
}
