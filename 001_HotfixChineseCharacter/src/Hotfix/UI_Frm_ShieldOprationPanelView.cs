/*
 * Links the shield operation panel to its mediator and finds its _Bg child, which the Bg property
 * exposes once the lookup runs.
 */
namespace Hotfix.VehicleWorld
{
    public class UI_Frm_ShieldOprationPanelView : WindowView
    {
        public const string AB = "vehicleworld/prefab/ui_frm_shieldoprationpanel.prefab";
        
        public UnityEngine.GameObject Bg { get; private set; }
        protected override void InitMediator()
        {
            var mediator = new UI_Frm_ShieldOprationPanelMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator); 
        }
        
        protected override void InitFinder()
        {
            // Bg stays null until this lookup runs.
            Bg = FindObject("_Bg", transform);
        }
    }
}
