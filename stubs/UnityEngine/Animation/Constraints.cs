// Stand-in for the engine's UnityEngine.Animations constraints: sources and offsets are kept and applied after LateUpdate.
using System;
using System.Collections.Generic;

namespace UnityEngine.Animations
{
    public struct ConstraintSource
    {
        public Transform sourceTransform { get; set; }
        public float weight { get; set; }
    }

    /// <summary>Applies every active, enabled constraint once a frame, after LateUpdate.</summary>
    static class ConstraintLoop
    {
        static readonly List<(Behaviour constraint, Func<bool> active, Action apply)> _all = new List<(Behaviour, Func<bool>, Action)>();
        static bool _hooked;

        internal static void Track(Behaviour constraint, Func<bool> active, Action apply)
        {
            if (!_hooked)
            {
                _hooked = true;
                EngineLoop.LateUpdate += ApplyAll;
            }
            if (!_all.Exists(c => ReferenceEquals(c.constraint, constraint)))
            {
                _all.Add((constraint, active, apply));
            }
        }

        static void ApplyAll()
        {
            _all.RemoveAll(c => !c.constraint);
            foreach (var (constraint, active, apply) in _all.ToArray())
            {
                if (active() && constraint.isActiveAndEnabled)
                {
                    apply();
                }
            }
        }

        /// <summary>The weighted mean of the sources' points, or null when no source has weight.</summary>
        internal static Vector3? Mean(List<ConstraintSource> sources, Func<int, Vector3> point)
        {
            var total = 0f;
            var sum = Vector3.zero;
            for (var i = 0; i < sources.Count; i++)
            {
                if (sources[i].sourceTransform != null && sources[i].weight > 0f)
                {
                    sum += point(i) * sources[i].weight;
                    total += sources[i].weight;
                }
            }
            return total > 0f ? sum / total : (Vector3?)null;
        }
    }

    /// <summary>Puts the transform at the weighted mean of its sources' positions plus translationOffset.</summary>
    public sealed class PositionConstraint : Behaviour
    {
        List<ConstraintSource> _sources = new List<ConstraintSource>();
        bool _active;

        public Vector3 translationOffset { get; set; }
        public Vector3 translationAtRest { get; set; }
        public int sourceCount => _sources.Count;

        public bool constraintActive
        {
            get => _active;
            set
            {
                _active = value;
                ConstraintLoop.Track(this, () => _active, Apply);
            }
        }

        internal override void OnCopied()
        {
            _sources = new List<ConstraintSource>(_sources);
            constraintActive = _active;
        }

        public int AddSource(ConstraintSource source)
        {
            _sources.Add(source);
            return _sources.Count - 1;
        }

        public void RemoveSource(int index) => _sources.RemoveAt(index);
        public void SetSource(int index, ConstraintSource source) => _sources[index] = source;

        void Apply()
        {
            var at = ConstraintLoop.Mean(_sources, i => _sources[i].sourceTransform.position);
            if (at.HasValue)
            {
                // This stub sets all three axes at full strength, unlike Unity, which also blends
                // by the constraint's weight and leaves axes cleared in translationAxis as they
                // are.
                transform.position = at.Value + translationOffset;
            }
        }
    }

    /// <summary>Moves and turns the transform as if it were a child of its sources, each with its own offsets.</summary>
    public sealed class ParentConstraint : Behaviour
    {
        List<ConstraintSource> _sources = new List<ConstraintSource>();
        List<Vector3> _translationOffsets = new List<Vector3>();
        List<Vector3> _rotationOffsets = new List<Vector3>();
        bool _active;

        public Vector3 translationAtRest { get; set; }
        public Vector3 rotationAtRest { get; set; }
        public int sourceCount => _sources.Count;

        public bool constraintActive
        {
            get => _active;
            set
            {
                _active = value;
                ConstraintLoop.Track(this, () => _active, Apply);
            }
        }

        internal override void OnCopied()
        {
            _sources = new List<ConstraintSource>(_sources);
            _translationOffsets = new List<Vector3>(_translationOffsets);
            _rotationOffsets = new List<Vector3>(_rotationOffsets);
            constraintActive = _active;
        }

        public int AddSource(ConstraintSource source)
        {
            _sources.Add(source);
            _translationOffsets.Add(Vector3.zero);
            _rotationOffsets.Add(Vector3.zero);
            return _sources.Count - 1;
        }

        public void RemoveSource(int index)
        {
            _sources.RemoveAt(index);
            _translationOffsets.RemoveAt(index);
            _rotationOffsets.RemoveAt(index);
        }

        public void SetTranslationOffset(int index, Vector3 value) => _translationOffsets[index] = value;
        public void SetRotationOffset(int index, Vector3 value) => _rotationOffsets[index] = value;

        void Apply()
        {
            var at = ConstraintLoop.Mean(_sources, i => _sources[i].sourceTransform.TransformPoint(_translationOffsets[i]));
            if (!at.HasValue)
            {
                return;
            }
            // Position is set on every axis at full strength here, unlike Unity, which also scales
            // by the constraint's weight and honours its axis locks.
            transform.position = at.Value;
            var strongest = 0;
            for (var i = 1; i < _sources.Count; i++)
            {
                if (_sources[i].weight > _sources[strongest].weight)
                {
                    strongest = i;
                }
            }
            // Only the heaviest source sets the rotation in this stub (the first one wins a tie),
            // unlike Unity, which blends the rotations of all weighted sources.
            transform.rotation = _sources[strongest].sourceTransform.rotation * Quaternion.Euler(_rotationOffsets[strongest]);
        }
    }
}
