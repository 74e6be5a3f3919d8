/*
 * Round-based answer game in which each correct pick sends an effect to the next point of a magic
 * circle, and the final point starts a clock finale. Load runs the base load first, then places
 * the circle prefab under the game prefab with a fixed transform. InitData picks the single item
 * effect path from _magicType. OnAnswerRight tweens the effect, lights the point, and calls the
 * base handler after a delay.
 */
using System;
using Babybus.Evo.AssetToolkit;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSiMaGuang0505Block : HsGameBaseBlock
    {
        public const string NAME = "HsSiMaGuang0505Block";

        private MagicCircleWidget _magicCircle;
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private Transform _clock;
        private Transform _needle;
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
            _itemEffectPath = GetMagicCircleItemEffectPath(_magicType);
            // Only one item effect is used; it is reused every round through index 0.
            _itemEffectNum = 1;
        }

        protected override async UniTask Load()
        {
            await UniTask.Create(base.Load).SuppressCancellationThrow();

            IRes<GameObject> res =
                await AppCore.Res.LoadAsync<GameObject>(GetMagicCirclePath(_magicType), Token);
            // A destroyed block stops here. If the circle prefab does not load, _magicCircle is
            // never set.
            if (Destroyed) return;
            if (res != null && res.Result != null)
            {
                GameObject go = UnityEngine.Object.Instantiate(res.Result, _view.GamePrefab.transform);
                go.transform.localScale = 1.35f * Vector3.one;
                go.transform.localPosition = new Vector3(-0.26f, 0.23f, 16.05f);
                go.transform.localEulerAngles = new Vector3(25, 0, 0);
                _magicCircle = AddWidget<MagicCircleWidget>(go.transform);
            }
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();

            // Hides the reused effect after the base right sound and plays the effect's own sound.
            _itemEffectTrans[0].gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            // 播音效
            // audio
            PlayMagicCircleItemEffectSound(_magicType);
            _itemEffectTrans[0].position = item.transform.position;
            _itemEffectTrans[0].gameObject.SetActive(true);
            // The point index is read before the counter goes up, so round 0 targets Points[0].
            // The circle needs at least RoundCount points. OnSetPos works with the scene camera to
            // find the effect's destination.
            _itemEffectTrans[0].DOMove(OnSetPos(_magicCircle.Points[_currentRoundCount].position, _sceneCamera), 1)
                .SetLink(_itemEffectTrans[0].gameObject)
                .OnComplete((() =>
                {
                    _magicCircle.PlayPoint(_currentRoundCount);
                    _currentRoundCount++;
                    if (_currentRoundCount == RoundCount)
                    {
                        _magicCircle.PlayFinishEffect();
                        _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject);
                        // The clock grows to scale 3 over 1 s, then the needle turns a full 360°
                        // over 1.5 s. That ends at 2.5 s, before the 3 s timeout that calls the
                        // base handler.
                        _clock.DOScale(3, 1).SetLink(_clock.gameObject).OnComplete((() =>
                        {
                            _needle.DOLocalRotate(new Vector3(0, 0, 360), 1.5f, RotateMode.FastBeyond360)
                                .SetRelative().SetLink(_needle.gameObject);
                        }));
                        AddTimeOut((() => { base.OnAnswerRight(item); }), 3);
                    }
                    else
                    {
                        // Non-final rounds wait 1 s after the point lights up before the base
                        // handler runs.
                        AddTimeOut((() => { base.OnAnswerRight(item); }), 1);
                    }
                }));
        }
    }
}
