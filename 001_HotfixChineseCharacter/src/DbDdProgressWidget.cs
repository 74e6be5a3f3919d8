/*
 * Drives a vertical progress bar whose fill and marker line rise in equal steps toward a target
 * count. Init stores the count, caches the two icons under KingImage, empties the fill and places
 * the marker at its starting Y. Each UpPercent call then tweens the fill up by one share of 0.875
 * and moves the marker the same fraction of the distance from start to top. When the fill reaches
 * the 0.875 cap, ShowTopImage hides the first icon and shows the second. Init must run before
 * UpPercent, because UpPercent divides by the stored count and the icon swap reads the cached
 * icons.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Hotfix.ChineseCharacter
{
    // Generate Id:1782ac4b-47b5-47fb-900a-ec1da356b31f

    public class DbDdProgressWidget : BaseWidget
    {
        public GameObject FillImage { get; private set; }
        public Image FillImage_Image { get; private set; }
        public GameObject RingImg { get; private set; }
        public Image RingImg_Image { get; private set; }
        public RectTransform FillLinePos { get; private set; }
        public Image FillLinePos_Image { get; private set; }
        public GameObject KingImage { get; private set; }
        private readonly float _originY = 242;
        private readonly float _topY = -148;
        /// <summary>
        /// The fill amount treated as full, so the image never fills past 87.5%.
        /// </summary>
        private readonly float _fillPercent = 0.875f;
        public const string AB = "oldwordreviewcommon.seg/prefab/dbddprogress.prefab";
        protected DbDdProgressWidget(Transform transform) : base(transform) {}

        protected override void InitFinder()
        {
            base.InitFinder();
            FillImage = FindObject("底框/Player条", transform);
            FillImage_Image = FillImage.GetComponent<Image>();
            RingImg = FindObject("底框/Ring", transform);
            RingImg_Image = RingImg.GetComponent<Image>();
            FillLinePos = FindObject("底框/PlayerLinePos", transform).GetComponent<RectTransform>();
            FillLinePos_Image = FillLinePos.GetComponent<Image>();
            KingImage = FindObject("底框/KingImage", transform);
        }

        private Image[] _propIcons;
        private int _upNum;
        private float _fillHigh;

        public void Init(int targetCount)
        {
            _upNum = targetCount;
            _propIcons = new Image[2];
            for (int i = 0; i < _propIcons.Length; i++)
            {
                _propIcons[i] = KingImage.transform.GetChild(i).GetComponent<Image>();
            }
            FillImage_Image.fillAmount = 0;
            FillLinePos.anchoredPosition = new Vector3(0, _originY, 0);
            // The signed distance from start to top: -148 - 242 = -390.
            _fillHigh = _topY - _originY;
            ShowTopImage(false);
        }

        public void UpPercent()
        {
            var moveRect = FillLinePos;
            var moveImage = FillImage_Image;

            // For example, a target count of 4 adds 0.21875 per call, so the fourth call reaches
            // 0.875. A count of zero gives an infinite float step, and the clamp below turns the
            // first call into the cap.
            var percent = _fillPercent / _upNum;
            var targetFill = moveImage.fillAmount + percent;

            targetFill = targetFill >= _fillPercent ? _fillPercent : targetFill;

            DOTween.To(() => moveImage.fillAmount, x => moveImage.fillAmount = x, targetFill, 0.2f)
                .OnComplete(() =>
                {
                    // The clamp above assigns exactly _fillPercent, so this equality matches once
                    // the cap is hit.
                    if (targetFill == _fillPercent)
                    {
                        ShowTopImage(true);
                    }
                }).SetLink(moveImage.gameObject);

            // For example, a fill of 0.4375 gives 242 + (-390 × 0.4375) = 71.375. At the 0.875 cap
            // the marker stops at -99.25, which is still below _topY in value terms above it on
            // screen.
            var targetPosY = _originY + _fillHigh * targetFill;
            targetPosY = targetPosY <= _topY ? _topY : targetPosY;
            // SetLink ties the tween to the marker's GameObject, so destroying that object kills
            // the tween.
            moveRect.DOAnchorPosY(targetPosY, 0.2f).SetLink(moveRect.gameObject);
        }

        /// <summary>
        /// Icon 0 shows until the cap is reached and icon 1 shows after it. The length checks let
        /// the method run with fewer icons.
        /// </summary>
        private void ShowTopImage(bool isArrived = false)
        {
            if (_propIcons.Length > 0)
            {
                _propIcons[0].enabled = isArrived ? false : true;
                if (_propIcons.Length > 1)
                {
                    _propIcons[1].enabled = isArrived ? true : false;
                }
            }
        }
    }
}
