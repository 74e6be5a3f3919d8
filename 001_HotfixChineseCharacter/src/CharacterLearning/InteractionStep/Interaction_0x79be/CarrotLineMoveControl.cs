/*
 * Moves a row of carrots from side to side, makes each carrot bob, shows the carrots one at a time
 * and widens the sweep as carrots are hidden. Show starts a coroutine that scales each carrot up
 * 0.6 s apart and rebuilds the hidden-marker list. MoveCoroutine sweeps MoveTransfrom between the
 * xRange bounds. HideCarrot marks a carrot as hidden and recomputes xRange from the copy that Show
 * saved, so Show must run before HideCarrot.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using static ILRuntime.Redstone.Coro;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x79be
{
    //胡萝卜生长
    public class CarrotLineMoveControl : CarrotMoveControlBase
    {
        public Transform MoveTransfrom { get; private set; }
        
        
        /// <summary>
        /// Current sweep bounds in local x. MoveCoroutine reads them every frame and HideCarrot
        /// rewrites them.
        /// </summary>
        public Vector2 xRange = new Vector2(-2.2f,2.2f);
        
        /// <summary>
        /// Copy of xRange taken when the reveal starts. HideCarrot always widens from this copy
        /// rather than from the current range.
        /// </summary>
        private Vector2 _oriRange;

        /// <summary>
        /// One entry per revealed carrot, in carrotList order: 0 while the carrot is visible, 1
        /// once it is hidden.
        /// </summary>
        private List<int> _markList = new List<int>();

        private ILRSCoroutine.CoroutineID _showCor;
        
        protected CarrotLineMoveControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            MoveTransfrom = transform;
        }

        public void FindOutside(Transform outParent)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Every direct child becomes a carrot, in hierarchy order. This order is the index
            // that HideCarrot and _markList use.
            for (int i = 0; i < transform.childCount; i++)
            {
                carrotList.Add(transform.GetChild(i));
            }
            duration = 2.2f;
            changeDuration = 0.1f;
        }

        public override void StartMove()
        {
            base.StartMove();
            for (var a = 0; a < carrotList.Count; a++)
            {
                var child = carrotList[a];
                // Each carrot bobs up 0.3 and back again every 0.2 s, forever. Odd indices start
                // 0.2 s later, so neighbouring carrots move in alternation.
                child.DOBlendableLocalMoveBy(Vector3.up * 0.3f, 0.2f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo)
                    .SetLink(child.gameObject).SetDelay(a % 2 * 0.2f);
            }
        }

        public override void Show()
        {
            gameObject.SetActive(true);
            _showCor = ChineseCharacterUtility.StartCor(RefSObject, ShowCarrotOneByOne());
        }

        private IEnumerator ShowCarrotOneByOne()
        {
            _oriRange = xRange;
            _markList.Clear();
            for (var i = 0; i < carrotList.Count; i++)
            {
                _markList.Add(0);
                carrotList[i].DOScale(1f, 0.3f).SetEase(Ease.OutBack, 3).SetLink(carrotList[i].gameObject);
                yield return Wait(0.6f);
            }
        }

        protected override IEnumerator MoveCoroutine()
        {
            var pos = new Vector3(MoveTransfrom.localPosition.x, MoveTransfrom.localPosition.y,
                MoveTransfrom.localPosition.z);
            var range = xRange.y - xRange.x;
            var disVal = 0f;
            //1是向左，-1是向右
            int facter = 1;
            while (true)
            {
                
                // Speed is the full width per duration. For example, width 4.4 with duration 2.2
                // gives 2 units per second, so one crossing takes 2.2 s.
                disVal = range / duration * Time.deltaTime;
                
                pos.x += disVal * facter;
                // Past either bound, the position is clamped to the edge and the sign of facter
                // flips. A positive facter increases x.
                if (pos.x > xRange.y)
                {
                    pos.x = xRange.y;
                    facter = -1;
                }
                else if (pos.x < xRange.x)
                {
                    pos.x = xRange.x;
                    facter = 1;
                }

                // Each frame tweens toward the new position over one frame's time, instead of
                // setting the position directly.
                MoveTransfrom.DOLocalMove(pos,Time.deltaTime).SetEase(Ease.Linear).SetLink(MoveTransfrom.gameObject);
                
                yield return new WaitForEndOfFrame();
            }
        }

        public override void HideCarrot(Transform carrot)
        {
            base.HideCarrot(carrot);
            // Kills this carrot's tweens without completing them, which stops its bob where it is.
            carrot.DOKill(false);
            //移动幅度调整
            var index = carrotList.FindIndex((item =>item == carrot.parent));
            _markList[index] = 1;

            //找到有效的上下边界
            int up = -1;
            int down = -1;
            // up ends as the first index still visible and down as the last one.
            for (int i = 0; i < _markList.Count; i++)
            {
                if (_markList[i]==0)
                {
                    if (up < 0)
                    {
                        up = i;
                    }

                    down = i;
                }
            }
            
            // Each hidden carrot before the first visible one moves the left bound out by 1.2, and
            // each one after the last visible one moves the right bound out. Example with 5
            // carrots where 0 and 4 are hidden: up=1, down=3, so the range becomes (-3.4, 3.4).
            xRange.x = _oriRange.x - up * 1.2f;
            xRange.y = _oriRange.y + (_markList.Count - down - 1)*1.2f;
        }
        
        protected override void OnDispose()
        {
            base.OnDispose();
            // Stops the reveal coroutine, but only if Show started one.
            if (_showCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_showCor);
            }
        }
    }
}
