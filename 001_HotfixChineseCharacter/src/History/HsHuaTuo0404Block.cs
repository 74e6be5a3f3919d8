/*
 * Runs a magic-circle round. Load instantiates the circle prefab for _magicType under the game
 * prefab, and each right answer flies the single item effect from the answer widget to the circle
 * point for the current round, lights that point and advances the counter. After the final round
 * the circle plays its finish effect, the scene camera moves to CameraEndPoint and the wall object
 * shrinks, and the base handling runs at once; earlier rounds reach it after a one-second pause.
 */
using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsHuaTuo0404Block : HsGameBaseBlock
    {
        private MagicCircleWidget _magicCircle;
        /// <summary>
        /// _magicType selects the effect path, the circle prefab and the fly sound, so all three
        /// match.
        /// </summary>
        private MagicCircleType _magicType = MagicCircleType.土魔法阵;

        public const string NAME = "HsHuaTuo0404Block";

        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private Transform _wall;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetMagicCircleItemEffectPath(_magicType);
            _itemEffectNum = 1;
        }

        protected override async UniTask Load()
        {
            // Cancellation of the base load is suppressed, so execution continues here, and the
            // Destroyed check below guards the rest.
            await base.Load().SuppressCancellationThrow();

            var magicCircle = await AppCore.Res.LoadAsync<GameObject>(GetMagicCirclePath(_magicType), Token);
            if (Destroyed) return;

            // If the prefab fails to load, _magicCircle stays unset.
            if (magicCircle != null && magicCircle.Result != null)
            {
                GameObject magicCircleObj = UnityEngine.Object.Instantiate(magicCircle.Result, _view.GamePrefab.transform);
                // Resetting the local transform puts the circle exactly at the game prefab's
                // origin with its scale and rotation.
                magicCircleObj.transform.localScale = Vector3.one;
                magicCircleObj.transform.localPosition = Vector3.zero;
                magicCircleObj.transform.localEulerAngles = Vector3.zero;
                _magicCircle = AddWidget<MagicCircleWidget>(magicCircleObj.transform);
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            _wall = FindObjectInGame<Transform>("砌城墙");
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
            // The flying effect is hidden when the right-answer sound plays.
            _itemEffectTrans[0].gameObject.SetActive(false);
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            PlayMagicCircleItemEffectSound(_magicType);
            _itemEffectTrans[0].position = item.transform.position;
            _itemEffectTrans[0].gameObject.SetActive(true);
            // The point index is the counter before it is raised; with RoundCount 3 the answers
            // use points 0, 1 and 2, and the third completion makes the count 3 and plays the
            // finish.
            _itemEffectTrans[0]
                .DOMove(OnSetPos(_magicCircle.Points[_currentRoundCount].position, _sceneCamera), 1)
                .SetLink(_itemEffectTrans[0].gameObject)
                .OnComplete(() =>
                {
                    _magicCircle.PlayPoint(_currentRoundCount);
                    _currentRoundCount++;

                    // This branch runs only when the raised count reaches RoundCount.
                    if (_currentRoundCount == RoundCount)
                    {
                        _magicCircle.PlayFinishEffect();
                        _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).SetLink(_sceneCamera.gameObject);
                        // The wall shrinks to 0.45 over the same 1.2 s as the camera move, while
                        // the base handling starts at once.
                        _wall.DOScale(0.45f, 1.2f).SetLink(_wall.gameObject);
                        base.OnAnswerRight(item);
                    }
                    else
                    {
                        // Rounds before the last one wait one second so the lit point can be seen.
                        AddTimeOut(() =>
                        {
                            base.OnAnswerRight(item);
                        }, 1);
                    }
                });
        }
    }
}
