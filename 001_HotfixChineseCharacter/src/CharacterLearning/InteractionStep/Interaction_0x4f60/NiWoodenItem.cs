/*
 * Controls one numbered wooden stake. Its arrow and think-box visuals change only through
 * AppCore.Facade notifications that carry index, so SetIndex must run before any of those calls.
 * Initialize hides the arrow and turns off EatCollider, which InitFinder must already have found.
 * Once an elf lands here it stores itself in niElfItem and uses EatCollider as its eating trigger.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4f60 {
    public class NiWoodenItem : BaseWidgetWithSObject {

        public NiYouElfItem niElfItem;
        public int index;
        public NiWoodenItem SetIndex(int index) {
            this.index = index;
            return this;
        }
        protected override void Initialize() {
            base.Initialize();
            // isShow defaults to false, so this call hides the arrow for this stake's index.
            IsShowArrowImage();
            EatCollider.enabled = false;
        }
        public Collider EatCollider { get; private set; }
        protected NiWoodenItem(Transform transform) : base(transform) {
        }

        protected override void InitFinder() {
            base.InitFinder();
            EatCollider = BaseView.FindObject("EatCollider", transform).GetComponent<Collider>();
        }

        public void InitThinkBox() {
            AppCore.Facade.SendNotification("z_0x4f60cmds_init_think_box", index);
        }

        public void ShowThinkBox() {
            AppCore.Facade.SendNotification("z_0x4f60cmds_show_think_box", index);
        }
        public void HideThinkBox() {
            AppCore.Facade.SendNotification("z_0x4f60cmds_hide_think_box", index);
        }
        public void ShowThinkContext(NiFruitType type) {
            AppCore.Facade.SendNotification("z_0x4f60cmds_show_think_context", index, type);
        }


        public void IsShowArrowImage(bool isShow = false) {
            AppCore.Facade.SendNotification("z_0x4f60cmds_is_show_arrow_image", index, isShow);
        }





    }
}
