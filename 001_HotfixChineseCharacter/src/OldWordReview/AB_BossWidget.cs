/*
 * Drives the boss and its cloud as a pair: DoFlyIn, DoFlyOut and DoTalk each fire the same trigger
 * on both animators, and DoFlyOut and DoTalk also play sounds. Initialize must run first, because
 * it finds the two animators and the shadow by name.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.OldWordReview
{
    /// <summary>
    /// 陪跑小游戏 小怪兽物体
    /// </summary>
    public class AB_BossWidget : BaseWidget
    {
        private Animator _animator;
        private Animator _cloudAnimator;
        private GameObject _shadow;

        protected AB_BossWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            _animator = FindObject("汉字@新笨笨大魔王_NOani_0", transform).GetComponent<Animator>();
            _cloudAnimator = FindObject("汉字@筋斗云_躲避小熊_NOani_0", transform).GetComponent<Animator>();
            _shadow = FindObject("影子", transform);
        }

        public void DoFlyIn()
        {
            gameObject.SetActive(true);
            _animator.SetTrigger("FlyIn");
            _cloudAnimator.SetTrigger("FlyIn");
        }

        /// <summary>
        /// The shadow is only ever switched on here; no method in this class hides it again.
        /// </summary>
        public void ShowShadow()
        {
            _shadow.SetActive(true);
        }

        public void DoFlyOut()
        {
            Audio.Sound.Play("oldwordreviewavoidbears.seg/audio/sound/sfxcgfx01074.ogg");
            _animator.SetTrigger("FlyOut");
            _cloudAnimator.SetTrigger("FlyOut");
        }
        
        /// <summary>
        /// Returns the length reported by the voice clip started here.
        /// </summary>
        public float DoTalk()
        {
            _animator.SetTrigger("Talk");
            _cloudAnimator.SetTrigger("Talk");
            Audio.Sound.Play("oldwordreviewavoidbears.seg/audio/sound/sfxcgfx01071.ogg");
            var audio = Audio.Voice.Play("oldwordreviewavoidbears.seg/audio/voice/vfx13001.ogg");
            return audio.Length;
        }
    }
}
