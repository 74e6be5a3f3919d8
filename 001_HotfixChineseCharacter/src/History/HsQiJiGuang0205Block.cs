/*
 * Runs a round game in which each right answer moves one shared item effect from the answered item
 * to the magic-circle point for that round. When the effect arrives, it lights the point. InitData
 * asks for one effect, and InitItems hides it until the first right answer. Load runs base loading
 * first, then places the magic circle under the game prefab. After the last round, the camera
 * moves to an end point and an object scales up before base handling finishes.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsQiJiGuang0205Block : HsGameBaseBlock
    {
        public const string NAME = nameof(HsQiJiGuang0205Block);
        private MagicCircleType _magicType = MagicCircleType.土魔法阵;
        private MagicCircleWidget _magicCircle;
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private Transform _appearObj;

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CmaeraPos");
            _appearObj = FindObjectInGame<Transform>("砌城墙 (1)");
        }
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetMagicCircleItemEffectPath(_magicType);
            // Only one effect is requested, so index 0 is reused every round.
            _itemEffectNum = 1;
        }
        protected override async UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();
            var magicPrefab = await AppCore.Res.LoadAsync<GameObject>(GetMagicCirclePath(_magicType), Token);
            // Skips setup if the block was destroyed during the await.
            if (Destroyed)
                return;
            if (magicPrefab is { Result: not null })
            {
                var magic = Object.Instantiate(magicPrefab.Result, _view.GamePrefab.transform);
                magic.transform.localScale = Vector3.one;
                // Fixed spot for the circle under the game prefab.
                magic.transform.localPosition = new Vector3(0, 0.43f, -0.88f);
                magic.transform.localEulerAngles = Vector3.zero;
                _magicCircle = AddWidget<MagicCircleWidget>(magic.transform);
            }
        }
        protected override void InitItems(List<string> words)
        {
            base.InitItems(words);
            _itemEffectTrans[0].gameObject.SetActive(false);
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
            // Points are indexed by _currentRoundCount, so the circle needs at least RoundCount
            // points.
            _itemEffectTrans[0].DOMove(OnSetPos(_magicCircle.Points[_currentRoundCount].position, _sceneCamera), 1).SetLink(_itemEffectTrans[0].gameObject).OnComplete(() =>
            {
                _magicCircle.PlayPoint(_currentRoundCount);
                _currentRoundCount++;
                // With RoundCount 3, answers one and two wait 1 second before base handling. The
                // third answer brings the count to 3, which triggers the camera move. Base
                // handling then waits for the 1-second scale.
                if (_currentRoundCount == RoundCount)
                {
                    _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject);
                    _appearObj.DOScale(0.5f, 1).SetLink(_appearObj.gameObject).OnComplete(() => { base.OnAnswerRight(item); });
                }
                else
                    AddTimeOut(() => { base.OnAnswerRight(item); }, 1);
            });
        }
    }
}
