/*
 * Runs a round-based answer game in which each correct answer sends two effect objects flying to
 * successive points of a magic circle. Load instantiates that circle under the game prefab.
 * OnAnswerRight hides the item and starts one SetMove tween per effect, and each landing lights
 * its circle point. Only the last effect of an answer advances the round count and hands control
 * back to the base OnAnswerRight. On the final round, the circle's finish effect, a camera move
 * and the bird's dance and scaling run before that hand-off.
 */
using App;
using App.Main;
using System;
using ILRuntime.Redstone;
using DG.Tweening;
using UnityEngine;
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.History
{
    public class HsDaYu0202Block : HsGameBaseBlock
    {
        public const string NAME = "HsDaYu0202Block";
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private MagicCircleWidget _magicCircle;
        private HsGameBaseBlock.MagicCircleType _magicType;
        /// <summary>
        /// Grows across answers and is not reset here, so with two effects per answer the first
        /// answer lights points 0 and 1, the second lights points 2 and 3, and so on.
        /// </summary>
        private int _currentIndex;
        private Animator _bird;
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetMagicCircleItemEffectPath(_magicType);
            _itemEffectNum = 2;
        }

        protected override async UniTask Load()
        {
            await base.Load();
            var asset = await AppCore.Res.LoadAsync<GameObject>(GetMagicCirclePath(_magicType), Token);
            // The block can be torn down while the load is awaited; returning here avoids
            // instantiating into a destroyed view.
            if (Destroyed) return;
            // Only a successfully loaded asset produces the widget whose Points and PlayPoint
            // SetMove relies on.
            if (asset != null && asset.Result != null)
            {
                var go = UnityEngine.Object.Instantiate(asset.Result, _view.GamePrefab.transform);
                go.transform.localScale = Vector3.one * 1.35f;
                go.transform.localPosition = new Vector3(0, 3.74f, 0.99f);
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
            for (int i = 0; i < _itemEffectNum; i++)
            {
                _itemEffectTrans[i].position = item.transform.position;
                // Only the effect with i equal to _itemEffectNum - 1 (i = 1 for two effects) gets
                // isLast, so the round is counted and the base handler runs once per answer, after
                // that effect lands.
                SetMove(_itemEffectTrans[i], _currentIndex, i == _itemEffectNum - 1, () =>
                {
                    base.OnAnswerRight(item);
                });
                _currentIndex++;
            }
        }

        private void SetMove(Transform effect, int index, bool isLast, Action action)
        {
            PlayMagicCircleItemEffectSound(_magicType);
            // Deactivating and reactivating restarts whatever the effect plays on enable, even if
            // it is still active from the previous answer.
            effect.gameObject.SetActive(false);
            effect.gameObject.SetActive(true);
            effect.DOMove(OnSetPos(_magicCircle.Points[index], _sceneCamera), 1f).SetLink(effect.gameObject).OnComplete(() =>
            {
                _magicCircle.PlayPoint(index);
                if (isLast)
                {
                    _currentRoundCount++;
                    // On the last round the hand-off waits for the bird: its scale tween ends
                    // after the 0.5 delay plus 1.5, then a further timeout of 2 passes before the
                    // action runs.
                    if (_currentRoundCount == RoundCount)
                    {
                        _magicCircle.PlayFinishEffect();
                        _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1.5f).SetLink(_sceneCamera.gameObject);
                        _bird.SetTrigger("召唤舞蹈");
                        _bird.transform.DOScale(0.6f, 1.5f).SetDelay(0.5f).SetLink(_bird.gameObject).OnComplete(() =>
                        {
                            AddTimeOut(() =>
                            {
                                action?.Invoke();
                            }, 2);
                        });
                    }
                    else
                    {
                        action?.Invoke();
                    }
                }
            });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            _bird = FindObjectInGame<Animator>("毕月乌_NOani_0");
        }
    }
}
