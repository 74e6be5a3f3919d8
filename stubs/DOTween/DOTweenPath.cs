// Stand-in for DOTween Pro's path component (DG.Tweening.DOTweenPath): waypoints laid out in a scene and the tween that follows them.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Makes its path tween on Awake from the waypoints set in the scene (none on a blank placeholder, so no tween).
    /// </summary>
    public class DOTweenPath : MonoBehaviour
    {
        /// <summary>The path's waypoints in world space.</summary>
        public List<Vector3> wps = new List<Vector3>();
        public float duration = 1f;
        public PathType pathType = PathType.Linear;
        public PathMode pathMode = PathMode.Full3D;
        public bool autoPlay = true;

        /// <summary>The path tween, or null when there are no waypoints.</summary>
        public Tween tween;

        public Tween GetTween() => tween;

        void Awake()
        {
            if (wps.Count == 0)
            {
                return;
            }
            tween = transform.DOPath(wps.ToArray(), duration, pathType, pathMode).SetAutoKill(false);
            if (!autoPlay)
            {
                tween.Pause();
            }
        }

        internal override void OnCopied()
        {
            wps = new List<Vector3>(wps);
            tween = null;
        }
    }
}
