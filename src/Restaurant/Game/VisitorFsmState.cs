/*
 * Two visitor states: arriving and leaving. VisitorAppear calls Appear on entry. On its first
 * update it places the visitor at its initial map position, with the 2D position's x and y mapped
 * to world x and z at height 0.1, and then switches to VisitorShopping. VisitorDisappear hides the
 * visitor's entity as soon as it is entered. Its other handlers only call the base.
 */
namespace Restaurant.Game
{
    using GameFramework.Fsm;
    using UnityEngine;

    public class VisitorAppear : FsmState<Visitor>
    {
        protected override void OnEnter(IFsm<Visitor> fsm)
        {
            base.OnEnter(fsm);
            fsm.Owner.Appear();
        }

        protected override void OnInit(IFsm<Visitor> fsm)
        {
            base.OnInit(fsm);
        }

        protected override void OnLeave(IFsm<Visitor> fsm, bool isShutdown)
        {
            base.OnLeave(fsm, isShutdown);
        }

        protected override void OnUpdate(IFsm<Visitor> fsm, float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(fsm, elapseSeconds, realElapseSeconds);
            Visitor mVisitor = fsm.Owner;
            // Setting the position in the update rather than in OnEnter means it happens one frame
            // after Appear.
            mVisitor.CachedTransform.localPosition =
                new Vector3(mVisitor.InitMapPosition.pos.x, 0.1f, mVisitor.InitMapPosition.pos.y);
            ChangeState<VisitorShopping>(fsm);
        }
    }

    public class VisitorDisappear : FsmState<Visitor>
    {
        protected override void OnEnter(IFsm<Visitor> fsm)
        {
            base.OnEnter(fsm);
            // Hiding happens on entry, so any later updates in this state do nothing beyond the
            // base call.
            GameEntry.Entity.HideEntity(fsm.Owner.Entity);
        }

        protected override void OnLeave(IFsm<Visitor> fsm, bool isShutdown)
        {
            base.OnLeave(fsm, isShutdown);
        }

        protected override void OnUpdate(IFsm<Visitor> fsm, float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(fsm, elapseSeconds, realElapseSeconds);
        }
    }
}
