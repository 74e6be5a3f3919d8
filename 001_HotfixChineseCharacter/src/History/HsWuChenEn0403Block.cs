/*
 * Runs a round in which each correct answer sends a single item effect from the chosen item to the
 * next point of a magic circle and then lights that point. The circle type is fixed to 木魔法阵 and
 * selects both the effect path and the circle prefab. Load adds the circle after the base load. On
 * the last answer the circle plays its finish effect, the seed is swapped for the turnip, the
 * camera moves, and the turnip shakes.
 */
using UnityEngine;
using DG.Tweening;
using static Hotfix.AppCore;
using static Hotfix.Audio;
using static XPI.Res;
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.History
{
    public class HsWuChenEn0403Block : HsGameBaseBlock
    {
        /// <summary>
        /// 当前关卡数据脚本名称
        /// </summary>
        public const string NAME = "HsWuChenEn0403Block";
        /// <summary>
        /// 魔法阵
        /// </summary>
        private MagicCircleWidget _magicCircle;
        /// <summary>
        /// 摇晃曲线
        /// </summary>
        private AnimationCurve _shakeCurve;
        /// <summary>
        /// 魔法阵类型
        /// </summary>
        private MagicCircleType _magicType = MagicCircleType.木魔法阵;
        /// <summary>
        /// 相机
        /// </summary>
        private Camera _sceneCamera;
        /// <summary>
        /// 萝卜
        /// </summary>
        private GameObject _turnip;
        /// <summary>
        /// 萝卜种子
        /// </summary>
        private GameObject _seed;
        /// <summary>
        /// 摄像机终点
        /// </summary>
        private Transform _cameraEndPoint;
        /// <summary>
        /// 萝卜改变特效
        /// </summary>
        private GameObject _changeEffect;

        protected override void InitData()
        {
            base.InitData();
            // There is one effect instance, so every effect call in this block works on
            // _itemEffectTrans[0].
            _itemEffectPath = GetMagicCircleItemEffectPath(_magicType);
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            if (AppCore.ComplexData != null)
            {
                _shakeCurve = AppCore.ComplexData.GetCurve("出现摇晃");
            }
            else
            {
                // Without complex data, the curve is 0 over the range 0 to 1. As an ease, this
                // keeps the shake tween at its start value, so the turnip does not turn.
                _shakeCurve = AnimationCurve.Constant(0, 1, 0);
            }
        }

        protected override async UniTask Load()
        {
            // The circle loads after base.Load. If the block was destroyed meanwhile, no circle is
            // added. OnAnswerRight reads _magicCircle.Points, so this widget must exist before any
            // answer arrives.
            await base.Load().SuppressCancellationThrow();
            var result = await AppCore.Res.LoadAsync<GameObject>(GetMagicCirclePath(_magicType), Token);
            if (Destroyed) return;
            if (result != null && result.Result != null)
            {
                // The circle becomes a child of the game prefab with a fixed scale of 1.35 and a
                // fixed local position.
                var go = GameObject.Instantiate(result.Result, _view.GamePrefab.transform);
                go.transform.localScale = Vector3.one * 1.35f;
                go.transform.localPosition = new Vector3(7.22f, 0f, 5.52f);
                go.transform.localEulerAngles = Vector3.zero;
                _magicCircle = AddWidget<MagicCircleWidget>(go.transform);
            }
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // The flying effect is hidden when the right-answer sound plays.
            _itemEffectTrans[0].gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            PlayMagicCircleItemEffectSound(_magicType);
            // The effect starts at the chosen item's world position.
            _itemEffectTrans[0].position = item.transform.position;
            _itemEffectTrans[0].gameObject.SetActive(true);
            // Points is indexed before the count goes up, so answer 0 flies to point 0. Points
            // therefore needs at least RoundCount entries.
            _itemEffectTrans[0].DOMove(OnSetPos(_magicCircle.Points[_currentRoundCount].position, _sceneCamera), 1f).SetLink(_itemEffectTrans[0].gameObject).OnComplete(() =>
            {
                _magicCircle.PlayPoint(_currentRoundCount);
                // In this block the count goes up only after the effect has arrived.
                _currentRoundCount++;
                if (_currentRoundCount == RoundCount)
                {
                    _magicCircle.PlayFinishEffect();
                    App.Main.EffectManager.PlayHolders(_changeEffect.name, _changeEffect);
                    _turnip.SetActive(true);
                    _seed.SetActive(false);
                    // base.OnAnswerRight waits for the 1.2 s camera move, and the turnip shake
                    // starts at the same moment.
                    _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).SetLink(_sceneCamera.gameObject).OnComplete(() =>
                    {
                        // SetRelative adds 10 degrees on z to the current rotation, and the shake
                        // curve shapes how that rotation plays out over time.
                        _turnip.transform.DOLocalRotate(new Vector3(0, 0, 10f), 1f).SetLink(_turnip.gameObject).SetRelative(true).SetEase(_shakeCurve);
                        base.OnAnswerRight(item);
                    });
                }
                else
                {
                    // Rounds before the last wait 1 second after the point lights before the base
                    // handling continues.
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
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _turnip = FindObjectInGame("新汉字-吴承恩关卡-萝卜02");
            _seed = FindObjectInGame("新汉字-吴承恩关卡-萝卜种子");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            _changeEffect = FindObjectInGame("酒坛放置特效");
        }
    }
}
