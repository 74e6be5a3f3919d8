/*
 * Builds a magic circle of the configured type and lights one of its points per right answer. Load
 * instantiates the circle prefab under the game prefab and wraps it in a widget. Each answer flies
 * the item effect to the point indexed by `_currentRoundCount`, then plays that point and advances
 * the round. On the last round the circle's finish effect plays, the camera moves to its end point
 * and a prop scales up before the base handling runs.
 */
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsWangXiMeng0103Block : HsGameBaseBlock
    {
        private MagicCircleWidget _magicCircle;
        /// <summary>
        /// One type chooses both the item effect path in InitData and the circle prefab in Load.
        /// </summary>
        private MagicCircleType _magicType = MagicCircleType.木魔法阵;

        #region GameObject
        public const string NAME = "HsWangXiMeng0103Block";
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private Transform _endShowTrans;

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CmaeraPos");
            _endShowTrans = FindObjectInGame<Transform>("道具");
        }
        #endregion

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetMagicCircleItemEffectPath(_magicType);
            _itemEffectNum = 1;
        }

        /// <summary>
        /// 自定义加载
        /// </summary>
        protected override async UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();
            var magicCircle = await Res.LoadAsync<GameObject>(GetMagicCirclePath(_magicType), Token);
            // The block may be destroyed while the load is awaited, and then nothing is created.
            if (Destroyed)
            {
                return;
            }
            // If the load returns nothing, `_magicCircle` stays unset and no widget is added.
            if (magicCircle != null && magicCircle.Result != null)
            {
                var go = UnityEngine.Object.Instantiate(magicCircle.Result, _view.GamePrefab.transform);
                // The circle is scaled by 1.35 and offset 0.8 units to the left of the game
                // prefab's origin, with no rotation.
                go.transform.localScale = Vector3.one * 1.35f;
                go.transform.localPosition = new Vector3(-0.8f, 0f, 0f);
                go.transform.localEulerAngles = Vector3.zero;
                _magicCircle = AddWidget<MagicCircleWidget>(go.transform);
            }
        }

        /// <summary>
        /// 播放正确音效
        /// </summary>
        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            _itemEffectTrans[0].gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            PlayMagicCircleItemEffectSound(_magicType);
            _itemEffectTrans[0].position = item.transform.position;
            _itemEffectTrans[0].gameObject.SetActive(true);
            // The circle's Points are indexed by round, so there must be at least RoundCount
            // points.
            _itemEffectTrans[0].DOMove(OnSetPos(_magicCircle.Points[_currentRoundCount].position, _sceneCamera), 1).SetLink(_itemEffectTrans[0].gameObject).OnComplete(() =>
            {
                _magicCircle.PlayPoint(_currentRoundCount);
                // The point is played before the increment, so round 0 lights point 0.
                _currentRoundCount++;
                if (_currentRoundCount == RoundCount)
                {
                    _magicCircle.PlayFinishEffect();
                    _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject);
                    // The camera move takes 1 s and the prop scale-up takes 1.5 s. The base
                    // handling waits for the longer prop tween.
                    _endShowTrans.DOScale(1, 1.5f).SetLink(_endShowTrans.gameObject).OnComplete(() =>
                    {
                        base.OnAnswerRight(item);
                    });
                }
                else
                {
                    base.OnAnswerRight(item);
                }
            });
        }
    }
}
