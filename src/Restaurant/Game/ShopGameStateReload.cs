/*
 * On entry resets the owning game, then on its next update sends the state machine back to init so
 * the whole setup runs again.
 */
using UnityEngine;
using GameFramework.Fsm;
using GameFramework.Event;
using GameFramework.DataTable;
using UnityGameFramework.Runtime;
using Restaurant.Game;

namespace Restaurant.Game
{
    public class ShopGameStateReload : FsmState<ShopGame>
    {
        protected override void OnEnter(IFsm<ShopGame> fsm)
        {
            base.OnEnter(fsm);
            fsm.Owner.Reset();
        }

        protected override void OnUpdate(IFsm<ShopGame> fsm, float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(fsm, elapseSeconds, realElapseSeconds);

            // One update after entry.
            ChangeState<ShopGameStateInit>(fsm);
        }
    }
}
