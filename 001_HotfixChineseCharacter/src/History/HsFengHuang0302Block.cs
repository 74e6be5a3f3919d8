/*
 * Runs a water magic-circle round: Load instantiates the circle prefab under the game prefab and
 * wraps it in a MagicCircleWidget. On each correct answer the item is hidden, and both effects fly
 * to consecutive circle points, lighting each point as its effect lands. _currentIndex keeps
 * counting points across rounds, so round n uses points 2n and 2n+1. When the last effect of the
 * final round lands, a finish effect, a camera move and the scaling of an end figure play, and the
 * base answer handling runs 2.3 s later.
 */
using System;
using UnityEngine;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using XPI;
using static XPI.Res;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.History
{
    public class HsFengHuang0302Block : HsGameBaseBlock
    {
        /// <summary>
        /// One value selects the effect path, the circle prefab and the fly sound used below.
        /// </summary>
        private HsGameBaseBlock.MagicCircleType _magicType = HsGameBaseBlock.MagicCircleType.水魔法阵;

        public const string NAME = "HsFengHuang0302Block";

        private Camera _sceneCamera;
        private MagicCircleWidget _magicCircle;
        private Transform _endShowTrans;
        private Transform _cameraEndPoint;

        /// <summary>
        /// Next circle point to fill. It grows by _itemEffectNum per answer and is not reset in
        /// this class.
        /// </summary>
        private int _currentIndex;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetMagicCircleItemEffectPath(_magicType);
            _itemEffectNum = 2;
        }

        protected override async UniTask Load()
        {
            // SuppressCancellationThrow lets a cancelled base load return instead of throwing, so
            // this method still goes on to its own load.
            await base.Load().SuppressCancellationThrow();

            using var res =
                await AppCore.Res.LoadAsync<GameObject>(GetMagicCirclePath(_magicType), Token, ReleasePolicy.Never);
            // The block may have been destroyed during the await, in which case nothing is
            // instantiated.
            if (!Destroyed)
            {
                if (res != null && res.Result != null)
                {
                    var gameObject = Object.Instantiate(res.Result, _view.GamePrefab.transform);

                    // Fixed local scale and offset place the circle inside the game prefab.
                    gameObject.transform.localScale = new Vector3(1.35f, 1.35f, 1.35f);
                    gameObject.transform.localPosition = new Vector3(0, 0.01f, 2.9f);
                    gameObject.transform.localEulerAngles = Vector3.zero;

                    // _magicCircle is only set when the prefab loaded and the block is still
                    // alive.
                    _magicCircle = AddWidget<MagicCircleWidget>(gameObject.transform);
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

            for (int i = 0; i < _itemEffectNum; i++)
            {
                _itemEffectTrans[i].position = item.transform.position;

                // Only the final loop pass gets isLast true (i = 1 when there are two effects), so
                // only its landing advances the round and runs the callback.
                SetMove(_itemEffectTrans[i], _currentIndex, i == _itemEffectNum - 1, () =>
                {
                    base.OnAnswerRight(item);
                });

                // The index is passed by value before this increment, so each effect gets its own
                // point.
                _currentIndex++;
            }
        }

        private void SetMove(Transform effect, int index, bool isLast, Action action)
        {
            PlayMagicCircleItemEffectSound(_magicType);

            effect.gameObject.SetActive(false);
            effect.gameObject.SetActive(true);

            effect.DOMove(OnSetPos(_magicCircle.Points[index], _sceneCamera), 1).SetLink(effect.gameObject).OnComplete(() =>
            {
                _magicCircle.PlayPoint(index);

                if (isLast)
                {
                    // The round count rises inside the last effect's completion, so the
                    // final-round check sees the updated value.
                    _currentRoundCount++;

                    if (_currentRoundCount == RoundCount)
                    {
                        var effectTime = 0.3f;

                        AddTimeOut(()=> 
                        {
                            _magicCircle.PlayFinishEffect();

                            //设置相机终点位置后的跳动
                            {
                                _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1.5f).SetLink(_sceneCamera.gameObject);
                                _endShowTrans.DOScale(2.8f, 1).SetLink(_endShowTrans.gameObject).OnComplete(() =>
                                {
                                    _endShowTrans.GetComponent<Animator>().SetTrigger("召唤舞蹈");
                                });
                            }
                        },effectTime);

                        // Timed from the same moment as the 0.3 s timeout above, so the base
                        // handling runs 0.5 s after the 1.5 s camera move ends (0.3 + 1.5 + 0.5 =
                        // 2.3).
                        AddTimeOut(() =>
                        {
                            action?.Invoke();
                        }, 2.3f);
                    }
                    else
                    {
                        // Rounds before the last continue as soon as the final point lights.
                        action?.Invoke();
                    }
                }
            });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();

            _sceneCamera = FindObjectInGame<Camera>("Camera");

            // This object must carry an Animator for the trigger fired after the final scale.
            _endShowTrans = FindObjectInGame<Transform>("雨水_NOani_0 (1)");

            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
        }
    }
}
