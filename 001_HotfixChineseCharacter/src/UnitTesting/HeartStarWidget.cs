/*
 * One small star of a heart. Show makes it bob on layer 0. JumpOut flies it along a curve to a
 * target on layer 10, and DoMoveHide then drifts it toward world (0,2,0) while shrinking it to
 * zero. When the shrink ends, it reports to its owner's counter, sends the hp-bar notification and
 * deactivates.
 */
using System;
using App.Main;
using Babybus.CodingTools;
using Hotfix.ChineseCharacter;
using XPI;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    /// <summary>
    /// 小星星
    /// </summary>
    public class HeartStarWidget : BaseWidget
    {
        private Action _addHeartStarCount;
        /// <summary>
        /// Per-star duration set by the owner. The shrink runs 0.05 s longer than the move, so the
        /// move finishes first.
        /// </summary>
        private float _moveTime;

        public void Init(float moveTime , Action addHeartStarCount)
        {
            _addHeartStarCount = addHeartStarCount;
            _moveTime = moveTime;
        }

        /// <summary>
        /// 震动
        /// </summary>
        public void Show()
        {
            gameObject.SetLayer(0);
            transform.DOKill();
            transform.localPosition = Vector3.zero;
            transform.localScale = Vector3.one;
            //震动
            gameObject.SetActive(true);
            // Loops forever (-1), going 0.03 units up from the origin and back every 0.2 s until a
            // later DOKill.
            transform.DOLocalMoveY(transform.localPosition.y + 0.03f, 0.2f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear).SetLink(gameObject);
        }

        /// <summary>
        /// 弹出
        /// </summary>
        public void JumpOut(Vector3 targetPos)
        {
            // Stops the bobbing loop before the curve move takes over.
            transform.DOKill();
            gameObject.SetActive(true);
            gameObject.SetLayer(10);
            CurveMover.Move(gameObject, targetPos, Vector3.up, 0.7f, DoMoveHide,0.35f,Ease.OutBounce);
        }

        private void DoMoveHide()
        {
            transform.DOKill();
            // Vector3.up * 2 is a world position, not an offset, so every star heads for the same
            // point.
            transform.DOMove(Vector3.up * 2.0f, _moveTime).SetEase(Ease.Linear).SetLink(gameObject);
            transform.DOScale(Vector3.zero, _moveTime + 0.05f).SetEase(Ease.Linear).OnComplete(() =>
            {
                _addHeartStarCount?.Invoke();
                AppCore.Facade.SendNotification("unittestingmagicpotioncmds_hp_bar_add_hp");
                EndStop();
            }).SetLink(gameObject);
        }

        /// <summary>
        /// Stops tweens without invoking the count callback or the notification, so a star ended
        /// here adds no hp.
        /// </summary>
        public void EndStop()
        {
            transform.DOKill();
            gameObject.SetActive(false);
        }

        protected HeartStarWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
