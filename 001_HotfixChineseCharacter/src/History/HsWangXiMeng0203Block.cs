/*
 * Runs a word-matching round game in which each correct answer sends one effect from the chosen
 * item to the next point of a magic circle loaded at runtime. Load instantiates the circle, and
 * FindGameObject resolves the scene camera, the camera end point and the object at "牌子".
 * OnAnswerRight chains the effect flight, the point effect and the round counter.
 * _currentRoundCount indexes both the circle's Points and the round limit, and base.OnAnswerRight
 * runs only when the flight completes, or when the finale completes on the last round.
 */
using System;
using System.Collections.Generic;
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using Object = UnityEngine.Object;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;

namespace Hotfix.ChineseCharacter.History
{
    public class HsWangXiMeng0203Block : HsGameBaseBlock
    {
        public const string NAME = "HsWangXiMeng0203Block";
        private MagicCircleWidget _magicCircle;
        private MagicCircleType _magicType = MagicCircleType.水魔法阵;
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private Transform _endShowTrans;

        protected override void InitData()
        {
            base.InitData();
            // The effect prefab is chosen by the circle type, and this block only ever uses index
            // 0 of _itemEffectTrans.
            _itemEffectPath = GetMagicCircleItemEffectPath(_magicType);
            _itemEffectNum = 1;
        }

        protected override void InitItems(List<string> words)
        {
            // The effect is hidden before the base InitItems runs, so it stays invisible until the
            // first correct answer places and shows it.
            _itemEffectTrans[0].gameObject.SetActive(false);
            base.InitItems(words);
        }

        protected override async UniTask Load()
        {
            await base.Load();
            // 加载魔法阵
            var res = await AppCore.Res.LoadAsync<GameObject>(GetMagicCirclePath(_magicType), Token);
            // If the block was destroyed during the await or the load returned nothing, no circle
            // is created and _magicCircle stays null.
            if (!Destroyed && res != null && res.Result != null)
            {
                var go = Object.Instantiate(res.Result, _view.GamePrefab.transform);
                // Scale 1.35 and the local offset are fixed, so the circle's placement depends
                // only on GamePrefab's transform.
                go.transform.localScale = Vector3.one * 1.35f;
                go.transform.localPosition = new Vector3(-0.94f, 0, -3.7f);
                go.transform.localEulerAngles = Vector3.zero;
                _magicCircle = AddWidget<MagicCircleWidget>(go.transform);
            }
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            PlayMagicCircleItemEffectSound(_magicType);
            _itemEffectTrans[0].position = item.transform.position;
            _itemEffectTrans[0].gameObject.SetActive(true);
            // The target is the world position of this round's point, converted through OnSetPos
            // with the scene camera; SetLink kills the tween if the effect object is destroyed.
            _itemEffectTrans[0].DOMove(OnSetPos(_magicCircle.Points[_currentRoundCount].position, _sceneCamera), 1f)
                .SetLink(_itemEffectTrans[0].gameObject)
                .OnComplete(() =>
                {
                    _magicCircle.PlayPoint(_currentRoundCount);
                    // Example with RoundCount 3: the first two answers light points 0 and 1 and
                    // call the base at once, and the third lights point 2, which brings the count
                    // to 3 and starts the finale.
                    _currentRoundCount++;
                    if (_currentRoundCount == RoundCount)
                    {
                        _magicCircle.PlayFinishEffect();
                        _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f)
                            .SetLink(_sceneCamera.gameObject);
                        // The base call waits for this 1.5 s scale rather than the 1 s camera
                        // move, so both have finished before it runs.
                        _endShowTrans.DOScale(5f, 1.5f).SetLink(_endShowTrans.gameObject).OnComplete(() =>
                        {
                            base.OnAnswerRight(item);
                        });
                        // Returning here keeps the base handler from being called a second time on
                        // the last round.
                        return;
                    }

                    base.OnAnswerRight(item);
                });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CmaeraPos");
            _endShowTrans = FindObjectInGame<Transform>("牌子");
        }
    }
}
