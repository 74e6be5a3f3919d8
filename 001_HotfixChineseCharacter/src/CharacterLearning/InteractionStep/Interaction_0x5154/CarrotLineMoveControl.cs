/*
 * Drives a row of carrots that bob in place while the whole row sweeps back and forth along local
 * x. Show scales the carrots in one by one and records a visibility mark for each carrot.
 * MoveCoroutine moves the row's own transform between the ends of xRange at a speed set by
 * duration, which the base class's ChangeDurationTo can tween while the loop runs. HideCarrot
 * marks a carrot as gone and widens xRange past any hidden end carrots.
 */
using System.Collections;
using System.Collections.Generic;
using App.Main;
using static Hotfix.AppCore;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using static ILRuntime.Redstone.ILRSCoroutine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5154
{
    public class CarrotLineMoveControl : CarrotMoveControlBase
    {
        public Transform MoveTransfrom { get; private set; }
        public Vector2 xRange = new Vector2(-2.2f, 2.2f);

        private Vector2 _oriRange;
        /// <summary>
        /// One entry per carrot in carrotList order, 0 while shown and 1 once hidden; only
        /// ShowCarrotOneByOne fills it, so HideCarrot needs that to have run first.
        /// </summary>
        private List<int> _markList = new List<int>();


        private CoroutineID _showCor;

        protected override void Initialize()
        {
            base.Initialize();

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

            for (int i = 0; i < carrotList.Count; i++)
            {
                var trans = carrotList[i];
                // Bobs 0.3 up and back every 0.2 s forever; odd indices start 0.2 s later, so
                // neighbouring carrots move in opposite phase.
                trans.DOBlendableLocalMoveBy( Vector3.up * 0.3f, 0.2f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo)
                    .SetDelay(i % 2 * 0.2f).SetLink(trans.gameObject);

          
            }
        }

        public override void Show()
        {
            gameObject.SetActive(true);
            _showCor = ChineseCharacterUtility.StartCor(RefSObject, ShowCarrotOneByOne());
        }


        private IEnumerator ShowCarrotOneByOne()
        {
            // Snapshot of the unwidened range that every later HideCarrot widening starts from.
            _oriRange = xRange;

            _markList.Clear();

            for (int i = 0; i < carrotList.Count; i++)
            {
                _markList.Add(0);

                carrotList[i].DOScale(1.0f, 0.3f).SetEase(Ease.OutBack, 3.0f).SetLink(carrotList[i].gameObject);
                yield return Coro.Wait(0.4f);
            }
        }

        protected override IEnumerator MoveCoroutine()
        {
            Vector3 pos = new Vector3(MoveTransfrom.localPosition.x, MoveTransfrom.localPosition.y,
                MoveTransfrom.localPosition.z);

            var range = xRange.y - xRange.x;

            float speed = 0;
            int facter = 1;

            while (true)
            {
                // Crosses the range in duration seconds: (-2.2, 2.2) over 2.2 s is 2 units per
                // second, about 0.033 per frame at 60 fps.
                speed = range / duration * Time.deltaTime;
                pos.x += speed * facter;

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

                // A linear tween lasting one frame's time carries the transform to the new
                // position.
                MoveTransfrom.DOLocalMove(pos, Time.deltaTime).SetEase(Ease.Linear)
                    .SetLink(MoveTransfrom.gameObject);

                yield return new WaitForEndOfFrame();
            }
        }


        public override void HideCarrot(Transform carrot)
        {
            base.HideCarrot(carrot);
            
            carrot.DOKill();
            
            int index = carrotList.FindIndex(item => item == carrot.parent);
            _markList[index] = 1;

            int min = -1;
            int max = -1;

            for (int i = 0; i < _markList.Count; i++)
            {
                if (_markList[i] == 0)
                {
                    if (min < 0)
                    {
                        min = i;
                    }

                    max = i;
                }
            }

            // Each side grows by 1.2 for every hidden carrot outside the outermost shown one: five
            // carrots with index 0 hidden give min 1 and max 4, so x runs from -3.4 to 2.2.
            xRange.x = _oriRange.x - 1.2f * min;
            xRange.y = _oriRange.y + (_markList.Count - 1 - max) * 1.2f;
        }

      

        protected override void OnDispose()
        {
            base.OnDispose();

            if(_showCor!=null)
                ChineseCharacterUtility.RemoveCor(_showCor);
        }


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
    }
}
