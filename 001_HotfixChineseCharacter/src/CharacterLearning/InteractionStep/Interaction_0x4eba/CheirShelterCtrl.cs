/*
 * Drives the chair shelter by mapping prefab children to the shelter points and animating the
 * chair back held in _lazybackTf. Taps reach it through the ShelterCtrl base, which calls
 * PlayShelterAnimation to drop and raise the back, and calls DoChildAction when a child is hiding,
 * where the back bounces up again.
 */
using System;
using static Hotfix.AppCore;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4eba
{
    public class CheirShelterCtrl : ShelterCtrl
    {
        private Transform _lazybackTf;

        protected CheirShelterCtrl(Transform trans) : base(trans)
        {
        }

        protected override void Load()
        {
            ShelterType = ShelterType.椅子;
            // Child order is fixed by the prefab: 0 is the back, then the tips, hiding and
            // run-away points, and 4 is OverShowTf.
            _lazybackTf = transform.GetChild(0);
            TipsPoint = transform.GetChild(1);
            HidingPoint = transform.GetChild(2);
            RunAwayPoint = transform.GetChild(3);
            OverShowTf = transform.GetChild(4);
        }


        public override void DoChildAction()
        {
            CurrentKakurenboChild.DoCatchAction(() => { ActionOver(); }, () =>
            {
                if (XPI.Sys.Perf.Overall != XPI.Sys.PerfLevel.Mediocre)
                {
                    Audio.Sound.PlayAsync("z_0x4eba.seg/audio/sound/sfxcgxzren00104.ogg", Token, false);
                }

                // Runs in the second callback given to DoCatchAction, after a sound that is
                // skipped on the Mediocre performance level.
                _lazybackTf.DOLocalMoveY(0.1f, 0.5f).SetEase(Ease.OutBounce).SetLink(gameObject);
            }, RunAwayPoint.position, true, 1.2f);
        }

        public override void
            PlayShelterAnimation(Action callback)
        {
            _removeCanHideShelter?.Invoke(this);
            // Kills leftover back tweens, such as an earlier bounce, so the new moves below do not
            // compete on the same axes.
            _lazybackTf.DOKill();
            Audio.Sound.Play("z_0x4eba.seg/audio/sound/sfxcgxzren00121.ogg");
            _lazybackTf.DOLocalMoveY(-1.1f, 0.5f).SetEase(Ease.InSine).SetLink(gameObject);
            _lazybackTf.DOLocalMoveZ(-0.43f, 0.5f).SetEase(Ease.Linear).SetLink(gameObject);
            // The delayed pair starts 1.5 s in, so the back stays low from 0.5 s to 1.5 s and is
            // back at y 0.1 about 2 s after the tap, when callback runs.
            _lazybackTf.DOLocalMoveZ(-0.215f, 0.5f).SetDelay(1.5f).SetEase(Ease.Linear).SetLink(gameObject);
            _lazybackTf.DOLocalMoveY(0.1f, 0.5f).SetDelay(1.5f).SetEase(Ease.OutBounce).OnStart(() =>
            {
                Audio.Sound.Play("z_0x4eba.seg/audio/sound/sfxcgxzren00122.ogg");
            }).OnComplete(() => { callback?.Invoke(); }).SetLink(gameObject);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Kills back tweens that are still running when the widget goes away.
            _lazybackTf.DOKill();
        }
    }
}
