/*
 * Stands in for DOTween's settings and control extensions (DG.Tweening TweenSettingsExtensions,
 * TweenExtensions): chained settings, callbacks, kill, play and waiting for completion.
 */
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        // Every ease runs linear here.
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            t.autoKill = autoKillOnCompletion;
            return t;
        }

        // Tweens are never pooled here, so there is nothing to recycle.
        public static T SetRecyclable<T>(this T t, bool recyclable) where T : Tween
        {
            return t;
        }

        public static TweenerCore<Vector3, Path, PathOptions> SetLookAt(this TweenerCore<Vector3, Path, PathOptions> t, float lookAhead)
        {
            t.plugOptions.lookAhead = lookAhead;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        // As DOTween's safe mode, a null tween is ignored. No caller kills with complete.
        public static void Kill(this Tween t, bool complete = false)
        {
            t?.DoKill();
        }

        public static bool IsComplete(this Tween t)
        {
            return t.complete;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            t.playing = t.active && !t.complete;
            return t;
        }

        // Tweens here only run forward, so this is Play.
        public static void PlayForward(this Tween t)
        {
            t.Play();
        }

        public static CustomYieldInstruction WaitForCompletion(this Tween t)
        {
            return new WaitForTweenCompletion(t);
        }

        private class WaitForTweenCompletion : CustomYieldInstruction
        {
            private readonly Tween m_Tween;

            public WaitForTweenCompletion(Tween tween)
            {
                m_Tween = tween;
            }

            public override bool keepWaiting => m_Tween.active && !m_Tween.complete;
        }
    }
}
