/*
 * Shows a row of round markers, one per round, and marks each round as right or wrong by swapping
 * that marker's sprite. Initialize starts loading the two marker sprites asynchronously,
 * InitFinder finds the container rect, and Init clones the template marker to fill the row.
 * SetProgress only assigns whatever sprites the two fields hold when it is called.
 */
using UnityEngine;
using UnityEngine.UI;
using XPI;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.History
{
    public class CircleProgressWidget : BaseWidget
    {
        public const string AB = "historystory.seg/prefab/progress/circleprogress.prefab";

        private RectTransform _progressRect;

        private Image[] _circleImages;

        private Sprite _rightSprite;
        private Sprite _wrongSprite;

        protected override void Initialize()
        {
            LoadSprite();
        }

        /// <summary>
        /// Runs as async void, so nothing awaits it. The two sprites load one after the other, and
        /// the IsDisposed check after each await stops a disposed widget from writing its fields.
        /// </summary>
        private async void LoadSprite()
        {
            var rightRes = await AppCore.Res.LoadAsync<Sprite>("historystory.seg/ui/load/正确格子.png", Token);
            if (IsDisposed)
                return;
            
            if (rightRes != null)
                _rightSprite = rightRes.Result;

            var wrongRes = await AppCore.Res.LoadAsync<Sprite>("historystory.seg/ui/load/错误格子.png", Token);
            if (IsDisposed)
                return;
            
            if (wrongRes != null)
                _wrongSprite = wrongRes.Result;
        }

        public void Init(int totalRound)
        {
            _circleImages    = new Image[totalRound];
            // The existing child marker is used as the template and becomes element 0. The loop
            // below clones it for the remaining rounds.
            _circleImages[0] = BaseView.FindObject("圆", _progressRect).GetComponent<Image>();
            // This is the number of clones. The container width then works out to 36 per marker,
            // plus 10 per gap, plus 20. For example, 5 rounds give 180 + 40 + 20 = 240.
            var count = totalRound - 1;
            if (count > 0)
            {
                for (var i = 0; i < count; i++)
                {
                    // Each clone is parented to the same rect as the template, so it joins the
                    // same row.
                    var image = Object.Instantiate(_circleImages[0].gameObject, _progressRect);
                    _circleImages[i + 1] = image.GetComponent<Image>();
                }
            }

            // 设置一下进度条的长度
            _progressRect.sizeDelta = new Vector2(36 * totalRound + 10 * (totalRound - 1) + 20, _progressRect.sizeDelta.y);
        }

        // 设置每一轮进度信息
        public void SetProgress(int currentRound, bool isRight)
        {
            // currentRound is 1-based and maps to index currentRound - 1. Rounds beyond the marker
            // count are ignored.
            if (currentRound <= _circleImages.Length)
            {
                if (isRight)
                    _circleImages[currentRound - 1].sprite = _rightSprite;
                else
                    _circleImages[currentRound - 1].sprite = _wrongSprite;
            }
        }

        protected CircleProgressWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            // This rect holds the markers and is the one resized in Init.
            _progressRect = BaseView.FindObject("Rect", transform).GetComponent<RectTransform>();
        }
    }
}
