/*
 * Drives one collectible floating bubble in the mini-game: it sets a color from its object name,
 * builds a colored character effect, scales in, bobs, and then plays the capture sequence when an
 * elf item takes it. The owner calls InitBamboo and then ShowBambooFly. Only after the scale-in
 * finishes does the collider turn on. GetElfBambooFly tells the owner through the stored callback,
 * then chains squash-and-stretch tweens, starts the spin, and sends the bubble off the top unless
 * it is the last one.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using UnityEngine;
using App.Main;
using ILRuntime.Redstone;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5929
{
    /// <summary>
    /// BambooFlyAI_Widget
    /// </summary>
    public class BambooFlyAI_Widget : BaseWidget
    {
        /// <summary>
        /// Set in Initialize from the object name and used later to pick the character colors and
        /// to recolor the elf item on capture.
        /// </summary>
        public FlyColorType flyColorType;
        GameObject _bubbleBrokenEF;
        GameObject _chineseEF;
        public Transform elfposTF;
        Transform _bambooFly;
        GameObject _bubble;
        Vector3 _originPos;
        public ElfItem_Widget getelfItem;
        private Action<BambooFlyAI_Widget> _removeAIAC;
        public bool isLastOne;
        Collider _collider;
        /// <summary>
        /// Local Y target for the fly-off; it also scales the fly-off duration.
        /// </summary>
        private float _outScreenPosY = 8;
        private GameObject _characterEffect;
        private CharacterEffectWidget _characterEffectWidget;
        public TransformCommonMethodWidget transformW;

        protected override void Initialize()
        {
            base.Initialize();
            transformW = AddWidget<TransformCommonMethodWidget>(transform);
            // The name checks run in order and the first match wins. If no check matches, the
            // field keeps whatever value it already had.
            if (transform.name.Contains("紫"))
            {
                flyColorType = FlyColorType.Purple;
            }
            else if (transform.name.Contains("橙"))
            {
                flyColorType = FlyColorType.Orange;
            }
            else if (transform.name.Contains("粉"))
            {
                flyColorType = FlyColorType.Pink;
            }
            _collider = gameObject.GetComponent<Collider>();
            // Initialize expects a fixed hierarchy. Child 0 holds the bamboo fly at index 0, the
            // elf anchor at index 1 and a named hit effect. Child 1 is the bubble and child 2 is
            // the character effect holder.
            _bambooFly = transform.GetChild(0).GetChild(0);
            elfposTF = transform.GetChild(0).GetChild(1);
            _bubbleBrokenEF = transform.GetChild(0).Find("天互动成功反馈特效").gameObject;
            _bubble = transform.GetChild(1).gameObject;
            _chineseEF = transform.GetChild(2).gameObject;
        }

        public void InitBamboo(string character, Action<BambooFlyAI_Widget> action)
        {
            // The callback is kept until capture, when GetElfBambooFly hands this widget back to
            // the owner.
            _removeAIAC = action;
            // The bubble starts at zero scale with its collider off, so it cannot be hit before
            // ShowBambooFly scales it in.
            transform.localScale = Vector3.zero;
            _collider.enabled = false;
            LoadCharacterEffect(character);
        }

        public void LoadCharacterEffect(string character)
        {
            // The prefab is loaded and instantiated only once per widget. On later calls the
            // character argument is not used, and only the colors below are applied again.
            if (_characterEffect==null)
            {
                _chineseEF.SetActive(true);
                // Reading .Result waits for the load to finish before the instance is created.
                var res = AppCore.Res.Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab", XPI.Res.ReleasePolicy.IsNotReusable).Result;
                _characterEffect = GameObject.Instantiate(res, _chineseEF.transform);
                _characterEffectWidget = AddWidget<CharacterEffectWidget>(_characterEffect.transform);
                _characterEffectWidget.GetCharacterEffect(character, CharacterEffectType.叠字);
            }
            if (_characterEffectWidget!=null)
            {
                switch (flyColorType)
                {
                    case FlyColorType.Purple:
                    // Any color outside the three cases gets the same styling as Purple.
                    default:
                        _characterEffectWidget.SetFaceColor(ColorType.深紫色);
                        _characterEffectWidget.SetOutLineColor(Color.white);
                        break;
                    case FlyColorType.Orange:
                        _characterEffectWidget.SetFaceColor(ColorType.橙色);
                        _characterEffectWidget.SetOutLineColor(Color.white);
                        break;
                    case FlyColorType.Pink:
                        _characterEffectWidget.SetFaceColor(ColorType.粉色);
                        _characterEffectWidget.SetOutLineColor(Color.white);
                        break;
                }
                // The effect stays hidden until PlayCharacterEFandAudio turns it on during
                // capture.
                _characterEffect.SetActive(false);
            }
        }

        /// <summary>
        /// 开始飞行
        /// </summary>
        public void StartFlow()
        {
            _originPos = transform.localPosition;
            // Bobs 0.15 up and back over 2 seconds each way, without end. SetLink ties the tween
            // to this object's lifetime, and GetElfBambooFly's DOKill stops it.
            var positionChange = transform.DOLocalMoveY(_originPos.y + 0.15f, 2).SetLink(gameObject).SetLoops(-1, LoopType.Yoyo);
        }

        /// <summary>
        /// 展示竹蜻蜓
        /// </summary>
        public void ShowBambooFly()
        {
            transform.localScale = Vector3.zero;
            _collider.enabled = false;
            // The collider turns on and bobbing starts only after the 0.2-second scale-up, so taps
            // during the pop-in are ignored.
            transform.DOScale(Vector3.one, 0.2f).OnComplete(() => { _collider.enabled = true; StartFlow(); }).SetLink(gameObject);
        }

        /// <summary>
        /// 获取竹蜻蜓
        /// </summary>
        /// <param name="elfItem"></param>
        public void GetElfBambooFly(ElfItem_Widget elfItem)
        {
            getelfItem = elfItem;
            // The owner is told first, before any animation runs.
            _removeAIAC?.Invoke(this);
            _collider.enabled = false;
            // Stops the bobbing loop so it cannot fight the capture tweens below.
            transform.DOKill();
            elfItem.transform.SetParent(elfposTF);
            elfItem.transform.localEulerAngles = Vector3.zero;
            elfItem.transform.localPosition = Vector3.zero;
            elfItem.transform.localScale = Vector3.one;
            // The propeller moves onto the elf's head, so it spins on the elf from now on. It
            // comes back under child 0 only after the fly-off.
            _bambooFly.SetParent(elfItem.HeadPsTF);
            _bambooFly.localPosition = new Vector3(-0.225f, 0f, -0.01f);
            // The character effect is moved out to the parent so it stays in place while this
            // object squashes and flies away.
            _chineseEF.transform.SetParent(transform.parent);
            PlayCharacterEFandAudio(_characterEffect);
            ShowBubbleBrokenEF();
            Audio.Sound.Play("z_0x5929.seg/audio/sound/sfxcgxztian09303.ogg");
            _bubble.SetActive(false);
            elfItem.ChangeColorType(flyColorType);
            // World Y is captured once, so both jump tweens measure from the pre-capture height.
            // The rise is 0.3 over 0.15 seconds while the scale squashes to 1.15/0.8.
            float y = transform.position.y;
            var positionChange2 = transform.DOMoveY(y + 0.3f, 0.15f).SetLink(gameObject);
            transform.DOScale(new Vector3(1.15f, 0.8f, 1.15f), 0.15f)
                .SetEase(Ease.Linear)
                .OnComplete(() =>
                {
                    // The second stage settles to the captured y plus 0.1 over 0.13 seconds while
                    // stretching to 0.9/1.1. Then the scale springs back to 1 in 0.12 seconds,
                    // about 0.4 seconds in total.
                    transform.DOMoveY(y + 0.1f, 0.13f)
                    .SetEase(Ease.OutBack)
                    .SetLink(gameObject);
                    transform.DOScale(new Vector3(0.9f, 1.1f, 0.9f), 0.13f)
                    .SetEase(Ease.Linear)
                    .OnComplete(() =>
                    {
                        transform.DOScale(Vector3.one, 0.12f)
                        .SetEase(Ease.OutBack)
                        .OnComplete(() =>
                        {
                            Audio.Sound.Play("z_0x5929.seg/audio/sound/sfxcgxztian09302.ogg");
                            BamBooFlyRotate();
                            // The last bubble stays on screen with its propeller spinning. Every
                            // other bubble flies off and hands control to the elf's HideEvent.
                            if (!isLastOne)
                            {
                                // The duration grows with the distance. From local y 2 the offset
                                // is 6, so the climb takes 4.8 seconds.
                                float Offset = _outScreenPosY - transform.localPosition.y;
                                transform.DOLocalMoveY(_outScreenPosY, Offset*0.8f).OnComplete(() =>
                                {
                                    EffectManager.HideHolders("天互动成功反馈特效", _bubbleBrokenEF);
                                    // The spin is stopped before the propeller is reparented back,
                                    // so it returns without its endless rotation.
                                    _bambooFly.DOKill(false);
                                    _bambooFly.SetParent(transform.GetChild(0));
                                    elfItem.HideEvent();
                                }).SetLink(gameObject);
                            }
                        }).SetLink(gameObject);
                    }).SetLink(gameObject);
                }).SetLink(gameObject);
        }


        /// <summary>
        /// 展示气泡破碎特效
        /// </summary>
        public void ShowBubbleBrokenEF()
        {
            EffectManager.ShowHolders("天互动成功反馈特效", _bubbleBrokenEF);
            EffectManager.PlayHolders("天互动成功反馈特效", _bubbleBrokenEF);
        }

        public void PlayCharacterEFandAudio(GameObject chineseEF)
        {
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            // Turning the object off and then on re-runs its enable logic, even if it was already
            // active.
            chineseEF.SetActive(false);
            chineseEF.SetActive(true);
        }

        public void BamBooFlyRotate()
        {
            // Earlier rotation tweens are killed so repeated calls do not stack spins.
            _bambooFly.DOKill(false);
            // The first turn eases in over 0.36 seconds to spin up. After that, linear restarting
            // loops keep a steady 360 degrees every 0.36 seconds until killed.
            _bambooFly.DORotate(new Vector3(0, 360f, 0), 0.36f, RotateMode.FastBeyond360).SetEase(Ease.InQuad).OnComplete(() =>
            {
                _bambooFly.DORotate(new Vector3(0, 360f, 0), 0.36f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart).SetLink(_bambooFly.gameObject);
            }).SetLink(_bambooFly.gameObject);
        }

        protected BambooFlyAI_Widget(UnityEngine.Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
