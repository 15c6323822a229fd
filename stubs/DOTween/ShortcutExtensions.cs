/*
 * Stands in for DOTween's shortcuts (DG.Tweening ShortcutExtensions and its UI module) on
 * Transform, Material and UI graphics. Start values are taken when a tween starts, after its delay;
 * rotations take the short way round.
 */
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum PathType
    {
        Linear,
        CatmullRom
    }

    public enum PathMode
    {
        Full3D
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, () => target.position, v => target.position = v, endValue, duration);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return Axis(target, () => target.position, v => target.position = v, 0, endValue, duration);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return Axis(target, () => target.position, v => target.position = v, 1, endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return Axis(target, () => target.localPosition, v => target.localPosition = v, 0, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return Axis(target, () => target.localPosition, v => target.localPosition = v, 1, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return Rotation(target, () => target.rotation, q => target.rotation = q, endValue, duration);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            return Rotation(target, () => target.localRotation, q => target.localRotation = q, endValue, duration);
        }

        public static TweenerCore<Vector3, Path, PathOptions> DOPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution)
        {
            return PathTween(target, false, path, duration, pathType, resolution);
        }

        public static TweenerCore<Vector3, Path, PathOptions> DOLocalPath(this Transform target, Vector3[] path, float duration)
        {
            // DOTween's DOLocalPath also accepts optional pathType, pathMode, resolution and gizmo
            // colour arguments. This stub accepts none of them and always uses Linear with a
            // resolution of 10.
            return PathTween(target, true, path, duration, PathType.Linear, 10);
        }

        public static Tweener DOColor(this Material target, Color endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                var from = target.color;
                return r => target.color = Color.Lerp(from, endValue, r);
            });
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                var from = target.color.a;
                return r =>
                {
                    var color = target.color;
                    color.a = Mathf.Lerp(from, endValue, r);
                    target.color = color;
                };
            });
        }

        private static Tweener Vector(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                var from = get();
                return r => set(Vector3.Lerp(from, endValue, r));
            });
        }

        // Moves one axis only, so that the others stay free for other tweens.
        private static Tweener Axis(Transform target, Func<Vector3> get, Action<Vector3> set, int axis, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                var from = get()[axis];
                return r =>
                {
                    var v = get();
                    v[axis] = Mathf.Lerp(from, endValue, r);
                    set(v);
                };
            });
        }

        private static Tweener Rotation(Transform target, Func<Quaternion> get, Action<Quaternion> set, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                var from = get().eulerAngles;
                var by = new Vector3(ShortAngle(endValue.x - from.x), ShortAngle(endValue.y - from.y), ShortAngle(endValue.z - from.z));
                return r => set(Quaternion.Euler(from + by * r));
            });
        }

        private static float ShortAngle(float angle)
        {
            angle %= 360;
            return angle > 180 ? angle - 360 : angle < -180 ? angle + 360 : angle;
        }

        private static TweenerCore<Vector3, Path, PathOptions> PathTween(Transform target, bool local, Vector3[] waypoints, float duration, PathType pathType, int resolution)
        {
            TweenerCore<Vector3, Path, PathOptions> tween = null;
            tween = new TweenerCore<Vector3, Path, PathOptions>(target, duration, () =>
            {
                var path = new Path(local ? target.localPosition : target.position, waypoints, pathType, resolution);
                return r =>
                {
                    var point = path.GetPoint(r);
                    if (local)
                    {
                        target.localPosition = point;
                    }
                    else
                    {
                        target.position = point;
                    }
                    var ahead = path.GetPoint(Math.Min(r + tween.plugOptions.lookAhead, 1));
                    if (tween.plugOptions.lookAhead > 0 && ahead != point)
                    {
                        target.LookAt(local && target.parent != null ? target.parent.TransformPoint(ahead) : ahead);
                    }
                };
            });
            return tween;
        }
    }
}
