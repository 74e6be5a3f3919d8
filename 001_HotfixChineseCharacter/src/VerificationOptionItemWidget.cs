/*
 * One selectable image option: an icon, a mask and a check mark laid out as its first three
 * children. Clicks are handed to a callback along with the item itself. The button stays disabled
 * until a show animation finishes or SetOptionSelectable turns it on. HideAndShowNewOption shrinks
 * the item, swaps its icon and grows it back before allowing input again. Hide, Reset and
 * OnDispose stop its tweens so that no pending callback re-enables the button later.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
    public class VerificationOptionItemWidget : BaseWidget
    {
        public VerificationType VerificationType { get; private set; }

        private Image _iconImg;
        private GameObject _mask;
        private GameObject _checkMark;
        private Action<VerificationOptionItemWidget> _callback;
        private Button _button;
        private Animator _animator;
        
        /// <summary>
        /// Kept so that Hide and OnDispose can stop a running icon swap.
        /// </summary>
        private Sequence _sequence;

        protected VerificationOptionItemWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Child order is fixed: 0 is the icon image, 1 the mask and 2 the check mark.
            _iconImg = transform.GetChild(0).GetComponent<Image>();
            _mask = transform.GetChild(1).gameObject;
            _checkMark = transform.GetChild(2).gameObject;
            _button = transform.GetComponent<Button>();
            _button.onClick.AddListener(ClickOption);
            // Starts unclickable; Show, HideAndShowNewOption or SetOptionSelectable must turn it
            // on.
            _button.enabled = false;
            _animator = transform.GetComponent<Animator>();
        }

        private void ClickOption()
        {
            _callback?.Invoke(this);
        }

        public void SetSelectCallback(Action<VerificationOptionItemWidget> callback)
        {
            _callback = callback;
        }

        public void SetType(VerificationType type)
        {
            VerificationType = type;
        }

        public void SetIcon(Sprite icon)
        {
            _iconImg.sprite = icon;
            // Resizes the image to the sprite's own size and hides the mask and check mark,
            // clearing any earlier SetSelectRight state.
            _iconImg.SetNativeSize();
            _mask.SetActive(false);
            _checkMark.SetActive(false);
        }

        public void SetOptionSelectable(bool isSelectable)
        {
            if (null != _button)
            {
                _button.enabled = isSelectable;
            }
        }

        public void HideAndShowNewOption(Sprite icon)
        {
            // Stops running tweens on the transform without completing them, so an earlier Show
            // cannot re-enable the button in the middle of the swap.
            transform.DOKill(false);
            SetOptionSelectable(false);
            // The swap runs 0.6 s in all, in late update and independent of time scale.
            // SetTarget(transform) lets transform.DOKill stop this sequence too.
            _sequence = DOTween.Sequence().SetLink(gameObject).SetTarget(transform).SetUpdate(UpdateType.Late, true)
                    .Append(transform.DOScale(0f, 0.3f))
                    .AppendCallback(() => { SetIcon(icon); })
                    .Append(transform.DOScale(1f, 0.3f))
                    .AppendCallback(() => { SetOptionSelectable(true); })
                    .AppendCallback(() => { _animator.enabled = true; });
        }

        public void Hide()
        {
            SetOptionSelectable(false);
            _animator.enabled = false;
            // Scale zero lets Show grow the item from nothing.
            transform.localScale = Vector3.zero;
            _sequence?.Kill(false);
        }

        public void Show()
        {
            transform.DOScale(1f, 0.3f).SetLink(gameObject).SetUpdate(UpdateType.Late, true)
                    .OnComplete(() =>
                    {
                        SetOptionSelectable(true);
                        _animator.enabled = true;
                    })
                    .SetUpdate(true);
        }

        public void Reset()
        {
            if (null != transform)
            {
                transform.DOKill(false);
                SetOptionSelectable(false);
            }
        }

        public void SetSelectRight()
        {
            _mask.SetActive(true);
            _checkMark.SetActive(true);
            // Marks the item as the correct choice and locks it against further clicks.
            _button.enabled = false;
        }

        public void ResetListener()
        {
            if (null != _button)
            {
                _button.onClick.RemoveAllListeners();
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            if (transform != null)
            {
                transform.DOKill(false);
            }
            _sequence?.Kill(false);
        }
    }
}
