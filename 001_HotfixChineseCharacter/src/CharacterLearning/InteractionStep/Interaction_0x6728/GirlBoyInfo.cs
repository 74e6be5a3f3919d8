/*
 * Wraps the instantiated boy model and exposes its animator, head and teeth renderers, and happy
 * effect for LittleBoyControl to use.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6728
{
    public class GirlBoyInfo : BaseWidgetWithSObject
    {
        public Animator anim;

        public SkinnedMeshRenderer HeadRenderer { get; set; }

        public GameObject HappyEffectObj { get; set; }
        public SkinnedMeshRenderer TeethRenderer { get; set; }

        #region UI生成

        protected GirlBoyInfo(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Each part is found by a fixed path under the model's root. A renamed child breaks the
        /// lookup that follows it.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            anim = BaseView.FindObject("汉字新字教学@新男孩2_蓝衣_NOani_0", transform).GetComponent<Animator>();
            HeadRenderer = BaseView.FindObject("汉字新字教学@新男孩2_蓝衣_NOani_0/头", transform)
                .GetComponent<SkinnedMeshRenderer>();
            HappyEffectObj = BaseView.FindObject("汉字新字教学@新男孩2_蓝衣_NOani_0/头/角色开心特效", transform);
            TeethRenderer = BaseView.FindObject("汉字新字教学@新男孩2_蓝衣_NOani_0/牙齿", transform).GetComponent<SkinnedMeshRenderer>();
        }

        public void FindOutside(Transform outParent)
        {
        }

        #endregion
    }
}
