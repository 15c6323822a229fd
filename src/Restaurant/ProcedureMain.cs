/*
 * Entered after preloading, it asks the scene component to load the island scene. When a
 * scene-load success event arrives, it removes its own handler and starts a new ShopGame with the
 * player data that GameEntry holds.
 */
using GameFramework.Event;
using GameFramework.Fsm;
using GameFramework.Procedure;
using Restaurant.Game;
using UnityGameFramework.Runtime;

namespace Restaurant
{
    /// <summary>
    /// Loads the island scene and starts the shop game on it.
    /// </summary>
    public class ProcedureMain : ProcedureBase
    {
        public const string IslandSceneAssetName = "Assets/GameMain/Scenes/Island.unity";

        protected override void OnEnter(IFsm<IProcedureManager> procedureOwner)
        {
            base.OnEnter(procedureOwner);

            GameEntry.Event.Subscribe(LoadSceneSuccessEventArgs.EventId, OnLoadSceneSuccess);
            GameEntry.Scene.LoadScene(IslandSceneAssetName, Constant.AssetPriority.SceneAsset);
        }

        private void OnLoadSceneSuccess(object sender, GameEventArgs e)
        {
            // The handler is removed before the game starts, so a later scene load cannot start a
            // second ShopGame.
            GameEntry.Event.Unsubscribe(LoadSceneSuccessEventArgs.EventId, OnLoadSceneSuccess);
            new ShopGame(GameEntry.playerData).Start();
        }
    }
}
