/*
 * Drives a set of scrolling background items from one shared speed. SetBgItems links the items
 * into looping groups and registers Update, which passes the current speed to every item's Update
 * once more than 0.015 seconds of frame time have built up. OnSpeed, OnDown and OnStop tween that
 * speed, and each kills the running tween first so only one change runs at a time. Call SetSpeed
 * before SetBgItems, because SetBgItems starts the speed at the normal value.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.OldWordReview
{
    /// <summary>
    /// 背景自动移动控制器
    /// <para>【背景自动移动Item】构体挂载到需要移动的部分</para>
    /// </summary>
    public class BackgroundAutoMoveControlWidget : BaseWidget
    {
        private float _moveSpeed;
        /// <summary>
        /// Starts above the 0.015 threshold so the first Update call moves the items at once.
        /// </summary>
        private float _timer = 1;
        private float _highSpeed;
        private float _normalSpeed;
        private Tween _tween;
        public List<BackgroundAutoMoveItemWidget> BgItems { get; set; }
        private int BgItemsCount { get; set; }

        public void SetBgItems(List<BackgroundAutoMoveItemWidget> bgItems, int centerCount, bool isUseTail = true)
        {
            BgItems = bgItems;
            BgItemsCount = bgItems.Count;

            // Splits the list into consecutive groups of centerCount items: flagIndex is the
            // group's first index and centerCount becomes its exclusive end. In a group each
            // item's next is the following item, and the last item's next is the first; each tail
            // is the previous item's Tail point, and the first item uses the last one's. Example:
            // 6 items with centerCount 3 give rings 0-1-2 and 3-4-5, with flagIndex 3 and end 6
            // from i=3 on.
            var flagIndex = 0;
            var flagCount = centerCount;
            for (var i = 0; i < BgItemsCount; i++)
            {
                var item = bgItems[i];
                if (i >= centerCount)
                {
                    flagIndex = centerCount;
                    centerCount += flagCount;
                }

                if (i == flagIndex)
                {
                    item.SetNextItem(bgItems[i + 1].transform);
                    if (isUseTail)
                        item.SetTail(bgItems[centerCount - 1].ThisTailPointTf);
                }
                else if (i == centerCount - 1)
                {
                    item.SetNextItem(bgItems[flagIndex].transform);
                    if (isUseTail)
                        item.SetTail(bgItems[i - 1].ThisTailPointTf);
                }
                else
                {
                    item.SetNextItem(bgItems[i + 1].transform);
                    if (isUseTail)
                        item.SetTail(bgItems[i - 1].ThisTailPointTf);
                }
            }

            gameObject.HandleUpdateEvent(Update);
            _moveSpeed = _normalSpeed;
        }

        public void SetSpeed(float normalSpeed, float highSpeed)
        {
            _normalSpeed = normalSpeed;
            _highSpeed = highSpeed;
        }

        protected override void OnDispose()
        {
            gameObject.UnHandleUpdateEvent(Update);
        }

        public void AddItem(BackgroundAutoMoveItemWidget item)
        {
            // Duplicates are ignored so BgItemsCount matches the list; the links set by SetBgItems
            // are not updated.
            if (BgItems.Contains(item))
                return;
            
            BgItems.Add(item);
            BgItemsCount++;
        }

        public void RemoveItem(BackgroundAutoMoveItemWidget item)
        {
            if (!BgItems.Contains(item))
                return;
            
            BgItems.Remove(item);
            BgItemsCount--;
        }

        private void StopTween()
        {
            _tween?.Kill();
        }

        public void OnSpeed(Action callBack, float duration = 1, float keepTime = 1, float slowTime = 1)
        {
            StopTween();

            _tween = DOTween.To(() => _moveSpeed, x => _moveSpeed = x, _highSpeed, duration).OnComplete(() =>
            {
                // keepTime counts from the start of the speed-up: duration 1 and keepTime 3 hold
                // top speed for 2 seconds, and a shorter keepTime holds for 0.
                var holdTime = keepTime - duration;
                holdTime = holdTime > 0 ? holdTime : 0;
                // Storing the sequence in _tween lets StopTween also cancel the pending callback
                // and slow-down.
                _tween = DOTween.Sequence().AppendInterval(holdTime).AppendCallback(() =>
                {
                    callBack?.Invoke();
                    OnDown(slowTime);
                }).SetLink(gameObject);
            }).SetLink(gameObject);
        }

        public void OnDown(float duration = 1)
        {
            StopTween();
            
            _tween = DOTween.To(() => _moveSpeed, x => _moveSpeed = x, _normalSpeed, duration).SetLink(gameObject);
        }

        public void OnStop(Action action, float duration = 1)
        {
            StopTween();

            _tween = DOTween.To(() => _moveSpeed, x => _moveSpeed = x, 0, duration).OnComplete(() =>
            {
                action?.Invoke();
            }).SetLink(gameObject);
        }

        private void Update()
        {
            _timer += Time.deltaTime;
            if (_timer > 0.015f)
            {
                _timer = 0;
                for (int i = 0; i < BgItemsCount; i++)
                {
                    BgItems[i].Update(_moveSpeed);
                }
            }
        }

        protected BackgroundAutoMoveControlWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
