/*
 * Tutorial step that has the player tap the first shop's queue object five times. It counts
 * UrgentOrder game events, pans the camera, lets only the queue's scene button respond and updates
 * a remaining-taps dialog every half second. Once the count is reached it restores input and sets
 * Finished.
 */
using System.Collections;
using System.Collections.Generic;
using Restaurant.Game;
using UnityEngine;
using DG.Tweening;
using static Restaurant.Game.ShopGame;

namespace Restaurant.Guide
{
    public class Guide_UrgentOrder : GuideBase
    {
        private int m_UrgentOrderCount = 0;
        const int UrgentOrderCount = 5;

        void Start()
        {
            game.eventListener += GameOnEventListener;
            StartCoroutine(StartGuide());
        }

        private void GameOnEventListener(object sender, ShopGameEventArgs e)
        {
            if (e.EventId == ShopGameEventId.UrgentOrder)
            {
                m_UrgentOrderCount++;
            }
        }

        private string GetUrgentOrderText()
        {
            return GameFramework.Utility.Text.Format("点击地毯<color=#3bbc32ff>{0}</color>次，更快地送上食物。", UrgentOrderCount - m_UrgentOrderCount);
        }

        private IEnumerator StartGuide()
        {
            Shop shop;
            do
            {
                // Checks every half second until shop index 0 exists and the game is idle. That
                // shop's shopIndex selects the queue object.
                shop = game.GetShopByIndex(0);
                yield return new WaitForSeconds(0.5f);
            } while (shop == null || !CheckIsIdle());

            var objQueue = game.Map.GetSceneQueueCompoment(shop.shopIndex).gameObject;

            game.IgnoreAvailableButtonCheck = false;
            uiGuide.GetMask().Block = true;
            game.touchCamera.Moveable = false;
            yield return game.touchCamera.PanTo(new Vector2(72.59f, -66.11f)).WaitForCompletion();
            game.AvailableButtons.Add(objQueue.GetComponent<SceneButton>());
            arrow3D.PointTo(objQueue).Show();
            // ShowDialog makes the dialog visible at once, and the loop then rewrites its text;
            // for example, it reads 4 after one counted tap.
            var dialog = uiGuide.ShowDialog();
            while (m_UrgentOrderCount < UrgentOrderCount)
            {
                dialog.SetText(GetUrgentOrderText()).Show(UIGuideDialog.Position.Top);
                yield return new WaitForSeconds(0.5f);
            }

            arrow3D.Hide();
            // The closing text stays for 2 seconds before the dialog hides and normal button
            // handling, the mask and camera movement are restored.
            dialog.SetText("很出色。");;
            yield return new WaitForSeconds(2);
            dialog.Hide();
            game.IgnoreAvailableButtonCheck = true;;
            game.AvailableButtons.Clear();
            uiGuide.GetMask().Block = false;
            game.touchCamera.Moveable = true;
            Finished = true;
        }

        private void OnDestroy()
        {
            if (game != null)
            {
                game.eventListener -= GameOnEventListener;
            }
        }
    }
}
