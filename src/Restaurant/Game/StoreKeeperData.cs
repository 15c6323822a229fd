/*
 * Carries the character row and the id of the shop entity that StoreKeeper.OnShow attaches the
 * keeper to. The parameterless constructor leaves both unset.
 */
using UnityEngine;
namespace Restaurant.Game
{
    /// <summary>
    /// 店员数据
    /// </summary>
    public class StoreKeeperData : EntityData
    {
        [SerializeField]
        protected int id;
        [SerializeField]
        protected int level;

        public DRCharactor Charactor { get; protected set; }
        public int Id => id;
        public int Level => level;
        public int ShopEntityId { get; protected set; }

        internal void SetCharactor(DRCharactor c)
        {
            Charactor = c;
        }

        public StoreKeeperData()
        {
        }
        public StoreKeeperData(DRCharactor c, int shopEntityId)
        {
            SetCharactor(c);
            ShopEntityId = shopEntityId;
        }

    }
}
