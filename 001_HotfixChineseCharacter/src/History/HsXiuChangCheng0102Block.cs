/*
 * Runs a magic-circle round: Load instantiates a circle prefab for the configured magic type at a
 * fixed local pose under the game prefab and wraps it as a MagicCircleWidget. On each correct
 * answer the item hides, an effect flies to the circle point for the current round, and that point
 * lights up. On the last round the circle plays its finish, the camera moves, and the bird grows
 * and dances before base handling runs.
 */
using System;
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsXiuChangCheng0102Block : HsGameBaseBlock
    {
        private MagicCircleWidget _magicCircle;
        public const string NAME = "HsXiuChangCheng0102Block";
        /// <summary>
        /// One value chooses the effect path, the circle prefab path and the fly sound, so changing
        /// it swaps all three together.
        /// </summary>
        private HsGameBaseBlock.MagicCircleType _magicType = MagicCircleType.水魔法阵;
        #region GameObject

        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private Animator _birdAnima;
        #endregion

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetMagicCircleItemEffectPath(_magicType);
            _itemEffectNum = 1;
        }

        protected override void InitItems(List<string> words)
        {
            // The effect starts hidden, so it appears only when the first correct answer places
            // and shows it.
            _itemEffectTrans[0].gameObject.SetActive(false);
            base.InitItems(words);
        }

        protected override async UniTask Load()
        {
            // A cancelled base load is swallowed instead of thrown, so this method still goes on
            // to the circle load.
            await base.Load().SuppressCancellationThrow();
            IRes<GameObject> res = await AppCore.Res.LoadAsync<GameObject>(GetMagicCirclePath(_magicType), Token, ReleasePolicy.Scene);
            // If the block is destroyed or the load returns nothing, _magicCircle stays unset, yet
            // OnAnswerRight reads it.
            if (!Destroyed)
            {
                if (res != null && res.Result != null)
                {
                    var go = UnityEngine.Object.Instantiate(res.Result, _view.GamePrefab.transform);
                    go.transform.localScale = Vector3.one * 1.35f;
                    go.transform.localPosition = new Vector3(0.69f, 2.87f, -2.65f);
                    go.transform.localEulerAngles = Vector3.zero;
                    _magicCircle = AddWidget<MagicCircleWidget>(go.transform);
                }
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
            PlayMagicCircleItemEffectSound(_magicType);
            _itemEffectTrans[0].position = item.transform.position;
            _itemEffectTrans[0].gameObject.SetActive(true);
            // Points is indexed by round, so the circle needs at least RoundCount points.
            _itemEffectTrans[0].DOMove(OnSetPos(_magicCircle.Points[_currentRoundCount].position, _sceneCamera), 1f, false).SetLink(_itemEffectTrans[0].gameObject).OnComplete(() =>
            {
                _magicCircle.PlayPoint(_currentRoundCount);
                _currentRoundCount++;
                // The final round waits for the bird's 1 s scale, then fires the dance trigger and
                // waits a further 0.2 s; earlier rounds just wait 1 s.
                if (_currentRoundCount == RoundCount)
                {
                    _magicCircle.PlayFinishEffect();
                    _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).SetLink(_sceneCamera.gameObject);
                    _birdAnima.transform.DOScale(0.8f, 1).SetLink(_birdAnima.gameObject).OnComplete(() =>
                    {
                        _birdAnima.SetTrigger("跳舞");
                        AddTimeOut(() =>
                        {
                            base.OnAnswerRight(item);
                        }, 0.2f);
                    });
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

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = this.FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = this.FindObjectInGame<Transform>("CmaeraPos");
            _birdAnima = this.FindObjectInGame<Animator>("毕月乌_NOani_0");
        }
    }
}
