/*
 * Runs a magic-circle level. Each right answer flies one reused item effect from the chosen item
 * to the circle point for the current round, lights that point and advances _currentRoundCount.
 * Load places the circle prefab under the game prefab, and FindGameObject resolves the camera, its
 * end point and _strawTran by name. The circle needs at least RoundCount points, because
 * _currentRoundCount indexes them.
 */
namespace Hotfix.ChineseCharacter.History
{
    using Cysharp.Threading.Tasks;
    using DG.Tweening;
    using System;
    using UnityEngine;
    using static XPI.Res;

    public class HsWangXiZhi0504Block : HsGameBaseBlock
    {
        private MagicCircleWidget _magicCircle;
        public const string NAME = nameof(HsWangXiZhi0504Block);
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private Transform _strawTran;
        /// <summary>
        /// Feeds both the circle prefab path and the item effect path, so the effect always matches
        /// the circle.
        /// </summary>
        private MagicCircleType _magicType = MagicCircleType.木魔法阵;
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetMagicCircleItemEffectPath(_magicType);
            _itemEffectNum = 1;
        }
        protected override async UniTask Load()
        {
            // SuppressCancellationThrow lets a cancelled base load fall through to the Destroyed
            // check instead of throwing.
            await base.Load().SuppressCancellationThrow();
            var magicCircleRes = await AppCore.Res.LoadAsync<GameObject>(GetMagicCirclePath(_magicType), Token, ReleasePolicy.Unload);
            // The block can be torn down during the await, so returning here avoids instantiating
            // into a destroyed view.
            if (Destroyed)
                return;
            if (magicCircleRes != null && magicCircleRes.Result != null)
            {
                var magicCirclePrefab = UnityEngine.Object.Instantiate(magicCircleRes.Result, _view.GamePrefab.transform);
                magicCirclePrefab.transform.localScale = Vector3.one;
                magicCirclePrefab.transform.localPosition = new Vector3(4.31f, 0f, 8.15f);
                magicCirclePrefab.transform.localEulerAngles = Vector3.zero;
                _magicCircle = this.AddWidget<MagicCircleWidget>(magicCirclePrefab.transform);
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            _strawTran = FindObjectInGame<Transform>("新汉字-王羲之关卡-青草");
        }


        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            _itemEffectTrans[0].gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            PlayMagicCircleItemEffectSound(_magicType);
            _itemEffectTrans[0].position = item.transform.position;
            _itemEffectTrans[0].gameObject.SetActive(true);
            // Index 0 is the only effect, since _itemEffectNum is 1. SetLink kills the tween if
            // the effect object is destroyed.
            _itemEffectTrans[0].DOMove(OnSetPos(_magicCircle.Points[_currentRoundCount].position, _sceneCamera), 1f).SetLink(_itemEffectTrans[0].gameObject).OnComplete(() =>
            {
                _magicCircle.PlayPoint(_currentRoundCount);
                // The count rises only after the 1 s flight. With RoundCount 3, the first two
                // landings take the else branch, and the third raises the count to 3 and finishes.
                _currentRoundCount++;
                if (_currentRoundCount == RoundCount)
                {
                    _magicCircle.PlayFinishEffect();
                    _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).SetLink(_sceneCamera.gameObject);
                    // SetRelative adds 1 to each scale axis, so a scale of 1 ends at 2. The camera
                    // move runs alongside it for the same 1.2 s.
                    _strawTran.DOScale(1f, 1.2f).SetRelative(true).SetLink(_strawTran.gameObject).OnComplete(() =>
                    {
                        base.OnAnswerRight(item);
                    });
                }
                else
                {
                    // Non-final rounds wait 1 s after the point lights before base handling runs.
                    AddTimeOut(() => { base.OnAnswerRight(item); }, 1f);
                }
            });
        }
    }
}
