/*
 * Holds the shared state for a group of carrots whose motion a subclass supplies: the subclass
 * fills carrotList and overrides MoveCoroutine. StartMove runs that coroutine on RefSObject until
 * StopMove or disposal removes it. The motion reads duration as it runs, so ChangeDurationTo
 * changes speed by tweening that field rather than the motion itself. HideCarrot counts hidden
 * carrots and raises isHideAllCarrot, which the caller checks to end a round.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Babybus.Evo.Gestures;
using DG.Tweening;
using UnityEngine;
using static ILRuntime.Redstone.ILRSCoroutine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x79be
{
    /// <summary>
    /// 胡萝卜移动控制基类
    /// </summary>
    public class CarrotMoveControlBase : BaseWidgetWithSObject
    {
        /// <summary>
        /// 移动的组件的transform
        /// </summary>
        public Transform moveTransfrom;

        /// <summary>
        /// 移动一圈的时长
        /// </summary>
        public float duration;

        /// <summary>
        /// 缓动的时长
        /// </summary>
        public float changeDuration = 0.1f;

        /// <summary>
        /// 存储胡萝卜的列表
        /// </summary>
        public List<Transform> carrotList = new List<Transform>();

        /// <summary>
        /// 移动tweener
        /// </summary>
        protected Tween _moveTween;

        /// <summary>
        /// 是否已经隐藏了所有的胡萝卜
        /// </summary>
        public bool isHideAllCarrot;

        /// <summary>
        /// 删除的萝卜数量
        /// </summary>
        private int _hideCarrotCount;

        /// <summary>
        /// 移动协程
        /// </summary>
        private CoroutineID _moveCor;

        #region widget function override

        protected CarrotMoveControlBase(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        #endregion

        #region function

        public virtual void StartMove()
        {
            // The handle is stored so that StopMove and OnDispose can cancel this run.
            _moveCor = ChineseCharacterUtility.StartCor(RefSObject, MoveCoroutine());
        }

        public virtual void StopMove()
        {
            // _moveTween is the duration tween from ChangeDurationTo, so pausing it freezes only
            // the speed ramp; the motion stops when the coroutine is removed below.
            _moveTween.Pause();
            if (_moveCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_moveCor);
            }
        }

        public virtual void HideCarrot(Transform carrot)
        {
            carrot.gameObject.SetActive(false);
            // The count does not track which carrot was hidden, so completion depends only on the
            // number of calls: with 5 carrots the fifth call sets the flag. Nothing here resets
            // the count or the flag.
            _hideCarrotCount++;
            if (_hideCarrotCount >= carrotList.Count)
            {
                isHideAllCarrot = true;
            }
        }

        public void ChangeDurationTo(float value)
        {
            // Killing the running tween first keeps two tweens from writing duration at the same
            // time.
            _moveTween?.Kill();
            // Ramps duration linearly from its current value over changeDuration seconds, for
            // example from 3 to 1.5 over 0.1 s, so the speed changes smoothly instead of jumping.
            _moveTween = DOTween.To(() => duration, x => duration = x, value, changeDuration).SetEase(Ease.Linear)
                .SetLink(gameObject);
        }

        public virtual void Hide()
        {
            gameObject.SetActive(false);
        }

        public virtual void Show()
        {
            gameObject.SetActive(true);
        }

        /// <summary>
        /// 控制胡萝卜移动的协程
        /// </summary>
        /// <returns>不停的让胡萝卜移动</returns>
        protected virtual IEnumerator MoveCoroutine()
        {
            // The default body yields once and ends, so a subclass that does not override it gets
            // no motion.
            yield return null;
        }

        #endregion

        /// <summary>
        /// Kills the duration tween and cancels the movement coroutine so that neither touches this
        /// widget after disposal.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            _moveTween?.Kill();
            if (_moveCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_moveCor);
            }
        }
    }
}
