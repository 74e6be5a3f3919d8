/*
 * Runs one puzzle option made of several drag pieces, each paired by child index with an outline
 * slot whose centre is its drop target. Pieces report back through three callbacks. A press
 * updates the remaining-number label. A number change moves the piece's value from the remaining
 * total to the used total. A placement hides that outline, refreshes and voices the outline label,
 * and counts down to the completion callback. With only one piece, neither label shows number
 * text.
 */
using DG.Tweening;
using UnityEngine;
using System;

namespace Hotfix.ChineseCharacter.CharacterLearning.LearnStep
{
    public class PuzzleGroupOptionWidget : PuzzleOptionBaseWidget
    {
        public PuzzleGroupOptionLabelWidget LabelWidget { get; private set; }
        public PuzzleGroupOptionLabelWidget OutLineLabelWidget { get; private set; }
        /// <summary>
        /// Filled in InitWidget in the same child order as OutlineWidgets, so index i of one always
        /// matches index i of the other.
        /// </summary>
        public PuzzleGroupOptionDragWidget[] _dragWidgets;
        public PuzzleOptionOutlineBaseWidget[] OutlineWidgets { get; private set; }
        public Transform DragParent { get; private set; }
        public Transform OutlineParent { get; private set; }
        
        /// <summary>
        /// Pieces still to be placed. It starts at the piece count and reaches zero exactly when
        /// the completion callback fires.
        /// </summary>
        private int _targetCount;
        /// <summary>
        /// Sum of the number values of pieces not yet moved by ChangeNumber; the moved part is held
        /// in _useCount.
        /// </summary>
        private int _targetNumber;
        private int _useCount;
        private bool _isSingle;
        private bool _isShowed;
        /// <summary>
        /// Piece last pressed. UpdateText sets it and ChangeNumber reads it, so a press must come
        /// before a number change.
        /// </summary>
        private PuzzleGroupOptionDragWidget _currentDragWidget;

        public override void Init(string term, Transform parent, Action complete)
        {
            base.Init(term, parent, complete);
            LabelWidget.Init(term);
            LabelWidget.SetFirstWordColor(Color.red);
            OutLineLabelWidget.Init(term);
            // The outline label starts hidden and fades in only on the first placement in
            // DoShowPuzzle.
            OutLineLabelWidget.Hide(0f);
        }

        protected override void InitWidget()
        {
            // Example: three DragGroup children with numbers 1, 1 and 2 give _targetCount 3 and
            // _targetNumber 4. OutlineGroup needs at least as many children, since it is read by
            // the same index.
            int count = DragParent.childCount;
            _targetCount = count;
            _isSingle = count == 1;
            _dragWidgets = new PuzzleGroupOptionDragWidget[count];
            OutlineWidgets = new PuzzleOptionOutlineBaseWidget[count];
            for (int i = 0; i < count; i++)
            {
                var outlineWidget = AddWidget<PuzzleOptionOutlineBaseWidget>(OutlineParent.GetChild(i));
                OutlineWidgets[i] = outlineWidget;
                var dragWidget = AddWidget<PuzzleGroupOptionDragWidget>(DragParent.GetChild(i));
                dragWidget.Init(i, outlineWidget.Center, DoShowPuzzle);
                dragWidget.SetDownCallBack(UpdateText);
                dragWidget.SetChangeNumberCallBack(ChangeNumber);
                _dragWidgets[i] = dragWidget;
                _targetNumber += dragWidget.number;
            }
        }

        public override void Show(bool isDefaultButton, float delay = 0.5f)
        {
            // Dragging is enabled only after the scale-up finishes, and SetLink ties the tween to
            // this object's lifetime. When requested, the default TV button goes to the first
            // piece.
            transform.DOScale(Vector3.one, 0.5f).SetDelay(delay).SetEase(Ease.OutBack).OnComplete(() =>
            {
                for (int i = 0; i < _dragWidgets.Length; i++)
                {
                    _dragWidgets[i].OpenDrag();
                }

                if (isDefaultButton)
                {
                    _dragWidgets[0].SetDefaultTVButton();
                }
            }).SetLink(gameObject);
        }

        public override void CloseLabelClick()
        {
            if (OutLineLabelWidget != null)
            {
                OutLineLabelWidget.CloseClick();
            }
        }

        protected override void DoShowPuzzle(int index)
        {
            // Called by a piece once it is placed. The label voice plays on every placement, while
            // _isShowed limits the fade-in to the first.
            OutlineWidgets[index].ShowSwitch(false);
            if (!_isSingle)
            {
                OutLineLabelWidget.SetNumber(_useCount);
            }

            OutLineLabelWidget.PlayLabelTextVoice();
            if (!_isShowed)
            {
                _isShowed = true;
                OutLineLabelWidget.Show(0.5f);
            }

            _targetCount--;
            if (_targetCount == 0)
            {
                _complete?.Invoke();
            }
        }

        public void ChangeNumber()
        {
            // Moves the pressed piece's value from the remaining total to the used total, which
            // DoShowPuzzle then shows on the outline label.
            _useCount += _currentDragWidget.number;
            _targetNumber -= _currentDragWidget.number;
        }

        public void UpdateText(PuzzleOptionDragBaseWidget widget)
        {
            _currentDragWidget = widget as PuzzleGroupOptionDragWidget;
            // Shows what would remain once this piece is counted. With _targetNumber 4, pressing a
            // piece of 2 shows 2; at zero or below the label fades out.
            var target = _targetNumber - _currentDragWidget.number;
            if (!_isSingle)
            {
                LabelWidget.SetNumber(target);
            }

            if (target <= 0)
            {
                LabelWidget.Hide(0.5f);
            }
        }

        public override void SetElementToOutSideParent(Transform parent)
        {
            for (int i = 0; i < OutlineWidgets.Length; i++)
            {
                OutlineWidgets[i].transform.SetParent(parent);
            }

            OutLineLabelWidget.transform.SetParent(parent);
        }

        public override void PlayAnimation()
        {
            for (int i = 0; i < OutlineWidgets.Length; i++)
            {
                OutlineWidgets[i].PlayAnimation();
            }
        }

        public override Vector3[] GetGuidePoints()
        {
            // Returns the first piece that reports it can be guided. Returning null lets the
            // caller try the next option.
            for (var i = 0; i < _dragWidgets.Length; i++)
            {
                var dragWidget = _dragWidgets[i];
                if (dragWidget.CheckCanGuide())
                {
                    return dragWidget.GetGuidePoints();
                }
            }

            return null;
        }

        protected override void UnbindTVButton()
        {
            for (int i = 0; i < _dragWidgets.Length; i++)
            {
                _dragWidgets[i].UnbindTVButton();
            }
        }

        protected PuzzleGroupOptionWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Children are looked up by name under this option. Init uses both label widgets, so
            // they must be assigned here before Init runs.
            LabelWidget = AddWidget<PuzzleGroupOptionLabelWidget>(BaseView.FindObject("Label", transform).transform);
            OutLineLabelWidget =
                AddWidget<PuzzleGroupOptionLabelWidget>(
                    BaseView.FindObject("OutlineLabel", transform).transform);
            DragParent = BaseView.FindObject("DragGroup", transform).transform;
            OutlineParent = BaseView.FindObject("OutlineGroup", transform).transform;
        }
    }
}
