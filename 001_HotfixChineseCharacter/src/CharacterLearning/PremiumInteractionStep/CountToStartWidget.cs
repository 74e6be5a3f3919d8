using System;
using System.Collections;
using Hotfix.ChineseCharacter;
using ILRuntime.Redstone;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep
{
#if UNITY_EDITOR
    [GenCode(false)]
#endif
    public class CountToStartWidget : BaseWidgetWithSObject
    {
        #region Member

        private Transform[] _countTrans;
        private Transform _start;

        #endregion Member

        #region Life

        protected CountToStartWidget(Transform transform) : base(transform) { }

        protected override void Initialize()
        {
            base.Initialize();
            _start = transform.Find("Start");
            _countTrans = new Transform[3];
            for (int i = 0; i < _countTrans.Length; i++)
            {
                _countTrans[i] = transform.GetChild(i);
            }
        }

        #endregion Life

        public void PlayStartCountTime(Action callback = null)
        {
            ChineseCharacterUtility.StartCor(RefSObject, CountTime(callback));
        }

        private IEnumerator CountTime(Action callback)
        {
            Audio.Sound.Play("premiuminteractionstep.seg/audio/sound/sfxhzjq05070.ogg", false);
            for (int i = 0; i < _countTrans.Length; i++)
            {
                _countTrans[i].gameObject.SetActive(true);
                _countTrans[i].localScale = Vector3.zero;
                _countTrans[i].localRotation = Quaternion.identity;
            }

            for (int i = 0; i < _countTrans.Length; i++)
            {
                _countTrans[i].localScale = Vector3.zero;
                _countTrans[i].DOScale(1, 0.5f).SetEase(Ease.OutBack).SetLink(_countTrans[i].gameObject);
                yield return Coro.Wait(0.5f);
                _countTrans[i].DOScale(0, 0.2f).SetEase(Ease.Linear).SetLink(_countTrans[i].gameObject);
                _countTrans[i].DOBlendableLocalRotateBy(Vector3.forward * 360, 0.2f, RotateMode.FastBeyond360).SetEase(Ease.Linear)
                    .SetLink(_countTrans[i].gameObject);
                yield return Coro.Wait(0.2f);
            }

            _start.gameObject.SetActive(true);
            _start.localScale = Vector3.zero;
            _start.DOScale(1, 0.2f).SetEase(Ease.Linear).SetLink(_start.gameObject);
            yield return Coro.Wait(0.4f);
            _start.DOScale(0, 0.2f).SetEase(Ease.Linear).SetLink(_start.gameObject);
            yield return Coro.Wait(0.3f);

            callback?.Invoke();
        }

        #region InitFinder

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        #endregion InitFinder
    }
}
