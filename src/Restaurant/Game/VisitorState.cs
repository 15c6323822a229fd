/*
 * Implements the visitor's FSM states. VisitorShopping walks the path from GoShop node by node,
 * then hands over to VisitorWaitCommodity. That state orders and polls until the shop gives out
 * the commodity, and VisitorLeave then walks the leave path before switching to VisitorDisappear.
 * A missing shop path, or a jam that lasts too long, sends a shopper straight to VisitorLeave.
 * VisitorIdle only watches the owner's State field. Each walking state keeps its path enumerator
 * and current target node as fields and disposes the enumerator on leave.
 */
using DG.Tweening;
using GameFramework.Event;
using GameFramework.Fsm;
using static Restaurant.Game.IslandMap;
using System.Collections.Generic;
using UnityEngine;
namespace Restaurant.Game
{
    public class VisitorIdle : FsmState<Visitor>
    {
        protected override void OnEnter(IFsm<Visitor> fsm)
        {
            base.OnEnter(fsm);
        }
        protected override void OnUpdate(IFsm<Visitor> fsm, float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(fsm, elapseSeconds, realElapseSeconds);
            // Any state other than these two keeps the visitor here.
            switch (fsm.Owner.State)
            {
                case Visitor.VisitorState.WaitingCommodity:
                    ChangeState<VisitorWaitCommodity>(fsm);
                    break;
                case Visitor.VisitorState.Leaved:
                    ChangeState<VisitorDisappear>(fsm);
                    break;
            }
        }
    }
    public class VisitorLeave : FsmState<Visitor>
    {
        /// <summary>
        /// Distance to the target measured on the previous frame, used to detect an overshoot.
        /// </summary>
        private float distance;
        private Visitor.WalkPath walkPath;
        private LinkedList<MapNode>.Enumerator pathEnumerator;
        private MapNode currentStepTarget;
        private bool moving;
        protected override void OnEnter(IFsm<Visitor> fsm)
        {
            base.OnEnter(fsm);
            var visitor = fsm.Owner;
            walkPath = visitor.Leave();
            pathEnumerator = walkPath.Path.GetEnumerator();
            moving = toNextWayPoint(fsm.Owner);
        }
        private bool toNextWayPoint(Visitor visitor)
        {
            if (!pathEnumerator.MoveNext())
                return false;
            var mapNode = pathEnumerator.Current;
            currentStepTarget = mapNode;

            Vector3 targetPosition = new Vector3(mapNode.pos.x, 0.1f, mapNode.pos.y);
            var trans = visitor.transform;

            visitor.direction = (targetPosition - trans.localPosition).normalized;
            // Node pos lies on the ground plane, with its y mapping to world Z. The look target
            // takes the visitor's own height, so LookAt turns only around Y.
            Vector3 lookPos = targetPosition;
            lookPos.y = trans.localPosition.y;
            trans.LookAt(lookPos);

            // Starting distance for this segment, measured in the XZ plane.
            distance = getWayPointDistance(trans.localPosition);
            return true;
        }
        private float getWayPointDistance(Vector3 cur_pos)
        {
            return Vector2.Distance(currentStepTarget.pos, new Vector2(cur_pos.x, cur_pos.z));
        }
        protected override void OnLeave(IFsm<Visitor> fsm, bool isShutdown)
        {
            base.OnLeave(fsm, isShutdown);
            walkPath = null;
            pathEnumerator.Dispose();
        }

        protected override void OnUpdate(IFsm<Visitor> fsm, float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(fsm, elapseSeconds, realElapseSeconds);
            if (moving)
            {
                var visitor = fsm.Owner;
                var trans = visitor.CachedTransform;

                //顾客通过网格是个比较密集的过程，所以使用匀速的折线运动
                visitor.moveCharacter(Vector3.forward, elapseSeconds, Constant.GameConfig.VisitorLeaveMoveSpeed);

                Vector3 cur_pos = trans.localPosition;
                float cur_dist = getWayPointDistance(cur_pos);

                // Stepping forward can pass the node, which shows up as a growing distance. For
                // example, 0.15 away, a 0.2 step leaves the visitor 0.05 past and that is stored;
                // the next step reads 0.25, which exceeds 0.05, so the visitor snaps back onto the
                // node.
                if (cur_dist <= 0.01f || cur_dist > distance)
                {
                    // Keeps the current height, enters the node, and only then turns toward the
                    // next one.
                    trans.localPosition = new Vector3(currentStepTarget.pos.x, cur_pos.y, currentStepTarget.pos.y);
                    currentStepTarget.Enter(visitor);
                    moving = toNextWayPoint(visitor);
                    if (!moving)
                    {
                        OnMoveFinished(fsm);
                    }
                }
                else
                {
                    distance = cur_dist;
                }
            }
        }
        void OnMoveFinished(IFsm<Visitor> fsm)
        {
            moving = false;
            ChangeState<VisitorDisappear>(fsm);
        }
    }
    public class VisitorShopping : FsmState<Visitor>
    {
        private Visitor.WalkPath walkPath;
        private LinkedList<MapNode>.Enumerator pathEnumerator;
        private MapNode currentStepTarget;
        private Vector3 fromPosition;
        private bool moving;
        private float moveDuration;
        private bool m_Waiting;
        private float m_WaitTime;
        /// <summary>
        /// Target point for the current node, raised 0.2 above the ground.
        /// </summary>
        private Vector3 stepTargetPosition { get { return new Vector3(currentStepTarget.pos.x, 0.2f, currentStepTarget.pos.y); } }
        protected override void OnEnter(IFsm<Visitor> fsm)
        {
            base.OnEnter(fsm);

            var visitor = fsm.Owner;
            walkPath = visitor.GoShop();
            // With no shop or no path the visitor leaves at once instead of walking.
            if (walkPath == null)
            {
                ChangeState<VisitorLeave>(fsm);
                return;
            }
            else
            {
                pathEnumerator = walkPath.Path.GetEnumerator();
                moving = toNextWayPoint(fsm.Owner);
            }
        }
        private bool toNextWayPoint(Visitor visitor)
        {
            if (!pathEnumerator.MoveNext())
                return false;

            // Each segment lerps from where the visitor stands now, with its elapsed time reset to
            // zero.
            fromPosition = visitor.CachedTransform.localPosition;
            moveDuration = 0;
            var mapNode = pathEnumerator.Current;
            currentStepTarget = mapNode;

            Vector3 targetPosition = new Vector3(mapNode.pos.x, 0.1f, mapNode.pos.y);
            var trans = visitor.transform;

            visitor.direction = (targetPosition - trans.localPosition).normalized;
            Vector3 lookPos = targetPosition;
            lookPos.y = trans.localPosition.y;
            trans.LookAt(lookPos);
            return true;
        }

        protected override void OnInit(IFsm<Visitor> fsm)
        {
            base.OnInit(fsm);
        }

        protected override void OnLeave(IFsm<Visitor> fsm, bool isShutdown)
        {
            base.OnLeave(fsm, isShutdown);
            m_Waiting = false;
            m_WaitTime = 0;
            moving = false;
            walkPath = null;
            pathEnumerator.Dispose();
        }

        protected override void OnUpdate(IFsm<Visitor> fsm, float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(fsm, elapseSeconds, realElapseSeconds);
            if (!moving)
            { return; }

            var visitor = fsm.Owner;
            // A jammed target pauses the walk. moveDuration does not advance, so the lerp resumes
            // where it stopped.
            if (currentStepTarget.IsJam())
            {
                // On a Queue node the visitor just pauses, and the time does not count toward
                // giving up.
                if (visitor.CurrentMapNode.type == MapNodeType.Queue)
                {
                    //在队列中可能会经过被挤满的节点，此时不进入等待状态
                    return;
                }
                // The first jammed frame only starts the wait. Later frames add to m_WaitTime
                // until the configured maximum makes the visitor sad and sends it away.
                if (!m_Waiting)
                {
                    m_Waiting = true;
                }
                else
                {
                    m_WaitTime += elapseSeconds;
                    if (m_WaitTime >= Constant.GameConfig.VisitorShoppingJoinQueueWaitTimeMax)
                    {
                        visitor.emotion = EmotionID.Sad;
                        ChangeState<VisitorLeave>(fsm);
                    }
                }
                return;
            }
            // Resetting here means only an unbroken jam counts toward the limit.
            m_Waiting = false;
            m_WaitTime = 0;

            var trans = visitor.CachedTransform;

            moveDuration += elapseSeconds;
            // Lerp clamps t to 0..1, so each segment takes 1/speed seconds whatever its length; at
            // speed 2 every hop lasts 0.5 s.
            trans.localPosition = Vector3.Lerp(fromPosition, stepTargetPosition, visitor.speed * moveDuration);

            // Arriving within 0.01 enters the node and starts the next segment. When the nodes run
            // out, the visitor moves on to wait for the commodity.
            if (currentStepTarget.Distance(visitor) <= 0.01f)
            {
                currentStepTarget.Enter(visitor);
                moving = toNextWayPoint(visitor);
                if (!moving)
                {
                    OnMoveFinished(fsm);
                }
            }
        }

        void OnMoveFinished(IFsm<Visitor> fsm)
        {
            moving = false;
            ChangeState<VisitorWaitCommodity>(fsm);
        }
    }

    public class VisitorWaitCommodity : FsmState<Visitor>
    {
        private float waitTime;

        protected override void OnEnter(IFsm<Visitor> fsm)
        {
            base.OnEnter(fsm);
            waitTime = 0;
            // Orders only if no order exists yet, so re-entering this state keeps the earlier
            // order.
            if (!fsm.Owner.buyOrder)
            {
                fsm.Owner.OrderCommodity();
            }
            fsm.Owner.emotion = EmotionID.None;
        }

        protected override void OnUpdate(IFsm<Visitor> fsm, float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(fsm, elapseSeconds, realElapseSeconds);

            Visitor visitor = fsm.Owner;
            // Polls every frame, and the visitor leaves as soon as the shop returns a commodity.
            if (visitor.TakeCommodity())
            {
                ChangeState<VisitorLeave>(fsm);
                return;
            }
        }

        protected override void OnLeave(IFsm<Visitor> fsm, bool isShutdown)
        {
            base.OnLeave(fsm, isShutdown);
            waitTime = 0;
        }
    }

    public class VisitorWalk : FsmState<Visitor>
    {
    }

}
