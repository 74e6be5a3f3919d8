/*
 * Scene view for the swimming game. Its constructor looks up six scene objects by name or path,
 * then creates HomelandSwimmingGameSceneMediator and registers the mediator's proxies, its
 * commands and the mediator itself. The public proxy and widget fields start empty and are filled
 * by the mediator's OnInitWidget.
 */
using UnityEngine;
using XPI;
namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// HomelandSwimmingGameSceneView
    /// </summary>
    public class HomelandSwimmingGameSceneView : SceneView
    {
        public const string AB = "homelandswimminggame.seg/homelandswimminggame.unity";
        public GameObject UI_Frm_ScreenMask { get; private set; }
        public GameObject Player { get; private set; }
        public GameObject CameraManager { get; private set; }
        public GameObject PrepareModule { get; private set; }
        public GameObject GameModule { get; private set; }
        public GameObject EffectPlayer { get; private set; }

        public HlSwimmingGameProxy swimmingGameProxy;
        public HlSwimmingGamePlayerWidget playerWidget;
        public HlSwimmingGameAiWidget aiWidget;
        public HlLoadMaskWidget loadMaskWidget;
        public HomelandSwimmingGameSceneView(ILRuntime.Redstone.SScene scene) : base()
        {
            // InitFinder runs first so that properties the mediator reads, such as
            // UI_Frm_ScreenMask and CameraManager, are set before the mediator is created and
            // registered.
            InitFinder();
            InitMediator(scene);
        }

        protected override void InitMediator(ILRuntime.Redstone.SScene scene)
        {
            HomelandSwimmingGameSceneMediator mediator = new HomelandSwimmingGameSceneMediator(this, scene);
            // Proxies and commands are taken from the mediator's RegisterProxies and
            // RegisterCommandTypes and registered before the mediator itself.
            PureMVCUtil.RegisterSceneProxy(this, mediator);
            PureMVCUtil.RegisterSceneCommand(this, mediator);
            PureMVCUtil.RegisterSceneMediator(this, mediator);

        }

        protected override void InitFinder()
        {
            UI_Frm_ScreenMask = BaseView.FindObject("UI_Root/Container/SystemLayer/UI_Frm_ScreenMask");
            Player = BaseView.FindObject("玩家对象");
            CameraManager = BaseView.FindObject("CameraManager");
            PrepareModule = BaseView.FindObject("PrepareModule");
            GameModule = BaseView.FindObject("GameModule");
            EffectPlayer = BaseView.FindObject("EffectPlayer");
        }
    }
}
