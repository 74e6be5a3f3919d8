/*
 * Drives one plant's appearance and its reaction to taps. Init caches the Animator and
 * AnimancerComponent on the first child, along with the mode, the delay and the feedback callback.
 * PlantOut then either just scales the plant up or enables its animation; in the animated case,
 * after the delay, it marks the plant out and makes it tappable. A tap plays the Feedback trigger,
 * a sound and the callback. Once isFinish is set, both click registration and taps do nothing.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e8c
{
    using System;
    using Animancer;
    using App.Main;
    using Babybus.Evo.Gestures;
    using DG.Tweening;
    using UnityEngine;
    
    public class PlantController_008 : BaseWidgetWithSObject
    {
        public bool isShowingFeedback;
        public bool isFinish;
        private GameObject _effect;
        public Animator anim;
        private AnimancerComponent _animancer;
        private bool _isOnlyScale;
        private float _waitOut;
        public bool isOut;
        private Transform _thisTrans;
        private Collider _coll;

        private Action _playFeedback;
        
        protected PlantController_008(Transform trans) : base(trans)
        {
        }

        /// <summary>
        /// Must run before PlantOut, which uses _thisTrans, anim and _waitOut.
        /// </summary>
        public void Init(bool isOnlyScale, float waitOutTime, Action playFeedback)
        {
            _thisTrans = transform;
            anim = transform.GetChild(0).GetComponent<Animator>();
            _animancer = transform.GetChild(0).GetComponent<AnimancerComponent>();
            _isOnlyScale = isOnlyScale;
            _waitOut = waitOutTime;
            _playFeedback = playFeedback;
        }

        public void PlantOut()
        {
            if (_isOnlyScale)
            {
                // In scale-only mode the plant grows to 1 over 0.5 s with an overshoot and sets
                // isOut on completion, and no click handler is added. SetLink ties the tween to
                // gameObject so DOTween kills it if the object is destroyed.
                _thisTrans.DOScale(1f, 0.5f)
                    .SetEase(Ease.OutBack)
                    .OnComplete(() =>
                    {
                        if(null != gameObject)
                        {
                            isOut = true;
                        }   
                    })
                    .SetLink(gameObject);

            }
            else
            {
                anim.enabled = true;
                _thisTrans.localScale = Vector3.one;
                // With a delay of zero or less, this path never sets isOut and never registers
                // taps.
                if (_waitOut > 0)
                {
                    ChineseCharacterUtility.Invoke(RefSObject, () =>
                    {
                        isOut = true;
                        InitFeedback();
                    }, _waitOut);
                }

                if (null != _effect)
                {
                    _effect.SetActive(true);
                }
                
                // The sound plays one second after the animation starts, whatever the delay.
                ChineseCharacterUtility.Invoke(RefSObject, () =>
                {
                    Audio.Sound.Play("z_0x4e8c.seg/audio/sound/sfxcgxzer00513.ogg");
                }, 1);
            }
        }

        private void InitFeedback()
        {
            if (isFinish)
            {
                return;
            }
            gameObject.OnClick(PlayFeedback);
            _coll = gameObject.GetComponent<Collider>();
        }

        private void PlayFeedback()
        {
            if (isFinish)
            {
                return;
            }
            // Taps are ignored while a feedback is showing. The flag and the collider are restored
            // together 2.85 s later.
            if (!isShowingFeedback)
            {
                isShowingFeedback = true;
                _coll.enabled = false;
                anim.SetTrigger("Feedback");
                ChineseCharacterUtility.Invoke(RefSObject, () =>
                {
                    isShowingFeedback = false;
                    _coll.enabled = true;
                }, 2.85f);
                Audio.Sound.Play("z_0x4e8c.seg/audio/sound/sfxcgxzer00518.ogg");
                _playFeedback.Invoke();
            }
        }
    }
}
