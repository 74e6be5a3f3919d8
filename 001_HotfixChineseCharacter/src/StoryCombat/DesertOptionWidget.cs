/*
 * Desert option panel. Init builds four cactus option items from the children of Xuan_xiang,
 * records their world positions and the three positions under ThreePoint, and wires each item's
 * click to ClickOption. SpawnOption places the items in use and grows them in. DoAttack runs the
 * timed strike of one item toward a target. PauseAttack freezes or resumes the audio, animator and
 * tween of the latest DoAttack, using fields those two methods share.
 */
using System;
using Babybus.Evo.Gestures;
using DG.Tweening;
using UnityEngine;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.StoryCombat
{
    public class DesertOptionWidget : OptionWidget
    {
        public override void Init(Action<OptionItemWidget> rightClick, Action<OptionItemWidget> errorClick, Action hitPlayer)
        {
            base.Init(rightClick, errorClick, hitPlayer);

            // There are exactly four slots. Xuan_xiang needs at least four children and ThreePoint
            // at least three, or GetChild throws.
            _optionTfs = new Transform[4];
            _fourOptionPoints = new Vector3[4];
            _optionItemWidgets = new OptionItemWidget[4];
            var parentTf = Xuan_xiang.transform;
            for (int i = 0; i < _optionTfs.Length; i++)
            {
                var tf = parentTf.GetChild(i);
                _optionTfs[i] = tf;
                _fourOptionPoints[i] = tf.position;
                // Each item is created, given hitPlayer, stored and made clickable. itemWidget is
                // declared inside the loop, so each click closure captures its own item.
                var itemWidget = AddWidget<DesertOptionItemWidget>(tf);
                itemWidget.Init(hitPlayer);
                _optionItemWidgets[i] = itemWidget;
                tf.OnClick(() => ClickOption(itemWidget));
            }

            // 仙人球的初始缩放值
            _oriScale = _optionTfs[0].localScale.x;
            // The first option's rotation is the reset rotation that SpawnOption gives every item.
            _oriRot = _optionTfs[0].localEulerAngles;

            _threeOptionPoints = new Vector3[3];
            var threePointParent = ThreePoint.transform;
            for (int i = 0; i < _threeOptionPoints.Length; i++)
            {
                _threeOptionPoints[i] = threePointParent.GetChild(i).position;
            }
        }

        public void SpawnOption(int length, bool isRightSpawn)
        {
            Audio.Sound.PlayAsync("storycombatdesert.seg/audio/sound/sfxcggg01084.ogg", Token);
            // The number of points decides how many entries of _useOptionItemWidgetList are
            // placed, so that list must hold at least that many.
            var points = GetSpawnPoints(length);
            
            for (int i = 0; i < points.Length; i++)
            {
                var itemWidget = _useOptionItemWidgetList[i];
                var itemTf = itemWidget.transform;
                Vector3 pos;
                // A spawn after a right answer takes fresh points and stores them in OriSpawnPos.
                // Otherwise each item goes back to its stored position.
                if (isRightSpawn)
                {
                    pos = points[i];
                    itemWidget.OriSpawnPos = pos;
                }
                else
                {
                    pos = itemWidget.OriSpawnPos;
                }
                itemTf.position = pos;
                // Each item starts at zero scale with the reset rotation and grows to full size
                // over 0.5 s.
                itemTf.localScale = Vector3.zero;
                itemTf.localEulerAngles = _oriRot;
                itemTf.DOScale(Vector3.one, 0.5f).SetLink(gameObject);
            }

            BindTVButton();
        }

        /// <summary>
        /// These fields hold the state of the latest DoAttack for PauseAttack to read; each new
        /// attack overwrites them.
        /// </summary>
        private Tween _attackTween;
        private DesertOptionItemWidget _currentItemWidget;
        private IAudioPlaybackInfo _attackAudioInfo;
        
        /// <summary>
        /// 发动攻击
        /// </summary>
        /// <param name="widget"></param>
        /// <param name="delay"></param>
        /// <param name="targetPos"></param>
        public void DoAttack(DesertOptionItemWidget widget, float delay, Vector3 targetPos)
        {
            _currentItemWidget = widget;
            var optionTf = widget.transform;
            var cactusTf = widget.Han_zi__xian_ren_qiu_NOani_0.transform;
            var oriScale = cactusTf.localScale;
            widget.SetCanTrigger(true);
            
            // Vector3.Angle is unsigned (0 to 180), so dir.x picks the sign. For example, with
            // forward (0,0,1) and a target straight to the right, dir is (1,0,0), the angle is 90
            // and toRot.y = -90 - 90 = -180. A target straight to the left gives -90 + 90 = 0.
            var dir = targetPos - optionTf.position;
            Vector3 toRot = Vector3.zero;
            if (dir.x > 0)
            {
                toRot.y = -90 - Vector3.Angle(optionTf.forward, dir);
            }
            else
            {
                toRot.y = -90 + Vector3.Angle(optionTf.forward, dir);
            }
            
            // The cactus turns toward the target in 0.1 s, and then the warning strip is shown.
            cactusTf.DOLocalRotate(toRot, 0.1f).SetEase(Ease.Linear).SetLink(gameObject).OnComplete(() =>
            {
                widget.WarningEffect(true);
            });
            // After delay the cactus grows to 2 and falls. 0.26 s later the warning goes off, the
            // fall effect shows and the collider is disabled. 0.75 s after that the cactus is
            // reset and the option is hidden at scale zero. The total is delay + 1.01 s, which is
            // 2.21 s for the mediator's delay of 1.2.
            _attackTween = DOTween.Sequence()
                    .AppendInterval(delay).AppendCallback(() =>
                    {
                        cactusTf.DOScale(2, 0.1f).SetEase(Ease.Linear).SetLink(gameObject);
                        // Play is used here instead of PlayAsync so that the playback handle can
                        // be kept and paused.
                        _attackAudioInfo = Audio.Sound.Play("storycombatdesert.seg/audio/sound/sfxcggg01088.ogg", false);
                        widget.DoFall();
                    })
                    .AppendInterval(0.26f)
                    .AppendCallback(() =>
                    {
                        widget.WarningEffect(false);
                        widget.ShowFallOverEffect();
                        widget.SetCanTrigger(false);
                    })
                    .AppendInterval(0.75f)
                    .AppendCallback(() =>
                    {
                        cactusTf.localScale = oriScale;
                        cactusTf.localEulerAngles = Vector3.zero;
                        widget.DoNormal();
                        optionTf.localScale = Vector3.zero;
                    })
                    .SetLink(gameObject);
        }

        public void PauseAttack(bool isPause)
        {
            if (isPause)
            {
                _attackAudioInfo?.Pause();
                // Resuming sets the speed back to 1, not to any earlier value. Fields that are
                // still null before the first DoAttack are skipped.
                _currentItemWidget?.SetAnimatorSpeed(0);
                _attackTween?.Pause();
            }
            else
            {
                _attackAudioInfo?.Play();
                _currentItemWidget?.SetAnimatorSpeed(1);
                _attackTween?.Play();
            }
        }

        protected DesertOptionWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
