/*
 * Handles the grass-cluster shelter. Load maps children 0 to 3 to the tips, hiding, run-away and
 * OverShowTf points and reads the length of the click clip. A tap plays that clip through
 * PlayShelterAnimation, and DoChildAction sends a hiding child off with no extra callback.
 */
using System;
using static Hotfix.AppCore;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4eba
{
    public class GrassclusterShelterCtrl : ShelterCtrl
    {
        public Animator _animator;
        private float _clickAnimationTime;

        protected GrassclusterShelterCtrl(Transform trans) : base(trans)
        {
        }

        protected override void Load()
        {
            ShelterType = ShelterType.草丛;
            _animator = gameObject.GetComponent<Animator>();
            TipsPoint = transform.GetChild(0);
            HidingPoint = transform.GetChild(1);
            RunAwayPoint = transform.GetChild(2);
            OverShowTf = transform.GetChild(3);
            // Read once so PlayShelterAnimation knows how long to wait before switching the
            // animator off.
            _clickAnimationTime = ChineseCharacterUtility.GetAnimatorLength(_animator, "草丛点击特效");
        }

        public override void DoChildAction()
        {
            CurrentKakurenboChild.DoCatchAction(() => { ActionOver(); }, null, RunAwayPoint.position, true, 1.1f);
        }

        public override void PlayShelterAnimation(Action callback)
        {
            Audio.Sound.PlayAsync("z_0x4eba.seg/audio/sound/sfxcgxzren00105.ogg", Token, false);
            _removeCanHideShelter?.Invoke(this);
            _animator.enabled = true;
            _animator.Play("草丛点击特效");
            DOTween.Sequence().AppendInterval(_clickAnimationTime).AppendCallback(() =>
            {
                // The animator stays off between taps, and the next call enables it again before
                // playing the clip.
                _animator.enabled = false;
                callback?.Invoke();
            }).SetLink(gameObject);
        }
    }
}
