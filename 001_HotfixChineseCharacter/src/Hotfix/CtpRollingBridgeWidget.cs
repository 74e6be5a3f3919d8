/*
 * Drives a bridge's opening animation from a reusable tween that scrubs one Animator clip by
 * normalized time, and pops gold points in and out around it. InitFinder finds the parts, creates
 * that tween at time 0 and disables the Animator, so it must run before any trigger call. On enter
 * the tween plays forward, the walk area turns on and the gold points grow one after another. On
 * exit the bridge stays open if the object left roughly along the trigger's forward direction.
 * Otherwise the tween plays backwards, the walk area turns off and the points shrink in reverse
 * order.
 */
using App.Main;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using Vector3 = UnityEngine.Vector3;

namespace Hotfix.VehicleWorld
{
    public class CtpRollingBridgeWidget : ContraptionWidget
    {
        // 可行走区域
        public GameObject walkArea;

        public Animator anim;

        private bool _isForward;

        private Tween _bridgeT = null;


        public const string AB = "vehicleworld/prefab/contraptions/ctprollingbridge.prefab";

        public override void ResetConstraption()
        {
            base.ResetConstraption();
            // Points start at scale zero so the staggered grow on enter starts from nothing.
            if (goldPointList != null && goldPointList.Count > 0)
            {
                for (int i = 0, max = goldPointList.Count; i < max; i++)
                {
                    goldPointList[i].localScale = Vector3.zero;
                }
            }
        }

        public override void TriggerEnterPerform(Transform enterTrans)
        {
            base.TriggerEnterPerform(enterTrans);
            // Needed so the anim.Play calls made by the tween take effect; InitFinder and OnRewind
            // both switch it off.
            anim.enabled = true;
            // The tween was built with SetAutoKill(false), so it can be played forward and
            // backward any number of times.
            _bridgeT.PlayForward();
            walkArea.SetActive(true);
            if (goldPointList != null && goldPointList.Count > 0)
            {
                for (int i = 0, max = goldPointList.Count; i < max; i++)
                {
                    // Each point is delayed 0.1s more than the one before: with three points the
                    // delays are 0, 0.1 and 0.2s.
                    goldPointList[i].DOScale(1f, 0.2f).SetDelay(i * 0.1f);
                }
            }
        }

        public override void TriggerExitPerform(Transform exitTrans)
        {
            base.TriggerExitPerform(exitTrans);
            // The angle between the trigger's forward axis and the vector from the trigger to the
            // exiting object decides the direction; under 45 degrees counts as passing through
            // forward.
            var dir = exitTrans.position - _triggerObj.transform.position;
            _isForward = Vector3.Angle(dir, _triggerObj.transform.forward) < 45;
            if (_isForward) return;

            ResetAnim();
            if (goldPointList != null && goldPointList.Count > 0)
            {
                for (int i = goldPointList.Count - 1; i >= 0; i--)
                {
                    // Reversed stagger: the last point gets delay 0 and the first gets
                    // (Count-1)*0.1; with three points index 2 waits 0, index 1 waits 0.1 and
                    // index 0 waits 0.2s.
                    goldPointList[i].DOScale(0f, 0.2f).SetDelay((goldPointList.Count - i - 1) * 0.1f);
                }
            }
        }

        private void ResetAnim()
        {
            walkArea.SetActive(false);
            // Scrubs the clip back to its start; reaching it fires OnRewind, which disables the
            // Animator again.
            _bridgeT.PlayBackwards();
        }

        #region 动画回调

        private void AnimClipOver()
        {
        }

        #endregion

        #region 初始化

        protected CtpRollingBridgeWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            walkArea = BaseView.FindObject("宝莎拉蒂@卷卷桥_NOani_0/卷桥可行走区域", transform);
            var goldParent = BaseView.FindObject("GoldParent", transform).transform;
            goldPointList = Utility.GetChildrenTransforms(goldParent);
            anim = BaseView.FindObject("宝莎拉蒂@卷卷桥_NOani_0", transform).GetComponent<Animator>();
            string targetAnimName = "卷卷桥_探索_打开";
            // The tween lasts as long as the clip, so p running from 0 to 1 plays it at normal
            // speed.
            float clipLength = Utility.GetClipLengthByName(anim, targetAnimName);
            anim.AddAnimationEndEvent(targetAnimName, AnimClipOver);
            anim.enabled = false;

            // 创建动画
            _bridgeT = DOTween.To(() => 0f, p =>
            {
                // The third argument is normalized time, so the Animator shows the frame for p
                // instead of advancing on its own.
                anim.Play(targetAnimName, 0, p);
            }, 1f, clipLength).SetAutoKill(false);
            // Puts the tween at its start without playing it, leaving the bridge closed.
            _bridgeT.Goto(0f, false);
            _bridgeT.OnRewind(() =>
            {
                anim.enabled = false;
            });
        }


        #endregion
    }
}
