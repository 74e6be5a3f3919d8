/*
 * Runs a history game block where each correct answer flies a single shared item effect from the
 * answered item to the next point of a magic circle, lights that point and moves on a round. Load
 * instantiates the circle prefab for _magicType under the game prefab and wraps it in a
 * MagicCircleWidget, and FindGameObject looks up the camera, its end point and the clothes
 * transform used in the finale. Rounds before the last hand off to the base answer logic after a
 * one-second timeout. The last round plays the circle finish effect, moves the camera and scales
 * the clothes before handing off.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.History
{
    public class HsWeiQing0302Block : HsGameBaseBlock
    {
        public const string NAME = nameof(HsWeiQing0302Block);

        private MagicCircleWidget _magicCircle;

        private Camera _sceneCamera;
        private Transform _cameraEndPoint;

        private Transform _clothes;
        private MagicCircleType _magicType = MagicCircleType.木魔法阵;

        protected override void InitData()
        {
            base.InitData();
            // The effect path follows _magicType, and only one effect instance is made, so every
            // round reuses _itemEffectTrans[0].
            _itemEffectPath = GetMagicCircleItemEffectPath(_magicType);
            _itemEffectNum = 1;
        }

        protected override async UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();
            var magicCirclePath = GetMagicCirclePath(_magicType);
            var circle = await AppCore.Res.LoadAsync<GameObject>(magicCirclePath, Token);
            // Nothing past the await runs if the block was destroyed while the circle was loading.
            if (Destroyed) return;
            if (circle != null && circle.Result != null)
            {
                var circleClone = Object.Instantiate(circle.Result, _view.GamePrefab.transform);
                circleClone.transform.localScale = Vector3.one * 1.35f;
                circleClone.transform.localPosition = new Vector3(0.46f, 0f, 1.37f);
                circleClone.transform.localEulerAngles = Vector3.zero;
                _magicCircle = AddWidget<MagicCircleWidget>(circleClone.transform);
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            _clothes = FindObjectInGame<Transform>("夜行衣");
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // Hides the effect that OnAnswerRight turned on.
            _itemEffectTrans[0].gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            PlayMagicCircleItemEffectSound(_magicType);
            _itemEffectTrans[0].position = item.transform.position;
            _itemEffectTrans[0].gameObject.SetActive(true);

            // The target is the circle point for the current round, mapped through OnSetPos with
            // the scene camera. Every round uses Points[_currentRoundCount], so the circle needs
            // at least RoundCount points.
            _itemEffectTrans[0].DOMove(OnSetPos(_magicCircle.Points[_currentRoundCount].position,_sceneCamera), 1)
                .SetLink(_itemEffectTrans[0].gameObject)
                .OnComplete(() =>
                {
                    _magicCircle.PlayPoint(_currentRoundCount);
                    // The count goes up only after the point is lit, so with RoundCount 3 the
                    // points lit are 0, 1 and 2, and the finale runs on the third answer.
                    _currentRoundCount++;
                    if (_currentRoundCount == RoundCount)
                    {
                        _magicCircle.PlayFinishEffect();
                        _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).SetLink(_sceneCamera.gameObject);
                        // Only the 0.8 s clothes scale gates the base call, so the 1.2 s camera
                        // move may still be running when it fires.
                        _clothes.DOScale(3, 0.8f).SetLink(_clothes.gameObject).OnComplete(()=>base.OnAnswerRight(item));
                    }
                    else
                    {
                        AddTimeOut(()=> base.OnAnswerRight(item), 1f);
                    }
                });
        }
    }
}
