/*
 * Teaches food research for a shop and then the video that shortens it. A game event handler sets
 * a flag when research starts, and the coroutine polls that flag. The coroutine waits for an idle
 * moment and an upgradeable shop, pans the camera there, turns off shop upgrades and lets only
 * that shop's scene button respond. Next it waits until the info window has settled and points at
 * its study button. After research starts, it points at the video button and waits for a click or
 * for the window to close. OnDestroy removes the event handler.
 */
using System.Collections;
using DG.Tweening;
using Restaurant.Game;
using static Restaurant.Game.ShopGame;
using UnityEngine;
using UnityEngine.UI;

namespace Restaurant.Guide
{
    public class Guide_CommodityResearch : GuideBase
    {
        /// <summary>
        /// Written by the event handler and read by the coroutine's per-frame loop.
        /// </summary>
        private bool m_ResearchStarted;

        //-----------------------------------------------

        private void Start()
        {
            game.eventListener += GameOnEventListener;
            StartCoroutine(StartGuide());
        }

        private void GameOnEventListener(object sender, ShopGameEventArgs e)
        {
            // Any research event sets the flag, whichever shop it comes from.
            if (e is ShopGameEventCommodityResearch)
            {
                m_ResearchStarted = true;
            }
        }

        private void OnDestroy()
        {
            game.eventListener -= GameOnEventListener;
        }

        private IEnumerator StartGuide()
        {
            Shop shop;
            // Searches again every second; it goes on only when the game is idle and a shop was
            // found.
            do
            {
                shop = FindCommodityUpgradeable();
                yield return new WaitForSeconds(1.0f);
            } while (!CheckIsIdle() || !shop);

            game.IgnoreAvailableButtonCheck = false;

            var mask = uiGuide.GetMask();
            mask.Block = true;
            game.touchCamera.Moveable = false;

            var dialog = uiGuide.GetDialog();
            dialog.SetText("改进食物品质，售价就会提升！").Show(UIGuideDialog.Position.Top, 2.5f);
            yield return game.touchCamera.PanTo(new Vector2(64.09791f, -57.70412f)).WaitForCompletion();
            // Shop upgrading stays off for the whole guide and is switched back on in the cleanup.
            game.funcSwitch.ShopUpgradeFlag = false;
            arrow3D.PointTo(shop.gameObject, new Vector3(0f, 8f));
            // With IgnoreAvailableButtonCheck false, this shop's button is the only entry in
            // AvailableButtons until they are cleared at the end.
            game.AvailableButtons.Add(shop.GetComponent<SceneButton>());

            UI_Info uiInfo;
            // Checks every half second until the window exists, is visible and has stopped
            // tweening, so the pointer targets btn_study in its final place.
            do
            {
                uiInfo = UI_Info.inst;
                yield return new WaitForSeconds(0.5f);
            } while (uiInfo == null || !uiInfo.Visible || uiInfo.IsTweening);

            dialog.Hide();
            var pointer = uiGuide.GetUIPointer();
            pointer
                .SetDirection(Vector2.down)
                .PointTo(uiInfo.btn_study, new Vector3(0f, 20f))
                .Show();
            mask.SetHoleImage(uiInfo.btn_study.transform as RectTransform);

            // The guide moves on when the research event arrives, not when btn_study is clicked.
            while (!m_ResearchStarted)
            {
                yield return null;
            }

            pointer.Hide();
            var btnVideo = uiInfo.CachedTransform.Find("SafeArea/window/fooddata/studyingFood/btn_video")
                .GetComponent<Button>();

            yield return new WaitForSeconds(0.5f);
            dialog.SetText("看个小广告吧，研究时间可以缩短30分钟！").Show(UIGuideDialog.Position.Top, 2.0f);
            pointer
                .PointTo(btnVideo.gameObject, new Vector3(0f, 20f))
                .SetDirection(Vector2.down)
                .Show();

            var videoClicked = false;

            void OnVideoClick() { videoClicked = true; }
            btnVideo.onClick.AddListener(OnVideoClick);
            // The mask stops blocking here, so the player may skip the video and close the window
            // instead.
            mask.Block = false;

            // Clicking the video or hiding the info window both end the wait.
            while (!videoClicked && uiInfo.Visible)
            {
                yield return null;
            }

            btnVideo.onClick.RemoveListener(OnVideoClick);
            pointer.Hide();

            game.IgnoreAvailableButtonCheck = true;
            game.AvailableButtons.Clear();
            game.touchCamera.Moveable = true;
            game.funcSwitch.ShopUpgradeFlag = true;
            Finished = true;
        }
    }
}
