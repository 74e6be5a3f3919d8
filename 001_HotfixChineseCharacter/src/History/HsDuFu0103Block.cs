/*
 * Runs a round-based level where each correct answer sends a single item effect from the chosen
 * item to the next point of the magic circle loaded for _magicType, lighting that point. Setup
 * runs through InitData, Load and FindGameObject. OnAnswerRight then drives a tween chain, and
 * _currentRoundCount, advanced only in the tween callback, decides whether the last-round finale
 * plays before control returns to the base handler.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsDuFu0103Block : HsGameBaseBlock
    {
        public const string NAME = "HsDuFu0103Block";

        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        // 门票
        private Transform _endShowTrans;

        private MagicCircleType _magicType = MagicCircleType.土魔法阵;

        private MagicCircleWidget _magicCircle;

        protected override void InitData()
        {
            base.InitData();
            // Only one item effect is requested, so every round reuses _itemEffectTrans[0] rather
            // than one effect per item.
            _itemEffectPath = GetMagicCircleItemEffectPath(_magicType);
            _itemEffectNum = 1;
        }

        protected override async UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();
            // 法阵
            var res = await AppCore.Res.LoadAsync<GameObject>(GetMagicCirclePath(_magicType), Token);
            // The block may be torn down during the await; returning here avoids touching a
            // destroyed view.
            if (Destroyed) return;
            if (res != null && res.Result != null)
            {
                var obj = UnityEngine.Object.Instantiate(res.Result, _view.GamePrefab.transform);
                obj.transform.localScale = Vector3.one;
                obj.transform.localPosition = new Vector3(45.4f, 0f, 14.7f);
                obj.transform.localEulerAngles = Vector3.zero;
                _magicCircle = AddWidget<MagicCircleWidget>(obj.transform);
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CmaeraPos");
            _endShowTrans = FindObjectInGame<Transform>("新汉字-杜甫关卡-门票");
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            _itemEffectTrans[0].gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();

            PlayMagicCircleItemEffectSound(_magicType);

            _itemEffectTrans[0].position = item.transform.position;
            _itemEffectTrans[0].gameObject.SetActive(true);
            // The effect flies for 1 second from the chosen item to the circle point for the
            // current round, passed through OnSetPos with the scene camera. SetLink ties the tween
            // to the effect object, so the tween is killed if that object is destroyed.
            _itemEffectTrans[0].DOMove(OnSetPos(_magicCircle.Points[_currentRoundCount].position, _sceneCamera), 1f).SetLink(_itemEffectTrans[0].gameObject).OnComplete(() =>
            {
                _magicCircle.PlayPoint(_currentRoundCount);
                // The counter only advances after the flight ends. With RoundCount 3, the first
                // two answers reach the else branch with counts 1 and 2, and the third reaches the
                // finale at 3.
                _currentRoundCount++;
                if (_currentRoundCount == RoundCount)
                {
                    _magicCircle.PlayFinishEffect();
                    _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject);
                    _endShowTrans.DOScale(5f, 1.5f).SetLink(_endShowTrans.gameObject).OnComplete(() =>
                    {
                        // In the finale the base handler waits for the 1.5 second scale, not the 1
                        // second camera move.
                        base.OnAnswerRight(item);
                    });
                }
                else
                {
                    base.OnAnswerRight(item);
                }
            });
        }
    }
}
