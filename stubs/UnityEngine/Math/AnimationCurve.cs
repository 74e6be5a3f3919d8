// Stand-in for the engine's AnimationCurve and Keyframe: keys with tangents, evaluated by cubic Hermite interpolation, clamped outside the keys.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
            inTangent = 0f;
            outTangent = 0f;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        Keyframe[] _keys;

        /// <summary>The keys are kept sorted by time.</summary>
        public AnimationCurve(params Keyframe[] keys)
        {
            _keys = keys == null ? new Keyframe[0] : (Keyframe[])keys.Clone();
            Array.Sort(_keys, (a, b) => a.time.CompareTo(b.time));
        }

        public Keyframe[] keys => (Keyframe[])_keys.Clone();

        public static AnimationCurve Constant(float timeStart, float timeEnd, float value) => new AnimationCurve(new Keyframe(timeStart, value), new Keyframe(timeEnd, value));

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            // Equal start and end times give an infinite or NaN slope and two keys at one time;
            // Unity's Linear returns a single key in that case.
            var slope = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart) { outTangent = slope }, new Keyframe(timeEnd, valueEnd) { inTangent = slope });
        }

        public float Evaluate(float time)
        {
            if (_keys.Length == 0)
            {
                return 0f;
            }
            if (time <= _keys[0].time)
            {
                return _keys[0].value;
            }
            var last = _keys[_keys.Length - 1];
            if (time >= last.time)
            {
                return last.value;
            }
            var i = 1;
            while (_keys[i].time < time)
            {
                i++;
            }
            var k0 = _keys[i - 1];
            var k1 = _keys[i];
            var dt = k1.time - k0.time;
            if (dt <= 0f || float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent))
            {
                return k0.value;
            }
            var s = (time - k0.time) / dt;
            var s2 = s * s;
            var s3 = s2 * s;
            return (2f * s3 - 3f * s2 + 1f) * k0.value
                + (s3 - 2f * s2 + s) * k0.outTangent * dt
                + (-2f * s3 + 3f * s2) * k1.value
                + (s3 - s2) * k1.inTangent * dt;
        }
    }
}
