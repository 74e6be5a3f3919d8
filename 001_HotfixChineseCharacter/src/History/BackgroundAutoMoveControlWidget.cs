/*
 * Drives a set of scrolling background items. SetBgItems links the items into rings and hooks a
 * fixed-update step that advances every item. The speed methods only start speed tweens on all
 * items and schedule callbacks with DOTween sequences tied to this game object. SetBgItems must
 * run before the speed methods, because they read BgItems.
 */
using static Hotfix.AppCore;
using System;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class BackgroundAutoMoveControlWidget : BaseWidget
    {

        public BackgroundAutoMoveItemWidget[] BgItems { get; set; }
        /// <summary>
        /// Set by OnSpeed and invoked by OnDown, so calling OnDown directly fires whatever callback
        /// the last OnSpeed stored.
        /// </summary>
        private Action _callBack;

        /// <summary>
        /// 设置背景组
        /// </summary>
        /// <param name="bgItems">背景组（一个循环下，首尾颠倒组成组，奇数则最后一个尾部指向自己）</param>
        public void SetBgItems(BackgroundAutoMoveItemWidget[] bgItems, int centerCount, bool isUseTail = true)
        {
            // Splits the array into consecutive groups of centerCount items and links each group
            // into a ring. An item's next link is the following item, wrapping to the group's
            // first. Its tail is the previous item's tail point, wrapping to the group's last.
            // Example with 6 items and centerCount 3: item 0 gets next 1 and the tail of 2, and
            // item 2 gets next 0 and the tail of 1. Items 3 to 5 form a second ring the same way.
            BgItems = bgItems;
            int startCount = 0;
            int loopCount = centerCount;
            for (int i = 0; i < bgItems.Length; i++)
            {
                BackgroundAutoMoveItemWidget item = bgItems[i];
                // Past a group's end, startCount becomes the new group's first index and
                // centerCount becomes its exclusive end index.
                if (i >= centerCount)
                {
                    startCount = centerCount;
                    centerCount += loopCount;
                }

                // The first item of a group takes the last item's tail, which closes the ring.
                if (i == startCount)
                {
                    item.SetNextItem(bgItems[i + 1].transform);
                    if (isUseTail)
                    {
                        item.SetTail(bgItems[centerCount - 1].ThisTailPointTf);
                    }
                }
                else if (i == centerCount - 1)
                {
                    item.SetNextItem(bgItems[startCount].transform);
                    if (isUseTail)
                    {
                        item.SetTail(bgItems[i - 1].ThisTailPointTf);
                    }
                }
                else
                {
                    item.SetNextItem(bgItems[i + 1].transform);
                    if (isUseTail)
                    {
                        item.SetTail(bgItems[i - 1].ThisTailPointTf);
                    }
                }
            }

            // OnDispose removes this handler, so items move only between these two calls.
            gameObject.HandleFixedUpdateEvent(Update);
        }

        protected override void OnDispose()
        {
            gameObject.UnHandleFixedUpdateEvent(Update);
        }

        /// <summary>
        /// 加速
        /// </summary>
        public void OnSpeed(Action callBack, float duration = 2f, float slowTime = 1f)
        {
            _callBack = callBack;
            if (BgItems.Length > 0)
            {
                for (int i = 0; i < BgItems.Length; i++)
                {
                    BgItems[i].OnSpeedUp(duration);
                }
            }

            // After the speed-up time plus 0.1 s, the items switch to slowing down. The callback
            // fires when slowing starts, not when it ends.
            DOTween.Sequence()
                .AppendInterval(duration + 0.1f)
                .AppendCallback(() =>
                {
                    OnDown(slowTime);
                }).SetLink(gameObject);
        }

        /// <summary>
        /// 减速
        /// </summary>
        public void OnDown(float duration = 1f)
        {
            if (BgItems.Length > 0)
            {
                for (int i = 0; i < BgItems.Length; i++)
                {
                    BgItems[i].OnSlowDown(duration);
                }
            }
            _callBack?.Invoke();
        }

        /// <summary>
        /// 停止
        /// </summary>
        public void OnStop(Action action, float duration = 1f)
        {
            if (BgItems.Length > 0)
            {
                for (int i = 0; i < BgItems.Length; i++)
                {
                    BgItems[i].OnStop(duration);
                }
            }

            // The action runs after a fixed 1 s, whatever duration the items take to reach zero
            // speed.
            DOTween.Sequence()
                .AppendInterval(1f).AppendCallback(() =>
                {
                    action?.Invoke();
                }).SetLink(gameObject);
        }

        public void NormalRun(Action action, float speedUpTime = 0.2f, float highSpeed = 0f, float runTime = 2f, float slowDownTime = 0.2f)
        {
            if (BgItems.Length > 0)
            {
                for (int i = 0; i < BgItems.Length; i++)
                {
                    BgItems[i].OnSpeedUp(speedUpTime);
                }
            }

            // runTime counts from the start of the speed-up. With the defaults, items speed up
            // over 0.2 s, run until 2 s, then ease to a stop over 0.2 s. The action fires as
            // stopping begins.
            DOTween.Sequence().AppendInterval(runTime).AppendCallback(() =>
            {
                if (BgItems.Length > 0)
                {
                    for (int i = 0; i < BgItems.Length; i++)
                    {
                        BgItems[i].OnStop(slowDownTime);
                    }
                }
                action?.Invoke();
            }).SetLink(gameObject);
        }

        private void Update()
        {
            for (int i = 0; i < BgItems.Length; i++)
            {
                BgItems[i].Update();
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
