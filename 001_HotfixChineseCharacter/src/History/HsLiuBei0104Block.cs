/*
 * Builds a magic-circle round: Load places the circle prefab under the game prefab, and InitItems
 * hides the single fill effect until it is needed. On each correct answer the fill effect flies
 * from the tapped item to the circle point for the current round, then that point lights up and
 * the round count advances. Base OnAnswerRight is deferred until the animation ends: after the
 * camera tween on the final round, or after a 1 s timeout otherwise.
 */
using System;
using System.Collections.Generic;
using ILRuntime.Redstone;
using UnityEngine;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using TMPro;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLiuBei0104Block : HsGameBaseBlock
    {
        // 魔法阵类型
        private MagicCircleType _magicType = MagicCircleType.土魔法阵;

        // 魔法阵
        private MagicCircleWidget _magicCircle;

        public const string NAME = "HsLiuBei0104Block";
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private Transform _trumpetTran;

        public HsLiuBei0104Block()
        {
        }

        protected override void InitData()
        {
            base.InitData();
            // The effect path follows _magicType, so the flying fill matches the circle loaded in
            // Load; only index 0 of _itemEffectTrans is ever used, hence one effect.
            _itemEffectPath = GetMagicCircleItemEffectPath(_magicType);
            _itemEffectNum = 1;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPOint");
            _trumpetTran = FindObjectInGame<Transform>("喇叭");
        }

        protected override async UniTask Load()
        {
            // SuppressCancellationThrow keeps a cancelled base load from throwing here, so the
            // Destroyed check below is what stops work on a torn-down block.
            await base.Load().SuppressCancellationThrow();
            var res = await AppCore.Res.LoadAsync<GameObject>(GetMagicCirclePath(_magicType), Token);
            // The block may have been destroyed while awaiting, or the asset may have failed to
            // load; in either case no circle is created.
            if (!Destroyed && res != null && res.Result != null)
            {
                var obj = UnityEngine.Object.Instantiate(res.Result, _view.GamePrefab.transform);
                obj.transform.localScale = Vector3.one;
                // Fixed offset relative to GamePrefab, which places the circle in the scene.
                obj.transform.localPosition = new Vector3(-5.87f, 0, -8.90f);
                obj.transform.localEulerAngles = Vector3.zero;
                _magicCircle = AddWidget<MagicCircleWidget>(obj.transform);
            }
        }

        protected override void InitItems(List<string> words)
        {
            base.InitItems(words);
            // Kept hidden until OnAnswerRight moves it onto the tapped item and shows it.
            _itemEffectTrans[0].gameObject.SetActive(false);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            // 播放魔法阵和魔法球相关音效
            PlayMagicCircleItemEffectSound(_magicType);
            // 设置填充字位置
            _itemEffectTrans[0].position = item.transform.position;
            _itemEffectTrans[0].gameObject.SetActive(true);
            // Points is indexed by _currentRoundCount, so the circle must expose at least
            // RoundCount points; the target is the point's position passed through OnSetPos with
            // the scene camera.
            _itemEffectTrans[0].DOMove(OnSetPos(_magicCircle.Points[_currentRoundCount].position, _sceneCamera), 1f).SetLink(_itemEffectTrans[0].gameObject).OnComplete(() =>
            {
                _magicCircle.PlayPoint(_currentRoundCount);
                // Advanced only after the flight completes, so the comparison below sees the count
                // including this answer; with RoundCount 3, the third answer makes it 3 and takes
                // the finish branch.
                _currentRoundCount++;
                if (_currentRoundCount == RoundCount)
                {
                    _magicCircle.PlayFinishEffect();
                    // Only the camera tween gates base.OnAnswerRight; the trumpet scale runs in
                    // parallel over the same 1.2 s and only reveals its first child.
                    _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).SetLink(_sceneCamera.gameObject).OnComplete(() =>
                    {
                        base.OnAnswerRight(item);
                    });
                    _trumpetTran.DOScale(1.8f, 1.2f).SetLink(_trumpetTran.gameObject).OnComplete(() =>
                    {
                        _trumpetTran.GetChild(0).gameObject.SetActive(true);
                    });
                }
                else
                {
                    // Non-final rounds give the lit point 1 s before the block moves on.
                    AddTimeOut(() =>
                    {
                        base.OnAnswerRight(item);
                    }, 1f);
                }
            });
        }
    }
}
