// Stand-in for DOTween's generic tweener (DG.Tweening.Core.TweenerCore): a getter, a setter and a plugin that interpolates.
using DG.Tweening.Core.Enums;
using DG.Tweening.Plugins.Core;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>
    /// Tweens a value of type T1 read by <c>getter</c> and written by <c>setter</c>; T2 is how the start and end
    /// are kept (the same type, or e.g. Euler angles for a rotation, or a Path).
    /// </summary>
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct, IPlugOptions
    {
        internal T2 startValue;
        internal T2 endValue;
        internal T2 changeValue;
        internal TPlugOptions plugOptions;
        internal DOGetter<T1> getter;
        internal DOSetter<T1> setter;
        internal readonly ABSTweenPlugin<T1, T2, TPlugOptions> plugin;

        internal TweenerCore(ABSTweenPlugin<T1, T2, TPlugOptions> plugin, DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration)
        {
            this.plugin = plugin;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            TweenManager.Add(this);
        }

        internal override bool Startup()
        {
            onStartup?.Invoke();
            onStartup = null;
            if (!isFrom)
            {
                if (!TryGet(out var current))
                {
                    return false;
                }
                startValue = plugin.ConvertToStartValue(this, current);
                if (isRelative)
                {
                    endValue = plugin.Add(startValue, endValue);
                }
            }
            changeValue = plugin.Change(startValue, endValue);
            if (isSpeedBased)
            {
                var speed = duration;
                duration = speed > 0f ? plugin.Distance(this, changeValue) / speed : 0f;
            }
            plugin.OnStartup(this);
            startupDone = true;
            return true;
        }

        internal override void SetFrom(bool relative)
        {
            if (startupDone || !TryGet(out var current))
            {
                return;
            }
            onStartup?.Invoke();
            onStartup = null;
            var currentValue = plugin.ConvertToStartValue(this, current);
            SetFrom(relative ? plugin.Add(currentValue, endValue) : endValue, currentValue);
        }

        internal void SetFrom(T2 from, T2 to)
        {
            isFrom = true;
            startValue = from;
            endValue = to;
            changeValue = plugin.Change(startValue, endValue);
            Set(plugin.Evaluate(this, 0f, 0));
        }

        internal override void ApplyTime(int fromLoop, float fromPosition, int toLoop, float toPosition, UpdateMode mode, bool silent)
        {
            var time = loopType == LoopType.Yoyo && toLoop % 2 == 1 ? duration - toPosition : toPosition;
            var eased = EasedPercentage(time);
            Set(plugin.Evaluate(this, eased, loopType == LoopType.Incremental ? toLoop : 0));
        }

        internal bool TryGet(out T1 value)
        {
            try
            {
                value = getter();
                return true;
            }
            catch (System.Exception e)
            {
                value = default;
                SafeModeCaught(e);
                return false;
            }
        }

        void Set(T1 value)
        {
            try
            {
                setter(value);
            }
            catch (System.Exception e)
            {
                SafeModeCaught(e);
                Kill();
            }
        }

        // As the library's safe mode does: a getter or setter that fails stops its tween with a warning.
        void SafeModeCaught(System.Exception e)
        {
            if (!TargetGone)
            {
                UnityEngine.Debug.LogWarning("DOTween safe mode: a tween's getter or setter failed and the tween was stopped: " + e);
            }
        }
    }
}

namespace DG.Tweening.Plugins.Core
{
    using DG.Tweening.Core;

    /// <summary>How one type of value is read, compared and interpolated by a tweener.</summary>
    internal abstract class ABSTweenPlugin<T1, T2, TPlugOptions> where TPlugOptions : struct, IPlugOptions
    {
        /// <summary>The start value taken from the current one.</summary>
        internal abstract T2 ConvertToStartValue(TweenerCore<T1, T2, TPlugOptions> t, T1 value);

        internal abstract T2 Add(T2 a, T2 b);

        /// <summary>end - start.</summary>
        internal abstract T2 Change(T2 start, T2 end);

        /// <summary>The length of a change, for speed-based tweens.</summary>
        internal abstract float Distance(TweenerCore<T1, T2, TPlugOptions> t, T2 change);

        /// <summary>The value at the eased percentage (0 start, 1 end); increments are completed incremental loops.</summary>
        internal abstract T1 Evaluate(TweenerCore<T1, T2, TPlugOptions> t, float eased, int increments);

        internal virtual void OnStartup(TweenerCore<T1, T2, TPlugOptions> t)
        {
        }
    }
}
