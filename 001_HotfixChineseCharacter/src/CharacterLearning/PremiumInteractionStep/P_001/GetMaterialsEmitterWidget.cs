/*
 * Wraps a launcher object under the widget's transform: InitFinder looks up the launcher, its
 * Animator and its ShootPos child, and PlayAnim replays the launch clip, so InitFinder must have
 * run first.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_001
{
    public class GetMaterialsEmitterWidget : BaseWidget
    {
        public void PlayAnim()
        {
            // Layer 0 and normalized time 0 restart the clip from its first frame, even if it is
            // already playing.
            this.Emitter_Animator.Play("发射器_抢材料互动_发射", 0, 0);
        }

        public GameObject Emitter { get; private set; }

        public Animator Emitter_Animator { get; private set; }

        public GameObject ShootPos { get; private set; }

        protected GetMaterialsEmitterWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            this.Emitter = BaseView.FindObject("汉字@发射器_抢材料互动_NOani_0", this.transform);
            this.Emitter_Animator = this.Emitter.GetComponent<Animator>();
            this.ShootPos = BaseView.FindObject("汉字@发射器_抢材料互动_NOani_0/ShootPos", this.transform);
        }
    }
}
