/*
 * Defines the river-crossing frame view, bundled at AB, which builds and registers its mediator
 * after the base mediator setup.
 */
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class UI_Frm_RiverCrossingView : UI_Frm_SpriteTrainBaseView
    {
        public const string AB = "spritetrainrivercrossing.seg/prefab/ui_frm_rivercrossing.prefab";

        protected override void InitMediator()
        {
            // Runs the base setup before registering this frame's own mediator.
            base.InitMediator();
            var instance = new UI_Frm_RiverCrossingMediator(this);
            PureMVCUtil.InitViewMediator(this, instance);
        }
    }
}
