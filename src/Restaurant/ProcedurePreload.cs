/*
 * The entry procedure does all of its loading work in OnEnter. It opens the loading form, queues
 * nine data tables, and then loads the player's save and the saved state of the game components.
 * OnUpdate checks the loading form on every frame and switches to ProcedureMain only once that
 * form exists and reports Finished.
 */
using GameFramework;
using GameFramework.Fsm;
using GameFramework.Procedure;
using Restaurant.Game;
using UnityGameFramework.Runtime;

namespace Restaurant
{
    /// <summary>
    /// Opens the loading screen, loads the data tables and the player's save, and readies the game's
    /// components; once the loading screen has finished, the main procedure takes over.
    /// </summary>
    public class ProcedurePreload : ProcedureBase
    {
        protected override void OnEnter(IFsm<IProcedureManager> procedureOwner)
        {
            base.OnEnter(procedureOwner);

            GameEntry.UI.OpenUIForm("Assets/GameMain/UI/UI_Loading/Resources/UI_Loading.prefab", "DefaultGroup",
                new UI_Loading.UILoadingDto { isLoading = 0 });

            // Each table name is used twice: as the name the table is registered under, and to
            // build its text asset path through AssetUtility.
            LoadDataTable<DRShop>("Shop");
            LoadDataTable<DRCommodity>("Commodity");
            LoadDataTable<DRCharactor>("Charactor");
            LoadDataTable<DRMagicStoreKeeper>("MagicStoreKeeper");
            LoadDataTable<DRMortgageManager>("MortgageManager");
            LoadDataTable<DRCard>("Card");
            LoadDataTable<DRAchievement>("Achievement");
            LoadDataTable<DRPurchaser>("Purchaser");
            LoadDataTable<DRAudio>("Audio");

            // The save and the components are loaded straight after the tables are queued, in this
            // fixed order, all within one OnEnter call.
            GameEntry.LoadPlayerData();
            GameEntry.Shop.Load();
            GameEntry.Card.Load();
            GameEntry.Achievement.Load();
            GameEntry.MagicStoreKeeper.Load();
            GameEntry.Purchaser.Init();
        }

        private static void LoadDataTable<T>(string dataTableName) where T : DataRowBase, new()
        {
            // Each table is loaded as text at the data-table asset priority, with no user data
            // passed along.
            GameEntry.DataTable.LoadDataTable<T>(dataTableName, AssetUtility.GetDataTableAsset(dataTableName, LoadType.Text),
                LoadType.Text, Constant.AssetPriority.DataTableAsset, null);
        }

        protected override void OnUpdate(IFsm<IProcedureManager> procedureOwner, float elapseSeconds,
            float realElapseSeconds)
        {
            base.OnUpdate(procedureOwner, elapseSeconds, realElapseSeconds);

            // The null check covers the frames before the loading form has been created; until
            // then the procedure only waits.
            if (UI_Loading.inst != null && UI_Loading.inst.Finished)
            {
                ChangeState<ProcedureMain>(procedureOwner);
            }
        }
    }
}
