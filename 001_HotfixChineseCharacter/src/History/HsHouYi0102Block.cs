/*
 * Plays one round of a picking game in which each correct answer sends two effects from the chosen
 * item to consecutive points on a loaded magic circle widget. Load instantiates that widget under
 * the game prefab after the base load. OnAnswerRight launches the effects through SetMove, which
 * lights each point on arrival. Only the last effect of an answer advances the round and calls
 * back into the base handler. After the final round, a hidden object is revealed with a grow-in.
 */
using Cysharp.Threading.Tasks;
using Sirenix.Utilities;
using UnityEngine;
using Random = UnityEngine.Random;
using static Hotfix.AppCore;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using XPI;
using static XPI.Aud;
using Sequence = DG.Tweening.Sequence;
using static XPI.Res;
using Graphic = UnityEngine.UI.Graphic;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.History
{
    public class HsHouYi0102Block : HsGameBaseBlock
    {
        public const string NAME = "HsHouYi0102Block";

        private Camera _sceneCamera;
        private Transform _summoned;
        private MagicCircleWidget _magicCircle;
        private Transform _cameraEndPoint;
        private MagicCircleType _magicType = MagicCircleType.土魔法阵;
        /// <summary>
        /// Next point index on the magic circle, shared across rounds and advanced once per effect,
        /// so round r uses points 2r and 2r+1.
        /// </summary>
        private int _currentIndex;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetMagicCircleItemEffectPath(_magicType);
            // Two effects per answer, and the circle needs two points per round.
            _itemEffectNum = 2;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _summoned = FindObjectInGame<Transform>("新汉字-水桶");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
        }

        protected override async UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();
            var prefabRes = await AppCore.Res.LoadAsync<GameObject>(GetMagicCirclePath(_magicType),
                Token);
            // The await can finish after the block is destroyed, and this check prevents adding a
            // widget to a torn-down view.
            if (!Destroyed)
            {
                // If loading fails, _magicCircle stays null.
                if (prefabRes?.Result != null)
                {
                    var obj = Object.Instantiate(prefabRes.Result, _view.GamePrefab.transform);
                    obj.transform.localScale = Vector3.one;
                    obj.transform.localPosition = new Vector3(0.11f, 0, -1.07f);
                    obj.transform.localEulerAngles = Vector3.zero;
                    _magicCircle = AddWidget<MagicCircleWidget>(obj.transform);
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
            // Both effects share the same one-second tween, and only the one with isLast true
            // advances the round and invokes the callback, so the base handler runs once per
            // answer.
            for (int i = 0; i < _itemEffectNum; i++)
            {
                _itemEffectTrans[i].position = item.transform.position;
                SetMove(_itemEffectTrans[i], _currentIndex,(i == (_itemEffectNum - 1)), () =>
                {
                    base.OnAnswerRight(item);
                });
                _currentIndex++;
            }
        }

        private void SetMove(Transform effect, int index, bool isLast, System.Action action)
        {
            PlayMagicCircleItemEffectSound(_magicType);
            effect.gameObject.SetActive(false);
            effect.gameObject.SetActive(true);
            // Each effect flies to its point converted through the scene camera, and that point
            // lights up on arrival.
            effect.DOMove(OnSetPos(_magicCircle.Points[index], _sceneCamera), 1).SetLink(effect.gameObject).OnComplete(() =>
            {
                _magicCircle.PlayPoint(index);
                if (isLast)
                {
                    _currentRoundCount++;
                    // The count is compared after incrementing, so with RoundCount 3 the finish
                    // branch runs on the third answer's last effect.
                    if (_currentRoundCount == RoundCount)
                    {
                        _magicCircle.PlayFinishEffect();
                        _summoned.gameObject.SetActive(true);
                        _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).SetLink(_sceneCamera.gameObject);
                        // From() scales the revealed object up from zero to its current scale over
                        // 1.2 seconds, and the base handler is delayed until that finishes.
                        _summoned.DOScale(0, 1.2f).From().SetLink(_summoned.gameObject).OnComplete(() =>
                        {
                            action?.Invoke();
                        });
                        return;
                    }
                    action?.Invoke();
                }
            });
        }
    }
}
