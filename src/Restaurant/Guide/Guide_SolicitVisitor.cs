/*
 * Tutorial step that has the player tap the restaurant entrance five times. It counts
 * SolicitVisitor game events, pans the camera to the entrance, lets only the entrance respond to
 * taps and keeps a dialog showing how many taps remain. Once the count is reached it restores
 * normal input and sets Finished.
 */
using System.Collections;
using System.Collections.Generic;
using Restaurant.Game;
using UnityEngine;
using DG.Tweening;
using static Restaurant.Game.ShopGame;

namespace Restaurant.Guide
{
    public class Guide_SolicitVisitor : GuideBase
    {
        private int m_SolicitVisitorCount;
        const int SolicitVisitorCount = 5;

        void Start()
        {
            Debug.LogError("Guide_SolicitVisitor started");
            // The listener is subscribed before the idle wait, so taps made while waiting already
            // count toward the five.
            game.eventListener += GameOnEventListener;
            StartCoroutine(StartGuide());
        }

        private void GameOnEventListener(object sender, ShopGameEventArgs e)
        {
            if(e.EventId == ShopGameEventId.SolicitVisitor)
            {
                m_SolicitVisitorCount++;
            }
        }

        private string GetSolicitGuideText()
        {
            return GameFramework.Utility.Text.Format("点击入口处点击入口处<color=#3bbc32ff>{0}</color>次，邀请更多的客人。", SolicitVisitorCount - m_SolicitVisitorCount);
        }

        private IEnumerator StartGuide()
        {
            while (!CheckIsIdle())
            {
                yield return new WaitForSeconds(0.5f);
            }

            Debug.LogError("StartGuide");

            game.IgnoreAvailableButtonCheck = false;
            uiGuide.GetMask().Block = true;
            game.touchCamera.Moveable = false;
            // Camera dragging is disabled, and the pan finishes before the entrance is made
            // tappable and pointed at.
            yield return game.touchCamera.PanTo(new Vector2(78.98f, -68.85f)).WaitForCompletion();

            game.AvailableButtons.Add(game.Entrance.GetComponent<SceneButton>());
            arrow3D.PointTo(game.Entrance, new Vector3(3.5f, 0)).Show();
            var dialog = uiGuide.GetDialog();
            // The text is refreshed every half second, so after 2 counted taps it reads 3. A new
            // tap can take up to 0.5 seconds to show in the text.
            while(m_SolicitVisitorCount < SolicitVisitorCount)
            {
                dialog.SetText(GetSolicitGuideText()).Show(pos: UIGuideDialog.Position.Top);
                yield return new WaitForSeconds(0.5f);
            }

            arrow3D.Hide();
            dialog.Show().SetText("太棒了！客人会以较慢的速度自动进店，所以并不需要一直点击。");
            yield return new WaitForSeconds(2f);
            dialog.Hide();
            // Restores the game's normal button handling, the mask block and camera control before
            // reporting Finished.
            game.IgnoreAvailableButtonCheck = true;
            game.AvailableButtons.Clear();
            uiGuide.GetMask().Block = false;
            game.touchCamera.Moveable = true;
            Finished = true;
        }


        private void OnDestroy()
        {
            game.eventListener -= GameOnEventListener;
        }
    }
}
