/*
 * Window view for the eraser prefab at AB. InitFinder finds the smoke quad, the result-check
 * object and the smoke camera by child path, and InitMediator creates and registers the mediator
 * that uses them.
 */
using UnityEngine;
using Babybus.Evo.Caching;

namespace Hotfix.ChineseCharacter.OpenGift
{
    public class UI_Wnd_SCEraserView : WindowView
    {
        public const string AB = "opengiftsplicecard.seg/prefab/ui_wnd_sceraser.prefab";
		#region 组件
	    
	    public GameObject SmokePanel { get; private set; }

	    public GameObject ResultCam { get; private set; }

	    public Camera SmokeCam { get; private set; }
	    #endregion
	    
	    protected override void InitMediator()
		{
            UI_Wnd_SCEraserMediator _sCEraserMediator = new UI_Wnd_SCEraserMediator(this);
            PureMVCUtil.InitViewMediator(this, _sCEraserMediator);
		}

		protected override void InitFinder()
		{
            SmokePanel = BaseView.FindObject("Quad", transform);
			ResultCam = BaseView.FindObject("结果检查", transform);
			// GetComponent is chained directly, so a missing child path throws here.
			SmokeCam = BaseView.FindObject("CameraQuad/擦除/Camera 烟雾", transform).GetComponent<Camera>();
        }
    }
}
