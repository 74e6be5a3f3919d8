/*
 * Runs a round-based puzzle in which each right answer flies one shared effect object from the
 * chosen item to the next point of a magic circle and lights that point. Load adds the circle
 * prefab after the base load, FindGameObject caches the camera, the camera target and the bird,
 * and OnAnswerRight chains the tweens. After the last round the circle plays its finish effect,
 * the bird grows and appears, and the camera moves. The base answer handling then runs two seconds
 * after the bird's trigger, while earlier rounds hand over as soon as their point lights.
 */
using System;
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsCaiLun0403Block : HsGameBaseBlock
    {
        public const string NAME = "HsCaiLun0403Block";
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private Transform _birdTrans;
        private MagicCircleWidget _magicCircle;
        private MagicCircleType _magicType;

        protected override void InitData()
        {
            base.InitData();
            // One effect object, reused every round as _itemEffectTrans[0]; its path depends on
            // _magicType.
            _itemEffectPath = GetMagicCircleItemEffectPath(_magicType);
            _itemEffectNum = 1;
        }

        protected override async UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();

            var a = await AppCore.Res.LoadAsync<GameObject>(GetMagicCirclePath(_magicType), Token);
            if (Destroyed)
            {
                return;
            }
            if (a != null && a.Result != null)
            {
                // Placed under the game prefab with scale 1.35, an offset of 7.3 along z and a 25°
                // tilt. If the load fails, _magicCircle stays null.
                var go = UnityEngine.Object.Instantiate(a.Result, _view.GamePrefab.transform);
                go.transform.localScale = Vector3.one * 1.35f;
                go.transform.localPosition = new Vector3(0, 0, 7.3f);

                go.transform.localEulerAngles = new Vector3(25, 0, 0);
                _magicCircle = AddWidget<MagicCircleWidget>(go.transform);
            }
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
            // The point index is the count before the increment, so round 0 flies to Points[0];
            // the circle needs at least RoundCount points.
            _itemEffectTrans[0].DOMove(OnSetPos(_magicCircle.Points[_currentRoundCount].position, _sceneCamera), 1).SetLink(_itemEffectTrans[0].gameObject).OnComplete(() =>
            {
                _magicCircle.PlayPoint(_currentRoundCount);
                // Counted only after the point lights. With RoundCount 3, the third answer lights
                // Points[2] and makes the count 3, which starts the finale.
                _currentRoundCount++;
                if (_currentRoundCount == RoundCount)
                {
                    _magicCircle.PlayFinishEffect();
                    _birdTrans.DOScale(0.6f, 1).SetLink(_birdTrans.gameObject);
                    _birdTrans.gameObject.SetActive(true);
                    _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject).OnComplete(() =>
                    {
                        _birdTrans.GetComponent<Animator>().SetTrigger("跳舞");
                        AddTimeOut(() =>
                        {
                            base.OnAnswerRight(item);
                        }, 2f);
                    });
                }
                else
                {
                    base.OnAnswerRight(item);
                }
            });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CmaeraPos");
            _birdTrans = FindObjectInGame<Transform>("毕月乌_NOani_0 (1)");
        }
    }
}
