/*
 * Runs a round-based answer game in which each correct answer sends one flying effect from the
 * chosen item to the next point of a magic circle placed in the scene. InitData picks the effect
 * for _magicType, FindGameObject and InitGameData gather the camera, end point, end effect and
 * scene widget, and Load adds the circle. OnAnswerRight holds back the base handling until the
 * flight ends. It lights the reached point and, on the last round, plays the finishing sequence
 * first.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsDuFu0505Block : HsGameBaseBlock
    {
        private MagicCircleWidget _magicCircle;

        private ZhuiZhu_Snow1Widget _sceneWidget;

        private MagicCircleType _magicType = MagicCircleType.火魔法阵;

        public const string NAME = nameof(HsDuFu0505Block);

        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private GameObject _endEffect;

        protected override void InitData()
        {
            base.InitData();
            // Only one effect instance is used, and every round reuses it, so it is hidden in
            // InitItems and reshown for each flight.
            _itemEffectPath = GetMagicCircleItemEffectPath(_magicType);
            _itemEffectNum = 1;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CmaeraPos");
            _endEffect = FindObjectInGame("结束特效");
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _sceneWidget = AddWidget<ZhuiZhu_Snow1Widget>(_sceneObj.transform);
        }

        protected override void InitItems(List<string> words)
        {
            base.InitItems(words);
            _itemEffectTrans[0].gameObject.SetActive(false);
        }

        protected override async UniTask Load()
        {
            // Suppressing cancellation lets the method reach the Destroyed check below instead of
            // throwing.
            await base.Load().SuppressCancellationThrow();
            var circleMagic = await AppCore.Res.LoadAsync<GameObject>(GetMagicCirclePath(_magicType), Token);
            if (Destroyed)
                return;
            if (circleMagic != null && circleMagic.Result != null)
            {
                // The circle is parented to the game prefab, and the transform values below are
                // local to it.
                var go = Object.Instantiate(circleMagic.Result, _view.GamePrefab.transform);
                go.transform.localScale = Vector3.one * 1.35f;
                go.transform.localPosition = new Vector3(18.3f, 0, 3.61f);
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
            PlayMagicCircleItemEffectSound(_magicType);
            _itemEffectTrans[0].position = item.transform.position;
            _itemEffectTrans[0].gameObject.SetActive(true);
            // The target is the circle point indexed by the current round, turned into a position
            // through OnSetPos with the scene camera. With RoundCount 3, rounds 0, 1 and 2 fly to
            // Points[0], Points[1] and Points[2].
            _itemEffectTrans[0].DOMove(OnSetPos(_magicCircle.Points[_currentRoundCount].position, _sceneCamera), 1).SetLink(_itemEffectTrans[0].gameObject).OnComplete(() =>
            {
                _magicCircle.PlayPoint(_currentRoundCount);
                // The count is raised only after the flight finishes, so the index used above
                // stays the current round's.
                _currentRoundCount++;
                if (_currentRoundCount == RoundCount)
                {
                    _magicCircle.PlayFinishEffect();
                    _sceneWidget.DoChange(_sceneObj.transform);
                    _endEffect.SetActive(true);
                    // The camera move starts after a 0.5 delay and lasts 1.
                    _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetDelay(0.5f).SetLink(_sceneCamera.gameObject);
                    // The base right-answer handling waits on a timeout of 1 so the finishing
                    // effects can play first.
                    AddTimeOut(() =>
                    {
                        base.OnAnswerRight(item);
                    }, 1);
                }
                else
                {
                    base.OnAnswerRight(item);
                }
            });
        }
    }
}
