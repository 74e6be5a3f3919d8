/*
 * Runs one round type of a history mini-game in which each right answer sends a single reused item
 * effect from the chosen item to the next point of a magic circle. Load puts the magic circle
 * prefab under the game prefab and wraps it in a MagicCircleWidget. FindGameObject resolves the
 * scene camera, a camera target and a result object. Each right answer lights point
 * _currentRoundCount and then advances that counter. On the last round, the circle's finish
 * effect, a camera move and a scale-in of the result object play before the base answer handler
 * runs.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsZhangHeng0103Block : HsGameBaseBlock
    {
        private MagicCircleWidget _magicCircle;
        public const string NAME = "HsZhangHeng0103Block";

        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private Transform _resultant;

        /// <summary>
        /// The one value that picks the item effect path, the circle prefab path and the
        /// right-answer sound, so those three always match.
        /// </summary>
        private readonly MagicCircleType _magicType = MagicCircleType.土魔法阵;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetMagicCircleItemEffectPath(_magicType);
            // Only one effect instance exists, which is why later code uses index 0 only and
            // repositions it every round.
            _itemEffectNum = 1;
        }

        protected override async UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();
            var magicFea = await AppCore.Res.LoadAsync<GameObject>(GetMagicCirclePath(_magicType), Token);
            // The block may have been destroyed while the load was awaited; returning here stops a
            // prefab being instantiated under a view that is gone.
            if (Destroyed) return;
            if (magicFea is { Result: not null })
            {
                var magicFeature = Object.Instantiate(magicFea.Result, _view.GamePrefab.transform);
                magicFeature.transform.localScale = Vector3.one * 0.75f;
                magicFeature.transform.localPosition = new Vector3(0, 0, -16.7f);
                magicFeature.transform.localEulerAngles = Vector3.zero;
                _magicCircle = AddWidget<MagicCircleWidget>(magicFeature.transform);
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CamereEndPoint");
            _resultant = FindObjectInGame<Transform>("汉字@锣_互动_敲锣 (1)");
        }

        protected override void InitItems(List<string> words)
        {
            base.InitItems(words);
            // Stays hidden until the first right answer moves it to the chosen item.
            _itemEffectTrans[0].gameObject.SetActive(false);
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
            // The effect starts at the item's world position and is then tweened for 1 second
            // toward the circle point for the current round.
            _itemEffectTrans[0].position = item.transform.position;
            _itemEffectTrans[0].gameObject.SetActive(true);
            //发送冲击波
            _itemEffectTrans[0].DOMove(OnSetPos(_magicCircle.Points[_currentRoundCount].position, _sceneCamera), 1f)
                .SetLink(_itemEffectTrans[0].gameObject).OnComplete(() =>
                {
                    // Points is indexed by the counter before it is incremented, so the circle
                    // needs at least RoundCount points.
                    _magicCircle.PlayPoint(_currentRoundCount);
                    _currentRoundCount += 1;
                    // With RoundCount 3, the third answer raises the counter from 2 to 3 and takes
                    // the finish path.
                    if (_currentRoundCount == RoundCount)
                    {
                        // The finish visuals start at 0.5 s and their 1.2 s tweens end at 1.7 s,
                        // so the base handler at 2.9 s runs after they have played out.
                        AddTimeOut(() =>
                            {
                                _magicCircle.PlayFinishEffect();
                                _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1.2f)
                                    .SetLink(_sceneCamera.gameObject);

                                _resultant.gameObject.SetActive(true);
                                // From() makes this tween grow from scale 0 to the object's
                                // current scale.
                                _resultant.DOScale(0f, 1.2f).From()
                                    .SetLink(_resultant.gameObject);
                            },
                            0.5f);

                        AddTimeOut(() => base.OnAnswerRight(item), 2.9f);
                    }
                    else
                    {
                        base.OnAnswerRight(item);
                    }
                });
        }
    }
}
