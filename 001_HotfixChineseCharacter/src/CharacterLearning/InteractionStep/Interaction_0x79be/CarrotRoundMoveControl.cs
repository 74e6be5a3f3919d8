/*
 * Spins a ring of carrots around this widget's own transform and holds each carrot's first child
 * at a fixed world rotation while the ring turns. Initialize collects every direct child as a
 * carrot. Show activates the widget, scales the carrots in one at a time and fills _rotateTrans as
 * it goes. MoveCoroutine then turns the ring at a rate set by duration, which is the number of
 * seconds per full turn.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x79be
{
    /// <summary>
    /// 环状类型的胡萝卜移动的协程控制
    /// </summary>
    public class CarrotRoundMoveControl : CarrotMoveControlBase
    {
        /// <summary>
        /// 胡萝卜注视移动的对象
        /// </summary>
        public Transform MoveTransfrom { private set; get; }

        private List<Transform> _rotateTrans = new List<Transform>();

        private CoroutineID _showCor;

        protected CarrotRoundMoveControl(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            for (int i = 0; i < this.transform.childCount; i++)
            {
                // Each direct child is one carrot; ShowCarrotOneByOne later collects its first
                // child for counter-rotation.
                carrotList.Add(this.transform.GetChild(i));
            }

            // The default is four seconds per turn; JumpToGetSeedControl.Start overwrites it with
            // its own x duration.
            duration = 4;
            changeDuration = 0.1f;
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // The ring rotates as a whole, so the rotation target is this widget's own transform.
            MoveTransfrom = transform;
        }

        public override void Show()
        {
            gameObject.SetActive(true);
            _showCor = ChineseCharacterUtility.StartCor(RefSObject, ShowCarrotOneByOne());
        }

        IEnumerator ShowCarrotOneByOne()
        {
            // The list is cleared first so that a second Show does not add the same children
            // twice.
            _rotateTrans.Clear();
            for (int i = 0; i < carrotList.Count; i++)
            {
                _rotateTrans.Add(carrotList[i].GetChild(0));
                // Each carrot scales from its current size to 1 with a strong overshoot and starts
                // 0.15 s after the previous one, so with 6 carrots the last one begins at 0.75 s.
                carrotList[i].DOScale(1, 0.3f).SetEase(Ease.OutBack, 3).SetLink(carrotList[i].gameObject);

                yield return Coro.Wait(0.15f);
            }
        }

        protected override IEnumerator MoveCoroutine()
        {
            // The starting angle is read once and then kept in this local vector, so any outside
            // change to the rotation is overwritten on the next frame.
            Vector3 angle = MoveTransfrom.localEulerAngles;

            float z = 0;

            while (true)
            {
                #region 计算角度

                // This is the number of degrees to turn this frame. With duration 4 and a 0.02 s
                // frame, -360 / 4 * 0.02 = -1.8, which gives one full turn every 4 s; a shorter
                // duration spins faster.
                z = -360 / duration * Time.deltaTime;
                angle.z += z;

                // Wraps past -360 so the value stays bounded; for example, -361.5 becomes -1.5.
                if (angle.z < -360)
                {
                    angle.z += 360;
                }

                #endregion

                MoveTransfrom.localEulerAngles = angle;

                for (int i = 0; i < _rotateTrans.Count; i++)
                {
                    // Resetting the world rotation every frame cancels the ring's spin for these
                    // children, so they always face the same way.
                    _rotateTrans[i].eulerAngles = new Vector3(-18, 180, 0);
                }

                yield return new WaitForEndOfFrame();
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Also cancels the staggered show coroutine; the base class already stops the
            // movement.
            if (_showCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_showCor);
            }
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
