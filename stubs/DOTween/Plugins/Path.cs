// Stand-in for DOTween's paths (DG.Tweening.Plugins.Core.PathCore and the path plugin): points along linear, Catmull-Rom or Bezier paths at constant speed.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening.Plugins.Core.PathCore
{
    /// <summary>
    /// A path through waypoints. Once built (the tween's start position first), <see cref="GetPoint"/> gives the point
    /// at a percentage of its length.
    /// </summary>
    public class Path
    {
        internal PathType type;
        internal int subdivisionsXSegment;
        /// <summary>The waypoints as given (for CubicBezier: point, in-control, out-control for each).</summary>
        internal Vector3[] wps;
        internal float length;

        Vector3[] _points = new Vector3[0];
        Vector3[] _controls = new Vector3[0];
        float[] _table = new float[0];
        float[] _tableLengths = new float[0];

        internal Path(PathType type, Vector3[] waypoints, int subdivisionsXSegment)
        {
            this.type = type;
            wps = waypoints ?? new Vector3[0];
            this.subdivisionsXSegment = Math.Max(1, subdivisionsXSegment);
        }

        /// <summary>The points the path goes through, the start included.</summary>
        internal Vector3[] Points => _points;

        internal int SegmentCount => Math.Max(0, _points.Length - 1);

        /// <summary>Builds the path from the start position through the waypoints (back to the start when closed).</summary>
        internal void Build(Vector3 start, bool closed)
        {
            var points = new List<Vector3> { start };
            var controls = new List<Vector3>();
            if (type == PathType.CubicBezier)
            {
                for (var i = 0; i + 2 < wps.Length; i += 3)
                {
                    points.Add(wps[i]);
                    controls.Add(wps[i + 1]);
                    controls.Add(wps[i + 2]);
                }
                if (closed && points.Count > 1)
                {
                    controls.Add(points[points.Count - 1]);
                    controls.Add(start);
                    points.Add(start);
                }
            }
            else
            {
                points.AddRange(wps);
                if (closed && points.Count > 1)
                {
                    points.Add(start);
                }
            }
            _points = points.ToArray();
            _controls = controls.ToArray();
            BuildLengths(closed);
        }

        void BuildLengths(bool closed)
        {
            var segments = SegmentCount;
            var samples = Math.Max(1, segments * subdivisionsXSegment);
            _table = new float[samples + 1];
            _tableLengths = new float[samples + 1];
            length = 0f;
            var previous = RawPoint(0f, closed);
            for (var i = 1; i <= samples; i++)
            {
                var u = (float)i / samples;
                var p = RawPoint(u, closed);
                length += Vector3.Distance(previous, p);
                _table[i] = u;
                _tableLengths[i] = length;
                previous = p;
            }
            _closed = closed;
        }

        bool _closed;

        /// <summary>The point at perc (0..1) of the path; by length when convertToConstantPerc, else by segment parameter.</summary>
        internal Vector3 GetPoint(float perc, bool convertToConstantPerc = false)
        {
            if (_points.Length == 0)
            {
                return Vector3.zero;
            }
            if (convertToConstantPerc)
            {
                perc = ConvertToRawPerc(perc);
            }
            return RawPoint(perc, _closed);
        }

        float ConvertToRawPerc(float perc)
        {
            if (length <= 0f || _table.Length < 2)
            {
                return Mathf.Clamp01(perc);
            }
            var distance = Mathf.Clamp01(perc) * length;
            var hi = Array.BinarySearch(_tableLengths, distance);
            if (hi >= 0)
            {
                return _table[hi];
            }
            hi = ~hi;
            if (hi >= _table.Length)
            {
                return 1f;
            }
            var lo = hi - 1;
            var span = _tableLengths[hi] - _tableLengths[lo];
            var k = span > 0f ? (distance - _tableLengths[lo]) / span : 0f;
            return Mathf.Lerp(_table[lo], _table[hi], k);
        }

        Vector3 RawPoint(float perc, bool closed)
        {
            var segments = SegmentCount;
            if (segments == 0)
            {
                return _points[0];
            }
            perc = Mathf.Clamp01(perc);
            var f = perc * segments;
            var i = Math.Min((int)f, segments - 1);
            var u = f - i;
            var p1 = _points[i];
            var p2 = _points[i + 1];
            switch (type)
            {
                case PathType.CatmullRom:
                {
                    var p0 = i > 0 ? _points[i - 1] : closed ? _points[segments - 1] : p1;
                    var p3 = i + 2 < _points.Length ? _points[i + 2] : closed ? _points[1] : p2;
                    var u2 = u * u;
                    var u3 = u2 * u;
                    return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * u2 + (3f * p1 - p0 - 3f * p2 + p3) * u3);
                }
                case PathType.CubicBezier when _controls.Length >= 2 * (i + 1):
                {
                    var c1 = _controls[2 * i];
                    var c2 = _controls[2 * i + 1];
                    var v = 1f - u;
                    return v * v * v * p1 + 3f * v * v * u * c1 + 3f * v * u * u * c2 + u * u * u * p2;
                }
                default:
                    return Vector3.LerpUnclamped(p1, p2, u);
            }
        }

        /// <summary>Points along the path for drawing: subdivisionsXSegment a segment (Linear paths: just the waypoints).</summary>
        internal Vector3[] GetDrawPoints(int subdivisionsXSegment)
        {
            if (type == PathType.Linear)
            {
                return (Vector3[])_points.Clone();
            }
            var count = Math.Max(1, SegmentCount * Math.Max(1, subdivisionsXSegment));
            var result = new Vector3[count + 1];
            for (var i = 0; i <= count; i++)
            {
                result[i] = RawPoint((float)i / count, _closed);
            }
            return result;
        }

        /// <summary>The index of the waypoint last passed at perc of the path's length.</summary>
        internal int WaypointIndexAt(float perc)
        {
            var raw = ConvertToRawPerc(perc);
            return Math.Min((int)(raw * SegmentCount), SegmentCount);
        }

        /// <summary>The percentage of the length at which the given waypoint (0 = start) is reached.</summary>
        internal float PercentageOfWaypoint(int index)
        {
            var segments = SegmentCount;
            if (segments == 0 || length <= 0f)
            {
                return 0f;
            }
            var raw = Mathf.Clamp01((float)index / segments);
            var sample = (int)Math.Round(raw * (_table.Length - 1));
            return _tableLengths[Math.Min(sample, _tableLengths.Length - 1)] / length;
        }
    }
}

namespace DG.Tweening.Plugins
{
    /// <summary>Moves a position along a path at constant speed, optionally orienting the target.</summary>
    internal class PathPlugin : ABSTweenPlugin<Vector3, Path, PathOptions>
    {
        internal static readonly PathPlugin Instance = new PathPlugin();

        internal override Path ConvertToStartValue(TweenerCore<Vector3, Path, PathOptions> t, Vector3 value) => t.endValue;

        internal override Path Add(Path a, Path b) => b;

        internal override Path Change(Path start, Path end) => end;

        internal override float Distance(TweenerCore<Vector3, Path, PathOptions> t, Path change) => change.length;

        internal override void OnStartup(TweenerCore<Vector3, Path, PathOptions> t)
        {
            var path = t.endValue;
            var start = t.getter();
            if (t.isRelative)
            {
                for (var i = 0; i < path.wps.Length; i++)
                {
                    path.wps[i] += start;
                }
            }
            path.Build(start, t.plugOptions.isClosedPath);
            if (t.isSpeedBased)
            {
                t.duration = t.duration > 0f ? path.length / t.duration : 0f;
            }
        }

        internal override Vector3 Evaluate(TweenerCore<Vector3, Path, PathOptions> t, float eased, int increments)
        {
            var path = t.endValue;
            var perc = Mathf.Clamp01(eased);
            var point = path.GetPoint(perc, true);
            var options = t.plugOptions;
            if (options.lockPositionAxis != AxisConstraint.None)
            {
                var current = t.getter();
                if ((options.lockPositionAxis & AxisConstraint.X) != 0)
                {
                    point.x = current.x;
                }
                if ((options.lockPositionAxis & AxisConstraint.Y) != 0)
                {
                    point.y = current.y;
                }
                if ((options.lockPositionAxis & AxisConstraint.Z) != 0)
                {
                    point.z = current.z;
                }
            }
            var waypoint = path.WaypointIndexAt(perc);
            if (waypoint != t.lastWaypoint)
            {
                t.lastWaypoint = waypoint;
                var changed = t.onWaypointChange;
                if (changed != null)
                {
                    UnityEngine.EngineLoop.Safe(() => changed(waypoint));
                }
            }
            Orient(t, path, perc, point);
            return point;
        }

        /// <summary>
        /// Only look-ahead orientation is done here. DOTween's own path plugin can also keep the
        /// target facing a fixed position or a transform (the SetLookAt overloads that take those),
        /// and this stub has no option for either.
        /// </summary>
        static void Orient(TweenerCore<Vector3, Path, PathOptions> t, Path path, float perc, Vector3 point)
        {
            var o = t.plugOptions;
            var transform = t.target as Transform;
            if (transform == null || o.mode == PathMode.Ignore || o.lookAhead <= 0f)
            {
                return;
            }
            var ahead = perc + o.lookAhead;
            var direction = ahead <= 1f
                ? path.GetPoint(ahead, true) - point
                : point - path.GetPoint(Math.Max(0f, perc - o.lookAhead), true);
            if (o.useLocalPosition && transform.parent != null)
            {
                direction = transform.parent.TransformDirection(direction);
            }
            if (direction.sqrMagnitude < 1e-10f)
            {
                return;
            }
            Quaternion rotation;
            switch (o.mode)
            {
                case PathMode.TopDown2D:
                    rotation = Quaternion.Euler(0f, Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg, 0f);
                    break;
                case PathMode.Sidescroller2D:
                    rotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg);
                    break;
                default:
                    rotation = Quaternion.LookRotation(direction, o.up == Vector3.zero ? Vector3.up : o.up);
                    break;
            }
            if (o.forward != Vector3.zero && o.forward != Vector3.forward)
            {
                rotation = rotation * Quaternion.Inverse(Quaternion.LookRotation(o.forward, Vector3.up));
            }
            transform.rotation = rotation;
        }
    }
}
