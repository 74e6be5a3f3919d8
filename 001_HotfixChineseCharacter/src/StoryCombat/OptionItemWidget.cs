/*
 * Controls a single answer option in the story combat. Init stores a callback, and
 * OnTriggerEnterEvent invokes it when a collider whose name contains "Player" enters while
 * triggering is enabled. DoAttackBoss flies the option at a target while spinning it and hiding
 * its text, and AttackBossEnd stops those tweens and hides the option. TrailEffectSwitch,
 * ShowHitEffect, GetAttackPoint and ShakeOption are virtual hooks for subclasses.
 */
using System;
using DG.Tweening;
using UnityEngine;
using TMPro;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.StoryCombat
{
    public class OptionItemWidget: BaseWidget
    {
        public TextMeshPro Tmp { get; private set; }

        /// <summary>
        /// Allows at most one hit on the player: SetCanTrigger(true) arms it, and the first hit
        /// clears it.
        /// </summary>
        bool _isCanTrigger;
        protected Action _hitPlayer;

        public GameObject Text__TMP { get; private set; }

        public Vector3 OriSpawnPos { get; set; }

        /// <summary>
        /// Holds the most recent attack sound; each PlayAttackSound replaces it, so the pause
        /// switch only affects the latest one.
        /// </summary>
        IAudioPlaybackInfo _attackAudioInfo;

        protected OptionItemWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Text__TMP = BaseView.FindObject("Text (TMP)", transform);
        }

        protected override void Initialize()
        {
            base.Initialize();
            Tmp = Text__TMP.GetComponent<TextMeshPro>();
        }
        
        public virtual void Init(Action hitPlayer)
        {
            _hitPlayer = hitPlayer;
        }

        protected void PlayAttackSound()
        {
            _attackAudioInfo = Audio.Sound.Play("storycombatbase.seg/audio/sound/sfxcggg01071.ogg");
        }

        public void AttactSoundPauseSwitch(bool isPause)
        {
            // Nothing happens until an attack sound has been played at least once.
            if (_attackAudioInfo != null)
            {
                if (isPause)
                {
                    _attackAudioInfo.Pause();
                }
                else
                {
                    _attackAudioInfo.Play();
                }
            }
        }
        
        public void DoAttackBoss(Vector3 targetPos)
        {
            PlayAttackSound();
            Tmp.enabled = false;
            transform.DOMove(targetPos, 0.4f).SetLink(gameObject);
            TrailEffectSwitch(true);
            transform.DOScale(Vector3.one * 0.7f, 0.3f).SetLink(gameObject);
            // Each loop adds 720° over 0.1 s and runs three times, 2160° in 0.3 s, while the 0.4 s
            // move and the 0.3 s scale run alongside.
            transform.DOLocalRotate(transform.localEulerAngles + Vector3.up * 720, 0.1f, RotateMode.WorldAxisAdd).SetLoops(3).SetLink(gameObject);
        }

        public void AttackBossEnd()
        {
            TrailEffectSwitch(false);
            Tmp.enabled = true;
            // Kills the move, scale and spin tweens without completing them, then hides the option
            // by setting its scale to zero.
            transform.DOKill();
            transform.localScale = Vector3.zero;
        }
        
        /// <summary>
        /// The base implementation does nothing; subclasses with a trail supply it.
        /// </summary>
        protected virtual void TrailEffectSwitch(bool active)
        {
            
        }

        public virtual Vector3 GetAttackPoint()
        {
            return transform.position;
        }

        public virtual void SetCanTrigger(bool enable)
        {
            _isCanTrigger = enable;
        }

        protected void OnTriggerEnterEvent(object obj)
        {
            if (!_isCanTrigger) return;
            // The argument is cast to Collider, so any other type throws. The name test is a
            // case-sensitive substring match.
            if (((Collider) obj).gameObject.name.Contains("Player"))
            {
                // The flag is cleared before the callback, so repeated trigger events cannot
                // report a second hit.
                _isCanTrigger = false;
                ShowHitEffect();
                _hitPlayer?.Invoke();
            }
        }

        protected virtual void ShowHitEffect()
        {
            transform.localScale = Vector3.zero;
        }

        public virtual void ShakeOption()
        {
            Audio.Sound.PlayAsync("_com/audio/sound/sfxcgty01010.ogg", Token);
        }
    }
}
