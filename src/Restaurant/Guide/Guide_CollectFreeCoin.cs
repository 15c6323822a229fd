/*
 * Leads the player, step by step, to the free coin reward in the shop and then to its bonus ad.
 * The coroutine waits until the game is idle, and ends at once if the free reward is not ready.
 * Otherwise it freezes the camera, blocks input with the guide mask and points at the shop tab
 * until the shop window is visible. It then highlights the free button until it is clicked, and
 * then the ad and close buttons of the double-reward message. The camera, mask, pointer and
 * button-check changes made at the start are undone at the end, and Finished is set.
 */
using System.Collections;
using DG.Tweening;
using Restaurant;
using Restaurant.Game;
using UnityEngine;
using UnityEngine.UI;

namespace Restaurant.Guide
{
    public class Guide_CollectFreeCoin : GuideBase
    {
        private int m_OrgCoinCount;

        private void Start()
        {
            m_OrgCoinCount = game.Coin.Value;
            StartCoroutine(StartGuide());
        }

        private IEnumerator StartGuide()
        {
            while (!CheckIsIdle())
            {
                yield return null;
            }

            // When the free reward's time has not been reached, the guide only sets Finished, so
            // the camera and mask are never touched.
            if (!GameEntry.Shop.FreeCoin.ReachTime)
            {
                Finished = true;
                yield break;
            }

            // Both of these changes are reversed at the end of the coroutine.
            game.IgnoreAvailableButtonCheck = false;
            game.touchCamera.Moveable = false;

            var mask = uiGuide.GetMask();
            mask.Block = true;

            var tabBtn = UI_Main.inst.transform.Find("SafeArea/Bottom/btn_shop") as RectTransform;
            yield return new WaitForSeconds(1f);

            var pointer = uiGuide.GetUIPointer();
            pointer
                .PointTo(tabBtn, new Vector2(0f, 100f))
                .SetDirection(Vector2.down);
            mask.SetHoleImage(tabBtn);

            // Polls every frame, because the shop window may not exist yet; the player opens it
            // through the hole over the tab button.
            while (UI_Shop.inst == null || !UI_Shop.inst.Visible)
            {
                yield return null;
            }

            // Waits one more frame end after the window becomes visible, then looks up the free
            // button inside it.
            yield return new WaitForEndOfFrame();

            var uiShopTransform = UI_Shop.inst.transform;
            var free = uiShopTransform.Find("SafeArea/free/btn_getFree");
            var btnFetchClicked = false;
            var btnFetch = free.GetComponent<Button>();

            // A named local function is used because RemoveListener needs the same delegate that
            // was added.
            void OnFetchClick()
            {
                btnFetchClicked = true;
            }

            btnFetch.onClick.AddListener(OnFetchClick);
            mask.SetHoleImage(free.transform as RectTransform);
            pointer.PointTo(free as RectTransform, new Vector2(0f, 50f));

            while (!btnFetchClicked)
            {
                yield return null;
            }

            btnFetch.onClick.RemoveListener(OnFetchClick);

            var goMessageDouble = uiShopTransform.Find("SafeArea/messageDouble").gameObject;
            var adBtn = goMessageDouble.transform.Find("double/get")?.GetComponent<Button>();

            // Two holes are cut, so the player can either watch the ad or close the message.
            mask.SetHoleImage(new[]
            {
                adBtn.transform as RectTransform,
                goMessageDouble.transform.Find("double/close") as RectTransform
            });

            pointer
                .SetDirection(Vector2.down)
                .PointTo(adBtn.gameObject, new Vector2(0f, 30f));
            var adBtnClicked = false;

            void OnADBtnClick()
            {
                adBtnClicked = true;
            }

            adBtn.onClick.AddListener(OnADBtnClick);

            // Also ends when the message object goes inactive, so closing it without the ad still
            // lets the guide finish.
            while (!adBtnClicked && goMessageDouble.activeSelf)
            {
                yield return null;
            }

            adBtn.onClick.RemoveListener(OnADBtnClick);

            pointer.Hide();
            game.IgnoreAvailableButtonCheck = true;
            uiGuide.GetMask().Block = false;
            game.touchCamera.Moveable = true;
            Finished = true;
        }
    }
}
