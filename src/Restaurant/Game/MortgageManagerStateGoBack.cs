/*
 * Moves the mortgage manager back along a fixed retreat path and hands over to unloading once it
 * arrives. On entry it starts a speed-based path tween from the manager's current local position,
 * using the waypoint row chosen by CurrentShopIndex. Each update polls that tween and switches to
 * MortgageManagerStateUnloadMoney when it completes. Leaving the state by any route kills the
 * tween, so a later entry always starts a fresh move.
 */
using DG.Tweening;
using GameFramework.Fsm;
using UnityEngine;

namespace Restaurant.Game
{
    public class MortgageManagerStateGoBack : FsmState<MortgageManager>
    {
        /// <summary>
        /// One row per CurrentShopIndex value (eight rows, holding one or two points each). The
        /// selected row is passed whole as the path after the manager's current position.
        /// </summary>
        private static readonly Vector3[][] RetreatWayPoints = {
            new[] {new Vector3(24.5f, 5.2f, -33.9f), new Vector3(24.5f, 5.2f, 60.0f)}, // line right end;
            new[] {new Vector3(21.84526f, 5.2f, 60.0f)}, // line right corner
            new[] {new Vector3(5.373894f, 5.2f, -14.36964f), new Vector3(5.373894f, 5.2f, 60.0f)}, // line middle end
            new[] {new Vector3(5.459759f, 5.2f, 60.0f)}, // line middle corner
            new[] {new Vector3(-12.4997f, 5.2f, 5.580435f), new Vector3(-12.4997f, 5.2f, 60.0f)}, // line left end
            new[] {new Vector3(-12.71181f, 5.2f, 60.0f)}, // line left corner
            // 停车点
            new[] {new Vector3(-30.14638f, 5.2f, 24.11168f), new Vector3(-30.14638f, 5.2f, 60.0f)}, // start
            new[] {new Vector3(-30.52219f, 5.2f, 55.0f)}, // end
        };

        /// <summary>
        /// Set in OnEnter and cleared in OnLeave, so it only refers to a live tween while this
        /// state is active.
        /// </summary>
        private Tweener tweener;

        protected override void OnEnter(IFsm<MortgageManager> fsm)
        {
            base.OnEnter(fsm);

            MortgageManager manager = fsm.Owner;

            try
            {
                // MoveByPathInSpeed takes GoHomeSpeed as a speed, not a duration, so a longer
                // retreat takes proportionally longer.
                tweener = manager.MoveByPathInSpeed(manager.transform.localPosition,
                    RetreatWayPoints[manager.CurrentShopIndex],
                    manager.GoHomeSpeed);
            }
            catch (System.Exception e)
            {
                // An index outside the eight rows throws here. The exception and the offending
                // index are logged, and the manager falls back to idle instead of being left
                // without a path.
                Debug.LogException(e);
                Debug.LogError("ship.CurrentShopIndex:" + manager.CurrentShopIndex);
                ChangeState<MortgageManagerStateIdle>(fsm);
            }
        }

        protected override void OnUpdate(IFsm<MortgageManager> fsm, float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(fsm, elapseSeconds, realElapseSeconds);

            // Completion is polled once per frame, so the switch to unloading happens on the first
            // update after the tween finishes.
            if (tweener.IsComplete())
            {
                ChangeState<MortgageManagerStateUnloadMoney>(fsm);
            }
        }

        protected override void OnLeave(IFsm<MortgageManager> fsm, bool isShutdown)
        {
            base.OnLeave(fsm, isShutdown);

            if (tweener != null)
            {
                // Killing the tween stops any movement still running when the state is left early.
                tweener.Kill();
                tweener = null;
            }
        }
    }
}
