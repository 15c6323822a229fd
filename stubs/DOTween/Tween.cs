/*
 * Stands in for DOTween (DG.Tweening): tweens, tweeners and sequences that advance with the
 * player loop (UnityEngine.Engine.Frame, Time.deltaTime), with delay, loops, callbacks and kill.
 * Every ease runs linear. As in DOTween's safe mode, a tween whose target was destroyed is killed.
 */
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// DOTween defines many more eases, and its tweens default to OutQuad; only these four names
    /// exist here.
    /// </summary>
    public enum Ease
    {
        Linear,
        InQuad,
        InQuart,
        InOutQuad
    }

    /// <summary>
    /// DOTween's LoopType also has Incremental, which this stub lacks; here a loop either restarts
    /// or, for Yoyo, runs backwards.
    /// </summary>
    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public abstract class Tween
    {
        internal float duration;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool autoKill = true;
        internal bool playing = true;
        internal bool active = true;
        internal bool started;
        internal bool complete;
        internal Sequence sequence;
        internal TweenCallback onUpdate;
        internal TweenCallback onComplete;
        internal float position;
        private float m_DelayElapsed;
        private int m_Loop;

        internal Tween()
        {
            TweenManager.Add(this);
        }

        internal float FullDuration => loops < 0 ? float.PositiveInfinity : duration * loops;

        internal abstract bool TargetDestroyed { get; }

        // Takes the start values, on the first render.
        internal virtual void Startup()
        {
        }

        // Shows the tween at time t of one loop.
        internal abstract void Render(float t);

        internal virtual void OnLoopStart()
        {
        }

        internal void Advance(float deltaTime)
        {
            if (m_DelayElapsed < delay)
            {
                m_DelayElapsed += deltaTime;
                if (m_DelayElapsed < delay)
                {
                    return;
                }
                deltaTime = m_DelayElapsed - delay;
            }
            Goto(position + deltaTime);
        }

        // Moves to time `to` over all loops, without the delay.
        internal void Goto(float to)
        {
            if (!started)
            {
                started = true;
                Startup();
            }
            var full = FullDuration;
            to = Math.Min(to, full);
            if (duration > 0)
            {
                var loop = to >= full ? loops - 1 : (int)(to / duration);
                if (loop > m_Loop)
                {
                    Render(LoopTime(m_Loop, duration));
                }
                if (loop != m_Loop)
                {
                    m_Loop = loop;
                    OnLoopStart();
                }
                Render(LoopTime(loop, to - loop * duration));
            }
            else
            {
                Render(0);
            }
            position = to;
            if (to < full)
            {
                complete = false;
            }
            onUpdate?.Invoke();
            if (to >= full && !complete)
            {
                complete = true;
                playing = false;
                onComplete?.Invoke();
                if (autoKill && sequence == null)
                {
                    DoKill();
                }
            }
        }

        private float LoopTime(int loop, float t)
        {
            return loopType == LoopType.Yoyo && loop % 2 == 1 ? duration - t : t;
        }

        internal void DoKill()
        {
            if (!active)
            {
                return;
            }
            active = false;
            playing = false;
            TweenManager.Remove(this);
        }
    }

    public class Tweener : Tween
    {
        internal readonly object target;
        private readonly Func<Action<float>> m_Startup;
        private Action<float> m_Apply;

        // startup reads the start value and returns what sets the value at a ratio from 0 to 1.
        internal Tweener(object target, float duration, Func<Action<float>> startup)
        {
            this.target = target;
            this.duration = duration;
            m_Startup = startup;
        }

        internal override bool TargetDestroyed => target is UnityEngine.Object o && o == null;

        internal override void Startup()
        {
            m_Apply = m_Startup();
        }

        internal override void Render(float t)
        {
            m_Apply(duration > 0 ? t / duration : 1);
        }
    }

    public sealed class Sequence : Tween
    {
        private readonly List<(float start, Tween tween, TweenCallback callback)> m_Items = new List<(float, Tween, TweenCallback)>();
        private float m_Rendered = -1;

        internal override bool TargetDestroyed => m_Items.Exists(i => i.tween != null && i.tween.TargetDestroyed);

        // As in DOTween, nothing can be added once the sequence has started; a tween offered then
        // stays on its own.
        public Sequence Append(Tween t)
        {
            // DOTween's Append logs an error and skips a tween that was killed or is already
            // nested in a sequence; this stub has no such check, so such a tween is added anyway
            // and its duration counted.
            if (!started)
            {
                t.sequence = this;
                TweenManager.Remove(t);
                m_Items.Add((duration, t, null));
                duration += t.FullDuration;
            }
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            if (!started)
            {
                duration += interval;
            }
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            if (!started)
            {
                m_Items.Add((duration, null, callback));
            }
            return this;
        }

        // A new loop starts over: the tweens go back to their start values, the latest first.
        internal override void OnLoopStart()
        {
            for (int i = m_Items.Count - 1; i >= 0; i--)
            {
                var tween = m_Items[i].tween;
                if (tween != null && tween.started)
                {
                    tween.Goto(0);
                }
            }
            m_Rendered = -1;
        }

        internal override void Render(float t)
        {
            foreach (var (start, tween, callback) in m_Items)
            {
                if (tween == null)
                {
                    if (t >= start && m_Rendered < start)
                    {
                        callback();
                    }
                    continue;
                }
                var local = Mathf.Clamp(t - start, 0, tween.FullDuration);
                if (tween.active && t >= start && (!tween.started || local != tween.position))
                {
                    tween.Goto(local);
                }
            }
            m_Rendered = t;
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence()
        {
            return new Sequence();
        }

        public static Tweener To(DOGetter<double> getter, DOSetter<double> setter, double endValue, float duration)
        {
            return new Tweener(null, duration, () =>
            {
                var from = getter();
                return r => setter(from + (endValue - from) * r);
            });
        }

        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            return new Tweener(null, duration, () => r => setter(Mathf.Lerp(startValue, endValue, r)));
        }
    }

    internal static class TweenManager
    {
        private static readonly List<Tween> s_Tweens = new List<Tween>();

        static TweenManager()
        {
            Engine.Frame += Update;
            Engine.Resetting += s_Tweens.Clear;
        }

        internal static void Add(Tween t)
        {
            s_Tweens.Add(t);
        }

        internal static void Remove(Tween t)
        {
            s_Tweens.Remove(t);
        }

        private static void Update()
        {
            foreach (var t in s_Tweens.ToArray())
            {
                if (!t.active || !t.playing)
                {
                    continue;
                }
                if (t.TargetDestroyed)
                {
                    t.DoKill();
                    continue;
                }
                t.Advance(Time.deltaTime);
            }
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>
    /// DOTween's TweenerCore also holds the getter, setter, start, end and change values and the
    /// plugin; this stub keeps only plugOptions, and the values live in the startup closure given
    /// to Tweener.
    /// </summary>
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        public TPlugOptions plugOptions;

        internal TweenerCore(object target, float duration, Func<Action<float>> startup) : base(target, duration, startup)
        {
        }
    }
}
