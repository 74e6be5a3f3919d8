/*
 * Base for a gift model shown from the box. Init takes the first child as the model, hides it and
 * records its scale. ShowModel pops the model in, and StartFlow loops a vertical bob until Stop or
 * disposal kills it. Init must run before the other methods, because they all use the model
 * transform it sets.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class GiftModelBaseWidget : BaseWidgetWithSObject
    {
        public GameObject CardsPos { get; private set; }

        public float showDuration = 2;
        public bool isFinished = false;
        protected float _flowDistance = 0.1f;
        protected float _halfDuration = 1;
        protected float _inBoxScale   = 1f;
        protected Transform _modelTf;
        protected Vector3 _modelScale;
        private Tween _flowTween;

        private Camera _mainCamera;
        
        protected GameObject _showGiftEffect;
        public W_PlayGiftModifyWidget _wPlayGiftWidget;

        protected GiftModelBaseWidget(Transform transform) : base(transform)
        {
            
        }
        
        protected override void InitFinder()
        {
            base.InitFinder();
            CardsPos = BaseView.FindObject("CardsPos", transform);
        }

        public virtual void Init(string character,Camera camera,GameObject showGiftEffect,W_PlayGiftModifyWidget widget)
        {
            gameObject.name = "GiftModel_" + character;
            _modelTf        = transform.GetChild(0);
            _modelTf.gameObject.SetActive(false);
            _modelScale     = _modelTf.localScale;
            _mainCamera     = camera;
            _showGiftEffect =showGiftEffect;
            _wPlayGiftWidget = widget;
        }

        public void ShowModel()
        {
            if (!_modelTf.gameObject.activeSelf)
            {
                _modelTf.gameObject.SetActive(true);
            }
            // Scale is zeroed even if the model is already showing, so each call replays the
            // grow-in while the model moves to local Y 0.5.
            _modelTf.localScale = Vector3.zero;
            _modelTf.DOScale(_modelScale, 0.5f).SetEase(Ease.Linear).SetLink(_modelTf.gameObject);
            _modelTf.DOLocalMoveY(0.5f, 0.5f).SetEase(Ease.OutBack).SetLink(_modelTf.gameObject);
        }

        /// <summary>
        /// Bobbing with _flowDistance 0.1 and _halfDuration 1 rises 0.1 over 1 s, falls 0.2 over 2
        /// s and rises 0.1 over 1 s. That makes a 4 s loop that ends where it began, so the model
        /// does not drift.
        /// </summary>
        public void StartFlow()
        {
            var t = _modelTf;
            // Kills any earlier loop, because two blendable bobs on the same transform would add
            // together.
            _flowTween?.Kill();
            // Turning auto-kill off and setting infinite loops keeps the sequence alive until Stop
            // kills it.
            _flowTween = DOTween.Sequence().Append(t.DOBlendableMoveBy(Vector3.up * _flowDistance, _halfDuration).SetEase(Ease.Linear)).
                Append(t.DOBlendableMoveBy(Vector3.up * -2 * _flowDistance, (2 * _halfDuration)).SetEase(Ease.Linear)).
                Append(t.DOBlendableMoveBy(Vector3.up * _flowDistance, _halfDuration).SetEase(Ease.Linear))
                .SetAutoKill(false).SetLoops(-1).SetLink(t.gameObject);
        }

        public virtual void Stop()
        {
            _flowTween?.Kill();
        }

        /// <summary>
        /// Stopping on dispose ends the endless loop together with the widget.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            Stop();
        }
    }
}
