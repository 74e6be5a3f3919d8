// Stand-in for DOTween's plugin options (DG.Tweening.Plugins.Options): the per-type settings of a tweener.
using UnityEngine;

namespace DG.Tweening.Plugins.Options
{
    public interface IPlugOptions
    {
    }

    public struct NoOptions : IPlugOptions
    {
    }

    public struct FloatOptions : IPlugOptions
    {
        internal bool snapping;
    }

    public struct VectorOptions : IPlugOptions
    {
        /// <summary>When not None, only the named axis is tweened.</summary>
        internal AxisConstraint axisConstraint;
        internal bool snapping;
    }

    public struct QuaternionOptions : IPlugOptions
    {
        internal RotateMode rotateMode;
    }

    public struct ColorOptions : IPlugOptions
    {
        internal bool alphaOnly;
    }

    public struct StringOptions : IPlugOptions
    {
        /// <summary>Rich text tags (&lt;...&gt;) count as no characters and are written whole.</summary>
        internal bool richTextEnabled;
    }

    /// <summary>Offsets of a shake or punch, each reached after its share of the duration.</summary>
    public struct Vector3ArrayOptions : IPlugOptions
    {
        internal float[] durations;
        internal bool snapping;
    }

    public struct PathOptions : IPlugOptions
    {
        internal PathMode mode;
        internal bool isClosedPath;
        internal AxisConstraint lockPositionAxis;
        /// <summary>0 when the target does not orient; otherwise how far ahead (0..1 of the path) it looks.</summary>
        internal float lookAhead;
        internal Vector3 forward;
        internal Vector3 up;
        internal bool useLocalPosition;
    }
}

namespace DG.Tweening.Core.Enums
{
    /// <summary>Why a tween is being moved: by its own update, or sent by Goto (which does not count as starting it).</summary>
    public enum UpdateMode
    {
        Update,
        Goto,
    }
}
