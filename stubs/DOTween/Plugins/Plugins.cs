// Stand-in for DOTween's value plugins (DG.Tweening.Plugins): how each type of value is interpolated.
using System;
using System.Text;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening.Plugins
{
    internal class FloatPlugin : ABSTweenPlugin<float, float, FloatOptions>
    {
        internal static readonly FloatPlugin Instance = new FloatPlugin();

        internal override float ConvertToStartValue(TweenerCore<float, float, FloatOptions> t, float value) => value;

        internal override float Add(float a, float b) => a + b;

        internal override float Change(float start, float end) => end - start;

        internal override float Distance(TweenerCore<float, float, FloatOptions> t, float change) => Math.Abs(change);

        internal override float Evaluate(TweenerCore<float, float, FloatOptions> t, float eased, int increments)
        {
            var k = increments + eased;
            var v = k == 1f ? t.endValue : t.startValue + t.changeValue * k;
            return t.plugOptions.snapping ? (float)Math.Round(v) : v;
        }
    }

    internal class IntPlugin : ABSTweenPlugin<int, int, NoOptions>
    {
        internal static readonly IntPlugin Instance = new IntPlugin();

        internal override int ConvertToStartValue(TweenerCore<int, int, NoOptions> t, int value) => value;

        internal override int Add(int a, int b) => a + b;

        internal override int Change(int start, int end) => end - start;

        internal override float Distance(TweenerCore<int, int, NoOptions> t, int change) => Math.Abs(change);

        internal override int Evaluate(TweenerCore<int, int, NoOptions> t, float eased, int increments) =>
            increments + eased == 1f ? t.endValue : (int)Math.Round(t.startValue + t.changeValue * (increments + (double)eased));
    }

    internal class Vector2Plugin : ABSTweenPlugin<Vector2, Vector2, VectorOptions>
    {
        internal static readonly Vector2Plugin Instance = new Vector2Plugin();

        internal override Vector2 ConvertToStartValue(TweenerCore<Vector2, Vector2, VectorOptions> t, Vector2 value) => value;

        internal override Vector2 Add(Vector2 a, Vector2 b) => a + b;

        internal override Vector2 Change(Vector2 start, Vector2 end) => end - start;

        internal override float Distance(TweenerCore<Vector2, Vector2, VectorOptions> t, Vector2 change) => change.magnitude;

        internal override Vector2 Evaluate(TweenerCore<Vector2, Vector2, VectorOptions> t, float eased, int increments)
        {
            var k = increments + eased;
            var v = k == 1f ? t.endValue : t.startValue + t.changeValue * k;
            var o = t.plugOptions;
            if (o.axisConstraint != AxisConstraint.None)
            {
                var current = t.getter();
                v = o.axisConstraint == AxisConstraint.X ? new Vector2(v.x, current.y) : new Vector2(current.x, v.y);
            }
            return o.snapping ? new Vector2((float)Math.Round(v.x), (float)Math.Round(v.y)) : v;
        }
    }

    internal class Vector3Plugin : ABSTweenPlugin<Vector3, Vector3, VectorOptions>
    {
        internal static readonly Vector3Plugin Instance = new Vector3Plugin();

        internal override Vector3 ConvertToStartValue(TweenerCore<Vector3, Vector3, VectorOptions> t, Vector3 value) => value;

        internal override Vector3 Add(Vector3 a, Vector3 b) => a + b;

        internal override Vector3 Change(Vector3 start, Vector3 end) => end - start;

        internal override float Distance(TweenerCore<Vector3, Vector3, VectorOptions> t, Vector3 change)
        {
            switch (t.plugOptions.axisConstraint)
            {
                case AxisConstraint.X:
                    return Math.Abs(change.x);
                case AxisConstraint.Y:
                    return Math.Abs(change.y);
                case AxisConstraint.Z:
                    return Math.Abs(change.z);
                default:
                    return change.magnitude;
            }
        }

        internal override Vector3 Evaluate(TweenerCore<Vector3, Vector3, VectorOptions> t, float eased, int increments)
        {
            var k = increments + eased;
            var v = k == 1f ? t.endValue : t.startValue + t.changeValue * k;
            var o = t.plugOptions;
            if (o.axisConstraint != AxisConstraint.None)
            {
                var current = t.getter();
                switch (o.axisConstraint)
                {
                    case AxisConstraint.X:
                        current.x = v.x;
                        break;
                    case AxisConstraint.Y:
                        current.y = v.y;
                        break;
                    case AxisConstraint.Z:
                        current.z = v.z;
                        break;
                }
                v = current;
            }
            return o.snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;
        }
    }

    internal class Vector4Plugin : ABSTweenPlugin<Vector4, Vector4, VectorOptions>
    {
        internal static readonly Vector4Plugin Instance = new Vector4Plugin();

        internal override Vector4 ConvertToStartValue(TweenerCore<Vector4, Vector4, VectorOptions> t, Vector4 value) => value;

        internal override Vector4 Add(Vector4 a, Vector4 b) => a + b;

        internal override Vector4 Change(Vector4 start, Vector4 end) => end - start;

        internal override float Distance(TweenerCore<Vector4, Vector4, VectorOptions> t, Vector4 change) => change.magnitude;

        /// <summary>
        /// This ignores the snapping and axis-constraint options, which DOTween's own Vector4
        /// plugin applies. So a Vector4 tween here always moves all four components, unrounded.
        /// </summary>
        internal override Vector4 Evaluate(TweenerCore<Vector4, Vector4, VectorOptions> t, float eased, int increments) =>
            increments + eased == 1f ? t.endValue : t.startValue + t.changeValue * (increments + eased);
    }

    internal class ColorPlugin : ABSTweenPlugin<Color, Color, ColorOptions>
    {
        internal static readonly ColorPlugin Instance = new ColorPlugin();

        internal override Color ConvertToStartValue(TweenerCore<Color, Color, ColorOptions> t, Color value) => value;

        internal override Color Add(Color a, Color b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a);

        internal override Color Change(Color start, Color end) => new Color(end.r - start.r, end.g - start.g, end.b - start.b, end.a - start.a);

        internal override float Distance(TweenerCore<Color, Color, ColorOptions> t, Color change) => 1f;

        internal override Color Evaluate(TweenerCore<Color, Color, ColorOptions> t, float eased, int increments)
        {
            var k = increments + eased;
            var s = t.startValue;
            var c = t.changeValue;
            var end = k == 1f ? t.endValue : new Color(s.r + c.r * k, s.g + c.g * k, s.b + c.b * k, s.a + c.a * k);
            if (t.plugOptions.alphaOnly)
            {
                var current = t.getter();
                current.a = end.a;
                return current;
            }
            return end;
        }
    }

    /// <summary>A rotation kept as Euler angles and turned according to the RotateMode.</summary>
    internal class QuaternionPlugin : ABSTweenPlugin<Quaternion, Vector3, QuaternionOptions>
    {
        internal static readonly QuaternionPlugin Instance = new QuaternionPlugin();

        internal override Vector3 ConvertToStartValue(TweenerCore<Quaternion, Vector3, QuaternionOptions> t, Quaternion value) => value.eulerAngles;

        internal override Vector3 Add(Vector3 a, Vector3 b) => a + b;

        internal override Vector3 Change(Vector3 start, Vector3 end) => end - start;

        internal override float Distance(TweenerCore<Quaternion, Vector3, QuaternionOptions> t, Vector3 change) => change.magnitude;

        internal override Quaternion Evaluate(TweenerCore<Quaternion, Vector3, QuaternionOptions> t, float eased, int increments)
        {
            var k = increments + eased;
            switch (t.plugOptions.rotateMode)
            {
                case RotateMode.Fast:
                    return Quaternion.SlerpUnclamped(Quaternion.Euler(t.startValue), Quaternion.Euler(t.startValue + t.changeValue), k);
                case RotateMode.WorldAxisAdd:
                    return Quaternion.Euler(t.endValue * k) * Quaternion.Euler(t.startValue);
                case RotateMode.LocalAxisAdd:
                    return Quaternion.Euler(t.startValue) * Quaternion.Euler(t.endValue * k);
                default:
                    return Quaternion.Euler(k == 1f ? t.endValue : t.startValue + t.changeValue * k);
            }
        }

        internal override void OnStartup(TweenerCore<Quaternion, Vector3, QuaternionOptions> t)
        {
            var mode = t.plugOptions.rotateMode;
            if (mode == RotateMode.WorldAxisAdd || mode == RotateMode.LocalAxisAdd)
            {
                // The end value is the amount to add, kept as given; a relative setting is already the same thing.
                if (t.isRelative)
                {
                    t.endValue = t.changeValue;
                }
                t.changeValue = t.endValue;
            }
            else if (mode == RotateMode.Fast && !t.isRelative)
            {
                // The shortest way: each axis turns by at most 180°.
                var c = t.changeValue;
                t.changeValue = new Vector3(Mathf.DeltaAngle(0f, c.x), Mathf.DeltaAngle(0f, c.y), Mathf.DeltaAngle(0f, c.z));
            }
        }
    }

    /// <summary>A rotation from one quaternion to another, the shortest way.</summary>
    internal class PureQuaternionPlugin : ABSTweenPlugin<Quaternion, Quaternion, NoOptions>
    {
        internal static readonly PureQuaternionPlugin Instance = new PureQuaternionPlugin();

        internal override Quaternion ConvertToStartValue(TweenerCore<Quaternion, Quaternion, NoOptions> t, Quaternion value) => value;

        internal override Quaternion Add(Quaternion a, Quaternion b) => a * b;

        internal override Quaternion Change(Quaternion start, Quaternion end) => Quaternion.Inverse(start) * end;

        internal override float Distance(TweenerCore<Quaternion, Quaternion, NoOptions> t, Quaternion change) => Quaternion.Angle(Quaternion.identity, change);

        internal override Quaternion Evaluate(TweenerCore<Quaternion, Quaternion, NoOptions> t, float eased, int increments) =>
            Quaternion.SlerpUnclamped(t.startValue, t.endValue, eased);
    }

    /// <summary>Text written out character by character from the left over the start text.</summary>
    internal class StringPlugin : ABSTweenPlugin<string, string, StringOptions>
    {
        internal static readonly StringPlugin Instance = new StringPlugin();

        internal override string ConvertToStartValue(TweenerCore<string, string, StringOptions> t, string value) => value ?? "";

        internal override string Add(string a, string b) => a + b;

        internal override string Change(string start, string end) => end;

        internal override float Distance(TweenerCore<string, string, StringOptions> t, string change) => change?.Length ?? 0;

        internal override string Evaluate(TweenerCore<string, string, StringOptions> t, float eased, int increments)
        {
            var start = t.startValue ?? "";
            var end = t.endValue ?? "";
            eased = Mathf.Clamp01(eased);
            if (eased >= 1f)
            {
                return end;
            }
            var rich = t.plugOptions.richTextEnabled;
            var visible = rich ? VisibleLength(end) : end.Length;
            var count = (int)Math.Round(visible * eased);
            var cut = rich ? IndexAfterVisible(end, count) : count;
            var sb = new StringBuilder(end, 0, cut, Math.Max(start.Length, end.Length));
            if (start.Length > count)
            {
                sb.Append(start, count, start.Length - count);
            }
            return sb.ToString();
        }

        static int VisibleLength(string s)
        {
            var n = 0;
            for (var i = 0; i < s.Length; i++)
            {
                var close = s[i] == '<' ? s.IndexOf('>', i) : -1;
                if (close > i)
                {
                    i = close;
                    continue;
                }
                n++;
            }
            return n;
        }

        // The index in s just past its count-th visible character (tags on the way included whole).
        static int IndexAfterVisible(string s, int count)
        {
            var n = 0;
            var i = 0;
            while (i < s.Length)
            {
                var close = s[i] == '<' ? s.IndexOf('>', i) : -1;
                if (close > i)
                {
                    i = close + 1;
                    continue;
                }
                if (n == count)
                {
                    break;
                }
                n++;
                i++;
            }
            return i;
        }
    }

    /// <summary>A run through offsets from the start value (shakes and punches), ending on the start value.</summary>
    internal class Vector3ArrayPlugin : ABSTweenPlugin<Vector3, Vector3[], Vector3ArrayOptions>
    {
        internal static readonly Vector3ArrayPlugin Instance = new Vector3ArrayPlugin();

        internal override Vector3[] ConvertToStartValue(TweenerCore<Vector3, Vector3[], Vector3ArrayOptions> t, Vector3 value) => new[] { value };

        internal override Vector3[] Add(Vector3[] a, Vector3[] b) => b;

        internal override Vector3[] Change(Vector3[] start, Vector3[] end) => end;

        internal override float Distance(TweenerCore<Vector3, Vector3[], Vector3ArrayOptions> t, Vector3[] change) => 1f;

        internal override Vector3 Evaluate(TweenerCore<Vector3, Vector3[], Vector3ArrayOptions> t, float eased, int increments)
        {
            var origin = t.startValue != null && t.startValue.Length > 0 ? t.startValue[0] : Vector3.zero;
            var offsets = t.endValue;
            var durations = t.plugOptions.durations;
            if (offsets == null || offsets.Length == 0 || durations == null)
            {
                return origin;
            }
            var time = Mathf.Clamp01(eased);
            var previous = Vector3.zero;
            for (var i = 0; i < offsets.Length; i++)
            {
                var d = i < durations.Length ? durations[i] : 0f;
                if (time <= d || i == offsets.Length - 1)
                {
                    var k = d > 0f ? Mathf.Clamp01(time / d) : 1f;
                    var v = origin + Vector3.LerpUnclamped(previous, offsets[i], k);
                    return t.plugOptions.snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;
                }
                time -= d;
                previous = offsets[i];
            }
            return origin;
        }
    }
}
