// Stand-in for the platform's curve mover: tweens an object along an arc to a target (a quadratic
// curve bent along `up`), then calls back and removes itself; destroying the mover stops the move.
using System;
using DG.Tweening;
using UnityEngine;

namespace Babybus.CodingTools
{
    public class CurveMover : MonoBehaviour
    {
        Vector3 _from;
        Vector3 _control;
        Vector3 _to;
        bool _isRotate;
        Action _onComplete;
        Tween _tween;

        /// <summary>Moves go to target along an arc bent along up by multiplier times the distance.</summary>
        public static CurveMover Move(GameObject go, Vector3 target, Vector3 up = default, float duration = 0.5f, Action onComplete = null,
            float multiplier = 0.5f, Ease? easeType = null, bool ignoreTimeScale = false, bool isRotate = false)
        {
            var mover = go.AddComponent<CurveMover>();
            var from = go.transform.position;
            var bend = up == default ? Vector3.up : up.normalized;
            mover._from = from;
            mover._to = target;
            mover._control = (from + target) * 0.5f + bend * (Vector3.Distance(from, target) * multiplier);
            mover._isRotate = isRotate;
            mover._onComplete = onComplete;
            mover._tween = DOVirtual.Float(0f, 1f, duration, mover.SetProgress)
                .SetEase(easeType ?? Ease.Linear)
                .SetUpdate(ignoreTimeScale)
                .OnComplete(mover.Finish);
            return mover;
        }

        /// <summary>Moves go to target along an arc bent upwards.</summary>
        public static CurveMover Move(GameObject go, Vector3 target, float duration, Action callback = null,
            float multiplier = 0.5f, Ease? easeType = null, bool ignoreTimeScale = false, bool isRotate = false)
        {
            return Move(go, target, Vector3.up, duration, callback, multiplier, easeType, ignoreTimeScale, isRotate);
        }

        void SetProgress(float k)
        {
            if (this == null)
            {
                return;
            }
            var position = Point(k);
            if (_isRotate && position != transform.position)
            {
                transform.rotation = Quaternion.LookRotation(position - transform.position);
            }
            transform.position = position;
        }

        void Finish()
        {
            _tween = null;
            if (this == null)
            {
                return;
            }
            var onComplete = _onComplete;
            _onComplete = null;
            Destroy(this);
            onComplete?.Invoke();
        }

        void OnDestroy()
        {
            _tween?.Kill();
            _tween = null;
        }

        Vector3 Point(float k)
        {
            float u = 1f - k;
            return _from * (u * u) + _control * (2f * u * k) + _to * (k * k);
        }
    }
}
