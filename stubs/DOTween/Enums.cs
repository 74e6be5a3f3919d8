// Stand-in for DOTween's enums (DG.Tweening): ease types, loop types, rotation and path modes.
namespace DG.Tweening
{
    /// <summary>The easing functions; OutQuad is the default of a tweener, Linear of a sequence.</summary>
    public enum Ease
    {
        Unset,
        Linear,
        InSine,
        OutSine,
        InOutSine,
        InQuad,
        OutQuad,
        InOutQuad,
        InCubic,
        OutCubic,
        InOutCubic,
        InQuart,
        OutQuart,
        InOutQuart,
        InQuint,
        OutQuint,
        InOutQuint,
        InExpo,
        OutExpo,
        InOutExpo,
        InCirc,
        OutCirc,
        InOutCirc,
        InElastic,
        OutElastic,
        InOutElastic,
        InBack,
        OutBack,
        InOutBack,
        InBounce,
        OutBounce,
        InOutBounce,
        Flash,
        InFlash,
        OutFlash,
        InOutFlash,
        INTERNAL_Zero,
        INTERNAL_Custom,
    }

    public enum LoopType
    {
        /// <summary>Each loop starts again from the start value.</summary>
        Restart,
        /// <summary>Odd loops play backwards.</summary>
        Yoyo,
        /// <summary>Each loop continues from where the previous one ended.</summary>
        Incremental,
    }

    public enum RotateMode
    {
        /// <summary>The shortest way to the end rotation (never beyond 360°).</summary>
        Fast,
        /// <summary>Euler angles interpolated as given, so 720° turns twice.</summary>
        FastBeyond360,
        /// <summary>The end value is added around the world axes.</summary>
        WorldAxisAdd,
        /// <summary>The end value is added around the object's own axes.</summary>
        LocalAxisAdd,
    }

    public enum PathType
    {
        Linear,
        CatmullRom,
        /// <summary>Waypoints in threes: the point, then its two control points.</summary>
        CubicBezier,
    }

    /// <summary>How a path tween orients its target when it looks ahead (SetLookAt).</summary>
    public enum PathMode
    {
        Ignore,
        Full3D,
        TopDown2D,
        Sidescroller2D,
    }

    [System.Flags]
    public enum AxisConstraint
    {
        None = 0,
        X = 2,
        Y = 4,
        Z = 8,
    }

    public enum UpdateType
    {
        Normal,
        Late,
        Fixed,
    }

    /// <summary>What a tween does when the GameObject given to SetLink goes.</summary>
    public enum LinkBehaviour
    {
        KillOnDestroy,
    }
}
