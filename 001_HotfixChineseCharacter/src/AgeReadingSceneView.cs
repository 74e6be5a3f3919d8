/*
 * Scene view for the age-reading scene. Its constructor first locates the screen-mask object, then
 * builds the mediator and registers its proxies, commands and the mediator itself.
 */
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    public class AgeReadingSceneView : SceneView
    {
        public const string AB = "agereading.seg/agereading.unity";

        public GameObject UI_Frm_ScreenMask { get; private set; }

        public AgeReadingSceneView(SScene scene)
        {
            // InitFinder must run first so UI_Frm_ScreenMask is set before the mediator later
            // binds UI to it.
            InitFinder();
            InitMediator(scene);
        }

        protected override void InitMediator(SScene scene)
        {
            var mediator = new AgeReadingSceneMediator(this, scene);
            // Proxies and commands are registered before the mediator.
            PureMVCUtil.RegisterSceneProxy(this, mediator);
            PureMVCUtil.RegisterSceneCommand(this, mediator);
            PureMVCUtil.RegisterSceneMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            UI_Frm_ScreenMask = FindObject("UI_Root/Container/SystemLayer/UI_Frm_ScreenMask");
        }
    }
}
