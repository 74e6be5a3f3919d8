/*
 * Slides a panel down into view, reveals its contents and raises a scene-camera mask, then slides
 * it back up and drops the mask. GetReady lifts and hides the panel, StartShow runs the Show
 * coroutine owned by _refObj, and Hide reverses the slide. _isShowMask records whether the
 * show-mask notification went out, so disposal can send the matching hide. A separate fade,
 * switched on by FadeScanEffect and advanced in LateUpdate, lowers the tint alpha of the renderers
 * in _rList.
 */
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using System.Collections.Generic;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep
{
    public class FluoroscopyControlWidget : BaseWidget
    {
        /// <summary>
        /// Vertical travel shared by GetReady, Show and Hide, so their moves cancel out.
        /// </summary>
        public float inOutDistance = 8;
        public float inOutDuration = 0.5f;
        public bool isNeedShowEffect = true;
        public bool isFade;
        public float fadeDuration = .5f;
        public List<FadeRenderers> fadeRenderersList;
        /// <summary>
        /// Paired by index with _fList, which holds each renderer's alpha drop per second.
        /// </summary>
        private List<Renderer> _rList = new List<Renderer>();
        private List<float> _fList = new List<float>();
        private List<Material[]> _matsList = new List<Material[]>();
        /// <summary>
        /// Handle of the running Show coroutine, used by StopShow to cancel it.
        /// </summary>
        private CoroutineID _currentCor = null;
        private bool _isShowMask = false;
        private ISObject _refObj;
        public Transform FluoroscopyTrans { get; private set; }
        public GameObject Contain { get; private set; }
        public GameObject OpenEffect { get; private set; }


        protected override void Initialize()
        {
            base.Initialize();

            _refObj = new SObjectInternal();
        }

        public void GetReady()
        {
            // Lifts the panel by inOutDistance so Show's downward slide ends at the original spot.
            FluoroscopyTrans.Translate(Vector3.up * inOutDistance);
            Contain.SetActive(false);
            _matsList.Clear();
            FluoroscopyTrans.gameObject.SetActive(false);
        }

        public void StartShow()
        {
            FluoroscopyTrans.gameObject.SetActive(true);
            // The coroutine is tied to _refObj, which OnDispose disposes.
            _currentCor = ChineseCharacterUtility.StartCor(_refObj, Show());
        }

        public IEnumerator Show()
        {
            FluoroscopyTrans.DOBlendableMoveBy(Vector3.up * -inOutDistance, inOutDuration).SetEase(Ease.Linear)
                .SetLink(FluoroscopyTrans.gameObject);

            if (isNeedShowEffect)
            {
                Transform effectTrans = transform.Find("通用显示器打开");
                if (null != effectTrans)
                {
                    OpenEffect = effectTrans.gameObject;
                    App.Main.EffectManager.PlayHolders("通用显示器打开", OpenEffect);
                }
            }

            // The two waits add up to inOutDuration (0.2 + 0.3 for 0.5), so contents and mask
            // appear as the slide lands.
            yield return Coro.Wait(0.2f);
            yield return Coro.Wait(inOutDuration - 0.2f);
            AppCore.Facade.SendNotification("scenecameracmds_show_mask");
            _isShowMask = true;
            Contain.SetActive(true);

            if (null != OpenEffect)
            {
                // The effect's animator starts only once the contents are shown.
                OpenEffect.GetComponentInChildren<Animator>().enabled = true;
            }
        }

        public void StopShow()
        {
            // Cancelling before the waits end leaves Contain hidden and the mask not raised.
            if (null != _currentCor)
            {
                ChineseCharacterUtility.RemoveCor(_currentCor);
            }
        }

        private void LateUpdate()
        {
            // Each call lowers each renderer's tint alpha by its rate times deltaTime; a rate of 2
            // takes alpha 1 to 0 in about 0.5 s. The fade stops for all renderers as soon as any
            // one reaches 0.
            if (isFade)
            {
                for (int i = 0; i < _rList.Count; i++)
                {
                    var tempR = _rList[i];
                    var tempM = tempR.material.GetColor("_TintColor");
                    tempM.a -= _fList[i] * Time.deltaTime;
                    tempR.material.SetColor("_TintColor", tempM);
                    if (tempM.a <= 0)
                    {
                        isFade = false;
                    }
                }
            }
        }

        public void FadeScanEffect()
        {
            isFade = true;
        }

        public void Hide()
        {
            StopShow();
            // Slides back up and deactivates the widget's whole object when the tween completes.
            FluoroscopyTrans.DOBlendableMoveBy(Vector3.up * inOutDistance, inOutDuration).SetEase(Ease.Linear)
                .OnComplete(() =>
                {
                    if (null != gameObject)
                    {
                        gameObject.SetActive(false);
                    }
                })
                .SetLink(FluoroscopyTrans.gameObject);
            // The mask is dropped right away, not after the slide.
            AppCore.Facade.SendNotification("scenecameracmds_hide_mask");
            _isShowMask = false;
        }

        /// <summary>
        /// Groups of renderers for fading.
        /// </summary>
        public class FadeRenderers
        {
            public List<Renderer> renderers = new List<Renderer>();
        }

        protected FluoroscopyControlWidget(Transform transform) : base(transform)
        {
        }
        protected override void InitFinder()
        {
            base.InitFinder();
            // The panel that slides is the widget's own transform.
            FluoroscopyTrans = transform;
            Contain = BaseView.FindObject("Contain", transform);
        }
        public void FindOutside(Transform outParent)
        {
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Sends the hide only if the mask is still up, so disposal after Hide adds no extra
            // notification.
            if (_isShowMask)
            {
                AppCore.Facade?.SendNotification("scenecameracmds_hide_mask");
                _isShowMask = false;
            }
            _refObj?.Dispose();
        }
    }
}
