using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// Moves a guide arrow along a stroke path and places copies of a dot image behind it as it
    /// goes. Call Init before Play, because Play uses the tweener and the dot list that Init
    /// builds.
    /// </summary>
    public class WritingCGuideWidget:BaseWidget
    {
        public GameObject GuideArrow { get; private set; }
        public GameObject Arrow { get; private set; }
        private RectTransform _arrowRectTransform;
        public GameObject PointParent { get; private set; }
        public GameObject Point { get; private set; }
        private RectTransform _pointParent;
        private Image _arrowImage;
        private Image _point;
        private Tweener _arrowTweener;
        private bool _isPlaying = false;
        private List<Image> _createdPoints;
        private Vector3[] _path;
        private int _lastPointIndex;
        private float _pathLength;
        /// <summary>
        /// This is the gap between dots in path units, and it also sets how many dots a path needs.
        /// For example, a path length of 130 gives (int)6.5 = 6 dots.
        /// </summary>
        private readonly float _pointSpan = 20;
        private float _duration = 0;

        protected WritingCGuideWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            GuideArrow = BaseView.FindObject("引导/引导箭头", transform);
            // The arrow image is the first child of the guide object. Position and rotation go to
            // the parent's RectTransform, while the sprite and scale tweens go to the child.
            Arrow = GuideArrow.transform.GetChild(0).gameObject;
            PointParent = BaseView.FindObject("引导/圆点", transform);
            Point = PointParent.transform.GetChild(0).gameObject;
        }

        protected override void Initialize()
        {
            base.Initialize();
            _arrowRectTransform = GuideArrow.GetComponent<RectTransform>();
            _pointParent = PointParent.GetComponent<RectTransform>();
            _arrowImage = Arrow.GetComponent<Image>();
            _point = Point.GetComponent<Image>();
        }

        public void InitGuide(Color penColor, Sprite sprite)
        {
            var color = penColor;
            // Dots are drawn in the pen colour at half alpha.
            color.a = 0.5f;
            SetColor(color);
            _arrowImage.sprite = sprite;
            _arrowImage.SetNativeSize();
        }

        private void SetColor(Color color)
        {
            _point.color = color;
            // Before CreatePoints has run, only the template dot exists; after that, every copy is
            // recoloured as well.
            if (_createdPoints != null)
                for (int i = 0; i < _createdPoints.Count; i++)
                    _createdPoints[i].color = color;
        }

        public void Init(Vector3[] pathPoints, float pathLength, float[] pathProgress)
        {
            _path = pathPoints;
            _pathLength = pathLength;
            int count =(int)( pathLength / _pointSpan);
            CreatePoints(count);
            // The old tween is killed first so its OnUpdate can no longer run against a path that
            // has been replaced.
            _arrowTweener?.Kill();
            _arrowRectTransform.position = pathPoints[0];
            // Duration grows with length at 400 units per second, so a length of 130 plays in
            // 0.325 s.
            _duration = pathLength / 400;
            _arrowTweener = _arrowRectTransform.DOPath(pathPoints, _duration, PathType.CatmullRom, PathMode.Full3D).SetLookAt(0.01f).SetLink(GuideArrow);
            _arrowTweener.SetEase(Ease.Linear);
            // ForceInit builds the path now, so PathGetPoint already works in the first update.
            _arrowTweener.ForceInit();
            _arrowTweener.OnUpdate(UpdateArrow);
            // Starting at -1 makes the first computed index, even 0, count as a change.
            _lastPointIndex = -1;
        }

        private void CreatePoints(int count)
        {
            // The template dot becomes entry 0, so it is reused as the first dot rather than left
            // on its own.
            if (_createdPoints == null)
            {
                _createdPoints = new List<Image>();
                _createdPoints.Add(_point);
            }
            // The list only grows. After a longer path, the extra entries stay in the list and
            // stay hidden until they are used.
            int c = count - _createdPoints.Count;
            for (int i = 0; i < c; i++)
            {
                GameObject point = GameObject.Instantiate(_point.gameObject, _pointParent);
                point.SetActive(false);
                _createdPoints.Add(point.GetComponent<Image>());
            }
        }

        public void Play(Action finishCallback)
        {
            // Every dot is hidden first so a replay starts with an empty trail.
            for (int i = 0; i < _createdPoints.Count; i++)
            {
                _createdPoints[i].gameObject.SetActive(false);
            }
            _arrowTweener.OnComplete(() =>
            {
                _isPlaying = false;
                finishCallback?.Invoke();
            });
            _arrowTweener.Play();
            _arrowImage.gameObject.SetActive(true);
            // A pending hide tween is killed so it cannot shrink or deactivate the arrow after it
            // has been reset to 1.5 scale here.
            _hidePenTweener?.Kill();
            _arrowImage.rectTransform.localScale = Vector3.one * 1.5f;
            _isPlaying = true;
        }

        private void UpdateArrow()
        {
            if (_isPlaying)
            {
                // The tween position is elapsed time, so with linear ease this gives progress from
                // 0 to 1 along the path.
                var value = _arrowTweener.position / _duration;
                // This counts the dots the arrow has passed. The 0.2 keeps the newest dot hidden
                // until the arrow is a fifth of a span past it; for example, length 130 at
                // progress 0.5 gives 3.25 - 0.2, so 3 dots.
                int index = (int)(value * _pathLength / _pointSpan - 0.2f);
                if (index != _lastPointIndex)
                {
                    _lastPointIndex = index;
                    // Every change repositions all dots up to the index, not only the newly
                    // reached one.
                    for (int i = 0; i < index; i++)
                    {
                        _createdPoints[i].gameObject.SetActive(true);
                        // Dot i sits i spans along the path, given as a fraction of total length,
                        // and its local z is then forced to -1.
                        _createdPoints[i].rectTransform.position = _arrowTweener.PathGetPoint(_pointSpan * i / _pathLength);
                        _createdPoints[i].rectTransform.localPosition = new Vector3(_createdPoints[i].rectTransform.localPosition.x, _createdPoints[i].rectTransform.localPosition.y, -1);
                    }
                }
                Vector3 nextPoint;
                // Near the end, sampling 0.01 ahead would pass the path's end, so the direction
                // comes from the last raw segment instead; this needs at least two points.
                if (value >= 0.98f)
                {
                    int l = _path.Length;
                    nextPoint = _path[l - 1] - _path[l - 2];
                }
                else
                {
                    nextPoint = _arrowTweener.PathGetPoint(value + 0.01f);
                    nextPoint -= _arrowRectTransform.position;
                }
                // Vector3.Angle is unsigned (0–180), so downward directions are mirrored into
                // 180–360 to get a full turn about z.
                var angle = new Vector3(0, 0, Vector3.Angle(nextPoint, Vector3.right));
                if (nextPoint.y < 0)
                {
                    angle.z = 360 - angle.z;
                }
                _arrowRectTransform.localEulerAngles = angle;
            }
        }
        private Tweener _hidePenTweener;

        public void Hide()
        {
            // Completing before killing leaves the tween at its end state instead of stopping it
            // mid-path.
            if (_arrowTweener != null)
                _arrowTweener.Complete();
            _arrowTweener?.Kill();
            _hidePenTweener?.Kill();
            _isPlaying = false;
            if (_createdPoints != null)
                for (int i = 0; i < _createdPoints.Count; i++)
                {
                    _createdPoints[i].gameObject.SetActive(false);
                }
            
            // The arrow shrinks to zero over 0.3 s and is deactivated only when that finishes.
            // Play kills this tween and restores the scale.
            _hidePenTweener = _arrowImage.rectTransform.DOScale(0, 0.3f).SetLink(_arrowImage.gameObject).OnComplete
            (() =>
                {
                    _arrowImage.gameObject.SetActive(false);
                }
            );
        }
    }

}
