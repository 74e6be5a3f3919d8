/*
 * Spins a ring of carrots about local z while keeping each carrot's art facing one fixed way. Show
 * scales the carrots in one by one and collects each carrot's first child. MoveCoroutine then
 * turns the ring's own transform one full turn every duration seconds and resets those children's
 * world rotation on every frame.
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
    public class CarrotRoundMoveControl : CarrotMoveControlBase
    {
        public Transform MoveTransfrom { get; private set; }

        /// <summary>
        /// First child of each carrot, filled by ShowCarrotOneByOne; until that runs, the move loop
        /// has nothing to reorient.
        /// </summary>
        private List<Transform> _rotateTrans = new List<Transform>();

        protected override void Initialize()
        {
            base.Initialize();

            for (int i = 0; i < transform.childCount; i++)
            {
                carrotList.Add(transform.GetChild(i));
            }
            
            duration = 4f;
            changeDuration = 0.1f;
        }

        private CoroutineID _showCor;

        public override void Show()
        {
            gameObject.SetActive(true);
            _showCor = ChineseCharacterUtility.StartCor(RefSObject, ShowCarrotOneByOne());
        }

        private IEnumerator ShowCarrotOneByOne()
        {
            _rotateTrans.Clear();

            for (int i = 0; i < carrotList.Count; i++)
            {
                _rotateTrans.Add(carrotList[i].GetChild(0));
                carrotList[i].DOScale(1.0f, 0.3f).SetEase(Ease.OutBack, 3.0f).SetLink(carrotList[i].gameObject);
                yield return Coro.Wait(0.15f);
            }
        }

        protected override IEnumerator MoveCoroutine()
        {
            Vector3 angle = MoveTransfrom.localEulerAngles;
            float speed = 0;

            while (true)
            {
                // The value is negative, so the ring turns clockwise in z: with duration 4 it
                // moves -90 degrees per second.
                speed = -360 / duration * Time.deltaTime;
                angle.z += speed;

                // Adds 360 once the angle passes -360, so it stays within about one turn instead
                // of growing without limit.
                if (angle.z < -360)
                {
                    angle.z += 360;
                }


                MoveTransfrom.localEulerAngles = angle;
                
                for (int i = 0; i < _rotateTrans.Count; i++)
                {
                    // Sets the world rotation, so the art keeps the same pose however far the
                    // parent ring has turned.
                    _rotateTrans[i].eulerAngles = new Vector3(-18, 180, 0);
                }
                
                yield return new WaitForEndOfFrame();
            }
        }
        
        protected override void OnDispose()
        {
            base.OnDispose();
            
            if(_showCor != null)
                ChineseCharacterUtility.RemoveCor(_showCor);
        }

        protected CarrotRoundMoveControl(Transform transform) : base(transform)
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
