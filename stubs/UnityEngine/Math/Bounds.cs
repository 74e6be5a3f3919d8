// Stand-in for the engine's Bounds: an axis-aligned box kept as centre and extents.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Bounds : IEquatable<Bounds>
    {
        Vector3 _center;
        Vector3 _extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            _center = center;
            _extents = size * 0.5f;
        }

        /// <summary>
        /// These are read-only here; Unity's Bounds also lets center, size, extents, min and max be
        /// set.
        /// </summary>
        public Vector3 center => _center;
        public Vector3 size => _extents * 2f;
        public Vector3 extents => _extents;

        public Vector3 min => _center - _extents;
        public Vector3 max => _center + _extents;

        /// <summary>Grows the box to hold the point too.</summary>
        public void Encapsulate(Vector3 point)
        {
            var lo = Vector3.Min(min, point);
            var hi = Vector3.Max(max, point);
            _extents = (hi - lo) * 0.5f;
            _center = lo + _extents;
        }

        public void Encapsulate(Bounds bounds)
        {
            Encapsulate(bounds.min);
            Encapsulate(bounds.max);
        }

        public bool Equals(Bounds other) => _center.Equals(other._center) && _extents.Equals(other._extents);
        public override bool Equals(object other) => other is Bounds b && Equals(b);
        public override int GetHashCode() => _center.GetHashCode() ^ (_extents.GetHashCode() << 2);
        public override string ToString() => $"Center: {_center}, Extents: {_extents}";
    }
}
