/*
 * Builds a magic circle one point per round. Each correct answer flies an item effect from the
 * answer to the circle point indexed by the current round, lights that point and advances the
 * round. On the last round it plays the circle's finish effect, triggers the monster and the cover
 * effect, and moves the camera closer before handing off to the base answer handler. Load
 * instantiates the circle prefab and wraps it in a MagicCircleWidget before play begins.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsZhangHeng0503Block : HsGameBaseBlock
    {
        private MagicCircleWidget _magicCircle;
        /// <summary>
        /// The same value selects both the item effect path and the circle prefab path, which keeps
        /// them matched.
        /// </summary>
        private HsGameBaseBlock.MagicCircleType _magicType = MagicCircleType.木魔法阵;
        public const string NAME = nameof(HsZhangHeng0503Block);

        #region Object find

        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private Animator _monsterAnim;
        private GameObject _coverEffect;

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            _monsterAnim = FindObjectInGame<Animator>("箕水豹_NOani_0");
            _coverEffect = FindObjectInGame("箕水豹_NOani_0/包裹特效");
        }

        #endregion

        #region Init

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetMagicCircleItemEffectPath(_magicType);
            _itemEffectNum = 1;
        }

        protected override async UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();
            var result = await AppCore.Res.LoadAsync<GameObject>(GetMagicCirclePath(_magicType), Token);
            // Stops if the block was destroyed during the await, before anything is instantiated
            // under the view.
            if (Destroyed) return;
            if (result != null && result.Result != null)
            {
                var eff = GameObject.Instantiate(result.Result, _view.GamePrefab.transform);
                eff.transform.localScale = Vector3.one;
                // Places the circle at a fixed local offset under the game prefab, at unit scale
                // and with no rotation.
                eff.transform.localPosition = new Vector3(23.15f, 0, 18.49f);
                eff.transform.localEulerAngles = Vector3.zero;
                _magicCircle = AddWidget<MagicCircleWidget>(eff.transform);
            }
        }

        #endregion

        #region Logic

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // The flying effect is hidden as soon as the right-answer sound plays.
            _itemEffectTrans[0].gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            PlayMagicCircleItemEffectSound(_magicType);
            _itemEffectTrans[0].position = item.transform.position;
            _itemEffectTrans[0].gameObject.SetActive(true);
            // Points is read with the pre-increment counter, so round 0 targets point 0, and
            // Points needs at least RoundCount entries.
            _itemEffectTrans[0].DOMove(OnSetPos(_magicCircle.Points[_currentRoundCount].position, _sceneCamera), 1)
                .SetLink(_itemEffectTrans[0].gameObject).OnComplete(() =>
                {
                    _magicCircle.PlayPoint(_currentRoundCount);
                    _currentRoundCount++;
                    if (_currentRoundCount == RoundCount)
                    {
                        AddTimeOut(() =>
                        {
                            _magicCircle.PlayFinishEffect();
                            _monsterAnim.SetTrigger("Shocked");
                            _coverEffect.SetActive(true); //点亮围住妖兽的特效
                            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1)
                                .SetLink(_sceneCamera.gameObject); //拉近观察视角
                        }, 0.3f);

                        // The finish effects start at 0.3 s and the 1 s camera move ends at 1.3 s,
                        // so everything has settled before the base handler runs at 1.8 s.
                        AddTimeOut(() => { OnAnswerRightCallBack(item); }, 1.8f);

                        return;
                    }

                    // On non-final rounds the base handler runs as soon as the point lights.
                    OnAnswerRightCallBack(item);
                });
        }

        private void OnAnswerRightCallBack(HsGameItemBaseWidget item)
        {
            base.OnAnswerRight(item);
        }

        #endregion
    }
}
