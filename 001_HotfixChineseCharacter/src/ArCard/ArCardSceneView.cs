/*
 * Scene view that locates the ArCard frame, the choose window and the screen mask under UI_Root by
 * fixed hierarchy paths. It then creates ArCardSceneMediator and registers its proxies, its
 * commands and the mediator itself through PureMVCUtil.
 */
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.ArCard
{
    public class ArCardSceneView : SceneView
    {
        public new const string AB = "arcard.seg/arcard.unity";
        public GameObject UI_Frm_ArCard { get; private set; }
        public GameObject UI_Wnd_ArCardChoose { get; private set; }
        public GameObject UI_Frm_ScreenMask { get; private set; }

        public ArCardSceneView(ILRuntime.Redstone.SScene scene)
        {
            // Finding comes first because the mediator's ManualBindUI reads these three
            // properties.
            InitFinder();
            InitMediator(scene);
        }

        protected override void InitMediator(ILRuntime.Redstone.SScene scene)
        {
            var mediator = new ArCardSceneMediator(this, scene);
            PureMVCUtil.RegisterSceneProxy(this, mediator);
            PureMVCUtil.RegisterSceneCommand(this, mediator);
            PureMVCUtil.RegisterSceneMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            this.UI_Frm_ArCard = BaseView.FindObject("UI_Root/Container/FullLayer/UI_Frm_ArCard");
            this.UI_Wnd_ArCardChoose = BaseView.FindObject("UI_Root/Container/WindowLayer/UI_Wnd_ArCardChoose");
            this.UI_Frm_ScreenMask = BaseView.FindObject("UI_Root/Container/SystemLayer/UI_Frm_ScreenMask");
        }
    }
}
