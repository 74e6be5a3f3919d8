// Stand-in for DOTween's tween manager: moves every running tween on the engine's frame loop.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>The running tweens that are not nested in a sequence, moved on EngineLoop.Update (LateUpdate for UpdateType.Late).</summary>
    internal static class TweenManager
    {
        internal static readonly List<Tween> Tweens = new List<Tween>();

        static TweenManager()
        {
            EngineLoop.Update += () => Update(false);
            EngineLoop.LateUpdate += () => Update(true);
        }

        internal static void Add(Tween t)
        {
            Tweens.Add(t);
        }

        internal static void Remove(Tween t)
        {
            Tweens.Remove(t);
        }

        static void Update(bool late)
        {
            foreach (var t in Tweens.ToArray())
            {
                if (!t.active || t.sequenceParent != null || (t.updateType == UpdateType.Late) != late)
                {
                    continue;
                }
                if (t.TargetGone)
                {
                    // As the library's safe mode does: a tween whose target or linked object is destroyed just stops.
                    t.Kill();
                    continue;
                }
                var dt = (t.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime) * t.timeScale * DOTween.timeScale;
                t.Tick(dt);
            }
        }

        /// <summary>The running root tweens whose id or target is the given object (all of them for null).</summary>
        internal static List<Tween> Find(object targetOrId)
        {
            var found = new List<Tween>();
            foreach (var t in Tweens)
            {
                if (t.active && (targetOrId == null || Matches(t, targetOrId)))
                {
                    found.Add(t);
                }
            }
            return found;
        }

        static bool Matches(Tween t, object targetOrId)
        {
            return ReferenceEquals(t.target, targetOrId) || (t.id != null && t.id.Equals(targetOrId));
        }
    }
}
