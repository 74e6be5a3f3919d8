// Stand-in for the platform's verlet rope: a chain of points under a world force, held to the
// segment length; the mesh drawer only keeps its settings (nothing is drawn here).
using System.Collections.Generic;
using UnityEngine;

namespace Babybus.Evo.Rope
{
    public class VerletRope : MonoBehaviour
    {
        public float segmentLength = 0.5f;
        /// <summary>The rope's length in segments.</summary>
        public float ropeSegLen;
        public Vector3 worldForces = new Vector3(0f, -9.81f, 0f);

        readonly List<Vector3> _points = new List<Vector3>();
        readonly List<Vector3> _previous = new List<Vector3>();

        /// <summary>Advances the rope by time seconds, its first point pinned to this object.</summary>
        public void Simulate(float time)
        {
            int count = Mathf.Max(2, Mathf.CeilToInt(ropeSegLen) + 1);
            var start = transform.position;
            while (_points.Count < count)
            {
                var p = _points.Count == 0 ? start : _points[_points.Count - 1] + Vector3.down * segmentLength;
                _points.Add(p);
                _previous.Add(p);
            }
            if (_points.Count > count)
            {
                _points.RemoveRange(count, _points.Count - count);
                _previous.RemoveRange(count, _previous.Count - count);
            }
            for (int i = 1; i < _points.Count; i++)
            {
                var velocity = _points[i] - _previous[i];
                _previous[i] = _points[i];
                _points[i] += velocity + worldForces * (time * time);
            }
            _points[0] = start;
            for (int iteration = 0; iteration < 10; iteration++)
            {
                for (int i = 0; i < _points.Count - 1; i++)
                {
                    var delta = _points[i + 1] - _points[i];
                    float distance = delta.magnitude;
                    if (distance <= 0f)
                    {
                        continue;
                    }
                    var correction = delta * ((distance - segmentLength) / distance);
                    if (i == 0)
                    {
                        _points[i + 1] -= correction;
                    }
                    else
                    {
                        _points[i] += correction * 0.5f;
                        _points[i + 1] -= correction * 0.5f;
                    }
                }
            }
        }
    }

    /// <summary>Draws a rope as a mesh; drawing is not done here.</summary>
    public class VerletRopeMeshDrawer : MonoBehaviour
    {
        public VerletRope rope;
        /// <summary>The drawn share (0..1) of the rope.</summary>
        public float length = 1f;

        void Awake()
        {
            if (rope == null)
            {
                rope = GetComponent<VerletRope>();
            }
        }
    }
}
