/*
 * Animates the turtle pulling the rope for PullOutBikeControl_Widget. PlayPull fires a numbered
 * pull trigger, shows the sweat holders and starts a looping sound. PlayPullUpBack fires Up and
 * stops that loop, then either plays a spring-back sound or, at level 3, runs PullOut, which plays
 * the pull-out talk and invokes the callback stored by SetPullOutCallback. The Animator and the
 * pelvis point are looked up in InitFinder.
 */
using System;
using UnityEngine;
using Hotfix.ChineseCharacter;
using DG.Tweening;
using Object = UnityEngine.Object;
using Cinemachine;
using TMPro;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x9f9f
{
    public class TurtleControl_Widget : BaseWidget
    {
        /// <summary>
        /// This class never changes this flag; the controller sets it to allow a pull and clears it
        /// when a pull starts.
        /// </summary>
        public bool isReadyToPull = false;
        private Action _pullOutCallback;

        private float[] _pullDurations = { 1.6f, 2.4f, 6.4f };

        public Animator Anim { get; private set; }
        public Transform TurtlePoint { get; private set; }

        protected TurtleControl_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Anim = BaseView.FindObject("龟车绳子_NOani_0", transform).GetComponent<Animator>();
            TurtlePoint = BaseView.FindObject("龟车绳子_NOani_0/pelvis", transform).transform;
        }

        public void FindOutside(Transform outParent)
        {
           
        }

        public void SetPullOutCallback(Action pullOutCallback)
        {
            _pullOutCallback = pullOutCallback;
        }

        /// <summary>
        /// Scales to zero over 0.3 seconds without deactivating the object.
        /// </summary>
        public void Hide()
        {
            transform.DOScale(0, 0.3f).SetEase(Ease.Linear).SetLink(gameObject);
        }

        public void PlayIdle()
        {
            Anim.SetTrigger("Idle");
        }

        public void PlayTalk()
        {
            Anim.SetTrigger("Talk");
        }

        public void PlayPull(int type)
        {
            App.Main.EffectManager.ShowHolders("乌龟冒汗", gameObject);
            // The trigger name is built from type, so type 2 fires "Pull2".
            Anim.SetTrigger("Pull" + type);



            // All three cases pick the same key; any other type keeps the key from the previous
            // pull.
            switch (type)
            {
                case 1:
                    _loopSoundKey = "z_0x9f9f.seg/audio/sound/sfxcgxzgui02701.ogg";
                    break;
                case 2:
                    _loopSoundKey = "z_0x9f9f.seg/audio/sound/sfxcgxzgui02701.ogg";
                    break;
                case 3:
                    _loopSoundKey = "z_0x9f9f.seg/audio/sound/sfxcgxzgui02701.ogg";
                    break;
            }

            // Played as a loop; the key is kept so PlayPullUpBack can stop this same loop.
            Audio.Sound.Play(_loopSoundKey, true);
            _isAnimTriggerUp = false;

        }

        private bool _isUpBackPlay;
        private Action _upBackCallback;
        private bool _isAnimTriggerUp;
        private string _loopSoundKey;

        public void PlayPullUpBack(int type)
        {
            App.Main.EffectManager.HideHolders("乌龟冒汗", gameObject);
            _isUpBackPlay = false;
       
            if (null != Anim)
            {
                Anim.SetTrigger("Up");
            }
            // The null-conditional call skips Stop when GetInfo returns nothing for the key.
            Audio.Sound.GetInfo(_loopSoundKey)?.Stop(false,true);
            


            switch (type)
            {
                case 1:
                    Audio.Sound.Play("z_0x9f9f.seg/audio/sound/sfxcgxzgui02704.ogg");
                    break;
                case 2:
                    Audio.Sound.Play("z_0x9f9f.seg/audio/sound/sfxcgxzgui02704.ogg");
                    break;
                // Level 3 plays no spring-back sound. PullOut runs the pull-out callback
                // synchronously, so the controller's OnPullOutBike finishes inside this call.
                case 3:
                    PullOut();
                    break;
            }
        }

        public void PlayPullOutIdle()
        {
            Anim.SetTrigger("PullOutIdle");
        }

        private void PlayPullOutTalk()
        {
            Anim.SetTrigger("PullOutTalk");
        }

       

        private void PullOut()
        {
            PlayPullOutTalk();
            Audio.Sound.Play("z_0x9f9f.seg/audio/sound/sfxcgxzgui02705.ogg");
            if (_pullOutCallback != null)
            {
                _pullOutCallback.Invoke();
            }
        }
    }
}
