/*
 * Plays character animation clips on three Animancer-driven models, loading each clip once and
 * caching it by animation type. Init adds Animancer components to the everyday and face models and
 * fetches the resource proxy. SetFightState adds one to the fight model and sends body playback
 * there instead. PlayAnima plays the cached clip on the face model and on the body model for the
 * current state, and returns the clip length.
 */
using System.Collections.Generic;
using Animancer;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    public class LeadingCharacterWidget: BaseWidget
    {
        private Dictionary<CharacterAnimationType, AnimationClip> _spriteAnimaDic;

        private ResourceUtilityProxy _resourceUtility;

        private AnimancerComponent _animancer;

        private AnimancerComponent _fightAnimancer;

        private AnimancerComponent _faceAnimancer;

        private bool _isFightState;

        public GameObject Character { get; private set; }

        public GameObject FightCharacter { get; private set; }

        public GameObject FaceCharacter { get; private set; }

        /// <summary>
        /// Must be called before PlayAnima, which uses _resourceUtility and _faceAnimancer without
        /// null checks.
        /// </summary>
        public void Init()
        {
            _animancer = Character.AddComponent<AnimancerComponent>();
            
            _faceAnimancer = FaceCharacter.AddComponent<AnimancerComponent>();

            _resourceUtility = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
        }

        /// <summary>
        /// One-way switch: nothing here clears _isFightState, so every later body clip goes to the
        /// fight model.
        /// </summary>
        public void SetFightState()
        {
            _isFightState = true;
            _fightAnimancer = FightCharacter.AddComponent<AnimancerComponent>();
        }

        /// <summary>
        /// Returns the played state's length in seconds. It returns 0 when the clip failed to load,
        /// the body animancer is missing or isPlay is false; with isPlay false the clip is still
        /// cached, so the call works as a preload.
        /// </summary>
        public float PlayAnima(CharacterAnimationType characterAnimationType, string assetUrl,
            bool isPlay = true, float dadeDuration = 0.25f, FadeMode mode = FadeMode.FromStart)
        {
            if (_spriteAnimaDic == null)
            {
                _spriteAnimaDic = new Dictionary<CharacterAnimationType, AnimationClip>();
            }
            
            // The cache is keyed by type only, so a later call with the same type but another
            // assetUrl reuses the first clip.
            if (!_spriteAnimaDic.ContainsKey(characterAnimationType))
            {
                var animationClip = _resourceUtility.LoadCharacterAnimationClip(assetUrl);

                if (animationClip == null)
                {
                    // A failed load is not cached, so the next call for this type tries to load
                    // again.
                    return 0;
                }
                _spriteAnimaDic.Add(characterAnimationType, animationClip);
            }
            
            if (_animancer == null)
            {
                return 0;
            }

            if (isPlay)
            {
                // The face model plays the same clip in both states.
                _faceAnimancer.Play(_spriteAnimaDic[characterAnimationType], dadeDuration, mode);
                if (_isFightState)
                {
                    return _fightAnimancer.Play(_spriteAnimaDic[characterAnimationType], dadeDuration, mode).Length;
                }
                return _animancer.Play(_spriteAnimaDic[characterAnimationType], dadeDuration, mode).Length;
            }

            return 0;
        }

        protected LeadingCharacterWidget(Transform transform) : base(transform)
        { }

        protected override void InitFinder()
        {
            base.InitFinder();
            this.FaceCharacter = BaseView.FindObject("汉字@新多宝_NOani_0",transform);
            this.Character = BaseView.FindObject("汉字@新多宝_日常服_NOani_0",transform);
            this.FightCharacter = BaseView.FindObject("汉字@新多宝_战斗服_NOani_0",transform);
        }
    }
}
