/*
 * Slides a listening indicator between a hidden and a shown local position. While it is shown, it
 * runs a looping effect, an Animator flag and a timed progress sweep. SetPosition has to be called
 * first, because Show and Hide tween between the points it stores. Show and Hide share one move
 * tweener, and each kills any unfinished slide first, so two slides never fight over the position.
 */
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class ReadListenerWidget : BaseWidget
    {
        public const string AB = "spritetraincommon.seg/prefab/readlistener.prefab";

        private GameObject _playEffect;
        private Animator _animator;
        private Image _progressImage;

        private Vector3 _hidePosition;
        private Vector3 _showPosition;

        /// <summary>
        /// Current slide tween, replaced on every Show or Hide.
        /// </summary>
        private Tweener _moveTweener;

        public void SetPosition(Vector3 hidePos, Vector3 showPos)
        {
            _hidePosition = hidePos;
            _showPosition = showPos;
            transform.localPosition = hidePos;
        }

        public void Show(float duration)
        {
            if (_moveTweener != null && _moveTweener.IsActive())
            {
                _moveTweener.Kill();
            }

            transform.localPosition = _hidePosition;

            gameObject.SetActive(true);
            // The effect and the Play flag start only when the 0.3 second slide-in finishes.
            // SetLink ties the tween to this GameObject's lifetime.
            _moveTweener = transform.DOLocalMove(_showPosition, 0.3f).SetLink(gameObject).OnComplete(delegate
           {
               App.Main.EffectManager.PlayHolders(_playEffect.name, _playEffect);
               _animator.SetBool("Play", true);
           });

            _progressImage.transform.DOKill();
            _progressImage.transform.localEulerAngles = Vector3.zero;
            // Rotates the progress image from 0 to 120 degrees at a constant rate over duration.
            // For example, 3 seconds gives 40 degrees per second.
            _progressImage.transform.DOLocalRotate(new Vector3(0, 0, 120), duration).SetLink(_progressImage.gameObject).SetEase(Ease.Linear);
        }

        public void Hide()
        {
            if (_moveTweener != null && _moveTweener.IsActive())
            {
                _moveTweener.Kill();
            }
            // The effect and flag stop at once, before the slide-out. The object is deactivated
            // only after the 0.3 second move completes.
            App.Main.EffectManager.HideHolders(_playEffect.name, _playEffect);
            _animator.SetBool("Play", false);
            _moveTweener = transform.DOLocalMove(_hidePosition, 0.3f).SetLink(gameObject).OnComplete(delegate
            {
                gameObject.SetActive(false);
            });
        }

        protected ReadListenerWidget(Transform transform) : base(transform)
        {

        }

        protected override void InitFinder()
        {
            _playEffect = BaseView.FindObject("话筒/huatong_00/huatong_01/huatong_02/huatong_03/huatong_04/huatong_06/huatong_010/通用话筒收音", transform);
            _animator = BaseView.FindObject("话筒", transform).GetComponent<Animator>();
            _progressImage = BaseView.FindObject("Background/Mask/进度条", transform).GetComponent<Image>();
        }
    }
}
