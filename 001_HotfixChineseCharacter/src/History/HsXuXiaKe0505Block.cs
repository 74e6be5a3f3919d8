/*
 * Runs a round-based level in which each correct answer sends one effect from the item to the next
 * point of a magic circle and lights that point. On the last round it also plays the circle's
 * finish effect, changes the scene and moves the camera. InitData picks the effect from
 * _magicType, Load runs the base load before it adds the circle, and FindGameObject finds the
 * camera, its end point and the end effect. Each step indexes by _currentRoundCount, which rises
 * once per answer in the tween callback.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsXuXiaKe0505Block : HsGameBaseBlock
    {
        public const string NAME = "HsXuXiaKe0505Block";
        MagicCircleType _magicType = MagicCircleType.火魔法阵;
        MagicCircleWidget _magicCircle;
        ZhuiZhu_Snow1Widget _sceneWidget;
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private GameObject _endEffect;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetMagicCircleItemEffectPath(_magicType);
            // One instance is enough because only _itemEffectTrans[0] is used, and each answer
            // restarts it.
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _sceneWidget = AddWidget<ZhuiZhu_Snow1Widget>(_sceneObj.transform);
        }

        protected override async UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();
            var loadMagic = await AppCore.Res.LoadAsync<GameObject>(GetMagicCirclePath(_magicType), Token);
            if (Destroyed)
                return;
            if (loadMagic is { Result: not null })
            {
                // The circle is placed under the game prefab with a fixed scale, position and
                // rotation, so it moves with that prefab.
                var obj = Object.Instantiate(loadMagic.Result, _view.GamePrefab.transform);
                obj.transform.localScale = Vector3.one * 1.35f;
                obj.transform.localPosition = new Vector3(18.3f, 0, 3.61f);
                obj.transform.localEulerAngles = Vector3.zero;
                _magicCircle = AddWidget<MagicCircleWidget>(obj.transform);
            }
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CmaeraPos");
            _endEffect = FindObjectInGame("结束特效");
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            PlayMagicCircleItemEffectSound(_magicType);
            _itemEffectTrans[0].position = item.transform.position;
            // Disabling the effect first means it is enabled again even when it is still active
            // from the last answer.
            _itemEffectTrans[0].gameObject.SetActive(false);
            _itemEffectTrans[0].gameObject.SetActive(true);
            // The circle point's position goes through OnSetPos with the scene camera. Points
            // needs at least RoundCount entries, since round N uses point N.
            _itemEffectTrans[0].DOMove(OnSetPos(_magicCircle.Points[_currentRoundCount].position, _sceneCamera), 1)
                .SetLink(_itemEffectTrans[0].gameObject)
                .OnComplete(() =>
                {
                    _magicCircle.PlayPoint(_currentRoundCount);
                    _currentRoundCount++;
                    // Both branches call the base handler 1 s after the effect lands. On the last
                    // round the camera starts moving at 0.5 s and stops at 1.5 s, after that call.
                    if (_currentRoundCount == RoundCount)
                    {
                        _magicCircle.PlayFinishEffect();
                        _sceneWidget.DoChange(_sceneObj.transform);
                        _endEffect.SetActive(true);
                        _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetDelay(0.5f)
                            .SetLink(_sceneCamera.gameObject);
                        AddTimeOut(() =>
                        {
                            base.OnAnswerRight(item);
                        }, 1);
                    }
                    else
                    {
                        AddTimeOut(() =>
                        {
                            base.OnAnswerRight(item);
                        }, 1);
                    }
                });
        }
    }
}
