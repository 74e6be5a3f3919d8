/*
 * Moves a cloud object: Show scales it to a target size over a given time and, once that finishes,
 * starts an endless up-and-down bob. Init must run first, because Show and ShakeMove use the
 * cached transform.
 */
using DecalPainting;
using DG.Tweening;
using Hotfix;
using ILRuntime.Redstone;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static XPI.Res;
using Random = UnityEngine.Random;
using Object = UnityEngine.Object;
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5c71 {
    public class Moutain_ThunderCloundController : BaseWidgetWithSObject {
        private Transform _thisTrans;

        public bool isScale;

        private float _randomDis = 0.15f;

        public void Init() {
            _thisTrans = transform;
        }

        public void Show(float scale, float time) {
            _thisTrans.DOScale(scale, time).SetLink(gameObject).OnComplete(() => {
                ChineseCharacterUtility.StartCor(RefSObject, ShakeMove());
            });
            // Set as soon as the scale tween starts, not when it completes.
            isScale = true;
        }

        public void SetOffEffct() {
        }

        public float GetThisTransXValue() {
            return _thisTrans.position.x;
        }

        private IEnumerator ShakeMove() {
            // The sign flips on each call, so the cloud moves 0.15 down, then 0.15 up, and so on,
            // every 2 s.
            _randomDis = -_randomDis;
            _thisTrans.DOLocalMoveY(_thisTrans.localPosition.y + _randomDis, 2f).SetEase(Ease.Linear).SetLink(gameObject);
            yield return Coro.Wait(2f);
            // Restarts itself after each 2 s move; no handle is kept for these coroutines.
            ChineseCharacterUtility.StartCor(RefSObject, ShakeMove());
        }

        public void FindOutside(Transform outParent) {
        }

        protected Moutain_ThunderCloundController(Transform transform) : base(transform) { }
        protected override void InitFinder() {
            base.InitFinder();
        }
    }
}
