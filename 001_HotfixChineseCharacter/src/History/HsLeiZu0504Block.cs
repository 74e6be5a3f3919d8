/*
 * Runs a magic-circle round: Load instantiates a circle prefab under the game prefab and wraps it
 * in a MagicCircleWidget. Each correct answer sends two trail effects from the item to the
 * circle's next two points, and each point lights up when its effect arrives. _currentIndex
 * advances once per effect across rounds, so round n uses points 2n and 2n+1. Only the last effect
 * of an answer counts the round. On the final round the finish effect plays, the camera moves and
 * the end character grows and dances before the base handler runs.
 */
using System;
using Animator = UnityEngine.Animator;
using Camera = UnityEngine.Camera;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using GameObject = UnityEngine.GameObject;
using Object = UnityEngine.Object;
using Transform = UnityEngine.Transform;
using Vector3 = UnityEngine.Vector3;

using static DG.Tweening.Ease;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLeiZu0504Block : HsGameBaseBlock
    {
        public const string NAME = "HsLeiZu0504Block";

        Camera _sceneCamera;
        Transform _cameraEnd;
        Transform _endEnemy;

        MagicCircleWidget _magicCircle;

        int _currentIndex = 0;
        MagicCircleType _magicType = MagicCircleType.水魔法阵;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetMagicCircleItemEffectPath(_magicType);
            _itemEffectNum = 2;
        }

        protected override async UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();
            var magicCircle = await AppCore.Res.LoadAsync<GameObject>(GetMagicCirclePath(_magicType), Token);
            // Leaves _magicCircle unset and skips the setup when the block was destroyed during
            // loading or the prefab did not load.
            if (Destroyed || magicCircle == null || magicCircle.Result == null) return;
            var bg = Object.Instantiate(magicCircle.Result, _view.GamePrefab.transform);
            bg.transform.localScale = 1.35f * Vector3.one;
            bg.transform.localPosition = new(-0.25f, 0, 4.77f);
            bg.transform.localEulerAngles = Vector3.zero;
            _magicCircle = AddWidget<MagicCircleWidget>(bg.transform);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            for (var i = 0; i < _itemEffectNum; i++)
            {
                _itemEffectTrans[i].position = item.transform.position;
                // Every effect gets the base handler, but SetMove only runs it for the last one,
                // so it runs once per answer.
                SetMove(_itemEffectTrans[i], _currentIndex, i == _itemEffectNum - 1, () => base.OnAnswerRight(item));
                _currentIndex++;
            }
        }

        void SetMove(Transform effect, int index, bool isLast, Action action)
        {
            PlayMagicCircleItemEffectSound(_magicType);
            var gameObj = effect.gameObject;
            gameObj.SetActive(false);
            gameObj.SetActive(true);
            // Both effects start their 1 s flight together; the target is the circle point
            // converted by OnSetPos with the scene camera.
            effect.DOMove(OnSetPos(_magicCircle.Points[index], _sceneCamera), 1).OnComplete(() =>
            {
                _magicCircle.PlayPoint(index);
                if (isLast)
                {
                    _currentRoundCount++;
                    if (_currentRoundCount == RoundCount)
                    {
                        _magicCircle.PlayFinishEffect();
                        _sceneCamera.transform.DOMove(_cameraEnd.position, 1.5f).SetLink(_sceneCamera.gameObject);
                        // Scales the end character to 3 over 1.5 s, triggers its dance, then waits
                        // 2 s more. The final round therefore waits 3.5 s after arrival before the
                        // base handler, versus 0.6 s otherwise.
                        _endEnemy.DOScale(3, 1.5f).OnComplete(() =>
                        {
                            _endEnemy.GetComponent<Animator>().SetTrigger("召唤舞蹈");

                            AddTimeOut(() => {
                                action?.Invoke();
                            }, 2);
                        }).SetLink(_endEnemy.gameObject);
                        return;
                    }
                    AddTimeOut(() => action?.Invoke(), 0.6f);
                }
            }).SetLink(gameObj);
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<UnityEngine.Camera>("Camera");
            _cameraEnd = FindObjectInGame<UnityEngine.Transform>("CameraEnd");
            _endEnemy = FindObjectInGame<UnityEngine.Transform>("雨水_NOani_0");
        }
    }
}
