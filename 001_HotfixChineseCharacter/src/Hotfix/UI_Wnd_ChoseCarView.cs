/*
 * Locates the car-choice window's scroll view and its content. Options are parented under the
 * content, whose height the mediator sets, and the ScrollRect receives drag events forwarded from
 * the options.
 */
namespace Hotfix.VehicleWorld
{
    public class UI_Wnd_ChoseCarView : WindowView
    {
        public const string AB = "vehicleworld/prefab/ui_wnd_chosecar.prefab";
        public UnityEngine.Transform optionParent;
        public UnityEngine.RectTransform content;
        public UnityEngine.UI.ScrollRect scrollRect;

        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_ChoseCarMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator); 
        }
        
        protected override void InitFinder()
        {
            content = FindObject("ScrollView/Viewport/Content", transform).GetComponent<UnityEngine.RectTransform>();
            // Option instances are created directly under Content.
            optionParent = content.transform;
            scrollRect =  FindObject("ScrollView", transform).GetComponent<UnityEngine.UI.ScrollRect>();
        }
    }
}
