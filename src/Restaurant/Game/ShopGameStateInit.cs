/*
 * Prepares a shop game for play and then hands control to the play state. On init it gives the
 * scene's island map to the owning game, subscribes to UI-open events and opens the main screen
 * with the game and its island data. Each update looks for a touch camera, calls the game's Init,
 * and once the game reports itself inited and the main UI has arrived, passes that UI to the game
 * before changing state. The first time the state is left it unsubscribes and closes the loading
 * screen.
 */
using UnityEngine;
using GameFramework.Fsm;
using GameFramework.Event;
using GameFramework.DataTable;
using Restaurant.Sound;
using UnityGameFramework.Runtime;
using Restaurant.Game;

namespace Restaurant.Game
{
    public class ShopGameStateInit : FsmState<ShopGame>
    {
        bool cameraSetup = false;
        bool uiMainSetupDone = false;

        UI_Main uiMain;

        bool isNewGame = true;

        /// <summary>
        /// True only after both the touch camera and the main UI have been handed to the game.
        /// </summary>
        bool Inited { get { return cameraSetup && uiMainSetupDone; } }

        protected override void OnInit(IFsm<ShopGame> fsm)
        {
            base.OnInit(fsm);

            var shopMap = GameObject.FindObjectOfType<IslandMap>();
            fsm.Owner.SetupMap(shopMap);

            GameEntry.Event.Subscribe(OpenUIFormSuccessEventArgs.EventId, OnUIOpened);
            // The subscription comes first so the success event for this form cannot be missed;
            // OnUIOpened then captures its logic.
            GameEntry.UI.OpenUIForm("Assets/GameMain/UI/UI_Main/Resources/UI_Main.prefab",
                "DefaultGroup", new UI_Main.UIMainDto()
                {
                    game = fsm.Owner,
                    islandData = fsm.Owner.islandData
                });
        }

        protected override void OnEnter(IFsm<ShopGame> fsm)
        {
            base.OnEnter(fsm);
            GameEntry.Sound.PlayMusic(1);
        }

        void OnUIOpened(object sender, GameEventArgs evt)
        {
            var openEvt = evt as OpenUIFormSuccessEventArgs;

            // The event fires for every form that opens, so only a UI_Main logic is kept.
            if (openEvt.UIForm.Logic is UI_Main)
            {
                uiMain = (UI_Main)openEvt.UIForm.Logic;
            }
        }

        protected override void OnLeave(IFsm<ShopGame> fsm, bool isShutdown)
        {
            base.OnLeave(fsm, isShutdown);
            // Only the first leave unsubscribes and closes the loading screen; later passes
            // through this state skip both.
            if (isNewGame)
            {
                isNewGame = false;
                GameEntry.Event.Unsubscribe(OpenUIFormSuccessEventArgs.EventId, OnUIOpened);
                GameEntry.UI.CloseUIForm(UI_Loading.inst.UIForm);
            }            
        }

        protected override void OnUpdate(IFsm<ShopGame> fsm, float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(fsm, elapseSeconds, realElapseSeconds);

            if (!cameraSetup)
            {
                var touchCamera = GameObject.FindObjectOfType<TouchCamera>();
                if (touchCamera != null)
                {
                    fsm.Owner.SetTouchCamera(touchCamera);
                    cameraSetup = true;
                }
            }

            // Runs on every update of this state; the state change waits on the owner's own Inited
            // flag.
            fsm.Owner.Init();
            if (fsm.Owner.Inited)
            {
                if (!uiMainSetupDone)
                {
                    if (uiMain != null)
                    {
                        fsm.Owner.SetMainUI(uiMain);
                        uiMainSetupDone = true;
                    }
                    // Returning here keeps retrying while UI_Main hasn't arrived and puts the
                    // change to play at least one update after SetMainUI.
                    return;
                }

                ChangeState<ShopGameStatePlay>(fsm);
            }
        }
    }
}
