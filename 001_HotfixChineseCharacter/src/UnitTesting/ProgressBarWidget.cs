/*
 * Builds a row of ProgressBarItemWidget slots, one per answer, and forwards each answer to the
 * next slot in order. Initialize registers this widget with UnitTestingProxy. Init sizes the bar,
 * then loads the item prefab and both sprites asynchronously, so slots exist only after loading
 * finishes.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.UnitTesting {
    public class ProgressBarWidget : ProgressBarBaseWidget {
        #region Fields And Properties

        private RectTransform _backgroundRect;
        private RectTransform _containerRect;

        /// <summary>
        /// 当前的Item指针
        /// </summary>
        private int _currentIndex;

        /// <summary>
        /// Item项
        /// </summary>
        public ProgressBarItemWidget[] ProgressBarItems { get; private set; }

        #endregion

        protected ProgressBarWidget(Transform transform) : base(transform) {
        }

        protected override void Initialize() {
            base.Initialize();
            _backgroundRect = transform.GetComponent<RectTransform>();
            // The first child is the container that holds the slots; LoadOptionItem sizes it.
            _containerRect = transform.GetChild(0).GetComponent<RectTransform>();
            AppCore.Facade.GetProxy<UnitTestingProxy>(nameof(UnitTestingProxy))
                .SetProgressBarWidget(this);
        }

        /// <summary>
        /// LoadOptionItem is async void, so Init returns before any slot exists and the caller
        /// cannot await the load.
        /// </summary>
        public override void Init(int length) {
            LoadOptionItem(length);
        }

        /// <summary>
        /// 加载选项Item
        /// </summary>
        private async void LoadOptionItem(int length) {
            // background
            float itemWidth = 48; // prefab 48
            float itemHeight = 48; // prefab 48
            float itemSpace = 15;
            // For 5 answers the container is 48*5 + 15*4 + 50 = 350 wide. The background is 370
            // wide and 79 high, anchored at x = -370/2 - 40 = -225, y = -79.
            _containerRect.sizeDelta = new Vector2(itemWidth * length + itemSpace * (length - 1) + 50, itemHeight);
            _backgroundRect.sizeDelta = new Vector2(_containerRect.sizeDelta.x + 20, 79);
            _backgroundRect.anchoredPosition =
                new Vector2(-_backgroundRect.sizeDelta.x * 0.5f - 40, -79);

            // Each load yields its result as Item2 of the tuple, which is the default if
            // cancelled. The IsDisposed check after every await stops work on a widget closed
            // mid-load.
            GameObject prefab = (await LoadPrefab("unittestingcommon.seg/prefab/progressbaritem.prefab").SuppressCancellationThrow()).Item2;
            if (IsDisposed) return;
            Sprite rightSprite = (await LoadSprite("unittestingcommon.seg/ui/resui/答题进度条-正确.png").SuppressCancellationThrow()).Item2;
            if (IsDisposed) return;
            Sprite errorSprite = (await LoadSprite("unittestingcommon.seg/ui/resui/答题进度条-错误.png").SuppressCancellationThrow()).Item2;
            if (IsDisposed) return;
            
            ProgressBarItems = new ProgressBarItemWidget[length];
            for (int i = 0; i < length; i++) {
                GameObject itemObj = Object.Instantiate(prefab, _containerRect.transform);
                ProgressBarItemWidget itemWidget = AddWidget<ProgressBarItemWidget>(itemObj.transform);
                itemWidget.Init(rightSprite, errorSprite);
                ProgressBarItems[i] = itemWidget;
            }
        }

        /// <summary>
        /// 答题情况更新
        /// </summary>
        public override void UpdateAnswer(bool isSuccess, bool isUseEffect = false) {
            // Both update methods share _currentIndex. Loading must have finished, and the
            // combined calls must stay below length, or the array access fails.
            ProgressBarItems[_currentIndex].UpdateAnswer(isSuccess, isUseEffect);
            _currentIndex++;
        }

        public override void EffectTrailUpdateAnswer(Vector3 targetPos, bool isSuccess) {
            ProgressBarItems[_currentIndex].EffectTrailUpdateAnswer(targetPos, isSuccess);
            _currentIndex++;
        }

        /// <summary>
        /// Loads through AppCore.Res with this widget's Token and returns null when the load gives
        /// no result object.
        /// </summary>
        private async UniTask<GameObject> LoadPrefab(string path) {
            var res = await AppCore.Res.LoadAsync<GameObject>(path, Token);
            return res?.Result;
        }

        private async UniTask<Sprite> LoadSprite(string path) {
            var res = await AppCore.Res.LoadAsync<Sprite>(path, Token);
            return res?.Result;
        }

        protected override void InitFinder() {
            base.InitFinder();
        }
    }   
}
