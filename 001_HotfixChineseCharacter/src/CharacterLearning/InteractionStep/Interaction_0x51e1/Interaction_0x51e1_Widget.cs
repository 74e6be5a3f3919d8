/*
 * Binds the 0x51e1 prefab. InitFinder looks up the character-effect root, Fan_interaction and
 * three children under it by path, all relative to this widget's transform. Initialize attaches a
 * CameraShadowWidget to one more child of Fan_interaction.
 */
using ILRuntime.Redstone;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x51e1
{
    public class Interaction_0x51e1_Widget : InteractionBaseWidget
    {
        public const string AB = null;
        
        protected override void Initialize()
        {
            base.Initialize();
            // The camera projection child is looked up directly here and not kept in a property,
            // so only the attached widget holds it.
            this.AddWidget<CameraShadowWidget>(BaseView.FindObject("Fan_interaction/[实时相机投影]",
                transform).transform);
        }

        public GameObject Zi_te_xiao { get; private set; }
        
        public GameObject Fan_interaction { get; private set; }
        
        public GameObject Dan_gong { get; private set; }
        
        public GameObject Ruan_tangs { get; private set; }
        
        public GameObject Mao_mao_chong { get; private set; }
        

        protected Interaction_0x51e1_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Zi_te_xiao = BaseView.FindObject("字特效", transform);
            Fan_interaction = BaseView.FindObject("Fan_interaction", transform);
            Dan_gong = BaseView.FindObject("Fan_interaction/弹弓", transform);
            Ruan_tangs = BaseView.FindObject("Fan_interaction/软糖s", transform);
            Mao_mao_chong = BaseView.FindObject("Fan_interaction/毛毛虫", transform);
        }
    }
}
