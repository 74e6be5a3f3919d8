/*
 * Sends a water-magic effect from each correctly answered item to the next point of a magic
 * circle, then lights that point. Load awaits the base load first, then adds the circle prefab
 * under the game prefab as a widget. A single item-effect transform is reused every round. It is
 * hidden before the items are set up and shown only while flying. After the last point, the
 * circle's finish effect and the water effect play, and the camera moves to its end point. Only
 * after that does the base answer handling run.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System;
using Object = UnityEngine.Object;
using static XPI.Res;
using static UnityEngine.ParticleSystem;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLiBai0304Block : HsGameBaseBlock
    {
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private GameObject _waterEffect;
        private MagicCircleWidget _magicCircle;

        public const string NAME = "HsLiBai0304Block";

        private MagicCircleType _magicType = MagicCircleType.水魔法阵;

        protected override void InitData()
        {
            base.InitData();
            // Only one effect instance is requested, which is why every round uses
            // _itemEffectTrans[0].
            _itemEffectPath = GetMagicCircleItemEffectPath(_magicType);
            _itemEffectNum = 1;
        }


        protected override async UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();
            var resHandle = await AppCore.Res.LoadAsync<GameObject>(GetMagicCirclePath(_magicType), Token);
            // This guard stops the circle from being added when the block was destroyed during the
            // load.
            if (Destroyed)
                return;

            if (resHandle != null)
            {
                if (resHandle.Result != null)
                {
                    // The circle gets a fixed local pose under the game prefab. If loading fails,
                    // _magicCircle stays unset.
                    var obj = Object.Instantiate(resHandle.Result, _view.GamePrefab.transform);
                    obj.transform.localScale = Vector3.one * 1.35f;
                    obj.transform.localPosition = new Vector3(-14.8f, 0f, -14.5f);
                    obj.transform.localEulerAngles = Vector3.zero;
                    _magicCircle = AddWidget<MagicCircleWidget>(obj.transform);
                }
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEnd (1)");
            _waterEffect = FindObjectInGame("冒水特效");
        }

        protected override void InitItems(System.Collections.Generic.List<string> words)
        {
            // The effect is hidden before the items are built, so it appears only during a
            // right-answer flight.
            _itemEffectTrans[0].gameObject.SetActive(false);
            base.InitItems(words);
        }
        
        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            PlayMagicCircleItemEffectSound(_magicType);
            _itemEffectTrans[0].position = item.transform.position;
            _itemEffectTrans[0].gameObject.SetActive(true);
            // The target point is indexed by the current round, so round 0 flies to Points[0]. The
            // count only rises when the flight completes, and base.OnAnswerRight is delayed until
            // then too.
            _itemEffectTrans[0].DOMove(OnSetPos(_magicCircle.Points[_currentRoundCount].position, _sceneCamera), 1).SetLink(_itemEffectTrans[0].gameObject).OnComplete(() =>
            {
                _magicCircle.PlayPoint(_currentRoundCount);
                _currentRoundCount++;
                // With RoundCount 5, the fifth flight brings the count from 4 to 5, which triggers
                // the finish sequence.
                if (_currentRoundCount == RoundCount)
                {
                    _magicCircle.PlayFinishEffect();
                    _waterEffect.SetActive(true);
                    // The camera takes 2 seconds to reach the end point before the last answer is
                    // passed on.
                    _sceneCamera.transform.DOMove(_cameraEndPoint.position, 2).SetLink(_sceneCamera.gameObject).OnComplete(() =>
                    {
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
