/*
 * Drives the egg's cracking look. Initialize caches the renderer's first material and freezes the
 * animator on the first frame of its crack clip. BeginBreak unfreezes it and tweens the material's
 * _Transition to 1 over 1.3 s, and PlayBreakFinish triggers the break, restarts the shard effect
 * and hides the egg after 0.5 s. SetEggMatFloat and SetBeginState return the egg to its start for
 * reuse.
 */
using App.Main;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7ad9
{
    /// <summary>
    /// 鸵鸟蛋_站_裂开0
    /// </summary>
    public class OstrichEggController_030 : BaseWidgetWithSObject
    {
        public EffectHolder               EggBreakEffect { get; private set; }
        public SkinnedMeshRenderer        Skr            { get; private set; }
        public Animator                   Anim           { get; private set; }
        private Material                  _mat;
        
        protected override void Initialize()
        {
            base.Initialize();
            // Renderer.materials yields instanced materials, so tweening _mat changes only this
            // egg.
            _mat = Skr.materials[0];
            SetBeginState();
        }
        
        public void SetBeginState()
        {
            Anim.Play("鸵鸟蛋_站_裂开1" , 0, 0f);
            // Speed 0 holds the first frame until BeginBreak sets it back to 1.
            Anim.speed = 0;
        }

        public void PlayBreakFinish()
        {
            Anim.SetTrigger("Breaked");
            EggBreakEffect.Hide();
            // Hiding before showing restarts the effect if it is still visible from the previous
            // egg.
            EggBreakEffect.Show();
            ChineseCharacterUtility.Invoke(RefSObject,0.5f, () =>
            {
                gameObject.SetActive(false);
            });
        }

        public void BeginBreak()
        {
            Anim.speed = 1;
            _mat.DOFloat(1, "_Transition", 1.3f).SetEase(Ease.Linear).SetLink(gameObject);
        }

        public void SetEggMatFloat()
        {
            // A zero-length tween snaps _Transition back to 0 for the next egg.
            _mat.DOFloat(0, "_Transition", 0f).SetEase(Ease.Linear).SetLink(gameObject);
        }
        protected OstrichEggController_030(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            Skr = BaseView.FindObject("汉字新字教学@鸵鸟蛋_站_NOani_0/鸵鸟蛋", transform).GetComponent<SkinnedMeshRenderer>();
            Anim = BaseView.FindObject("汉字新字教学@鸵鸟蛋_站_NOani_0", transform).GetComponent<Animator>();
        }

        public void FindOutside(Transform outParent)
        {
            EggBreakEffect = BaseView.FindObject("蛋碎裂", outParent).GetComponent<EffectHolder>();
        }
    }
}
