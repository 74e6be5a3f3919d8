/*
 * Runs a magic-circle round in which each correct answer sends the single item effect from the
 * answered item to the circle's next point and lights that point. Load instantiates the circle
 * prefab under the game prefab and wraps it in `_magicCircle`, which OnAnswerRight relies on.
 * After the final point, the circle's finish effect plays, the camera moves to its end point and
 * the wood grows before the round completes. Earlier rounds complete after a 1 s pause.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.History
{
    public class HsWangXiZhi0103Block : HsGameBaseBlock
    {
        public const string NAME = "HsWangXiZhi0103Block";

        private MagicCircleWidget _magicCircle;

        private HsGameBaseBlock.MagicCircleType _magicType = HsGameBaseBlock.MagicCircleType.木魔法阵;

        private UnityEngine.Camera _sceneCamera;
        private UnityEngine.Transform _cameraEndPoint;
        private UnityEngine.Transform _woodTran;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetMagicCircleItemEffectPath(_magicType);
            _itemEffectNum = 1;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();

            _sceneCamera = FindObjectInGame<UnityEngine.Camera >("Camera");
            _cameraEndPoint = FindObjectInGame<UnityEngine.Transform>("CameraEndPoint");
            _woodTran = FindObjectInGame<UnityEngine.Transform>("木头");
        }

        protected override async UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();
            var gameResource = await AppCore.Res.LoadAsync<UnityEngine.GameObject>(GetMagicCirclePath(_magicType), Token);
            if (!Destroyed && gameResource != null && gameResource.Result != null)
            {
                var runeObj = UnityEngine.Object.Instantiate(gameResource.Result, _view.GamePrefab.transform);
                runeObj.transform.localScale = UnityEngine.Vector3.one;
                runeObj.transform.localPosition = new UnityEngine.Vector3(10.4f, 0, 13.79f);
                runeObj.transform.localEulerAngles = UnityEngine.Vector3.zero;
                _magicCircle = AddWidget<MagicCircleWidget>(runeObj.transform);
            }
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // The effect is hidden here and reactivated at the answered item in OnAnswerRight.
            _itemEffectTrans[0].gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            PlayMagicCircleItemEffectSound(_magicType);
            _itemEffectTrans[0].position = item.transform.position;
            _itemEffectTrans[0].gameObject.SetActive(true);
            // The point is chosen before the count is raised, so answer n targets `Points[n]`.
            // Points must therefore hold at least RoundCount entries.
            _itemEffectTrans[0].DOMove(OnSetPos(_magicCircle.Points[_currentRoundCount].position, _sceneCamera), 1f).SetLink(_itemEffectTrans[0].gameObject).OnComplete(() =>
            {
                _magicCircle.PlayPoint(_currentRoundCount);
                _currentRoundCount++;
                if (_currentRoundCount == RoundCount)
                {
                    _magicCircle.PlayFinishEffect();
                    _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).SetLink(_sceneCamera.gameObject);
                    // With SetRelative, 2.4 is added to each axis of the current scale, so a scale
                    // of 1 becomes 3.4.
                    _woodTran.DOScale(2.4f, 0.8f).SetLink(_woodTran.gameObject).SetRelative().OnComplete(() =>
                    {
                        base.OnAnswerRight(item);
                    });
                }
                else
                {
                    // On earlier rounds, base.OnAnswerRight runs 1 s after the point lights.
                    AddTimeOut(() =>
                    {
                        base.OnAnswerRight(item);
                    }, 1f);
                }
            });
        }
    }
}
