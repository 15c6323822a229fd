/*
 * Keeps magic shopkeeper data per island and decides whether an upgrade is available. Load builds
 * island 1's collection from saved player data, adds a keeper for each data table row whose id is
 * missing, and stores it under that id; the lookups return null for an island never loaded.
 * MagicCanUpgrade reads the game's island data against that collection.
 */
using GameFramework;
using GameFramework.DataTable;
using GameFramework.Event;
using GameFramework.Resource;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityGameFramework.Runtime;
using Restaurant;
using Restaurant.Game;

namespace Restaurant.Game
{
    public class MagicStoreKeeperCompoment : GameFrameworkComponent
    {
        void Start()
        {
        }

        Dictionary<int, MagicStoreKeeperDataCollection> m_IslandMagicStoreKeepers = new Dictionary<int, MagicStoreKeeperDataCollection>();

        public MagicStoreKeeperDataCollection GetIslandMagicStoreKeeperCollection(int islandId)
        {
            MagicStoreKeeperDataCollection collection = null;
            if (m_IslandMagicStoreKeepers.TryGetValue(islandId, out collection))
            {
                return collection;
            }
            return null;
        }

        public List<MagicStoreKeeperData> GetIslandMagicStoreKeeper(int islandId)
        {
            return GetIslandMagicStoreKeeperCollection(islandId)?.GetList();
        }

        /// <summary>
        /// Needs the collection for game.IslandId loaded, since list.Count is read without a null
        /// check. True at 100 or more magic beans regardless of keepers.
        /// </summary>
        public bool MagicCanUpgrade(ShopGame game)
        {
            if (game.islandData.CurrentMagicBean >= 100) return true;

            var unlockedMax = 0;

            var list = GetIslandMagicStoreKeeperCollection(game.IslandId)?.GetList();
            // Walks keepers in list order; unlockedMax ends one past the last unlocked keeper's
            // index, and any unlocked keeper whose cost the reputation strictly exceeds returns
            // true at once.
            for (var i=0; i < list.Count; ++i)
            {
                if (list[i].Unlocked) {
                    unlockedMax = i+1;
                    if(game.islandData.Reputation > list[i].UpgradeCost) {
                        return true;
                    }
                }
            }

            // Also tries the keeper after the last unlocked one, when there is one: with 4 keepers
            // and three unlocked, unlockedMax is 3, 3 < 4, so keeper 3's cost is compared.
            if(unlockedMax < list.Count && game.islandData.Reputation > list[unlockedMax].UpgradeCost) {
                return true;
            }

            return false;
        }

        public void Load()
        {
            int islandId = 1;
            var islandMagicStoreKeepers = new MagicStoreKeeperDataCollection(GameEntry.playerData.islands[islandId].magicStoreKeepers);
            var alldata = GameEntry.DataTable.GetDataTable<DRMagicStoreKeeper>().GetAllDataRows();
            foreach (var magicStoreKeeper in alldata)
            {
                // Saved keepers are kept as they are; only ids absent from the save get fresh data
                // from the table row.
                if (!islandMagicStoreKeepers.GetById(magicStoreKeeper.Id))
                {
                    islandMagicStoreKeepers.Add(new MagicStoreKeeperData(magicStoreKeeper));
                }
            }
            // Dictionary.Add throws if island 1 is already present, so a second Load fails here.
            m_IslandMagicStoreKeepers.Add(islandId, islandMagicStoreKeepers);
        }
    }
}
