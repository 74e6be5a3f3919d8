/*
 * Root widget of the interaction prefab. InitFinder finds three children by name, and the block
 * uses them: Moon hosts MoonControl, ChangeMoon hosts the change controller, and ChangeThings is
 * passed to that controller's Init.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6708
{
    public class Interaction_0x6708_Widget : InteractionBaseWidget
    {
        public const string AB =
            null;

        public GameObject Moon { get; private set; }
        public GameObject ChangeMoon { get; private set; }
        public GameObject ChangeThings { get; private set; }

        protected Interaction_0x6708_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Moon = BaseView.FindObject("月亮", transform);
            ChangeMoon = BaseView.FindObject("[月亮变身]", transform);
            ChangeThings = BaseView.FindObject("变身道具", transform);
        }
    }
}
