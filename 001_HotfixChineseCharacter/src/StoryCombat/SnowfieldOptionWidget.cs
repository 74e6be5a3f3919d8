/*
 * This is the snowfield version of the option panel: it wires four option items, plays their
 * drop-in spawn animation, and drives an item's charge at a target. Init fills the option
 * transforms, their positions and their item widgets from the first four children of Xuan_xiang,
 * and routes each click to ClickOption. It also reads three alternate positions from ThreePoint's
 * children. The scene mediator calls SpawnOption and DoAttack. DoAttack stores its move tween and
 * sound so that PauseAttack can pause and resume them.
 */
using Babybus.Evo.Gestures;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.StoryCombat {
    public class SnowfieldOptionWidget : OptionWidget {
        Tween _attackTween;
        IAudioPlaybackInfo _attackAudioInfo;

        public override void Init(System.Action<OptionItemWidget> rightClick, System.Action<OptionItemWidget> errorClick, System.Action hitPlayer)
        {
            base.Init(rightClick, errorClick, hitPlayer);
            _optionTfs = new Transform[4];
            _fourOptionPoints = new Vector3[4];
            _optionItemWidgets = new OptionItemWidget[4];
            var tf = Xuan_xiang.transform;
            // Xuan_xiang needs at least four children; GetChild throws for a missing index.
            for (int i = 0; i < _optionTfs.Length; i++) {
                var optionTf = tf.GetChild(i);
                _optionTfs[i] = optionTf;
                _fourOptionPoints[i] = optionTf.position;
                var widget = AddWidget<SnowfieldOptionItemWidget>(optionTf);
                widget.Init(hitPlayer);
                _optionItemWidgets[i] = widget;
                // The lambda captures the loop-local widget, so each child reports its own item.
                optionTf.OnClick(() => {
                    ClickOption(widget);
                });
            }
            // The first option's scale and rotation are the reference for all items; SpawnOption
            // resets each item's rotation to _oriRot.
            _oriScale = _optionTfs[0].localScale.x;
            _oriRot = _optionTfs[0].localEulerAngles;
            _threeOptionPoints = new Vector3[3];
            var threePoint = ThreePoint.transform;
            for (int i = 0; i < _threeOptionPoints.Length; i++) {
                _threeOptionPoints[i] = threePoint.GetChild(i).position;
            }
        }

        /// <summary>
        /// 生成选项
        /// </summary>
        public void SpawnOption(SnowfieldOptionItemWidget widget, Vector3 spawnPos, Vector3 targetPos)
        {
            widget.Reset();
            // The item starts half a unit below the spawn point and then takes the target's x, so
            // the animation only changes its y, z and scale.
            widget.transform.position = spawnPos - new Vector3(0, 0.5f, 0);
            widget.transform.position = new Vector3(targetPos.x, widget.transform.position.y, widget.transform.position.z);
            widget.transform.localScale = Vector3.one * 0.3f;
            widget.transform.localEulerAngles = _oriRot;
            widget.Ying_zi.transform.localScale = Vector3.zero;
            Audio.Sound.PlayAsync("storycombatsnowfield.seg/audio/sound/sfxcggg01076.ogg", Token);
            // Timeline: from 0 to 0.4 s the item grows from 0.3 to full size while falling to
            // world y -0.5. From 0.35 to 0.5 s it moves to the target z, then the fall-ground
            // effect plays and Ying_zi grows to 2.5. From 0.4 to 0.55 s it squashes to (1.25, 0.9,
            // 1), and from 0.55 to 0.75 s it springs back. SetLink ties each tween to this panel's
            // GameObject.
            DOTween.Sequence().SetLink(gameObject)
                .Append(widget.transform.DOScale(Vector3.one, 0.4f).SetEase(Ease.Linear).SetLink(gameObject))
                .Join(widget.transform.DOMoveY(-0.5f, 0.4f).SetEase(Ease.Linear).SetLink(gameObject))
                .Join(widget.transform.DOMoveZ(targetPos.z, 0.15f).SetDelay(0.35f).SetEase(Ease.Linear).SetLink(gameObject).OnComplete(() => {
                    widget.ShowFallGroundEffect();
                    widget.Ying_zi.transform.DOScale(2.5f, 0.25f);
                }))
                .Insert(0.4f, widget.transform.DOScale(new Vector3(1.25f, 0.9f, 1), 0.15f).SetLink(gameObject).SetEase(Ease.OutQuad))
                .Insert(0.55f, widget.transform.DOScale(Vector3.one, 0.2f).SetLink(gameObject).SetEase(Ease.OutBack));
            // The obstacle is switched on at once, not when the item lands.
            widget.NavMeshObstacleSwitch(true);
        }

        /// <summary>
        /// 攻击
        /// </summary>
        public void DoAttack(SnowfieldOptionItemWidget widget, float delay, Vector3 targetPos)
        {
            // The item's model turns toward the target over 0.2 s, then after `delay` the whole
            // item moves 10 units past the target along the model's facing, over 0.5 s.
            var tf = widget.Han_zi__xue_ren_NOani_0.transform;
            widget.SetCanTrigger(true);
            // The model's rotation is saved so that it can be put back when the charge ends.
            var oriRot = tf.localEulerAngles;
            // The obstacle is off during the charge and is switched back on in OnComplete.
            widget.NavMeshObstacleSwitch(false);
            // With the Y axis constrained the model turns only around Y and stays upright.
            tf.DOLookAt(targetPos, 0.2f, AxisConstraint.Y).SetEase(Ease.Linear).SetLink(gameObject).OnComplete(() => {
                widget.WarningEffect(true);
                // Only the latest attack tween is kept; a second DoAttack overwrites it, so
                // PauseAttack then reaches only the newer one.
                _attackTween = widget.transform.DOMove(targetPos + tf.forward * 10f, 0.5f).
                    SetDelay(delay).SetEase(Ease.Linear).SetLink(gameObject)
                    .OnStart(() => {
                        // The sound starts when the move starts, after the delay, and is stored so
                        // PauseAttack can control it.
                        _attackAudioInfo = Audio.Sound.Play("storycombatsnowfield.seg/audio/sound/sfxcggg01081.ogg");
                    })
                    .OnComplete(() => {
                        widget.WarningEffect(false);
                        tf.localEulerAngles = oriRot;
                        widget.SetCanTrigger(false);
                        widget.DoNormal();
                        widget.NavMeshObstacleSwitch(true);
                    }).SetLink(gameObject);
            });
        }

        /// <summary>
        /// 暂停攻击
        /// </summary>
        public void PauseAttack(bool isPause)
        {
            // The null-conditional calls make pausing and resuming do nothing before any attack
            // has run.
            if (isPause)
            {
                _attackAudioInfo?.Pause();
                _attackTween?.Pause();
            }
            else
            {
                _attackAudioInfo?.Play();
                _attackTween?.Play();
            }
        }

        protected SnowfieldOptionWidget(Transform transform) : base(transform) {
        }

        protected override void InitFinder() {
            base.InitFinder();
        }
    }
}
