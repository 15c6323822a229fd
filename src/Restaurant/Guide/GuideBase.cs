/*
 * Shared base for the tutorial step components. GuideManager fills in the guide UI, the game and
 * the 3D arrow right after adding the component, before its Start runs. Subclasses set Finished
 * when their step is done, and the helpers below let a step wait for a quiet moment or pick a
 * shop.
 */
using Restaurant.Game;
using UnityEngine;
using DG.Tweening;
using static Restaurant.Game.ShopGame;

namespace Restaurant.Guide
{
    public class GuideBase : MonoBehaviour
    {

        public UI_Guide uiGuide;
        public ShopGame game;
        public Arrow3D arrow3D;

        public bool Finished { get; protected set; }

        protected bool CheckIsInMainTab()
        {
            return UI_Main.inst.CurrentTab == UIType.UI_Main;
        }

        protected bool CheckGamePlaying()
        {
            return game.State == GameState.Play;
        }

        /// <summary>
        /// Returns the first shop, in the dictionary's enumeration order, whose commodity is below
        /// max level, not already upgrading and affordable with current money. Returns null when no
        /// shop qualifies.
        /// </summary>
        protected Shop FindCommodityUpgradeable()
        {
            foreach (var shop in game.shops.Values)
            {
                if (!shop.CommodityData.IsMax && !shop.CommodityData.Upgrading && shop.CommodityData.UpgradeCost <= game.Money)
                {
                    return shop;
                }
            }

            return null;
        }

        /// <summary>
        /// True only when the game is in Play state, the main tab is showing, the touch camera is
        /// Idle, UIManager.MainTop() holds and no UI form is still loading.
        /// </summary>
        protected bool CheckIsIdle()
        {
            return CheckGamePlaying() && CheckIsInMainTab()
                && game.touchCamera.ControlState == TouchCamera.TouchCameraControlState.Idle && UIManager.MainTop() && GameEntry.UI.GetAllLoadingUIFormSerialIds().Length == 0;
        }
    }
}
