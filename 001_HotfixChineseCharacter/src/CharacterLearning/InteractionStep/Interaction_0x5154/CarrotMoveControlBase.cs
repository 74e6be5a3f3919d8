/*
 * Shared base for the carrot movers: it holds the carrot list, a duration that the subclasses read
 * as their move speed, and a count of hidden carrots. StartMove runs the subclass's MoveCoroutine
 * on RefSObject until StopMove or disposal removes it. ChangeDurationTo eases duration toward a
 * new value over changeDuration seconds while that loop keeps running.
 */
using System.Collections;
using System.Collections.Generic;
using static Hotfix.AppCore;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using static ILRuntime.Redstone.ILRSCoroutine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5154
{
    public class CarrotMoveControlBase : BaseWidgetWithSObject
    {
        public List<Transform> carrotList = new List<Transform>();
        public Transform moveTransfrom;

        /// <summary>
        /// Seconds per sweep or per turn in the subclasses' move loops; a smaller value means
        /// faster motion.
        /// </summary>
        public float duration;
        public float changeDuration = 0.1f;

        public bool isHideAllCarrot;

        protected Tween _moveTween;
        private int _hideCarrotCount;


        private CoroutineID _moveCor;
        public virtual void StartMove()
        {
            _moveCor = ChineseCharacterUtility.StartCor(RefSObject, MoveCoroutine());
        }

        public virtual void StopMove()
        {
            // _moveTween is only set by ChangeDurationTo, so it may still be null here.
            _moveTween?.Pause();

            if(_moveCor !=null)
                ChineseCharacterUtility.RemoveCor(_moveCor);
        }

        public virtual void HideCarrot(Transform carrot)
        {
            carrot.gameObject.SetActive(false);
            // Counts calls rather than distinct carrots, so hiding the same carrot twice counts it
            // twice.
            _hideCarrotCount++;

            if (_hideCarrotCount >= carrotList.Count)
            {
                isHideAllCarrot = true;
            }
        }

        public void ChangeDurationTo(float value)
        {
            // Killing the previous tween first stops two tweens from writing duration at the same
            // time.
            _moveTween?.Kill();
            // Tweens the field itself through getter and setter lambdas, and the running move loop
            // picks up each intermediate value.
            _moveTween = DOTween.To(() => duration, x => duration = x, value, changeDuration)
                .SetEase(Ease.Linear).SetLink(gameObject);
        }

        public virtual void Hide()
        {
            gameObject.SetActive(false);
        }

        public virtual void Show()
        {
            gameObject.SetActive(true);
        }

        protected virtual IEnumerator MoveCoroutine()
        {
            yield return null;
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            
            _moveTween?.Kill();

            if(_moveCor != null)
                ChineseCharacterUtility.RemoveCor(_moveCor);
        }
        
        protected CarrotMoveControlBase(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
