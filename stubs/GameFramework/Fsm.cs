// Replaces the GameFramework / UnityGameFramework (UGF) framework's finite state machines: FsmState, IFsm and the
// Fsm component that creates, updates and destroys them. Written from the callers in src/, not from the
// framework's source.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameFramework.Fsm
{
    public delegate void FsmEventHandler<T>(IFsm<T> fsm, object sender, object userData) where T : class;

    public interface IFsm<T> where T : class
    {
        T Owner { get; }

        float CurrentStateTime { get; }

        void Start<TState>() where TState : FsmState<T>;

        void Start(Type stateType);

        void FireEvent(object sender, int eventId);

        void FireEvent(object sender, int eventId, object userData);
    }

    public abstract class FsmState<T> where T : class
    {
        private readonly Dictionary<int, FsmEventHandler<T>> m_EventHandlers = new Dictionary<int, FsmEventHandler<T>>();

        protected internal virtual void OnInit(IFsm<T> fsm)
        {
        }

        protected internal virtual void OnEnter(IFsm<T> fsm)
        {
        }

        protected internal virtual void OnUpdate(IFsm<T> fsm, float elapseSeconds, float realElapseSeconds)
        {
        }

        protected internal virtual void OnLeave(IFsm<T> fsm, bool isShutdown)
        {
        }

        protected void ChangeState<TState>(IFsm<T> fsm) where TState : FsmState<T>
        {
            ((Fsm<T>)fsm).ChangeState(typeof(TState));
        }

        protected void SubscribeEvent(int eventId, FsmEventHandler<T> eventHandler)
        {
            m_EventHandlers.TryGetValue(eventId, out FsmEventHandler<T> handlers);
            m_EventHandlers[eventId] = handlers + eventHandler;
        }

        internal void OnEvent(IFsm<T> fsm, object sender, int eventId, object userData)
        {
            if (m_EventHandlers.TryGetValue(eventId, out FsmEventHandler<T> handlers))
            {
                handlers(fsm, sender, userData);
            }
        }
    }

    internal abstract class FsmBase
    {
        internal bool IsDestroyed;

        internal abstract void Update(float elapseSeconds, float realElapseSeconds);

        internal abstract void Shutdown();
    }

    internal sealed class Fsm<T> : FsmBase, IFsm<T> where T : class
    {
        private readonly Dictionary<Type, FsmState<T>> m_States = new Dictionary<Type, FsmState<T>>();
        private FsmState<T> m_CurrentState;

        public Fsm(T owner, FsmState<T>[] states)
        {
            Owner = owner;
            foreach (FsmState<T> state in states)
            {
                m_States.Add(state.GetType(), state);
                state.OnInit(this);
            }
        }

        public T Owner { get; }

        public float CurrentStateTime { get; private set; }

        public void Start<TState>() where TState : FsmState<T>
        {
            Start(typeof(TState));
        }

        public void Start(Type stateType)
        {
            // UGF throws when the machine is already running or the state is missing; here a
            // second Start enters the new state without calling OnLeave on the old one, and a
            // missing state throws KeyNotFoundException.
            m_CurrentState = m_States[stateType];
            CurrentStateTime = 0f;
            m_CurrentState.OnEnter(this);
        }

        public void FireEvent(object sender, int eventId)
        {
            FireEvent(sender, eventId, null);
        }

        public void FireEvent(object sender, int eventId, object userData)
        {
            m_CurrentState.OnEvent(this, sender, eventId, userData);
        }

        internal void ChangeState(Type stateType)
        {
            m_CurrentState.OnLeave(this, false);
            Start(stateType);
        }

        internal override void Update(float elapseSeconds, float realElapseSeconds)
        {
            if (m_CurrentState == null)
            {
                return;
            }

            CurrentStateTime += elapseSeconds;
            m_CurrentState.OnUpdate(this, elapseSeconds, realElapseSeconds);
        }

        internal override void Shutdown()
        {
            // UGF also calls OnDestroy on every state when shutting down; this stub's FsmState has
            // no such method.
            m_CurrentState?.OnLeave(this, true);
            m_CurrentState = null;
        }
    }
}

namespace UnityGameFramework.Runtime
{
    using GameFramework.Fsm;

    public sealed class FsmComponent : GameFrameworkComponent
    {
        private readonly List<FsmBase> m_Fsms = new List<FsmBase>();

        public IFsm<T> CreateFsm<T>(T owner, params FsmState<T>[] states) where T : class
        {
            // UGF throws when a machine with the same owner type and name already exists, an
            // unnamed one counting as the empty name; no such check is made here.
            Fsm<T> fsm = new Fsm<T>(owner, states);
            m_Fsms.Add(fsm);
            return fsm;
        }

        /// <summary>
        /// The name only tells apart the machines of one owner type; nothing here looks a machine up by it.
        /// </summary>
        public IFsm<T> CreateFsm<T>(string name, T owner, params FsmState<T>[] states) where T : class
        {
            return CreateFsm(owner, states);
        }

        public void DestroyFsm<T>(IFsm<T> fsm) where T : class
        {
            Fsm<T> destroyed = (Fsm<T>)fsm;
            m_Fsms.Remove(destroyed);
            destroyed.IsDestroyed = true;
            destroyed.Shutdown();
        }

        /// <summary>
        /// Updates the machines that exist when the frame's update starts; one created meanwhile starts updating
        /// on the next frame, one destroyed meanwhile is skipped.
        /// </summary>
        private void Update()
        {
            foreach (FsmBase fsm in m_Fsms.ToArray())
            {
                if (!fsm.IsDestroyed)
                {
                    fsm.Update(Time.deltaTime, Time.unscaledDeltaTime);
                }
            }
        }
    }
}
