// Replaces the GameFramework / UnityGameFramework (UGF) framework's event system: GameEventArgs and the Event
// component, whose fired events are dispatched in its next Update. Written from the callers in src/, not from the
// framework's source.
using System;
using System.Collections.Generic;

namespace GameFramework.Event
{
    public abstract class GameEventArgs : EventArgs
    {
        public abstract int Id { get; }

        /// <summary>
        /// Called once the event has been dispatched to every handler.
        /// </summary>
        public virtual void Clear()
        {
        }
    }
}

namespace UnityGameFramework.Runtime
{
    using GameFramework.Event;

    public sealed class EventComponent : GameFrameworkComponent
    {
        private readonly Dictionary<int, EventHandler<GameEventArgs>> m_EventHandlers = new Dictionary<int, EventHandler<GameEventArgs>>();
        private readonly Queue<KeyValuePair<object, GameEventArgs>> m_Events = new Queue<KeyValuePair<object, GameEventArgs>>();

        public void Subscribe(int id, EventHandler<GameEventArgs> handler)
        {
            m_EventHandlers.TryGetValue(id, out EventHandler<GameEventArgs> handlers);
            m_EventHandlers[id] = handlers + handler;
        }

        public void Unsubscribe(int id, EventHandler<GameEventArgs> handler)
        {
            m_EventHandlers[id] -= handler;
        }

        public void Fire(object sender, GameEventArgs e)
        {
            m_Events.Enqueue(new KeyValuePair<object, GameEventArgs>(sender, e));
        }

        public void FireNow(object sender, GameEventArgs e)
        {
            if (m_EventHandlers.TryGetValue(e.Id, out EventHandler<GameEventArgs> handlers))
            {
                handlers?.Invoke(sender, e);
            }

            e.Clear();
        }

        /// <summary>
        /// Events fired by the handlers themselves are dispatched in the same pass.
        /// </summary>
        private void Update()
        {
            while (m_Events.Count > 0)
            {
                KeyValuePair<object, GameEventArgs> fired = m_Events.Dequeue();
                FireNow(fired.Key, fired.Value);
            }
        }
    }
}
