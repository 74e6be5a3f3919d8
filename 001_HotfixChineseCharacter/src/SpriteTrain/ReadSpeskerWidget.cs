/*
 * Slides a speaker indicator between a hidden and a shown local position. It starts a looping
 * effect and the Animator's Play flag once it arrives, and stops them when it leaves. SetPosition
 * has to run before Show or Hide, because both tween toward the points it stores and those default
 * to the zero vector. Show and Hide share one tweener and kill any unfinished slide first.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class ReadSpeskerWidget : BaseWidget
    {
        public const string AB = "spritetraincommon.seg/prefab/readspesker.prefab";

        private GameObject _playEffect;
        private Animator _animator;
        private Vector3 _hidePosition;
        private Vector3 _showPosition;

        private Tweener _moveTweener;
        
        public void SetPosition(Vector3 hidePos, Vector3 showPos)
        {
            _hidePosition = hidePos;
            _showPosition = showPos;
            transform.localPosition = hidePos;
        }

        public void Show()
        {
            if (_moveTweener != null && _moveTweener.IsActive())
            {
                _moveTweener.Kill();
            }

            // Show always starts from the hidden point, so a Show that interrupts a Hide restarts
            // the full slide-in instead of continuing from midway.
            transform.localPosition = _hidePosition;

            gameObject.SetActive(true);
            _moveTweener = transform.DOLocalMove(_showPosition, 0.3f).SetLink(gameObject).OnComplete(delegate
            {
                App.Main.EffectManager.PlayHolders(_playEffect.name, _playEffect);
                _animator.SetBool("Play", true);
            });
        }

        public void Hide()
        {
            if (_moveTweener != null && _moveTweener.IsActive())
            {
                _moveTweener.Kill();
            }
            App.Main.EffectManager.HideHolders(_playEffect.name, _playEffect);
            _animator.SetBool("Play", false);
            _moveTweener = transform.DOLocalMove(_hidePosition, 0.3f).SetLink(gameObject).OnComplete(delegate
            {
                gameObject.SetActive(false);
            });
        }

        protected ReadSpeskerWidget(Transform transform) : base(transform)
        {

        }

        protected override void InitFinder()
        {
            _playEffect = BaseView.FindObject("喇叭花/laba_00/laba_01/laba_02/laba_03/laba_04/laba_06/通用喇叭播音", transform);
            _animator = BaseView.FindObject("喇叭花", transform).GetComponent<Animator>();
        }
    }
}
