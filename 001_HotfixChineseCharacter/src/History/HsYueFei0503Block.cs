/*
 * Runs a round game in which each correct answer sends an effect from the answered item to the
 * next point of a magic circle. Load instantiates the circle prefab under the game prefab and
 * wraps it in a MagicCircleWidget. OnAnswerRight uses _currentRoundCount as the index of the
 * circle point before incrementing it. On the last round it plays the finish effect, moves the
 * camera, scales up a scene object and shakes it along a curve before calling the base handler.
 * Earlier rounds call the base handler after 1 s.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsYueFei0503Block : HsGameBaseBlock
    {
        public const string NAME = nameof(HsYueFei0503Block);

        private MagicCircleWidget _magicCircle;
        private Camera _sceneCamera;
        private Transform _moFaZhen;
        private Transform _cameraEndPoint;
        private AnimationCurve _shakeCurve;
        private GameObject _effect;

        /// <summary>
        /// This value picks both the item effect path in InitData and the circle prefab path in
        /// Load, so the two always match.
        /// </summary>
        private MagicCircleType _magicType = MagicCircleType.火魔法阵;

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _moFaZhen = FindObjectInGame<Transform>("新汉字-大禹关卡2-火箭 (5)");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPOINT");
            _effect = FindObjectInGame("新汉字-大禹关卡2-火箭 (5)/火箭特效");
        }

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetMagicCircleItemEffectPath(_magicType);
            _itemEffectNum = 1;
        }

        protected override async UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();
            var magic = await AppCore.Res.LoadAsync<GameObject>(GetMagicCirclePath(_magicType), Token);
            // If the block was destroyed or the load gave nothing, no circle is created and
            // _magicCircle stays null.
            if (!Destroyed && magic != null && magic.Result != null)
            {
                var go = UnityEngine.Object.Instantiate(magic.Result, _view.GamePrefab.transform);
                go.transform.localScale = 1.35f * Vector3.one;
                go.transform.localPosition = new Vector3(-3.66f, 0, 2.03f);
                go.transform.localEulerAngles = Vector3.zero;
                _magicCircle = AddWidget<MagicCircleWidget>(go.transform);
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // Without ComplexData a constant-zero curve is used, so the relative rotation eased by
            // it never leaves its start angle.
            if (AppCore.ComplexData != null)
            {
                _shakeCurve = AppCore.ComplexData.GetCurve("出现摇晃");
            } 
            else
            {
                _shakeCurve = AnimationCurve.Constant(0, 1, 0);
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
            // Toggling the object off and on restarts the effect before it flies.
            _itemEffectTrans[0].gameObject.SetActive(false);
            _itemEffectTrans[0].gameObject.SetActive(true);

            // The index is read before the increment inside the callback, so round 0 targets
            // Points[0]. Points therefore needs at least RoundCount entries.
            _itemEffectTrans[0].DOMove(OnSetPos(_magicCircle.Points[_currentRoundCount].position, _sceneCamera), 1).SetLink(_itemEffectTrans[0].gameObject).OnComplete(() =>
            {
                _magicCircle.PlayPoint(_currentRoundCount);
                _currentRoundCount++;
                if (_currentRoundCount == RoundCount)
                {
                    _magicCircle.PlayFinishEffect();
                    _sceneCamera.transform.DOMove(_cameraEndPoint.position,1).SetLink(_sceneCamera.gameObject);
                    _moFaZhen.DOScale(3, 1).SetLink(_moFaZhen.gameObject).OnComplete(() =>
                    {
                        App.Main.EffectManager.PlayHolders(_effect.name, _effect);
                        // The 10° z rotation is relative and follows _shakeCurve as its ease, so
                        // the curve's shape decides how the object sways.
                        _moFaZhen.transform.DOLocalRotate(new Vector3(0, 0, 10), 1)
                            .SetLink(_moFaZhen.gameObject).SetRelative(true).SetEase(_shakeCurve);
                        base.OnAnswerRight(item);
                    });
                }
                else
                {
                    // The 1 s delay lets the point effect play before the next round starts.
                    AddTimeOut(()=> base.OnAnswerRight(item),1);
                }
            });
        }
    }
}
