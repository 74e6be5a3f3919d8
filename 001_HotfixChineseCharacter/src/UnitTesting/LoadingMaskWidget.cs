/*
 * Plays a shrink-then-grow animation on the widget's own image as a coroutine on the current
 * scene. The coroutine is owned by an SObjectInternal handle that Initialize creates and OnDispose
 * disposes. The widget stays hidden except while the animation runs.
 */
using System.Collections;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.UnitTesting {
    public class LoadingMaskWidget : BaseWidget {
        public Image MaskIcon { get; private set; }

        private ISObject _refSObject;

        protected LoadingMaskWidget(Transform transform) : base(transform) {
        }

        protected override void Initialize() {
            base.Initialize();
            _refSObject = new SObjectInternal();
            gameObject.SetActive(false);
        }

        protected override void OnDispose() {
            base.OnDispose();
            _refSObject?.Dispose();
        }

        public void DoMaskAnimation() {
            // If there is no current scene, nothing is scheduled and the mask never shows.
            ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, MaskAnimationCor());
        }

        IEnumerator MaskAnimationCor() {
            Vector2 size = new Vector2(6666, 6666);
            MaskIcon.rectTransform.sizeDelta = size;
            gameObject.SetActive(true);

            // Timeline: shrink to zero over 0.8 s, hold until 1.3 s, snap to zero, wait 0.1 s,
            // grow back linearly over 0.5 s, then hide 0.6 s later. That is about 2 s in all.
            MaskIcon.rectTransform.DOSizeDelta(Vector2.zero , 0.8f).SetLink(gameObject);
            
            yield return Coro.Wait(1.3f);
            MaskIcon.rectTransform.sizeDelta = Vector2.zero;

            yield return Coro.Wait(0.1f);
            MaskIcon.rectTransform.DOSizeDelta(size , 0.5f).SetEase(Ease.Linear).SetLink(gameObject);
            
            yield return Coro.Wait(0.6f);
            gameObject.SetActive(false);
        }

        protected override void InitFinder() {
            base.InitFinder();
            MaskIcon = transform.GetComponent<Image>();
        }
    }
}
