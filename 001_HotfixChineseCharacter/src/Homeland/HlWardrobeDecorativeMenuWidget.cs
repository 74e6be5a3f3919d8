/*
 * Builds one label widget per child of the option bar and manages which label is selected, how
 * wide the bar is, and the guide widget that runs over it. Show, Hide, SelectNextLabel and
 * SelectPriorLabel all go through SelectLabel or HideOtherLabel. These set the current label, work
 * out whether any label already holds a selection, and pass that flag and a scroll-state code to
 * every label. StartGuide binds a new guide widget to whatever label is current at that moment, so
 * selection has to happen before the guide starts. First-guide progress is kept in
 * HlWardrobeProxy, and until it is complete Show runs a short masked delay before starting the
 * guide.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using App.Main;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlWardrobeDecorativeMenuWidget : BaseWidget
    {
        /// <summary>
        /// TempData key that stores the index of the last label GetRandomLabel picked, so the next
        /// pick can skip it.
        /// </summary>
        private readonly string _randomLabelKey = "RandomLabelKey";
        private HlWardrobeProxy _wardrobeProxy;
        private RectTransform _titleRect;
        private Transform _dragEdge;
        private HlWardrobeDecorativeLabelWidget[] _labelWidgets;
        private HlWardrobeDecorativeLabelWidget _currentLabelWidget;
        private HlWardrobeDecorativeGuideWidget _guideWidget;
        /// <summary>
        /// Set on the first Show, so the drag limit is pushed to the proxy only once for the life
        /// of this widget.
        /// </summary>
        private bool _isUpdateItemLimited;
        private Tween _backGuideTween;

        protected HlWardrobeDecorativeMenuWidget(Transform transform) : base(transform)
        {
        }

        public void Init()
        {
            _wardrobeProxy = AppCore.Facade.GetProxy<HlWardrobeProxy>("HlWardrobeProxy");
            _titleRect = transform.Find("选项栏").GetComponent<RectTransform>();
            var bar_count = _titleRect.childCount;
            // Height grows with the number of labels, e.g. 4 children give 4 * 140 + 150 = 710.
            _titleRect.SetHeight(bar_count * 140 + 150);
            _labelWidgets = new HlWardrobeDecorativeLabelWidget[bar_count];
            // The type is incremented once per child, so the order of the children must match the
            // order of SpriteDecorateType, starting at 帽子.
            var temp_decorativeType = SpriteDecorateType.帽子;
            // Both world-space y bounds are read once and handed to every label.
            var temp_upY = transform.Find("引导判定边界值上").transform.position.y;
            var temp_downY = transform.Find("引导判定边界值下").transform.position.y;
            for (var i = 0; i < bar_count; i++)
            {
                var temp_singleLabelWidget = AddWidget<HlWardrobeDecorativeLabelWidget>(_titleRect.GetChild(i));
                temp_singleLabelWidget.Init(i, temp_decorativeType, temp_upY, temp_downY);
                _labelWidgets[i] = temp_singleLabelWidget;
                temp_decorativeType++;
            }

            _dragEdge = transform.Find("Edge");
        }

        private void UpdateDecorativeItemDragRightLimit()
        {
            if (_isUpdateItemLimited) return;
            _isUpdateItemLimited = true;
            _wardrobeProxy.UpdateDecorativeItemDragRightLimit(_dragEdge.position);
        }

        public void Show(HlWardrobeDecorativeLabelWidget widget = null)
        {
            UpdateDecorativeItemDragRightLimit();
            SelectLabel(widget, 0);

            _titleRect.DOKill();
            // DOKill stops any width tween still running from Show or Hide. The bar then widens to
            // 180 here, while Hide narrows it to 150.
            _titleRect.DOSizeDelta(new Vector2(180, _titleRect.sizeDelta.y), 0.25f).SetEase(Ease.Linear)
                .OnComplete(() =>
                {
                    // Once the widen finishes, the click mask is lifted, but only if the first
                    // guide is already done.
                    if (_wardrobeProxy.isFirstGuided)
                    {
                        AppCore.Facade.SendNotification("homelandwardrobecmds_click_mask_switch", false);
                    }
                }).SetLink(_titleRect.gameObject);

            if (!_wardrobeProxy.isFirstGuided)
            {
                ShowFirstGuide();
            }
            else
            {
                StartGuide();
            }
        }

        public HlWardrobeDecorativeLabelWidget GetRandomLabel()
        {
            // 检查是否支持贴贴纸功能
            bool supportDecal = HlWardrobeProxy.IsSupportDecal();
            
            // Defaults to -1 when nothing is stored, so no index is excluded.
            int oldRandom = TempData.GetInt(_randomLabelKey, -1);
            List<int> randomList = new List<int>();
            for (int i = 0; i < _labelWidgets.Length; i++)
            {
                if (i != oldRandom)
                {
                    // 如果是贴贴纸类型且不支持贴贴纸，则跳过
                    if (_labelWidgets[i].spriteDecorateType == SpriteDecorateType.贴贴纸 && !supportDecal)
                    {
                        continue;
                    }
                    randomList.Add(i);
                }
            }

            // If every label was excluded, index 0 is used. For example, with three labels and
            // oldRandom = 1 with decals supported, the pick is 0 or 2.
            int random = randomList.Count > 0 ? randomList[UnityEngine.Random.Range(0, randomList.Count)] : 0;
            // Until the first-guide flag is set in GameProxy, the first label is always chosen.
            if (!AppCore.Facade.GetProxy<GameProxy>("GameProxy").HLIsHasWardrobeFirstGuide())
            {
                random = 0;
            }
            TempData.SetInt(_randomLabelKey, random, false);
            return _labelWidgets[random];
        }

        public void Hide()
        {
            StopGuide();

            // Passing null means no label is skipped, so every label is unselected with no
            // selection flag and scroll code 0.
            HideOtherLabel(null, false, 0);
            _currentLabelWidget = null;

            _titleRect.DOKill();
            _titleRect.DOSizeDelta(new Vector2(150, _titleRect.sizeDelta.y), 0.25f).SetEase(Ease.Linear)
                .SetLink(_titleRect.gameObject);
            
            // Clears the items placed in each label, so the next Show starts empty.
            for (int i = 0; i < _labelWidgets.Length; i++)
            {
                _labelWidgets[i].ForceRemoveAllItem();
            }
        }

        public HlWardrobeDecorativeLabelWidget SelectNextLabel()
        {
            if (_currentLabelWidget == null) return null;
            // Moves by the current label's own index. On the last label it returns null and leaves
            // the selection unchanged. Next uses scroll code 2 and prior uses 1.
            var next = _currentLabelWidget.selfIndex + 1;
            if (next < _labelWidgets.Length)
            {
                SelectLabel(_labelWidgets[next], 2);
                return _labelWidgets[next];
            }

            return null;
        }

        public HlWardrobeDecorativeLabelWidget SelectPriorLabel()
        {
            if (_currentLabelWidget == null) return null;
            var prior = _currentLabelWidget.selfIndex - 1;
            if (prior >= 0)
            {
                SelectLabel(_labelWidgets[prior], 1);
                return _labelWidgets[prior];
            }

            return null;
        }

        private void SelectLabel(HlWardrobeDecorativeLabelWidget widget, int forceChangeScrollState)
        {
            _currentLabelWidget = widget;
            // The flag is computed before the chosen label's SelectLabel runs, so it reflects the
            // labels' state before this selection.
            var isHasSelected = CheckHasSelected();
            widget.SelectLabel(isHasSelected, forceChangeScrollState);
            HideOtherLabel(widget, isHasSelected, forceChangeScrollState);
        }

        private void HideOtherLabel(HlWardrobeDecorativeLabelWidget widget, bool isHasSelected, int forceChangeScrollState)
        {
            for (int i = 0; i < _labelWidgets.Length; i++)
            {
                // Compares references, so only the passed widget is skipped.
                if (widget != _labelWidgets[i])
                {
                    _labelWidgets[i].UnSelectLabel(isHasSelected, forceChangeScrollState);
                }
            }
        }

        private bool CheckHasSelected()
        {
            for (int i = 0; i < _labelWidgets.Length; i++)
            {
                if (_labelWidgets[i].CheckSelected())
                {
                    return true;
                }
            }

            return false;
        }

        private async void ShowFirstGuide()
        {
            AppCore.Facade.SendNotification("homelandwardrobecmds_click_mask_switch", true);
            // After the 0.3 s wait, the IsDisposed check stops the guide from being completed or
            // started on a widget destroyed during the delay.
            await UniTask.WaitForSeconds(0.3f).SuppressCancellationThrow();
            if (IsDisposed) return;
            _wardrobeProxy.SetCompleteFirstGuide();
            AppCore.Facade.SendNotification("homelandwardrobecmds_click_mask_switch", false);
            StartGuide(true);
        }

        public void SetScrollRectRate(float rate)
        {
            if (_currentLabelWidget == null) return;
            _currentLabelWidget.SetScrollRectRate(rate);
        }

        public void StartGuide(bool isFirst = false)
        {
            // Removes any earlier guide widget, so only one guide exists at a time.
            StopGuide();
            _guideWidget = AddWidget<HlWardrobeDecorativeGuideWidget>(transform);
            _guideWidget.SetCurrentLabWidget(_currentLabelWidget);
            _guideWidget.StartGuide(isFirst);
        }

        public void StopGuide()
        {
            if (_guideWidget != null)
            {
                _guideWidget.RemoveSelfFromOut();
                _guideWidget = null;
            }

            // Stopping before the first guide finished counts as finishing it, and the click mask
            // is lifted.
            if (!_wardrobeProxy.isFirstGuided)
            {
                _wardrobeProxy.SetCompleteFirstGuide();
                AppCore.Facade.SendNotification("homelandwardrobecmds_click_mask_switch", false);
            }

            if (_wardrobeProxy.CheckFirstInGuide())
            {
                // The earlier reminder sequence is killed so repeated calls don't stack loops. The
                // new one sends the back-click guide notification every 5 s with no end.
                _backGuideTween.Kill();
                _backGuideTween = DOTween.Sequence().AppendInterval(5f).AppendCallback(() =>
                {
                    AppCore.Facade.SendNotification("appcmd_show_back_click_guide", false, false);
                }).SetLoops(-1);
            }
        }
    }
}
