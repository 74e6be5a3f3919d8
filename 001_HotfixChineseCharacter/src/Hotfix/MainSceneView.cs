/*
 * View for the main scene. It finds the subpackage panel object under the UI root, then creates
 * MainSceneMediator and registers it through PureMVCUtil.
 */
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.VehicleWorld
{
    public class MainSceneView : SceneView
    {
        public const string AB = "main/main.unity";

        public GameObject UI_Wnd_SubpackagePanel { get; private set; }

        public MainSceneView(SScene scene)
        {
            // Runs before InitMediator so the panel object exists when the mediator binds it.
            InitFinder();

            InitMediator(scene);
        }

        protected override void InitMediator(SScene scene)
        {
            MainSceneMediator mediator = new MainSceneMediator(this, scene);
            PureMVCUtil.InitSceneMediator(this, mediator);
        }

        protected override void InitFinder()
        {

            UI_Wnd_SubpackagePanel = FindObject("UI_Root/Container/WindowLayer/UI_Wnd_SubpackagePanel");
        }
    }
}
