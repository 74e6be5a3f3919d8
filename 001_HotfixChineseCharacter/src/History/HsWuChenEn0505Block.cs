/*
 * Each correct word sends one effect into the next point of a magic circle that is loaded at
 * runtime. The last round ends with the circle's finish effect, a camera move and a clock
 * animation. Load instantiates the circle under the game prefab and wraps it in a widget, while
 * FindGameObject resolves the camera, camera end point, clock and needle. OnAnswerRight uses
 * _currentRoundCount both as the circle point index and as the progress counter, and hands off to
 * the base class after a delay.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsWuChenEn0505Block : HsGameBaseBlock
    {
        /// <summary>
        /// 游戏类名字
        /// </summary>
        public const string NAME = "HsWuChenEn0505Block";

        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private Transform _clock;
        private Transform _needle;
        private MagicCircleWidget _magicCircle;
        private MagicCircleType _magicType;

        /// <summary>
        /// 重载数据
        /// </summary>
        protected override void InitData()
        {
            base.InitData();
            // The effect path and the circle prefab path both come from _magicType, so the two
            // stay matched.
            _itemEffectPath = GetMagicCircleItemEffectPath(_magicType);
            _itemEffectNum = 1;
        }

        /// <summary>
        /// 加载游戏内资源
        /// </summary>
        protected async override UniTask Load()
        {
            await base.Load();
            // The block can be destroyed while an await is pending, so Destroyed is checked after
            // each await before the view is touched.
            if (Destroyed) return;
            var effect = await AppCore.Res.LoadAsync<GameObject>(GetMagicCirclePath(_magicType), Token);
            if (Destroyed) return;
            // If loading fails, nothing is instantiated and _magicCircle stays unset.
            if (effect != null && effect.Result != null)
            {
                var effectGo = UnityEngine.Object.Instantiate(effect.Result, _view.GamePrefab.transform);
                effectGo.transform.localScale = 1.35f * Vector3.one;
                effectGo.transform.localPosition = new Vector3(-4.27f, 0, 5.43f);
                effectGo.transform.localEulerAngles = new Vector3(25, 0, 0);
                _magicCircle = AddWidget<MagicCircleWidget>(effectGo.transform);
            }
        }
        
        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // Hides the flying effect when the right-answer sound plays.
            _itemEffectTrans[0].gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        /// <summary>
        /// 答对唯一一个词
        /// </summary>
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            PlayMagicCircleItemEffectSound(_magicType);
            _itemEffectTrans[0].position = item.transform.position;
            _itemEffectTrans[0].gameObject.SetActive(true);
            // Targets point _currentRoundCount, which is read before the callback increments it,
            // so round 0 goes to Points[0]. Points therefore needs at least RoundCount entries.
            _itemEffectTrans[0].DOMove(OnSetPos(_magicCircle.Points[_currentRoundCount].position,_sceneCamera), 1f)
                .SetLink(_itemEffectTrans[0].gameObject).OnComplete(() =>
                {
                    _magicCircle.PlayPoint(_currentRoundCount);
                    _currentRoundCount++;
                    if (_currentRoundCount == RoundCount)
                    {
                        _magicCircle.PlayFinishEffect();
                        _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).SetLink(_sceneCamera.gameObject);
                        // The needle's 1.5 s relative full turn starts after the 1 s scale and
                        // ends at 2.5 s, inside the 3 s wait before the base handler runs.
                        _clock.DOScale(3, 1).SetLink(_clock.gameObject).OnComplete(() =>
                        {
                            _needle.DOLocalRotate(new Vector3(0, 0, 360), 1.5f, RotateMode.FastBeyond360).SetRelative()
                                .SetLink(_needle.gameObject);
                                
                        });
                        AddTimeOut(() =>
                        {
                            base.OnAnswerRight(item);
                        }, 3f);
                        
                    }
                    else
                    {
                        AddTimeOut(() =>
                        {
                            base.OnAnswerRight(item);
                        }, 1f);
                    }
                });

        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = this.FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = this.FindObjectInGame<Transform>("CameraEndPoint");
            _clock = this.FindObjectInGame<Transform>("新汉字-司马光关卡-钟表");
            _needle = this.FindObjectInGame<Transform>("新汉字-司马光关卡-钟表/新汉字-司马光关卡-钟表时针");
        }
    }
}
