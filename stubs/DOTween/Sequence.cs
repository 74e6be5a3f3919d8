// Stand-in for DOTween's Sequence (DG.Tweening.Sequence): tweens, intervals and callbacks placed on one timeline.
using System.Collections.Generic;
using DG.Tweening.Core.Enums;

namespace DG.Tweening
{
    /// <summary>
    /// A timeline of nested tweens and callbacks. The nested tweens leave the manager and are moved by the sequence:
    /// each from its place on the timeline (its delay added), reading its start value when first reached.
    /// </summary>
    public sealed class Sequence : Tween
    {
        sealed class Item
        {
            public float Start;
            public Tween Tween;
            public TweenCallback Callback;

            public float End => Tween == null ? Start : Start + Tween.FullDuration;
        }

        readonly List<Item> _items = new List<Item>();
        float _lastInsertTime;
        bool _fresh = true;

        internal Sequence()
        {
            easeType = Ease.Linear;
            startupDone = true;
            TweenManager.Add(this);
        }

        internal void DoInsert(float atPosition, Tween t)
        {
            // This stub checks only the added tween and drops a bad one silently. DOTween also
            // refuses additions to a sequence that has already started or been killed, and logs a
            // message when its logging is on.
            if (t == null || !t.active || t.sequenceParent != null || t == this)
            {
                return;
            }
            TweenManager.Remove(t);
            t.sequenceParent = this;
            if (t.loops < 0)
            {
                t.loops = 1;
            }
            var start = atPosition + (t.delayComplete ? 0f : t.delay);
            t.delay = 0f;
            t.delayComplete = true;
            t.isPlaying = true;
            Add(new Item { Start = start, Tween = t });
            _lastInsertTime = atPosition;
        }

        internal void DoAppend(Tween t) => DoInsert(duration, t);

        internal void DoJoin(Tween t) => DoInsert(_lastInsertTime, t);

        internal void DoInsertCallback(float atPosition, TweenCallback callback)
        {
            Add(new Item { Start = atPosition, Callback = callback });
        }

        internal void DoAppendInterval(float interval)
        {
            duration += interval;
        }

        internal void DoPrependInterval(float interval)
        {
            foreach (var item in _items)
            {
                item.Start += interval;
            }
            _lastInsertTime += interval;
            duration += interval;
        }

        void Add(Item item)
        {
            // Kept in order of start time; items starting together stay in the order they were added.
            var index = _items.Count;
            while (index > 0 && _items[index - 1].Start > item.Start)
            {
                index--;
            }
            _items.Insert(index, item);
            if (item.End > duration)
            {
                duration = item.End;
            }
        }

        internal override void ApplyTime(int fromLoop, float fromPosition, int toLoop, float toPosition, UpdateMode mode, bool silent)
        {
            if (toLoop == fromLoop)
            {
                Run(Timeline(fromLoop, fromPosition), Timeline(toLoop, toPosition), mode, silent);
                return;
            }
            if (toLoop > fromLoop)
            {
                Run(Timeline(fromLoop, fromPosition), Timeline(fromLoop, duration), mode, silent);
                for (var loop = fromLoop + 1; loop <= toLoop && active; loop++)
                {
                    if (loopType != LoopType.Yoyo)
                    {
                        RewindItems();
                    }
                    Run(Timeline(loop, 0f), Timeline(loop, loop == toLoop ? toPosition : duration), mode, silent);
                }
                return;
            }
            Run(Timeline(fromLoop, fromPosition), Timeline(fromLoop, 0f), mode, silent);
            for (var loop = fromLoop - 1; loop >= toLoop && active; loop--)
            {
                if (loopType != LoopType.Yoyo)
                {
                    Run(0f, duration, mode, true);
                }
                Run(Timeline(loop, duration), Timeline(loop, loop == toLoop ? toPosition : 0f), mode, silent);
            }
        }

        // The time on the sequence's own timeline for a loop and a time in it (odd Yoyo loops run backwards, eased).
        float Timeline(int loop, float time)
        {
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                time = duration - time;
            }
            if (duration <= 0f || easeType == Ease.Linear)
            {
                return time;
            }
            var eased = EasedPercentage(time) * duration;
            return eased < 0f ? 0f : eased > duration ? duration : eased;
        }

        void RewindItems()
        {
            for (var i = _items.Count - 1; i >= 0; i--)
            {
                var t = _items[i].Tween;
                if (t != null && t.active)
                {
                    t.ResetToStart();
                }
            }
            _fresh = true;
        }

        void Run(float from, float to, UpdateMode mode, bool silent)
        {
            if (to >= from)
            {
                if (_fresh && to >= 0f)
                {
                    from = -1f;
                    _fresh = false;
                }
                foreach (var item in _items.ToArray())
                {
                    if (!active)
                    {
                        return;
                    }
                    if (item.Callback != null)
                    {
                        if (!silent && from < item.Start && item.Start <= to)
                        {
                            Fire(item.Callback);
                        }
                        continue;
                    }
                    if (to < item.Start || from > item.End || !item.Tween.active)
                    {
                        continue;
                    }
                    var local = to - item.Start;
                    item.Tween.GotoFull(local > item.Tween.FullDuration ? item.Tween.FullDuration : local, mode, silent);
                }
                return;
            }
            var items = _items.ToArray();
            for (var i = items.Length - 1; i >= 0; i--)
            {
                if (!active)
                {
                    return;
                }
                var item = items[i];
                if (item.Callback != null)
                {
                    if (!silent && to < item.Start && item.Start <= from)
                    {
                        Fire(item.Callback);
                    }
                    continue;
                }
                if (from < item.Start || to > item.End || !item.Tween.active)
                {
                    continue;
                }
                var local = to - item.Start;
                item.Tween.GotoFull(local < 0f ? 0f : local, mode, silent);
            }
            if (to <= 0f)
            {
                _fresh = true;
            }
        }

        internal override void OnKilled()
        {
            foreach (var item in _items)
            {
                item.Tween?.Kill();
            }
        }
    }
}
