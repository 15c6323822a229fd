/*
 * Tutorial step that walks the player through upgrading the manager once they can afford it. A
 * coroutine waits until a manager exists, the game is idle and money covers the upgrade cost. It
 * then blocks input, points at the main-screen button and at the upgrade button inside the manager
 * window, and waits for an UpgradeManagerEventArgs. If the manager's turbo is still off
 * afterwards, it also points at the video button while leaving the close button usable. The step
 * finishes when turbo turns on or the window is closed.
 */
using System.Collections;
using System.Collections.Generic;
using Restaurant.Game;
using UnityEngine;
using DG.Tweening;
using static Restaurant.Game.ShopGame;

namespace Restaurant.Guide
{
    public class Guide_UpgradeManager : GuideBase
    {
        private bool m_Upgraded;

        void Start()
        {
            game.eventListener += GameOnEventListener;
            StartCoroutine(StartGuide());
        }

        private void GameOnEventListener(object sender, ShopGameEventArgs e)
        {
            if (e is UpgradeManagerEventArgs)
            {
                m_Upgraded = true;
            }
        }

        private IEnumerator StartGuide()
        {
            MortgageManager manager;
            // Checked every frame. The manager is re-read on each pass, so the instance used later
            // is the one that passed the cost check.
            do
            {
                manager = game.Manager;
                yield return null;
            } while (manager == null || !CheckIsIdle() || manager.UpgradeCost > game.Money);

            game.IgnoreAvailableButtonCheck = false;
            var mask = uiGuide.GetMask();
            mask.Block = true;
            game.touchCamera.Moveable = false;

            GameObject btn;
            // The main-screen button reference is polled every half second until it is non-null.
            do
            {
                btn = UI_Main.inst.chaojijingjiren;
                yield return new WaitForSeconds(0.5f);
            } while (btn == null);

            var dialog = uiGuide.GetDialog();
            dialog.SetText("经理人收钱的速度太慢了，快给他升级吧！").Show();

            var pointer = uiGuide.GetUIPointer();
            pointer.SetDirection(Vector2.left).PointTo(btn.transform as RectTransform, new Vector3(80, 0)).Show();
            mask.SetHoleImage(btn.transform as RectTransform);
            UI_Manager uiManager;
            // Waits, polling every 0.1 seconds, for the manager window to exist and be visible.
            // The mask hole set above is what lets the player's tap reach the button.
            do
            {
                uiManager = UI_Manager.inst;
                yield return new WaitForSeconds(0.1f);
            } while (uiManager == null || !uiManager.Visible);


            dialog.Hide();

            pointer.PointTo(uiManager.btn_upLevel, new Vector3(0, 80)).SetDirection(Vector2.down).Show();;
            mask.SetHoleImage(uiManager.btn_upLevel.transform as RectTransform);

            while (!m_Upgraded)
            {
                yield return null;
            }

            pointer.Hide();
            if (!manager.turbo)
            {
                yield return new WaitForSeconds(1);
                dialog.SetText("给经理人的飞船充充电吧，加快收钱效率！").Show();
                yield return StartCoroutine(dialog.DelayHide(2f));
                pointer.PointTo(uiManager.btn_jingliVideo, new Vector3(0, 60)).SetDirection(Vector2.down);
                mask.SetHoleImage(new RectTransform[]
                {
                    uiManager.btn_jingliVideo.transform as RectTransform,
                    uiManager.CachedTransform.Find("SafeArea/window/btn_Close") as RectTransform
                });
                // The loop ends when turbo turns on or when the player closes the window through
                // the second mask hole.
                while (!manager.turbo && uiManager.Visible)
                {
                    yield return null;
                }
            }

            // The mask is left blocked here. GuideManager.OnStepFinished clears the block, hides
            // the pointer and hides the arrow once it sees Finished.
            game.IgnoreAvailableButtonCheck = true;
            game.AvailableButtons.Clear();
            game.touchCamera.Moveable = true;
            Finished = true;
        }

        private void OnDestroy()
        {
            game.eventListener -= GameOnEventListener;
        }
    }
}
