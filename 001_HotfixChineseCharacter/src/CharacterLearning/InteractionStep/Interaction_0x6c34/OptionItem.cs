/*
 * Selectable pipe option carrying an id, pipe type and direction. When pressed, it runs the base
 * press handling and then posts the z_0x6c34cmds_down_option notification with itself as the body.
 * Decoration is simply its own transform.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6c34
{
    public class OptionItem : OptionItemObjBaseWidget
    {
        public int id;
        public PipeType type;
        public int dir;
        public Transform Decoration { get; private set; }

        protected OptionItem(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Decoration = transform;
        }

        public override void DownMethod()
        {
            base.DownMethod();
            AppCore.Facade.SendNotification("z_0x6c34cmds_down_option", this);
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
