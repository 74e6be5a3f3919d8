/*
 * Makes a draggable option item that stands for one ToothItem. Pressing it makes the tooth shine
 * and pushes the item forward in depth. Releasing it shows the tooth, plays its put animation and
 * sends a notification that a tooth was placed. InitTooth must be called before the first press.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7259
{
    /// <summary>
    /// OptionItem_Tooth7259
    /// </summary>
    public class OptionItem_Tooth7259Widget : OptionItemObjBaseWidget
    {
        // 绑定脚本的预设AB名
        public new const string AB = null;


        private ToothItem _tooth;
        /// <summary>
        /// The offset added to the local z on press; with z at 0 the item moves to -100.
        /// </summary>
        private float _dragPosZ = -100f;

        protected OptionItem_Tooth7259Widget(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
        }


        public void InitTooth(ToothItem tooth)
        {
            _tooth = tooth;
        }

        public override void DownMethod()
        {
            base.DownMethod();
            _tooth.ShineTooth();
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z + _dragPosZ);
            // Tells the shared option hint to stop once the child starts dragging.
            AppCore.Facade.SendNotification("interactionstepcmds_stop_hint_common_option");
        }

        public override void UpMethod()
        {
            base.UpMethod();
            _tooth.StopShineTooth();
            _tooth.ShowRenderer();
            _tooth.PlayPutTooth();
            // The step listens for this notification to react to the placed tooth.
            AppCore.Facade.SendNotification("interaction_0x7259cmds_put_on_tooth");
        }

    }
}
