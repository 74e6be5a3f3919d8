/*
 * Builds a magic-circle round on top of the shared history game block, using the fire circle type
 * for both the circle prefab and the item effect. Load runs the base load first, then instantiates
 * the circle as a MagicCircleWidget and loads the common animator for the character. Each right
 * answer sends one reused item effect from the item to the circle point for the current round, and
 * that point lights when the effect arrives. The last round adds the finish and fire effects, a
 * delayed happy reaction and a camera move before the base handler runs.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsXuanZang0503Block : HsGameBaseBlock
    {
        private MagicCircleType _magicType = MagicCircleType.火魔法阵;

        private MagicCircleWidget _magicCircle;

        public const string NAME = "HsXuanZang0503Block";

        private Camera _sceneCamera;
        private Transform _cameraEndPoint;

        private GameObject _fireEffect;


        private Animator _characterAnim;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetMagicCircleItemEffectPath(_magicType);
            // Only one item effect is used; every round reuses _itemEffectTrans[0].
            _itemEffectNum = 1;

            // This animator is looked up in InitData rather than in FindGameObject, and Load
            // passes it to LoadDuobaoCommonAnimator.
            _characterAnim = FindObjectInGame<Animator>("多宝");


        }

        protected override async UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();
            var prefab = await AppCore.Res.LoadAsync<GameObject>(GetMagicCirclePath(_magicType), Token);
            if (Destroyed) return;
            if (prefab != null && prefab.Result != null)
            {
                var go = UnityEngine.Object.Instantiate(prefab.Result, parent: _view.GamePrefab.transform);
                go.transform.localScale = Vector3.one * 1.35f;
                go.transform.localPosition = new Vector3(0.2f, 0.02f, 3.12f);
                go.transform.localEulerAngles = Vector3.zero;
                _magicCircle = AddWidget<MagicCircleWidget>(go.transform);
            }
            await LoadDuobaoCommonAnimator(_characterAnim).SuppressCancellationThrow();
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // Deactivates the shared effect; OnAnswerRight moves it to the next item and activates
            // it again.
            _itemEffectTrans[0].gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            PlayMagicCircleItemEffectSound(_magicType);
            _itemEffectTrans[0].position = item.transform.position;

            _itemEffectTrans[0].gameObject.SetActive(true);

            // The round count is still the old value here, so the first right answer flies to
            // Points[0]; Points needs at least RoundCount entries.
            _itemEffectTrans[0].DOMove(OnSetPos(_magicCircle.Points[_currentRoundCount].position, _sceneCamera), 1f).SetLink(_itemEffectTrans[0].gameObject).OnComplete(() =>
            {
                _magicCircle.PlayPoint(_currentRoundCount);
                // The count rises only when the flight ends.
                _currentRoundCount++;
                if (_currentRoundCount == RoundCount)
                {
                    _magicCircle.PlayFinishEffect();
                    _fireEffect.SetActive(true);

                    // Final-round timeline: the happy trigger fires at 0.5 s, the camera reaches
                    // its end point at 1 s, and base.OnAnswerRight runs at 1.5 s.
                    AddTimeOut(() =>
                    {
                        _characterAnim.SetTrigger("Happy");
                        PlayDuoBaoHappySound();
                    }, 0.5f);

                    _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject);
                    AddTimeOut(() =>
                    {
                        base.OnAnswerRight(item);
                    }, 1.5f);
                }
                else
                {
                    base.OnAnswerRight(item);
                }

            });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CEP");
            _fireEffect = FindObjectInGame("多宝/pelvis/火焰战衣特效");
        }
    }
}
