/*
 * Runs one question-and-answer round of a level in which a magic circle is filled one point per
 * correct answer. Load instantiates the circle prefab under the game prefab and wraps it in
 * _magicCircle. On each right answer, the single item effect flies from the answered item to the
 * circle point for the current round, and that point then plays. After the last round the finish
 * effect plays, the camera moves to _cameraEndPoint and _dragon grows, and base.OnAnswerRight runs
 * only once the dragon has finished scaling.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// 历史活动 - 部落 - 洗礼
    /// </summary>
    public class HsBoLe0302Block : HsGameBaseBlock
    {
        public const string NAME = "HsBoLe0302Block";

        private Camera _sceneCamera;
        private Transform _dragon;
        private Transform _cameraEndPoint;

        private MagicCircleWidget _magicCircle;
        private MagicCircleType _magicType = MagicCircleType.火魔法阵;

        #region init data

        protected override void InitData()
        {
            base.InitData();

            _itemEffectPath = GetMagicCircleItemEffectPath(_magicType);
            // Only one effect instance is requested, so index 0 of _itemEffectTrans is reused for
            // every round.
            _itemEffectNum = 1;
        }

        #endregion

        #region load

        protected override void FindGameObject()
        {
            base.FindGameObject();

            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _dragon = FindObjectInGame<Transform>("亢金龙_NOani_0");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
        }

        protected override async UniTask Load()
        {
            await base.Load();

            IRes<GameObject> res = await AppCore.Res.LoadAsync<GameObject>(GetMagicCirclePath(_magicType), Token);
            // The load is awaited, so the block may have been destroyed in the meantime; returning
            // here keeps a prefab from being instantiated into a torn-down view.
            if (Destroyed) return;

            if (res?.Result != null)
            {
                // The circle is parented to the game prefab, so the scale and offset below are
                // local to it.
                GameObject go = Object.Instantiate(res.Result, _view.GamePrefab.transform);
                go.transform.localScale = Vector3.one * 1.35f;
                go.transform.localPosition = new Vector3(0.83f, 0, 3.97f);
                go.transform.localEulerAngles = Vector3.zero;

                _magicCircle = AddWidget<MagicCircleWidget>(go.transform);
            }
        }

        #endregion

        #region item

        protected override void InitItems(System.Collections.Generic.List<string> words)
        {
            base.InitItems(words);

            // The shared effect stays hidden until a right answer moves it.
            _itemEffectTrans[0].gameObject.SetActive(false);
        }

        #endregion

        #region answer

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        /// <summary>
        /// _currentRoundCount selects the circle point and is raised only after that point has
        /// played. With RoundCount 3, answers one to three target points 0, 1 and 2, and the third
        /// answer reaches 3 and takes the finish branch.
        /// </summary>
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            PlayMagicCircleItemEffectSound(_magicType);

            _itemEffectTrans[0].position = item.transform.position;
            _itemEffectTrans[0].gameObject.SetActive(true);
            // The circle point's world position is converted through _sceneCamera, so the effect
            // moves in the same space as the items. SetLink kills the tween if the effect object
            // is destroyed.
            _itemEffectTrans[0].DOMove(OnSetPos(_magicCircle.Points[_currentRoundCount].position, _sceneCamera), 1f)
                .SetLink(_itemEffectTrans[0].gameObject)
                .OnComplete(() =>
                {
                    _magicCircle.PlayPoint(_currentRoundCount);
                    _currentRoundCount++;

                    if (_currentRoundCount == RoundCount)
                    {
                        _magicCircle.PlayFinishEffect();

                        // The camera rotation, the camera move and the dragon scale all last 1.2s,
                        // so they end together.
                        _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1.2f)
                            .SetLink(_sceneCamera.gameObject);
                        _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1.2f)
                            .SetLink(_sceneCamera.gameObject);

                        _dragon.DOScale(2, 1.2f).SetLink(_dragon.gameObject)
                            .OnComplete(() =>
                            {
                                _dragon.GetComponent<Animator>().SetTrigger("跳舞");

                                // base.OnAnswerRight is held back until the dragon has scaled, so
                                // the next step starts after the final animation.
                                base.OnAnswerRight(item);
                            });
                    }
                    else
                    {
                        // Earlier rounds wait 1s after the point plays before handing back to the
                        // base flow.
                        AddTimeOut(() =>
                        {
                            base.OnAnswerRight(item);
                        }, 1f);
                    }
                });
        }

        #endregion
    }
}
