/*
 * Shows progress as "current/total" text and as a slider that tweens to current divided by total.
 * Init stores the total that SetProgress divides by and resets the slider to zero.
 */
using DG.Tweening;
using TMPro;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter.History
{
    public class NumberProgressWidget : BaseWidget
    {
        public  const string AB = "historystory.seg/prefab/progress/numberprogress.prefab";

        private Slider   _progressSlider;
        private TMP_Text _progressText;

        /// <summary>
        /// Kept as a float so the division in SetProgress is not integer division. For example, 3 /
        /// 5 gives 0.6 rather than 0.
        /// </summary>
        private float _totalRound;

        public void Init(int totalRound)
        {
            _totalRound        = totalRound;
            _progressText.text = "0/" + totalRound;
            _progressSlider.value = 0;
        }

        public void SetProgress(int currentRound)
        {
            _progressText.text = currentRound + "/" + _totalRound;
            // Tweens the slider over 0.3 seconds. SetLink ties the tween to this GameObject's
            // lifetime.
            _progressSlider.DOValue(currentRound / _totalRound, 0.3f).SetLink(gameObject);
        }

        protected NumberProgressWidget(UnityEngine.Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            _progressSlider = transform.GetComponent<Slider>();
            _progressText   = BaseView.FindObject("Text", transform).GetComponent<TMP_Text>();
        }
    }
}
