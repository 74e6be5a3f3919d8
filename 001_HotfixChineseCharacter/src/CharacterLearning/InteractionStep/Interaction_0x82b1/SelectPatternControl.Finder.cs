/*
 * Looks up the vase and its pattern-change effect by path under this widget's transform, after the
 * base lookups run.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x82b1
{
    public partial class SelectPatternControl
    {

        protected SelectPatternControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            VaseTF = BaseView.FindObject("花瓶", this.transform).transform;
            ChangePatternEF = BaseView.FindObject("花瓶/花边完成反馈", this.transform);
        }
    }
}
