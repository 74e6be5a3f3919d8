/*
 * Scene view for the wardrobe scene. It looks up the scene objects by path, then creates its
 * mediator and registers proxies, commands and the mediator through PureMVCUtil, in that order.
 */
using ILRuntime.Redstone;
using UnityEngine;
using PureMVC.Interfaces;
using App.Main.Effects;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HomelandWardrobeSceneView : SceneView
    {
        /// <summary>
        /// Scene asset path in segment/scene form, the same layout as the sprite-house path loaded
        /// on BACK.
        /// </summary>
        public const string AB = "homelandwardrobe.seg/homelandwardrobe.unity";
        public GameObject UI_Frm_ScreenMask { get; private set; }
        public GameObject MainCamera { get; private set; }
        public GameObject ScenePoint { get; private set; }
        public GameObject SpriteEffect { get; private set; }
        public EffectPlayer EffectPlayer { get; private set; }
        public GameObject SceneMask { get; private set; }

        /// <summary>
        /// InitFinder runs before InitMediator, so the properties are filled before the mediator is
        /// built and registered.
        /// </summary>
        public HomelandWardrobeSceneView(SScene scene)
        {
            InitFinder();
            InitMediator(scene);
        }

        protected override void InitMediator(SScene scene)
        {
            HomelandWardrobeSceneMediator sceneMediator = new HomelandWardrobeSceneMediator(this,scene);
            PureMVCUtil.RegisterSceneProxy(this,sceneMediator);
            PureMVCUtil.RegisterSceneCommand(this,sceneMediator);
            PureMVCUtil.RegisterSceneMediator(this,sceneMediator);
        }

        protected override void InitFinder()
        {
            /* UI_Root/Container/SystemLayer/UI_Frm_ScreenMask 
             * MainCamera 
             * ScenePoint 
             * ScenePoint/精灵换装特效 
             * EffectPlayer */
            UI_Frm_ScreenMask = FindObject("UI_Root/Container/SystemLayer/UI_Frm_ScreenMask");
            MainCamera = FindObject("MainCamera");
            ScenePoint = FindObject("ScenePoint");
            SpriteEffect = FindObject("ScenePoint/精灵换装特效");
            // GetComponent is called straight on FindObject's result, so this line needs the
            // EffectPlayer object to be found.
            EffectPlayer = FindObject("EffectPlayer").GetComponent<EffectPlayer>();
            SceneMask = FindObject("ScenePoint/场景遮挡");
        }
    } 
}
