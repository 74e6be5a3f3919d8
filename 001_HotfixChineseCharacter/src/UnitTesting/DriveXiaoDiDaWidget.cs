/*
 * Drives an animated prefab. PlayHappy plays a sound effect and cross-fades the first
 * NamedAnimancerComponent found in its children to its clip at index 1, and PlayIdle cross-fades
 * that same component to index 3. SetPause freezes or resumes the current state of every
 * AnimancerComponent below it.
 */
using Animancer;
using Babybus.Evo.ScriptEngine;
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class DriveXiaoDiDaWidget : BaseWidget
    {
        public const string AB = "unittestingdriving.seg/prefab/drivexiaodida.prefab";

        public void PlayHappy()
        {
            Audio.Sound.Play("unittestingdriving.seg/audio/sound/sfxcgcs146.ogg");
            // 获取 NamedAnimancerComponent 组件
            NamedAnimancerComponent anim = gameObject.GetComponentInChildren<NamedAnimancerComponent>();
            // The Animations list must hold at least two entries here, and at least four for
            // PlayIdle, or indexing throws; 0.25 is the fade duration in seconds.
            anim.Play(anim.Animations[1], 0.25f);
        }

        public void PlayIdle()
        {
            NamedAnimancerComponent anim = gameObject.GetComponentInChildren<NamedAnimancerComponent>();
            anim.Play(anim.Animations[3], 0.25f);
        }

        public void SetPause(bool isPause)
        {
            // Only components on active objects are found, because inactive children are skipped
            // by default.
            foreach (var item in gameObject.GetComponentsInChildren<AnimancerComponent>())
            {
                if (item.States != null && item.States.Current != null)
                {
                    // Resuming forces a speed of 1, which overwrites any other speed that was set
                    // before; states started later are not affected by the pause.
                    item.States.Current.Speed = isPause ? 0 : 1;
                }
            }
        }

        public DriveXiaoDiDaWidget(Transform transform) : base(transform) { }
        protected DriveXiaoDiDaWidget(Transform transform, object parent) : base(transform, parent) { }
        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
