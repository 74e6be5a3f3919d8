/*
 * Defines a draggable puzzle option and its text label, set up either as the correct option paired
 * with an outline target or as a distractor without one. Init picks the role from whether a parent
 * is passed. The correct option's label click flies the drag widget to the outline. Its completion
 * callback, DoShowPuzzle, then reveals the outline label and invokes the completion action. A
 * distractor's label click shakes it away. Show does not open dragging until the scale-in tween
 * ends.
 */
using System;
using Cysharp.Threading.Tasks;
using App.Main;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.LearnStep
{
    public class PuzzleSingleOptionLabelWidget : PuzzleOptionLabelBaseWidget
    {
        TextMeshProUGUI _wordText;
        Image _image;
        public override void Init(string term)
        {
            base.Init(term);
            _image = transform.GetComponent<Image>();
            _wordText = transform.GetChild(0).GetComponent<TextMeshProUGUI>();
            // The width grows by 99 units per character, so a 3-character term is 297 by 99.
            transform.GetComponent<RectTransform>().sizeDelta = new Vector2(99*term.Length, 99);
            _wordText.text = term;
        }
        public override void Hide(float duration = 0.5F)
        {
            base.Hide(duration);
            _image.DOFade(0, duration).SetLink(_image.gameObject);
            // Both fades are linked to the image's GameObject, so they are killed if it is
            // destroyed.
            _wordText.DOFade(0, duration).SetLink(_image.gameObject);
        }

        public override void Show(float duration = 0.5F)
        {
            base.Show(duration);
            _image.DOFade(1, duration).SetLink(_image.gameObject);
            _wordText.DOFade(1, duration).SetLink(_image.gameObject);
        }
        public override string GetLabelVoiceKey()
        {
            // The displayed text doubles as the voice key.
            return _wordText.text;
        }
        protected PuzzleSingleOptionLabelWidget(Transform transform) : base(transform)
        {
        }
    }
    public class PuzzleSingleOptionWidget: PuzzleOptionBaseWidget
    {
        public Transform DragParent{ get; private set;}
        public PuzzleSingleOptionLabelWidget LabelWidget{ get; private set;}
        public PuzzleOptionOutlineBaseWidget OutlineWidget{ get; private set;}
        public PuzzleSingleOptionLabelWidget OutLineLabelWidget{ get; private set;}

        
        /// <summary>
        /// Set only for the correct option; InitWidget and several methods branch on it.
        /// </summary>
        Transform _outlineParent;
        PuzzleOptionDragBaseWidget _dragWidget;
        
        public override void Init(string term, Transform parent, Action complete)
        {
            // _outlineParent is looked up before base.Init. The drag and outline-label widgets
            // used just after base.Init are only created in InitWidget, which reads this field.
            if (parent!=null)
            {
                _outlineParent = FindObject("OutlineObj", transform).transform;
            }

            base.Init(term, parent, complete);
            LabelWidget.Init(term);
            if (OutLineLabelWidget != null)
            {
                OutLineLabelWidget.Init(term);
                // The outline label is hidden instantly and appears only in DoShowPuzzle.
                OutLineLabelWidget.Hide(0);
                LabelWidget.SetOption(false, () =>
                {
                    _dragWidget.DoFlyToTarget();
                    LabelWidget.Hide();
                });
            }
            else
            {
                // A distractor shakes away on click and shows its own term on the drag image.
                LabelWidget.SetOption(true, _dragWidget.DoShakeHide);
                
                _dragWidget.SetImage(term);
            }
        }

        protected override void InitWidget()
        {
            Transform targetTransform = null;
            if (_outlineParent!=null)
            {
                OutlineWidget = AddWidget<PuzzleOptionOutlineBaseWidget>(_outlineParent);
                // The outline's center becomes the drag target; distractors pass a null target.
                targetTransform = OutlineWidget.Center;
                OutLineLabelWidget = AddWidget<PuzzleSingleOptionLabelWidget>(FindObject("OutlineLabel", transform).transform);
            }
            _dragWidget = AddWidget<PuzzleOptionDragBaseWidget>(DragParent);
            _dragWidget.Init(0,targetTransform,DoShowPuzzle);
            // With a target, a drop hides the label and speaks its text; without one, it only
            // hides the label.
            if (targetTransform!=null)
            {
                _dragWidget.SetDownCallBack(RightDownCallBack);
            }
            else
            {
                _dragWidget.SetDownCallBack(WrongDownCallBack);
            }
        }

        void RightDownCallBack(PuzzleOptionDragBaseWidget widget)
        {
            LabelWidget.Hide();
            LabelWidget.PlayLabelTextVoice();
        }

        void WrongDownCallBack(PuzzleOptionDragBaseWidget widget)
        {
            LabelWidget.Hide();
            
        }
        public override void Show(bool isDefaultButton, float delay = 0.5f)
        {
            transform.DOScale(Vector3.one, 0.5f).SetDelay(delay).SetEase(Ease.OutBack).SetLink(gameObject).OnComplete(() =>
            {
                _dragWidget.OpenDrag();
                if (isDefaultButton)
                {
                    _dragWidget.SetDefaultTVButton();
                }
            });
        }
        
        public override void Hide()
        {
            base.Hide();
            _dragWidget.CloseDrag();
        }
        public void SetSuccessCallBack(Action successCallBack)
        {
            _dragWidget.SetSuccessCallBack(successCallBack);
        }

        public void CloseDrag()
        {
            // Only distractors close dragging here; the correct option keeps it open.
            if (_outlineParent == null)
            {
                _dragWidget.CloseDrag();
            }
        }

        public override void CloseLabelClick()
        {
            if (OutLineLabelWidget!=null)
            {
                OutLineLabelWidget.CloseClick();
            }
        }

        protected override void DoShowPuzzle(int index)
        {
            // The correct option swaps the outline for the outline label and runs the completion
            // action from Init; a distractor only hides its label.
            if (OutlineWidget != null)
            {
                OutlineWidget.ShowSwitch(false);
                LabelWidget.Hide();
                OutLineLabelWidget.Show();
                _complete?.Invoke();
            }
            else
            {
                LabelWidget.Hide();
            }
        }

        public override void SetElementToOutSideParent(Transform parent)
        {
            // Only the correct option has outline elements to move; once reparented, they no
            // longer move or scale with this option.
            if (parent != null&&OutlineWidget!=null)
            {
                OutlineWidget.transform.SetParent(parent);
                OutLineLabelWidget.transform.SetParent(parent);
            }
        }
        
        public override void PlayAnimation()
        {
            if (OutlineWidget != null)
            {
                OutlineWidget.PlayAnimation();
            }
        }
        
        public override Vector3[] GetGuidePoints()
        {    
            // Returns null when the drag widget cannot be guided, so the sentence widget moves on
            // to the next option.
            if (_dragWidget.CheckCanGuide())
            {
                return _dragWidget.GetGuidePoints();
            }
            return null;
        }

        protected override void UnbindTVButton()
        {
            _dragWidget.UnbindTVButton();
        }

        protected PuzzleSingleOptionWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Label and drag objects are found by child name; InitWidget builds the drag widget on
            // DragParent.
            LabelWidget = AddWidget<PuzzleSingleOptionLabelWidget>(FindObject("Label", transform).transform);
            DragParent = FindObject("DragObj", transform).transform;
        }
    }
}
