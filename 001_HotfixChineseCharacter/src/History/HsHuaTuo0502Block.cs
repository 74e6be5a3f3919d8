/*
 * Runs a level in which each correct answer sends a magic effect from the chosen item to the next
 * point on a magic circle. InitData picks the effect prefab, Load attaches the circle prefab to
 * the game prefab, and FindGameObject supplies the camera, end point and wing that the last round
 * animates. OnAnswerRight holds back the base handler until its tweens finish, so the round count
 * and point lighting happen in the tween callback. The one effect instance is reused every round.
 */
using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsHuaTuo0502Block : HsGameBaseBlock
    {
        public const string NAME = "HsHuaTuo0502Block";
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private Transform _wing;
        private MagicCircleWidget _magicCircle;
        private MagicCircleType _magicType;
        
        protected override void InitData()
        {
            base.InitData();
            // Both this effect path and the circle path in Load come from _magicType, so the
            // effect and the circle stay of one kind.
            _itemEffectPath = GetMagicCircleItemEffectPath(_magicType);
            _itemEffectNum = 1;
        }

        protected override async UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();
            var magic = await AppCore.Res.LoadAsync<GameObject>(GetMagicCirclePath(_magicType), Token);
            // The block may be torn down while the load is awaited; returning here keeps the
            // circle from being created under a destroyed view.
            if (Destroyed) return;
            if (magic?.Result != null)
            {
                var isBind = UnityEngine.Object.Instantiate(magic.Result, _view.GamePrefab.transform);
                isBind.transform.localScale = Vector3.one * 1.35f;
                isBind.transform.localPosition = new Vector3(0.72f, 0f, 0f);
                isBind.transform.localEulerAngles = new Vector3(25f, 0f, 0f);
                _magicCircle = AddWidget<MagicCircleWidget>(isBind.transform);
            }
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound(); 
            // The shared effect is switched off here so it is hidden between rounds; OnAnswerRight
            // switches it on again at the next item's position.
            _itemEffectTrans[0].gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            PlayMagicCircleItemEffectSound(_magicType);
            _itemEffectTrans[0].position = item.transform.position;
            _itemEffectTrans[0].gameObject.SetActive(true);
            // The target point is indexed by the count before it is incremented, so rounds use
            // points 0 to RoundCount-1 and Points needs at least RoundCount entries; with
            // RoundCount 3, the third answer lights point 2, the count reaches 3 and the finish
            // branch runs.
            _itemEffectTrans[0].DOMove(OnSetPos(_magicCircle.Points[_currentRoundCount].position, _sceneCamera), 1f)
                .SetLink(_itemEffectTrans[0].gameObject).OnComplete((() =>
                {
                    _magicCircle.PlayPoint(_currentRoundCount);
                    _currentRoundCount++;
                    if (_currentRoundCount == RoundCount)
                    {
                        _magicCircle.PlayFinishEffect();
                        _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).SetLink(_sceneCamera.gameObject);
                        _wing.DOScale(1.8f, 1.2f).SetLink(_wing.gameObject).OnComplete((() =>
                        {
                            base.OnAnswerRight(item);
                        }));
                        return;
                    }
                    AddTimeOut(() =>
                    {
                        base.OnAnswerRight(item);
                    },1f  );
                } ));
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            _wing = FindObjectInGame<Transform>("新汉字-华佗关卡-翅膀");
        }
    }  
        
}
