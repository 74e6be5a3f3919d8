/*
 * Widget for the 0x4e03 step that, after the base lookups, finds the child named "[拼七巧板]" and
 * exposes it as Pin_qi_qiao_ban for the block to attach its controller to.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e03
{
	public class Interaction_0x4e03_Widget : InteractionBaseWidget
    {
        public new const string AB = null;

        public GameObject Pin_qi_qiao_ban { get; private set; }

        protected Interaction_0x4e03_Widget(Transform transform) : base(transform) { }
        protected override void InitFinder()
        {
		    base.InitFinder();
            Pin_qi_qiao_ban	 	= BaseView.FindObject("[拼七巧板]", transform);
        }

    }
}
