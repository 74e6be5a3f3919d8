/*
 * Runs a round-based game that loads a magic circle prefab chosen by _magicType and places it
 * under the game prefab. Each correct answer flies a single shared item effect from the picked
 * widget to the circle point indexed by the current round, lights that point and advances the
 * round. After the last round the circle plays its finish effect, the camera moves to a marked
 * spot, the clock grows and its hand spins, and base completion follows three seconds later.
 * Because the round counter indexes Points, the circle needs at least RoundCount points.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsQiJiGuang0505Block : HsGameBaseBlock
    {
        public const string NAME = nameof(HsQiJiGuang0505Block);
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private Transform _clock;
        private Transform _needle;

        private MagicCircleWidget _magicCircle;
        private MagicCircleType _magicType;

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CmaeraPos");
            _clock = FindObjectInGame<Transform>("新汉字-司马光关卡-钟表");
            _needle = FindObjectInGame<Transform>("新汉字-司马光关卡-钟表/新汉字-司马光关卡-钟表时针");
        }

        protected override void InitData()
        {
            base.InitData();
            // Only one effect object is requested; every round reuses _itemEffectTrans[0].
            _itemEffectPath = GetMagicCircleItemEffectPath(_magicType);
            _itemEffectNum = 1;
        }

        protected override async UniTask Load()
        {
            // The base load finishes first, with cancellation suppressed, and then the Destroyed
            // check stops work on a torn-down block.
            await base.Load().SuppressCancellationThrow();
            var res = await AppCore.Res.LoadAsync<GameObject>(GetMagicCirclePath(_magicType), Token);
            if (Destroyed)
            {
                return;
            }

            if (res != null && res.Result != null)
            {
                var magicCircleObj = Object.Instantiate(res.Result, _view.GamePrefab.transform);
                magicCircleObj.transform.localScale = Vector3.one * 1.35f;
                magicCircleObj.transform.localPosition = new Vector3(-0.58f, 0f, 4.12f);
                magicCircleObj.transform.localEulerAngles = new Vector3(25, 0, 0);
                _magicCircle = AddWidget<MagicCircleWidget>(magicCircleObj.transform);
            }
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // The shared effect is hidden here until OnAnswerRight shows it again at the picked
            // widget.
            _itemEffectTrans[0].gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            PlayMagicCircleItemEffectSound(_magicType);
            _itemEffectTrans[0].position = item.transform.position;
            _itemEffectTrans[0].gameObject.SetActive(true);
            // Round 0 flies to Points[0], round 1 to Points[1], and so on, mapped through OnSetPos
            // for the scene camera.
            _itemEffectTrans[0].DOMove(OnSetPos(_magicCircle.Points[_currentRoundCount].position, _sceneCamera), 1)
                               .SetLink(_itemEffectTrans[0].gameObject).OnComplete(() =>
                                {
                                    _magicCircle.PlayPoint(_currentRoundCount);
                                    // The counter advances only after the 1s flight, so PlayPoint
                                    // above uses the index of the round just answered.
                                    _currentRoundCount++;

                                    if (_currentRoundCount == RoundCount)
                                    {
                                        _magicCircle.PlayFinishEffect();
                                        _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject);
                                        _clock.DOScale(3, 1).SetLink(_clock.gameObject);
                                        // SetRelative with FastBeyond360 adds a full turn to the
                                        // hand's current angle; with its 1s delay it ends at 2.5s,
                                        // before the 3s completion.
                                        _needle.DOLocalRotate(new Vector3(0, 0, 360), 1.5f, RotateMode.FastBeyond360)
                                               .SetDelay(1).SetRelative().SetLink(_needle.gameObject);
                                        AddTimeOut(() => base.OnAnswerRight(item), 3);
                                        return;
                                    }

                                    // Non-final rounds complete one second after the effect lands.
                                    AddTimeOut(() => base.OnAnswerRight(item), 1);
                                });
        }
    }
}
