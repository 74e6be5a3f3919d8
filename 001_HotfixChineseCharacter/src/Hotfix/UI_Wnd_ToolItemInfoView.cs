/*
 * Window view for the tool-item info panel that looks up no children and only creates and binds
 * UI_Wnd_ToolItemInfoMediator, which holds all of the panel's behaviour.
 */
namespace Hotfix.VehicleWorld
{
    public class UI_Wnd_ToolItemInfoView : WindowView
    {
        public const string AB = "vehicleworld/prefab/diyworkshop/ui/ui_wnd_tooliteminfo.prefab";
        #region 自动生成
        


        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_ToolItemInfoMediator(this);
            this.InitViewMediator(mediator);
        }

        protected override void InitFinder() {
        }
        #endregion
    }
}
