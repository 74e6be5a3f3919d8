/*
 * Shows answer progress as one filled image rather than per-answer slots: Init sets the target
 * count and empties the fill, and each UpdateAnswer call tweens the fill forward over half a
 * second.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.UnitTesting {
    public class ARProgressWidget : ProgressBarBaseWidget {
        public const string AB = "unittestingcommon.seg/prefab/arprogress.prefab";

        /// <summary>
        /// 当前数量
        /// </summary>
        private int _count;

        /// <summary>
        /// 目标数量
        /// </summary>
        private int _targetCount;

        /// <summary>
        /// 步长
        /// </summary>
        private float _step;

        private Image _barImage;

        public GameObject Bar { get; private set; }

        public Image Bar_Image { get; private set; }

        protected ARProgressWidget(Transform transform) : base(transform) {
        }

        /// <summary>
        /// Bar_Image is set in InitFinder, so that lookup must have run before this copy or
        /// _barImage stays null.
        /// </summary>
        protected override void Initialize() {
            _barImage = Bar_Image;
        }

        public override void Init(int length) {
            _targetCount = length;
            _step = 1f / _targetCount;
             _barImage.fillAmount = 0;
        }

        public override void UpdateAnswer(bool isSuccess, bool isUseEffect = false) {
            // Every call advances the fill, whether the answer was right or wrong. With 4 answers
            // the fill goes 0.25, 0.5 and 0.75, then is clamped to exactly 1 from the fourth call
            // on.
            _count++;
            // Killing the running tween first lets the new one start from the current fill, so two
            // tweens never fight over it.
            _barImage.DOKill();
            // 动画填充
            _barImage.DOFillAmount(_count >= _targetCount ? 1 : _count * _step, 0.5f).SetLink(_barImage.gameObject);
        }

        protected override void InitFinder() {
            base.InitFinder();
            Bar = BaseView.FindObject("Bg/Bar", transform);
            Bar_Image = Bar.GetComponent<Image>();
        }
    }
}
