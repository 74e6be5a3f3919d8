/*
 * Draws a guide arrow that runs along a stroke path and leaves a trail of evenly spaced dots
 * behind it. InitFinder locates the arrow and a template dot, Initialize caches their components,
 * Init builds the arrow's path tween and enough dot copies for the path, and Play starts the run.
 * While playing, the tween's update callback works out how far along the arrow is, shows the dots
 * it has passed and turns the arrow to face along the path. Hide finishes and kills the path
 * tween, hides the dots and shrinks the arrow away.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using Babybus;
using UnityEngine;
using UnityEngine.UI;


namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 辅助笔箭头挂载
    /// </summary>
    public class WritingGGuideWidget : BaseWidget
    {
        public GameObject GuideArrow { get; private set; }
        public GameObject Arrow { get; private set; }
        public GameObject PointParent { get; private set; }
        public GameObject Point { get; private set; }


        /// <summary>
        /// Path length units per second for the hand guide in WritingGeneralWidget, which divides a
        /// stroke's length by this to get the finger's run time.
        /// </summary>
        public float speed = 300;
        /// <summary>
        /// Distance along the path between neighbouring dots; Init and UpdateArrow both divide the
        /// path length by it, so an 800-long path gets 40 dots.
        /// </summary>
        private readonly float _pointSpan = 20;

        protected override void Initialize()
        {
            base.Initialize();
            // Reads objects that are only assigned in InitFinder, so that lookup must already have
            // run when this executes.
            _arrowRectTransform = GuideArrow.GetComponent<RectTransform>();
            _pointParent = PointParent.GetComponent<RectTransform>();
            _arrowImage = Arrow.GetComponent<Image>();
            _point = Point.GetComponent<Image>();
        }

        private RectTransform _arrowRectTransform;
        private RectTransform _pointParent;
        private Image _arrowImage;
        private Image _point;
        
        private Tweener _arrowTweener;
        private bool _isPlaying;
        /// <summary>
        /// Dot pool: index 0 is the template dot itself and the rest are clones; it only grows, so
        /// a shorter path leaves extra dots that stay hidden.
        /// </summary>
        private List<Image> _createdPoints;
        private Vector3[] _path;
        /// <summary>
        /// Number of dots shown at the last update, or -1 after Init so the first update always
        /// redraws.
        /// </summary>
        private int _lastPointIndex;
        private float _pathLength;
        private float _duration;


        private Tween _hidePenTweener;
        

        protected WritingGGuideWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            GuideArrow = BaseView.FindObject("引导/引导箭头", transform);
            Arrow = GuideArrow.transform.GetChild(0).gameObject;
            PointParent = BaseView.FindObject("引导/圆点", transform);
            Point = PointParent.transform.GetChild(0).gameObject;
        }
        
        public void InitGuide(Color color,Sprite sprite)
        {
            SetColor(color);
            SetArrowImage(sprite);
        }
        
        public void SetColor(Color color)
        {
            _point.color = color;
            if (_createdPoints!=null)
            {
                for (int i = 0; i < _createdPoints.Count; i++)
                {
                    _createdPoints[i].color = color;
                }
            }
        }
        
        public void SetArrowImage(Sprite arrowSprite)
        {
            _arrowImage.sprite = arrowSprite;
        }
        
        public void Init(Vector3[] pathPoints, float pathLength, float[] pathProgress)
        {
            _path = pathPoints;
            _pathLength = pathLength;
            //生成圆点
            var pointCount = (int)(pathLength / _pointSpan);
            // The count is truncated, so a path of length 95 asks for 4 dots.
            CreatePoints(pointCount);
            //初始化箭头动画
            _arrowTweener?.Kill();
            _arrowRectTransform.position = pathPoints[0];
            // Runs at 400 length units per second, so an 800-long stroke takes 2 seconds;
            // UpdateArrow divides elapsed time by this to get progress.
            _duration = pathLength / 400f;
            _arrowTweener = _arrowRectTransform.DOPath(pathPoints, _duration, PathType.CatmullRom, PathMode.Full3D)
                .SetLookAt(0.01f)
                .SetLink(GuideArrow)
                .SetEase(Ease.Linear);
            // Initializes the tween now so PathGetPoint can sample the path from the first update.
            _arrowTweener.ForceInit();
            _arrowTweener.OnUpdate(UpdateArrow);
            _lastPointIndex = -1;
        }
        private void CreatePoints(int count)
        {
            //创建或差额生产引导点
            if (_createdPoints == null)
            {
                _createdPoints = new List<Image>();
                _createdPoints.Add(_point);
            }
            // Only the shortfall is instantiated: with one dot pooled and 40 needed, 39 clones are
            // made; if enough exist, n is zero or negative and nothing is added.
            var n = count - _createdPoints.Count;
            for (var i = 0; i < n; i++)
            {
                var point = UnityEngine.Object.Instantiate(_point.gameObject, _pointParent);
                point.SetActive(false);
                _createdPoints.Add(point.GetComponent<Image>());
            }
        }

        public void Play(Action finishCallback)
        {
            // Clears the previous run's trail so dots reappear only as the arrow reaches them.
            for (var i = 0; i < _createdPoints.Count; i++)
            {
                _createdPoints[i].gameObject.SetActive(false);
            }
            _arrowTweener.OnComplete(() =>
            {
                _isPlaying = false;
                finishCallback?.Invoke();
            });
            _arrowTweener.Play();
                // Stops a pending shrink from Hide so it cannot scale the arrow to zero or
                // deactivate it after it is shown again here.
                _hidePenTweener?.Kill();
            _arrowImage.gameObject.SetActive(true);
            _arrowImage.rectTransform.localScale = Vector3.one*1.5f;
            _isPlaying = true;
        }
        private void UpdateArrow()
        {
            if (_isPlaying)
            {
                var progress = _arrowTweener.position / _duration;
                // Dots passed so far, lagging 0.2 of a spacing: progress 0.5 on an 800-long path
                // gives 400/20 - 0.2 = 19.8, truncated to 19.
                var pointCount = (int)(((progress * _pathLength ) / _pointSpan)-0.2f );
                // Dots are repositioned only when the count changes, not on every update.
                if (pointCount != _lastPointIndex)
                {
                    _lastPointIndex = pointCount;
                    //显示已经路过的点
                    for (var i = 0; i < pointCount; i++)
                    {
                        _createdPoints[i].gameObject.SetActive(true);
                        // Each dot sits at path fraction i*20/length, so dot 3 on an 800-long path
                        // is at 0.075.
                        _createdPoints[i].rectTransform.position = _arrowTweener.PathGetPoint(_pointSpan * i / _pathLength);
                        // Pins the dot's local depth to -1 after placing it in world space.
                        _createdPoints[i].rectTransform.localPosition=new Vector3(_createdPoints[i].rectTransform.localPosition.x,_createdPoints[i].rectTransform.localPosition.y,-1);
                    }
                }

                Vector3 pointsVector;
                // Near the end there is no room to sample ahead, so the last path segment gives
                // the direction instead.
                if (progress < 0.98f)
                {
                    // Heading is the vector from the arrow to the point 1% further along the path.
                    pointsVector = _arrowTweener.PathGetPoint(progress+0.01f);
                    pointsVector-=_arrowRectTransform.position;
                }
                else
                {
                    var length = _path.Length;
                    pointsVector = _path[length-1] - _path[length - 2];
                }

                // Vector3.Angle is unsigned (0 to 180), so downward headings are mirrored into 180
                // to 360: a heading of (0,-1) gives 90, turned into 270.
                var angle = new Vector3(0, 0, Vector3.Angle(pointsVector,Vector3.right));
                if (pointsVector.y < 0)
                {
                    angle.z = 360 - angle.z;
                }
                _arrowRectTransform.localEulerAngles = angle;
            }
        }

        public void Hide()
        {
            if (_arrowTweener != null)
            {
                // Completing before killing moves the arrow to the path end.
                _arrowTweener.Complete();
                _arrowTweener.Kill();
            }

            _isPlaying = false;
            if (_createdPoints != null)
            {
                for (int i = 0; i < _createdPoints.Count; i++)
                {
                    _createdPoints[i].gameObject.SetActive(false);
                }
            }

            // Shrinks the arrow over 0.3 seconds and then deactivates it; Play kills this tween if
            // a new run starts first.
            _hidePenTweener = _arrowImage.rectTransform.DOScale(0, 0.3f).SetLink(_arrowImage.gameObject).OnComplete(() =>
             {
                 _arrowImage.gameObject.SetActive(false);
             });
        }
    }
}
