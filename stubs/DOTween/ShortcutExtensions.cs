// Stand-in for DOTween's shortcuts (DG.Tweening.ShortcutExtensions): DO... tweens of transforms, cameras and materials, and control by target.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>Each shortcut makes a tween whose target is the object it was called on (so DOKill on it stops it).</summary>
    public static class ShortcutExtensions
    {
        static readonly System.Random _random = new System.Random();

        internal static T Targeted<T>(this T t, object target) where T : Tween
        {
            t.target = target;
            return t;
        }

        static TweenerCore<Vector3, Vector3, VectorOptions> Axis(TweenerCore<Vector3, Vector3, VectorOptions> t, AxisConstraint axis, bool snapping)
        {
            t.plugOptions.axisConstraint = axis;
            t.plugOptions.snapping = snapping;
            return t;
        }

        static TweenerCore<Vector3, Vector3, VectorOptions> Snap(TweenerCore<Vector3, Vector3, VectorOptions> t, bool snapping)
        {
            t.plugOptions.snapping = snapping;
            return t;
        }

        // ---- Transform: position

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            Snap(DOTween.To(() => target.position, x => target.position = x, endValue, duration), snapping).Targeted(target);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            Axis(DOTween.To(() => target.position, x => target.position = x, new Vector3(endValue, 0f, 0f), duration), AxisConstraint.X, snapping).Targeted(target);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            Axis(DOTween.To(() => target.position, x => target.position = x, new Vector3(0f, endValue, 0f), duration), AxisConstraint.Y, snapping).Targeted(target);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveZ(this Transform target, float endValue, float duration, bool snapping = false) =>
            Axis(DOTween.To(() => target.position, x => target.position = x, new Vector3(0f, 0f, endValue), duration), AxisConstraint.Z, snapping).Targeted(target);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            Snap(DOTween.To(() => target.localPosition, x => target.localPosition = x, endValue, duration), snapping).Targeted(target);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            Axis(DOTween.To(() => target.localPosition, x => target.localPosition = x, new Vector3(endValue, 0f, 0f), duration), AxisConstraint.X, snapping).Targeted(target);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            Axis(DOTween.To(() => target.localPosition, x => target.localPosition = x, new Vector3(0f, endValue, 0f), duration), AxisConstraint.Y, snapping).Targeted(target);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveZ(this Transform target, float endValue, float duration, bool snapping = false) =>
            Axis(DOTween.To(() => target.localPosition, x => target.localPosition = x, new Vector3(0f, 0f, endValue), duration), AxisConstraint.Z, snapping).Targeted(target);

        // ---- Transform: rotation

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            var t = DOTween.To(() => target.rotation, x => target.rotation = x, endValue, duration).Targeted(target);
            t.plugOptions.rotateMode = mode;
            return t;
        }

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            var t = DOTween.To(() => target.localRotation, x => target.localRotation = x, endValue, duration).Targeted(target);
            t.plugOptions.rotateMode = mode;
            return t;
        }

        public static TweenerCore<Quaternion, Quaternion, NoOptions> DORotateQuaternion(this Transform target, Quaternion endValue, float duration) =>
            new TweenerCore<Quaternion, Quaternion, NoOptions>(PureQuaternionPlugin.Instance, () => target.rotation, x => target.rotation = x, endValue, duration).Targeted(target);

        public static TweenerCore<Quaternion, Quaternion, NoOptions> DOLocalRotateQuaternion(this Transform target, Quaternion endValue, float duration) =>
            new TweenerCore<Quaternion, Quaternion, NoOptions>(PureQuaternionPlugin.Instance, () => target.localRotation, x => target.localRotation = x, endValue, duration).Targeted(target);

        /// <summary>Turns the transform to face towards (only around the constrained axis when one is given).</summary>
        public static Tweener DOLookAt(this Transform target, Vector3 towards, float duration, AxisConstraint axisConstraint = AxisConstraint.None, Vector3? up = null)
        {
            var t = DOTween.To(() => target.rotation, x => target.rotation = x, Vector3.zero, duration).Targeted(target);
            t.plugOptions.rotateMode = RotateMode.Fast;
            t.onStartup = () =>
            {
                var direction = towards - target.position;
                var current = target.rotation.eulerAngles;
                var end = direction.sqrMagnitude > 0f ? Quaternion.LookRotation(direction, up ?? Vector3.up).eulerAngles : current;
                switch (axisConstraint)
                {
                    case AxisConstraint.X:
                        end = new Vector3(end.x, current.y, current.z);
                        break;
                    case AxisConstraint.Y:
                        end = new Vector3(current.x, end.y, current.z);
                        break;
                    case AxisConstraint.Z:
                        end = new Vector3(current.x, current.y, end.z);
                        break;
                }
                t.endValue = end;
            };
            return t;
        }

        // ---- Transform: scale

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration) =>
            DOTween.To(() => target.localScale, x => target.localScale = x, endValue, duration).Targeted(target);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration) =>
            target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleX(this Transform target, float endValue, float duration) =>
            Axis(DOTween.To(() => target.localScale, x => target.localScale = x, new Vector3(endValue, 0f, 0f), duration), AxisConstraint.X, false).Targeted(target);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleY(this Transform target, float endValue, float duration) =>
            Axis(DOTween.To(() => target.localScale, x => target.localScale = x, new Vector3(0f, endValue, 0f), duration), AxisConstraint.Y, false).Targeted(target);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleZ(this Transform target, float endValue, float duration) =>
            Axis(DOTween.To(() => target.localScale, x => target.localScale = x, new Vector3(0f, 0f, endValue), duration), AxisConstraint.Z, false).Targeted(target);

        // ---- Transform: jumps, paths

        /// <summary>Moves to endValue in numJumps hops of jumpPower height; a sequence.</summary>
        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false) =>
            Jump(target, () => target.position, x => target.position = x, endValue, jumpPower, numJumps, duration, snapping);

        public static Sequence DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false) =>
            Jump(target, () => target.localPosition, x => target.localPosition = x, endValue, jumpPower, numJumps, duration, snapping);

        internal static Sequence Jump(object target, Func<Vector3> get, Action<Vector3> set, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping)
        {
            numJumps = Math.Max(1, numJumps);
            var start = Vector3.zero;
            var k = 0f;
            var hop = DOTween.To(() => k, x =>
            {
                k = x;
                var hopTime = Math.Min(x, 1f) * numJumps;
                var f = hopTime - (float)Math.Floor(hopTime);
                if (x >= 1f)
                {
                    f = 0f;
                }
                var p = Vector3.LerpUnclamped(start, endValue, x) + Vector3.up * (jumpPower * 4f * f * (1f - f));
                set(snapping ? new Vector3((float)Math.Round(p.x), (float)Math.Round(p.y), (float)Math.Round(p.z)) : p);
            }, 1f, duration).SetEase(Ease.Linear);
            hop.onStartup = () => start = get();
            hop.target = target;
            return DOTween.Sequence().Append(hop).Targeted(target);
        }

        /// <summary>Moves along waypoints (the current position first) at constant speed.</summary>
        public static TweenerCore<Vector3, Path, PathOptions> DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null) =>
            PathTween(target, false, path, duration, pathType, pathMode, resolution);

        public static TweenerCore<Vector3, Path, PathOptions> DOPath(this Transform target, List<Vector3> path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null) =>
            PathTween(target, false, path?.ToArray(), duration, pathType, pathMode, resolution);

        public static TweenerCore<Vector3, Path, PathOptions> DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null) =>
            PathTween(target, true, path, duration, pathType, pathMode, resolution);

        public static TweenerCore<Vector3, Path, PathOptions> DOLocalPath(this Transform target, List<Vector3> path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null) =>
            PathTween(target, true, path?.ToArray(), duration, pathType, pathMode, resolution);

        /// <summary>
        /// The gizmoColor argument of the DOPath and DOLocalPath overloads never reaches here, so
        /// this stub ignores it. DOTween uses it as the colour of the path's editor gizmo.
        /// </summary>
        static TweenerCore<Vector3, Path, PathOptions> PathTween(Transform target, bool local, Vector3[] waypoints, float duration, PathType pathType, PathMode pathMode, int resolution)
        {
            var path = new Path(pathType, (Vector3[])(waypoints ?? new Vector3[0]).Clone(), resolution);
            var t = local
                ? new TweenerCore<Vector3, Path, PathOptions>(PathPlugin.Instance, () => target.localPosition, x => target.localPosition = x, path, duration)
                : new TweenerCore<Vector3, Path, PathOptions>(PathPlugin.Instance, () => target.position, x => target.position = x, path, duration);
            t.plugOptions.mode = pathMode;
            t.plugOptions.useLocalPosition = local;
            t.plugOptions.up = Vector3.up;
            return t.Targeted(target);
        }

        // ---- Transform: punches and shakes (they end where they started)

        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f, bool snapping = false) =>
            Offsets(target, () => target.localPosition, x => target.localPosition = x, PunchOffsets(punch, duration, vibrato, elasticity), snapping);

        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f) =>
            Offsets(target, () => target.localScale, x => target.localScale = x, PunchOffsets(punch, duration, vibrato, elasticity), false);

        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true) =>
            target.DOShakePosition(duration, new Vector3(strength, strength, strength), vibrato, randomness, snapping, fadeOut);

        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true) =>
            Offsets(target, () => target.localPosition, x => target.localPosition = x, ShakeOffsets(strength, duration, vibrato, randomness, fadeOut), snapping);

        public static Tweener DOShakeRotation(this Transform target, float duration, float strength = 90f, int vibrato = 10, float randomness = 90f, bool fadeOut = true) =>
            target.DOShakeRotation(duration, new Vector3(strength, strength, strength), vibrato, randomness, fadeOut);

        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool fadeOut = true) =>
            Offsets(target, () => target.localEulerAngles, x => target.localRotation = Quaternion.Euler(x), ShakeOffsets(strength, duration, vibrato, randomness, fadeOut), false);

        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool fadeOut = true) =>
            target.DOShakeScale(duration, new Vector3(strength, strength, strength), vibrato, randomness, fadeOut);

        public static Tweener DOShakeScale(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool fadeOut = true) =>
            Offsets(target, () => target.localScale, x => target.localScale = x, ShakeOffsets(strength, duration, vibrato, randomness, fadeOut), false);

        internal static Tweener Offsets(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, (Vector3[] offsets, float[] durations, float duration) run, bool snapping)
        {
            var t = new TweenerCore<Vector3, Vector3[], Vector3ArrayOptions>(Vector3ArrayPlugin.Instance, getter, setter, run.offsets, run.duration);
            t.plugOptions.durations = run.durations;
            t.plugOptions.snapping = snapping;
            t.easeType = Ease.Linear;
            return t.Targeted(target);
        }

        // Offsets that swing to alternate sides of the punch, shrinking to nothing.
        internal static (Vector3[], float[], float) PunchOffsets(Vector3 punch, float duration, int vibrato, float elasticity)
        {
            var count = Math.Max(2, (int)(vibrato * duration) + 1);
            var offsets = new Vector3[count];
            var durations = new float[count];
            for (var i = 0; i < count; i++)
            {
                var decay = 1f - (float)i / count;
                offsets[i] = i == count - 1 ? Vector3.zero : punch * (i == 0 ? 1f : (i % 2 == 0 ? 1f : -1f) * Mathf.Clamp01(elasticity) * decay);
                // In this stub every segment gets an equal share of the duration. DOTween gives
                // each later punch segment a longer share, so the swings slow down as they shrink.
                durations[i] = 1f / count;
            }
            return (offsets, durations, duration);
        }

        // Random offsets within strength, each turned by up to randomness degrees from the opposite of the last, fading out.
        internal static (Vector3[], float[], float) ShakeOffsets(Vector3 strength, float duration, int vibrato, float randomness, bool fadeOut)
        {
            var count = Math.Max(2, (int)(vibrato * duration) + 1);
            var offsets = new Vector3[count];
            var durations = new float[count];
            var angle = (float)(_random.NextDouble() * 360.0);
            for (var i = 0; i < count; i++)
            {
                var decay = fadeOut ? 1f - (float)i / count : 1f;
                angle += 180f + (float)((_random.NextDouble() * 2.0 - 1.0) * randomness);
                var rad = angle * Mathf.Deg2Rad;
                var tilt = (float)((_random.NextDouble() * 2.0 - 1.0) * Math.PI);
                var direction = new Vector3(Mathf.Cos(rad) * Mathf.Cos(tilt), Mathf.Sin(rad), Mathf.Cos(rad) * Mathf.Sin(tilt));
                offsets[i] = i == count - 1 ? Vector3.zero : Vector3.Scale(direction, strength) * decay;
                // In this stub every segment gets an equal share of the duration. DOTween gives
                // each later shake segment a longer share of the total.
                durations[i] = 1f / count;
            }
            return (offsets, durations, duration);
        }

        // ---- Transform: blendable (several may run at once; each adds its own change)

        public static Tweener DOBlendableMoveBy(this Transform target, Vector3 byValue, float duration, bool snapping = false)
        {
            // The snapping argument is ignored in this stub. DOTween rounds the blended values to
            // whole numbers when it is true.
            var to = Vector3.zero;
            return DOTween.To(() => to, x =>
            {
                var diff = x - to;
                to = x;
                target.position += diff;
            }, byValue, duration).Targeted(target);
        }

        public static Tweener DOBlendableLocalMoveBy(this Transform target, Vector3 byValue, float duration, bool snapping = false)
        {
            // As in DOBlendableMoveBy, the snapping argument is ignored here, while DOTween
            // honours it.
            var to = Vector3.zero;
            return DOTween.To(() => to, x =>
            {
                var diff = x - to;
                to = x;
                target.localPosition += diff;
            }, byValue, duration).Targeted(target);
        }

        public static Tweener DOBlendableRotateBy(this Transform target, Vector3 byValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            var to = Quaternion.identity;
            var t = DOTween.To(() => to, x =>
            {
                var diff = x * Quaternion.Inverse(to);
                to = x;
                target.rotation = diff * target.rotation;
            }, byValue, duration).Targeted(target);
            t.plugOptions.rotateMode = mode;
            return t;
        }

        public static Tweener DOBlendableLocalRotateBy(this Transform target, Vector3 byValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            var to = Quaternion.identity;
            var t = DOTween.To(() => to, x =>
            {
                var diff = x * Quaternion.Inverse(to);
                to = x;
                target.localRotation = diff * target.localRotation;
            }, byValue, duration).Targeted(target);
            t.plugOptions.rotateMode = mode;
            return t;
        }

        // ---- Camera

        public static TweenerCore<float, float, FloatOptions> DOOrthoSize(this Camera target, float endValue, float duration) =>
            DOTween.To(() => target.orthographicSize, x => target.orthographicSize = x, endValue, duration).Targeted(target);

        public static TweenerCore<float, float, FloatOptions> DOFieldOfView(this Camera target, float endValue, float duration) =>
            DOTween.To(() => target.fieldOfView, x => target.fieldOfView = x, endValue, duration).Targeted(target);

        public static TweenerCore<float, float, FloatOptions> DONearClipPlane(this Camera target, float endValue, float duration) =>
            DOTween.To(() => target.nearClipPlane, x => target.nearClipPlane = x, endValue, duration).Targeted(target);

        public static Tweener DOShakePosition(this Camera target, float duration, float strength = 3f, int vibrato = 10, float randomness = 90f, bool fadeOut = true) =>
            target.DOShakePosition(duration, new Vector3(strength, strength, strength), vibrato, randomness, fadeOut);

        public static Tweener DOShakePosition(this Camera target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            var transform = target.transform;
            return Offsets(target, () => transform.localPosition, x => transform.localPosition = x, ShakeOffsets(strength, duration, vibrato, randomness, fadeOut), false);
        }

        public static Tweener DOShakeRotation(this Camera target, float duration, float strength = 90f, int vibrato = 10, float randomness = 90f, bool fadeOut = true) =>
            target.DOShakeRotation(duration, new Vector3(strength, strength, strength), vibrato, randomness, fadeOut);

        public static Tweener DOShakeRotation(this Camera target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            var transform = target.transform;
            return Offsets(target, () => transform.localEulerAngles, x => transform.localRotation = Quaternion.Euler(x), ShakeOffsets(strength, duration, vibrato, randomness, fadeOut), false);
        }

        // ---- Material

        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Material target, Color endValue, float duration) =>
            DOTween.To(() => target.color, x => target.color = x, endValue, duration).Targeted(target);

        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Material target, Color endValue, string property, float duration) =>
            DOTween.To(() => target.GetColor(property), x => target.SetColor(property, x), endValue, duration).Targeted(target);

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Material target, float endValue, float duration)
        {
            var t = DOTween.To(() => target.color, x => target.color = x, new Color(0f, 0f, 0f, endValue), duration).Targeted(target);
            t.plugOptions.alphaOnly = true;
            return t;
        }

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Material target, float endValue, string property, float duration)
        {
            var t = DOTween.To(() => target.GetColor(property), x => target.SetColor(property, x), new Color(0f, 0f, 0f, endValue), duration).Targeted(target);
            t.plugOptions.alphaOnly = true;
            return t;
        }

        public static TweenerCore<float, float, FloatOptions> DOFloat(this Material target, float endValue, string property, float duration) =>
            DOTween.To(() => target.GetFloat(property), x => target.SetFloat(property, x), endValue, duration).Targeted(target);

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOOffset(this Material target, Vector2 endValue, float duration) =>
            DOTween.To(() => target.mainTextureOffset, x => target.mainTextureOffset = x, endValue, duration).Targeted(target);

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOOffset(this Material target, Vector2 endValue, string property, float duration) =>
            DOTween.To(() => target.GetTextureOffset(property), x => target.SetTextureOffset(property, x), endValue, duration).Targeted(target);

        // ---- Control by target

        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);

        public static int DOKill(this Material target, bool complete = false) => DOTween.Kill(target, complete);

        public static int DOPause(this Component target) => Each(target, t => t.Pause());

        public static int DOPause(this Material target) => Each(target, t => t.Pause());

        public static int DOPlay(this Component target) => Each(target, t => t.Play());

        public static int DOPlayForward(this Component target) => Each(target, t => t.PlayForward());

        public static int DOPlayForward(this Material target) => Each(target, t => t.PlayForward());

        public static int DOTogglePause(this Component target) => Each(target, t => t.TogglePause());

        static int Each(object target, Action<Tween> action)
        {
            if (target == null)
            {
                return 0;
            }
            var found = TweenManager.Find(target);
            foreach (var t in found)
            {
                action(t);
            }
            return found.Count;
        }
    }
}
